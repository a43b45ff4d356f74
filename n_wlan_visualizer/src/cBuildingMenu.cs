using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using n_wvis_core;
using Crownwood.Magic.Menus;

namespace n_wlan_visualizer
{
	public partial class cBuildingMenu
	{
		/// <summary>
		/// The main form is set through the parent property after construction. Every handler below
		/// dereferences it, so parent must be assigned before any enabled item is clicked.
		/// </summary>
		private WLANVisualizer WLANParent;
		private MenuCommand buildingDeleteFloor;
		private bool b_dialogOpen = false;
		/// <summary>
		/// Other code looks these commands up by key, as OnAddStation does with
		/// "deleteAllStations". Renaming a key breaks those lookups. Adding a duplicate key throws
		/// in the constructor.
		/// </summary>
		private Hashtable menuItems = new Hashtable();
		private MenuCommand buildingAddPoint;
		private MenuCommand buildingDeletePoint;
		private MenuCommand buildingAddStation;
		private MenuCommand buildingDeleteStation;
		private MenuCommand buildingDeleteAllPoints;
		private MenuCommand calibrate;
		/// <summary>
		/// One separator instance is inserted at three positions in the Building menu.
		/// </summary>
		private MenuCommand separator = new MenuCommand("-");
		private MenuCommand buildingDeleteAllStations;
		private MenuCommand buildingChangeGroundplan;

		/// <summary>
		/// Creates the BuildingMenu and adds the menu items to the text based wlan visualizer
		/// </summary>
		/// <param name="myMenu">The shell to which the menu items get attached</param>
		public cBuildingMenu(MenuControl myMenu)
		{
			// New components	
			MenuCommand buildingMenuItem		= new MenuCommand("&Building");
			MenuCommand buildingAddFloor		= new MenuCommand("Add Floor...", new EventHandler(this.OnAddFloor));
			MenuCommand buildingAddFloors		= new MenuCommand("Add Floors...", new EventHandler(this.OnAddFloors));
			buildingDeleteFloor					= new MenuCommand("Delete Floor", new EventHandler(this.OnDeleteFloor));
			buildingAddPoint					= new MenuCommand("Add Point", new EventHandler(this.OnAddPoint));
			buildingDeletePoint					= new MenuCommand("Delete Point", new EventHandler(this.OnDeletePoint));
			buildingDeleteAllPoints				= new MenuCommand("Delete All Points", new EventHandler(this.OnDeleteAll));
			buildingDeleteAllStations			= new MenuCommand("Delete All Stations", new EventHandler(this.OnDeleteAllStations));
			buildingAddStation					= new MenuCommand("Add Station", new EventHandler(this.OnAddStation));
			buildingDeleteStation				= new MenuCommand("Delete Station", new EventHandler(this.OnDeleteStation));
			calibrate							= new MenuCommand("Calibrate Scale...", new EventHandler(this.OnCalibrate));
			buildingChangeGroundplan			= new MenuCommand("Change Groundplan...", new EventHandler(this.OnChangeGroundplan));

			// Hashtable with the used menu commands
			menuItems.Add("addFloor", buildingAddFloor);
			// "addFloors" is registered here but never added to the Building menu. It can only be
			// reached through getMenuItems.
			menuItems.Add("addFloors", buildingAddFloors);
			menuItems.Add("deleteFloor", buildingDeleteFloor);
			menuItems.Add("changeGroundplan", buildingChangeGroundplan);
			menuItems.Add("addPoint", buildingAddPoint);
			menuItems.Add("deletePoint", buildingDeletePoint);
			menuItems.Add("addStation", buildingAddStation);
			menuItems.Add("deleteStation", buildingDeleteStation);
			menuItems.Add("deleteAllPoints", buildingDeleteAllPoints);
			menuItems.Add("calibrate", calibrate);
			menuItems.Add("deleteAllStations", buildingDeleteAllStations);

			// Setup the state of the menu items
			buildingAddFloor.Enabled			= false;
			buildingAddFloors.Enabled			= false;
			buildingDeleteFloor.Enabled			= false;
			buildingChangeGroundplan.Enabled	= false;
			buildingAddPoint.Enabled			= false;
			buildingDeletePoint.Enabled			= false;
			buildingAddStation.Enabled			= false;
			buildingDeleteStation.Enabled		= false;
			buildingDeleteAllPoints.Enabled		= false;
			buildingDeleteAllStations.Enabled	= false;
			calibrate.Enabled					= false;
		
			// Add the menu commands to the menu
			buildingMenuItem.MenuCommands.Add(buildingAddFloor);
			buildingMenuItem.MenuCommands.Add(buildingDeleteFloor);
			buildingMenuItem.MenuCommands.Add(buildingChangeGroundplan);
			buildingMenuItem.MenuCommands.Add(this.separator);
			buildingMenuItem.MenuCommands.Add(buildingAddPoint);
			buildingMenuItem.MenuCommands.Add(buildingDeletePoint);
			buildingMenuItem.MenuCommands.Add(buildingDeleteAllPoints);
			buildingMenuItem.MenuCommands.Add(this.separator);
			buildingMenuItem.MenuCommands.Add(buildingAddStation);
			buildingMenuItem.MenuCommands.Add(buildingDeleteStation);
			buildingMenuItem.MenuCommands.Add(buildingDeleteAllStations);
			buildingMenuItem.MenuCommands.Add(this.separator);
			buildingMenuItem.MenuCommands.Add(calibrate);

			// Add it to the menuControl
			myMenu.MenuCommands.Add(buildingMenuItem);
		}

