using System;
using System.Windows.Forms;
using n_wvis_core;

namespace n_wlan_visualizer
{
	/// <summary>
	/// The floor handlers of the Building menu.
	/// </summary>
	public partial class cBuildingMenu
	{
		/// <summary>
		/// Opens the add floor dialog, as Add Floor does.
		/// </summary>
		private void OnAddFloors(object sender, EventArgs e)
		{
			OnAddFloor(sender, e);
		}

		/// <summary>
		/// Removes the current floor after asking and shows another floor, or none.
		/// </summary>
		private void OnDeleteFloor(object sender, EventArgs e)
		{
			DialogResult res = MessageBox.Show("Do you really want to delete the floor \"" + WLANParent.floor.Name + "\"? This action can not be undone!", "Warning",
				MessageBoxButtons.YesNo, MessageBoxIcon.Question);
			if(res != DialogResult.Yes)
				return;
			WLANParent.building.remove_floor(WLANParent.floor);
			WLANParent.point = null;
			WLANParent.station = null;
			WLANParent.b_floor_available = WLANParent.building.Count > 0;
			WLANParent.viewMenu.addItem();
			WLANParent.drawFloor(WLANParent.b_floor_available ? (c_floor)WLANParent.building.get_floor(0) : null);
			WLANParent.updatePropertyGrid(WLANParent.b_floor_available ? (object)WLANParent.floor : WLANParent.building);
		}
	}
}
