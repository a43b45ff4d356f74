using System;
using System.Collections;
using System.Windows.Forms;
namespace n_wlan_visualizer
{
	using Crownwood.Magic.Menus;
	using n_wvis_core;

	/// <summary>
	/// Builds the Edit menu. Only Search, a separator and Preferences are placed in the visible
	/// menu.
	/// </summary>
	public class cEditMenu
	{
		private WLANVisualizer WLANParent;
		private Hashtable menuItems = new Hashtable();
		private MenuCommand editSearch;

		/// <summary>
		/// Creates the EditMenu and adds the menu items to the text based wlan visualizer
		/// </summary>
		/// <param name="myMenu">The shell to which the menu items get attached</param>
		public cEditMenu(MenuControl myMenu)
		{
			// New components
			MenuCommand editMenuItem		= new MenuCommand("&Edit");
			// Undo, Cut, Copy, Paste and Delete are created and registered in menuItems but never
			// added to the Edit menu. Enabling them through getMenuItems does not make them
			// visible.
			MenuCommand editUndo			= new MenuCommand("Undo", Shortcut.CtrlZ);
			MenuCommand editSeparator		= new MenuCommand("-");
			MenuCommand editCut				= new MenuCommand("Cut", Shortcut.CtrlX, new EventHandler(this.OnCut));
			MenuCommand editCopy			= new MenuCommand("Copy", Shortcut.CtrlC, new EventHandler(this.OnCopy));
			MenuCommand editPaste			= new MenuCommand("Paste", Shortcut.CtrlV, new EventHandler(this.OnPaste));
			MenuCommand editDelete			= new MenuCommand("Delete", Shortcut.Del);
			MenuCommand editPrefs			= new MenuCommand("Preferences...", new EventHandler(this.OnPreferences));
			// Search starts disabled. It is enabled from outside through the "search" key.
			editSearch						= new MenuCommand("Search...", Shortcut.CtrlF, new EventHandler(this.OnSearch));

			// Set the menu commands unused	
			editSearch.Enabled		= false;

			// Add the commands to the menu
          	editMenuItem.MenuCommands.Add(editSearch);
			editMenuItem.MenuCommands.Add(editSeparator);
			editMenuItem.MenuCommands.Add(editPrefs);
			
			// Fix the state of the menu items
			editUndo.Enabled					= false;
            editCut.Enabled						= false;
            editCopy.Enabled					= false;
            editPaste.Enabled					= false;
            editDelete.Enabled					= false;

			// Hashtable with the used menu commands
			menuItems.Add("editUndo", editUndo);
			menuItems.Add("editCut", editCut);
			menuItems.Add("editCopy", editCopy);
			menuItems.Add("editPaste", editPaste);
			menuItems.Add("editDelete", editDelete);
			// These keys are how other code reaches the commands. Renaming one breaks those
			// lookups, and a duplicate key throws in the constructor.
			menuItems.Add("search", editSearch);

			// Add it to the menuControl
			myMenu.MenuCommands.Add(editMenuItem);
		}

		/// <summary>
		/// A link to the WLANVisualizerform
		/// </summary>
		public WLANVisualizer parent
		{
			get {return WLANParent;}
			set {WLANParent = value;}
		}

		private void OnPreferences(object sender, EventArgs e)
		{
			// Each click opens another independent preferences window. There is no guard like the
			// add floor flag in cBuildingMenu.
			preferencesForm settings =  new preferencesForm(this.WLANParent);
			
			settings.Show();
		}

		private void OnSearch(object sender, EventArgs e)
		{
			// Each click opens another independent search window.
			cSearch search = new cSearch(WLANParent);
			search.Show();
		}

		/// <summary>
		/// The Cut, Copy and Paste handlers are empty. Their commands are disabled and not in the
		/// menu, so they never fire.
		/// </summary>
		private void OnCut(object sender, EventArgs e)
		{
			//DO Nothing
			
		}

		private void OnCopy(object sender, EventArgs e)
		{
			//DO Nothing
		}

		private void OnPaste(object sender, EventArgs e)
		{
			//DO Nothing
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