		/// <summary>
		/// A link to the WLANVisualizerform
		/// </summary>
		public WLANVisualizer parent
		{
			get {return WLANParent;}
			set {WLANParent = value;}
		}

		/// <summary>
		/// Boolean to see if the add floor form is already opened
		/// </summary>
		public bool b_addFloorDialogOpen
		{
			get {return b_dialogOpen;}
			set {b_dialogOpen = value;}
		}

		/// <summary>
		/// gets called, when the AddFloor MenuItem is hit. show opens the corresponding
		/// form
		/// </summary>
		private void OnAddFloor(object sender, EventArgs e) 
		{
			// Is already a form open? Dont open another one
			if(!this.b_dialogOpen)
			{
				// Nothing in this class resets the flag. Whoever closes the dialog must clear it
				// through b_addFloorDialogOpen, or later clicks only activate
				// addFloorDialogReference.
				WLANParent.showAddFloorDialog();
				b_dialogOpen = true;
			} 
			else 
			{
				WLANParent.addFloorDialogReference.Activate();
			}
		}

		/// <summary>
		/// gets called, when the change groundplan menu item is hit
		/// </summary>
		private void OnChangeGroundplan(object sender, EventArgs e) 
		{
			cChangeGroundplan cGroundplan = new cChangeGroundplan(WLANParent);
			cGroundplan.Closed += delegate { WLANParent.drawFloor(); };
			cGroundplan.Show();
		}

		/// <summary>
		/// Deletes all points
		/// </summary>
		public void OnDeleteAll(object sender, EventArgs e) 
		{
			DialogResult res = MessageBox.Show("Do you really want to delete all points on this floor? This action can not be undone!", "Warning",
				MessageBoxButtons.YesNo, MessageBoxIcon.Question);
			if(res == DialogResult.Cancel)
				return;
			// Only Yes clears the list and marks the file modified. The refresh below also runs
			// after No.
			if(res == DialogResult.Yes) 
			{
				WLANParent.floor.MeasurementList.clear();
				WLANParent.fileModified = true;
			}
			WLANParent.bNothingChanged = false;
			WLANParent.viewMenu.OnShowInterpolatedQuality(this, new EventArgs());
			// Invalidating a 1x1 region at the origin is enough to raise a Paint event on the
			// drawing panel.
			WLANParent.drawingPanel.Invalidate(new Rectangle(0,0,1,1));
		}

		/// <summary>
		/// Deletes all stations
		/// </summary>
		public void OnDeleteAllStations(object sender, EventArgs e) 
		{
			DialogResult res = MessageBox.Show("Do you really want to delete all stations on this floor? This action can not be undone!", "Warning",
				MessageBoxButtons.YesNo, MessageBoxIcon.Question);
			if(res == DialogResult.Cancel)
				return;
			// Unlike OnDeleteAll, the interpolation is only refreshed when the user answers Yes.
			if(res == DialogResult.Yes) 
			{
				WLANParent.floor.StationList.clear();
				WLANParent.fileModified = true;
				WLANParent.bNothingChanged = false;
				WLANParent.viewMenu.OnShowInterpolatedQuality(this, new EventArgs());
			}
			WLANParent.drawingPanel.Invalidate(new Rectangle(0,0,1,1));
		}

		/// <summary>
		/// Adds a new measuring point
		/// </summary>
		public void OnAddPoint(object sender, EventArgs e) 
		{
			c_measurement newPoint;
			// Place the point near the center so that the user can see it
			// choose another pixel if there is already a point at the center
			// to avoid overlapping points
			if(WLANParent.get_selected_measuring_point(this.WLANParent.drawingPanel.Width/2, this.WLANParent.drawingPanel.Height/2) == null) 
			{
				// Quality -1 marks a point that has no measured value yet.
				newPoint = new c_measurement(
					this.WLANParent.cPaintHelp.ConvertBackX(this.WLANParent.drawingPanel.Width/2),
					this.WLANParent.cPaintHelp.ConvertBackY(this.WLANParent.drawingPanel.Height/2), 
					WLANParent.floor.Altitude,
					-1);
				WLANParent.floor.MeasurementList.add(newPoint);
			} 
			else 
			{
				// The offset is added before halving, so each step of 5 moves the probe by about
				// 2.5 pixels diagonally. For an 800x600 panel the probes are (402,302), (405,305),
				// and so on. The loop stops at the first free pixel and has no bound at the panel
				// edge.
				int xOffset = 5;
				int yOffset = 5;
				while(WLANParent.get_selected_measuring_point(
					(this.WLANParent.drawingPanel.Width+xOffset)/2, 
					(this.WLANParent.drawingPanel.Height+yOffset)/2) != null) 
				{
					xOffset += 5;
					yOffset += 5;
				}
				newPoint = new c_measurement(
					this.WLANParent.cPaintHelp.ConvertBackX((this.WLANParent.drawingPanel.Width+xOffset)/2),
					this.WLANParent.cPaintHelp.ConvertBackY((this.WLANParent.drawingPanel.Height+yOffset)/2),
					WLANParent.floor.Altitude,
					-1);
				WLANParent.floor.MeasurementList.add(newPoint);
			}

			// Deleting a point disabled the "remove point" menu item so 
			// this menu item will be enabled
			Hashtable extMenu = WLANParent.viewMenu.getMenuItems();
			// "pointInfo" must exist in the view menu's table under exactly this key.
			WLANParent.viewMenu.enableMenuItem((MenuCommand)extMenu["pointInfo"]);

			// If the point has a valid quality, enable the interpolation buttons 
			// and draw the new interpolated plan
			if(newPoint.Quality != -1) 
			{
				WLANParent.bNothingChanged = false;
				WLANParent.viewMenu.OnShowInterpolatedQuality(this, new EventArgs());
			}

			// update the drawing
			WLANParent.drawingPanel.Invalidate(new Rectangle(0,0,1,1));
		}

		/// <summary>
		/// Adds a new station
		/// </summary>
		public void OnAddStation(object sender, EventArgs e) 
		{
			// if the user is in paintmode, than stop it
			WLANParent.paintMode = false;
			// Button index 4 is the paint mode toggle. Reordering the toolbar buttons changes
			// which button gets released here.
			ToolBar.ToolBarButtonCollection c = WLANParent.toolbar.Buttons;
			c[4].Pushed = false;

			// Place the station near the center so that the user can see it
			// choose another pixel if there is already a station at the center
			// to avoid overlapping stations
			if(WLANParent.get_selected_station(WLANParent.drawingPanel.Width/2, WLANParent.drawingPanel.Height/2) == null) 
			{
				WLANParent.floor.StationList.add(new c_station(
					WLANParent.cPaintHelp.ConvertBackX(WLANParent.drawingPanel.Width/2),
					WLANParent.cPaintHelp.ConvertBackY(WLANParent.drawingPanel.Height/2),
					WLANParent.floor.Altitude,
					"")); 
			} 
			else 
			{
				// Stations use twice the point spacing: each step of 10 moves the probe about 5
				// pixels diagonally. As with points, the search is unbounded.
				int xOffset = 10;
				int yOffset = 10;
				while(WLANParent.get_selected_station((WLANParent.drawingPanel.Width+xOffset)/2, (WLANParent.drawingPanel.Height+yOffset)/2) != null) 
				{
					xOffset += 10;
					yOffset += 10;
				}
				WLANParent.floor.StationList.add(new c_station(WLANParent.cPaintHelp.ConvertBackX((WLANParent.drawingPanel.Width+xOffset)/2),
					WLANParent.cPaintHelp.ConvertBackY((WLANParent.drawingPanel.Height+yOffset)/2),
					WLANParent.floor.Altitude,
					""));
			}

			// Enable the MenuItem which lets the user delete all stations
			Hashtable extMenu = WLANParent.buildingMenu.getMenuItems();
			WLANParent.buildingMenu.enableMenuItem((MenuCommand)extMenu["deleteAllStations"]);

			WLANParent.bNothingChanged = false;
			WLANParent.viewMenu.OnShowInterpolatedQuality(this, new EventArgs());
			WLANParent.drawingPanel.Invalidate(new Rectangle(0,0,1,1));
		}

		/// <summary>
		/// removes a point
		/// </summary>
		public void OnDeletePoint(object sender, EventArgs e) 
		{
			// If the user dont wants to delete the point, cancel the whole procedure
			DialogResult res = MessageBox.Show("Do you really want to delete this measuring point?", "Warning",
				MessageBoxButtons.YesNo, MessageBoxIcon.Question);

			if(res == DialogResult.Yes) 
			{
				// WLANParent.point is the currently selected point. It is cleared afterwards so
				// nothing keeps referring to the removed object.
				WLANParent.floor.MeasurementList.remove(WLANParent.point);
				// Point is now null -> Disable some menu items because they
				// are now unusable
				WLANParent.point = null;
				WLANParent.bNothingChanged = false;
				WLANParent.viewMenu.OnShowInterpolatedQuality(this, new EventArgs());
				WLANParent.drawingPanel.Invalidate(new Rectangle(0,0,1,1));
			}
		}

		/// <summary>
		/// removes a station
		/// </summary>
		public void OnDeleteStation(object sender, EventArgs e) 
		{
			// Ask the user if he wants to delete the station
			DialogResult res = MessageBox.Show("Do you really want to delete this station?", "Warning",
				MessageBoxButtons.YesNo, MessageBoxIcon.Question);

			if(res == DialogResult.Yes) 
			{
				// WLANParent.station is the currently selected station and is cleared for the same
				// reason.
				WLANParent.floor.StationList.remove(WLANParent.station);
				WLANParent.station = null;
				WLANParent.bNothingChanged = false;
				WLANParent.viewMenu.OnShowInterpolatedQuality(this, new EventArgs());
				WLANParent.drawingPanel.Invalidate(new Rectangle(0,0,1,1));
			}
		}

		/// <summary>
		/// start the calibrate mode
		/// </summary>
		private void OnCalibrate(object sender, System.EventArgs e)
		{
			// The dialog is non-modal. The calibration mode set below stays on until the dialog's
			// Closed handler turns it off.
			cCalibrate calibrateDialog = new cCalibrate(WLANParent);
			// if the user is in paintmode, than stop it
			WLANParent.paintMode = false;
			WLANParent.stationMode = false;
			ToolBar.ToolBarButtonCollection c = WLANParent.toolbar.Buttons;
			// Index 4 is the paint toggle and index 5 the station toggle. They must match the
			// modes cleared just above.
			c[4].Pushed = false;
			c[5].Pushed = false;

			// Show the Calibrate form
			calibrateDialog.Show();

			// Set the form into calibrate mode
			WLANParent.calibrationMode = true;

			WLANParent.bNothingChanged = false;
			WLANParent.viewMenu.OnShowInterpolatedQuality(this, new EventArgs());
		}

		/// <summary>
		/// enables a menu item
		/// </summary>
		public void enableMenuItem (MenuCommand command) 
		{
			command.Enabled = true;
		}

		/// <summary>
		/// disables a menu item
		/// </summary>
		public void disableMenuItem (MenuCommand command) 
		{
			command.Enabled = false;
		}
		
		/// <summary>
		/// returns the hashtable with all menu items which are added by this menu
		/// </summary>
		public Hashtable getMenuItems() 
		{
			return this.menuItems;
		}
	}
}
