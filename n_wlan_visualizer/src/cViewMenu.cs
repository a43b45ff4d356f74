/*
 * Builds the View menu of a Crownwood MenuControl and turns its commands into changes on the
 * WLANVisualizer given through the parent property, which must be set before any handler or
 * addItem runs, since each of them dereferences it. addItem rebuilds the Floors submenu from the
 * parent's building and maps each floor command to its floor, so OnSelect can look the floor up by
 * sender. Toggle handlers flip a check mark together with the matching show flag on the parent and
 * then ask the drawing panel to repaint. Scale handlers set the parent's scaleFactor and leave one
 * fixed scale checked. The info and legend items start disabled and are reached by name through
 * getMenuItems.
 */
namespace n_wlan_visualizer
{
	using System;
	using System.Windows.Forms;
	using System.Collections;
	using System.Drawing;
	using System.Resources;
	using Crownwood.Magic.Menus;

	public class cViewMenu
	{
		// Declaration of variables
		private WLANVisualizer WLANParent;
		private MenuCommand viewMenu = new MenuCommand("&View");
		private MenuCommand floors = new MenuCommand("Floors");
		/// <summary>
		/// Disabled placeholder that addItem puts back whenever the parent reports no floor
		/// available.
		/// </summary>
		private MenuCommand noFloor = new MenuCommand("(no floor available)");
		private MenuCommand measuredPoints;
		private MenuCommand unmeasuredPoints;
		private MenuCommand accesspoints;
		public MenuCommand interpolation;
		private MenuCommand showInterpolation;
		private MenuCommand scale = new MenuCommand("Scale");
		/// <summary>
		/// The scale items are public, so they can be read or set from outside this class;
		/// scaleDynamic and separatorDynamic start hidden and every fixed-scale handler hides them
		/// again.
		/// </summary>
		public MenuCommand scale100;
		public MenuCommand scale50;
		public MenuCommand scale200;
		public MenuCommand scale300;
		public MenuCommand scaleDynamic;
		public MenuCommand separatorDynamic;
		/// <summary>
		/// Ctrl+1 to Ctrl+9 in order, handed to the first nine floors by addItem.
		/// </summary>
		private ArrayList menuShortCuts = new ArrayList();
		/// <summary>
		/// Keys are the floor MenuCommand objects created by addItem and values are their c_floor
		/// objects; OnSelect reads an entry through the clicked sender.
		/// </summary>
		private Hashtable menuCommands = new Hashtable();
		/// <summary>
		/// Maps a name to its command for the legend and info items, and is returned by
		/// getMenuItems.
		/// </summary>
		private Hashtable menuItems = new Hashtable();
		
		// Declaration of properties
		public WLANVisualizer parent 
		{
			get 
			{
				return this.WLANParent;
			}
			set
			{
				this.WLANParent = value;
			}
		}
	
		/// <summary>
		/// Adds the finished View menu to myMenu. At start all display toggles and 100% are
		/// checked, and the legend, the info items and Interpolated Quality are disabled.
		/// </summary>
		public cViewMenu(MenuControl myMenu)
		{
			// Declaration of variables
			MenuCommand separator1 = new MenuCommand("-");
			MenuCommand pointInfo = new MenuCommand("Point Info", Shortcut.CtrlI, new System.EventHandler(this.OnShowPointInfo));
			MenuCommand floorInfo = new MenuCommand("Floor Info", Shortcut.CtrlShiftI, new System.EventHandler(this.OnShowFloorProperties));
			MenuCommand buildingInfo = new MenuCommand("Building Info", Shortcut.CtrlShiftB, new System.EventHandler(this.OnShowBuildingProperties));
			MenuCommand legend = new MenuCommand("Show Legend", new System.EventHandler(this.OnShowLegend));

			// initializing variables
			measuredPoints = new MenuCommand("Measured Points", new System.EventHandler(this.OnMeasuredPoints));
			unmeasuredPoints = new MenuCommand("Unmeasured Points", new System.EventHandler(this.OnUnmeasuredPoints));
			accesspoints = new MenuCommand("Stations", new System.EventHandler(this.OnStations));
			interpolation = new MenuCommand("Interpolation", new System.EventHandler(this.OnInterpolation));
            showInterpolation = new MenuCommand("Interpolated Quality", new System.EventHandler(this.OnShowInterpolatedQuality));
            scale100 = new MenuCommand("100%", new System.EventHandler(this.On100));
			scale200 = new MenuCommand("200%", new System.EventHandler(this.On200));
			scale300 = new MenuCommand("300%", new System.EventHandler(this.On300));
			scale50 = new MenuCommand("50%", new System.EventHandler(this.On50));
			scaleDynamic = new MenuCommand("Current Scale: ");
			separatorDynamic = new MenuCommand("-");

			// activate/deactive menu item
			noFloor.Enabled = false;
			legend.Enabled = false;
			buildingInfo.Enabled = false;
			floorInfo.Enabled = false;
			pointInfo.Enabled = false;
			measuredPoints.Checked = true;
			unmeasuredPoints.Checked = true;
			accesspoints.Checked = true;
			interpolation.Checked = true;
			showInterpolation.Checked = true;
			showInterpolation.Enabled = false;
            scale100.Checked = true;
			scaleDynamic.Visible = false;
			separatorDynamic.Visible = false;

			// add items to menu
			scale.MenuCommands.Add(scaleDynamic);
			scale.MenuCommands.Add(separatorDynamic);
			scale.MenuCommands.Add(scale50);
			scale.MenuCommands.Add(scale100);
			scale.MenuCommands.Add(scale200);
			scale.MenuCommands.Add(scale300);
			viewMenu.MenuCommands.Add(floors);
			floors.MenuCommands.Add(noFloor);
			viewMenu.MenuCommands.Add(separator1);
			viewMenu.MenuCommands.Add(pointInfo);
			viewMenu.MenuCommands.Add(floorInfo);
			viewMenu.MenuCommands.Add(buildingInfo);
			viewMenu.MenuCommands.Add(separator1);
			viewMenu.MenuCommands.Add(measuredPoints);
			viewMenu.MenuCommands.Add(unmeasuredPoints);
			viewMenu.MenuCommands.Add(accesspoints);
			viewMenu.MenuCommands.Add(interpolation);
            viewMenu.MenuCommands.Add(showInterpolation);
			viewMenu.MenuCommands.Add(separator1);
			viewMenu.MenuCommands.Add(legend);
			viewMenu.MenuCommands.Add(scale);
			myMenu.MenuCommands.Add(viewMenu);
		
			// adding shortcuts to array list for later usage
			menuShortCuts.Add(Shortcut.Ctrl1);
			menuShortCuts.Add(Shortcut.Ctrl2);
			menuShortCuts.Add(Shortcut.Ctrl3);
			menuShortCuts.Add(Shortcut.Ctrl4);
			menuShortCuts.Add(Shortcut.Ctrl5);
			menuShortCuts.Add(Shortcut.Ctrl6);
			menuShortCuts.Add(Shortcut.Ctrl7);
			menuShortCuts.Add(Shortcut.Ctrl8);
			menuShortCuts.Add(Shortcut.Ctrl9);	
		
			// adding menu items to hashtable { itemName, menuCommand }
			menuItems.Add("legend", legend);
			menuItems.Add("pointInfo", pointInfo);
			menuItems.Add("floorInfo", floorInfo);
			menuItems.Add("buildingInfo", buildingInfo);
		}

		/// <summary>
		/// Marks the parent's file as modified and validates the building, then rebuilds the Floors
		/// submenu from scratch: the placeholder alone when no floor is available, otherwise one
		/// command per floor in the building's enumeration order.
		/// </summary>
		public void addItem()
		{
			// declaration of variables
			int i = 0;
			this.WLANParent.fileModified = true;
			this.WLANParent.building.validate();

			floors.MenuCommands.Clear();
			if (!this.WLANParent.b_floor_available) floors.MenuCommands.Add(noFloor);
			else
			{
				foreach(n_wvis_core.c_floor myFloor in this.WLANParent.building )
				{ 
					// Floors past the ninth get no shortcut; with eleven floors, the tenth and
					// eleventh have Shortcut.None.
					Shortcut floorShortcut = (i < this.menuShortCuts.Count) ? (Shortcut)this.menuShortCuts[i] : Shortcut.None;
					MenuCommand newMenuCommand = new MenuCommand(myFloor.Name, floorShortcut, new System.EventHandler(this.OnSelect));	
					floors.MenuCommands.Add(newMenuCommand);
					menuCommands.Add(newMenuCommand, myFloor);
					i++;
				}
			}
		}

		/// <summary>
		/// Looks up the clicked command's floor and makes it current before checking its image, so
		/// when the file is missing the floor stays selected while the grid, drawing and title are
		/// not updated.
		/// </summary>
		private void OnSelect(object sender, System.EventArgs e)
		{
			// set new floor
			this.WLANParent.floor = (n_wvis_core.c_floor)this.menuCommands[sender];
			// The image is expected beside the building file, and the message shows that path.
			if (!System.IO.File.Exists(System.IO.Path.GetDirectoryName(this.WLANParent.buildingFilePath) + "\\"
				                       + this.WLANParent.floor.FloorViewer.FileName))
			{
				MessageBox.Show("File named \"" + System.IO.Path.GetDirectoryName(this.WLANParent.buildingFilePath) + "\\"
					             + this.WLANParent.floor.FloorViewer.FileName + "\" does not exists!");
				return;
			}
			else
			{
				// The title becomes WLAN-Visualizer, a dash, the building name, a dash and the
				// floor name.
				this.WLANParent.updatePropertyGrid(this.WLANParent.floor);
				this.WLANParent.drawFloor();
				this.WLANParent.Text="WLAN-Visualizer - "+this.WLANParent.building.Name+" - "+this.WLANParent.floor.Name;
				// Invalidating only the top-left pixel is enough to raise a Paint event on
				// drawingPanel.
				this.WLANParent.drawingPanel.Invalidate(new Rectangle(0,0,1,1));
			}
		}

		/// <summary>
		/// Creates and shows a new non-modal legend window on each call.
		/// </summary>
		private void OnShowLegend(object sender, System.EventArgs e)
		{
			legendForm myLegendForm = new legendForm(this.WLANParent);
			myLegendForm.Show();
		}

		/// <summary>
		/// Does nothing while the parent has no point selected.
		/// </summary>
		private void OnShowPointInfo(object sender, System.EventArgs e)
		{
			if (this.WLANParent.point != null)
			{
				this.WLANParent.myPropertyContent.FullTitle = "Point Properties";
				// When the panel is already visible it is only updated, not shown again.
				if (this.WLANParent.myPropertyPanel.Visible == false)
				{
					this.WLANParent.myPropertyPanel.Show();				
				}
				this.WLANParent.updatePropertyGrid(this.WLANParent.point);
			}
		}

		private void OnShowFloorProperties(object sender, System.EventArgs e)
		{
			if (this.WLANParent.floor != null)
			{
				this.WLANParent.myPropertyContent.FullTitle = "Floor Properties";
				if (this.WLANParent.myPropertyPanel.Visible == false)
				{
					this.WLANParent.myPropertyPanel.Show();				
				}
				this.WLANParent.updatePropertyGrid(this.WLANParent.floor);
			}
		}

		/// <summary>
		/// Shows the building in the property panel with the same title, show and update steps as
		/// the point and floor handlers.
		/// </summary>
		private void OnShowBuildingProperties(object sender, System.EventArgs e)
		{
			this.WLANParent.myPropertyContent.FullTitle = "Building Properties";
			if (this.WLANParent.myPropertyPanel.Visible == false)
			{
				this.WLANParent.myPropertyPanel.Show();					
			}
			this.WLANParent.updatePropertyGrid(this.WLANParent.building);
		}

		/// <summary>
		/// Hiding measured points also clears the parent's selected point, and showing them again
		/// does not restore it.
		/// </summary>
		private void OnMeasuredPoints(object sender , System.EventArgs e)
		{
			if (measuredPoints.Checked)
			{
				measuredPoints.Checked = false;
				this.WLANParent.point = null;
				this.WLANParent.showMeasuredPoints=false;
			}
			else 
			{
				measuredPoints.Checked = true;
				this.WLANParent.showMeasuredPoints=true;
			}
			this.WLANParent.drawingPanel.Invalidate(new Rectangle(0,0,1,1));
		}

		/// <summary>
		/// Same toggle as for measured points, applied to showUnmeasuredPoints; hiding also clears
		/// the selected point.
		/// </summary>
		private void OnUnmeasuredPoints(object sender , System.EventArgs e)
		{
			if (unmeasuredPoints.Checked)
			{
				unmeasuredPoints.Checked=false;
				this.WLANParent.point=null;
				this.WLANParent.showUnmeasuredPoints=false;	
			}
			else
			{
				unmeasuredPoints.Checked=true;
				this.WLANParent.showUnmeasuredPoints=true;
			}			
			this.WLANParent.drawingPanel.Invalidate(new Rectangle(0,0,1,1));
		}

		/// <summary>
		/// Toggles showAccesspoints; unlike the point toggles, it leaves the selected point
		/// untouched.
		/// </summary>
		private void OnStations(object sender , System.EventArgs e)
		{
			if (accesspoints.Checked == true) 
			{
				accesspoints.Checked = false;				
				this.WLANParent.showAccesspoints=false;
			}
			else if (accesspoints.Checked == false) 
			{
				accesspoints.Checked =true;
				this.WLANParent.showAccesspoints=true;
			}
			this.WLANParent.drawingPanel.Invalidate(new Rectangle(0,0,1,1));
		}

		/// <summary>
		/// Public, so it can also be called directly. It flips the check mark, and only when a
		/// floor is current does it copy the new state to every floor of the building, repaint and
		/// refresh the grid.
		/// </summary>
		public void OnInterpolation(object sender , System.EventArgs e)
		{
			if (interpolation.Checked)
			{
				interpolation.Checked=false;
				if (this.WLANParent.floor!=null)
				{
					foreach(n_wvis_core.c_floor myFloor in this.WLANParent.building) myFloor.ShowInterpolation=false;
					this.WLANParent.floor.ShowInterpolation=false;
					this.WLANParent.drawingPanel.Invalidate(new Rectangle(0,0,1,1));
					this.WLANParent.updatePropertyGrid(this.WLANParent.floor);
				}
			}
			else if (!interpolation.Checked)
			{
				interpolation.Checked=true;
				if (this.WLANParent.floor!=null)
				{
					foreach(n_wvis_core.c_floor myFloor in this.WLANParent.building) myFloor.ShowInterpolation=true;
					this.WLANParent.floor.ShowInterpolation=true;
					this.WLANParent.drawingPanel.Invalidate(new Rectangle(0,0,1,1));
					this.WLANParent.updatePropertyGrid(this.WLANParent.floor);
				}
			}
		}

		/// <summary>
		/// Flips bShowInterpolatedQuality and the check mark. In both branches the item ends
		/// enabled only when the parent's bNothingChanged is true, so with bNothingChanged false a
		/// click leaves it disabled.
		/// </summary>
		public void OnShowInterpolatedQuality(object sender , System.EventArgs e)
		{
			if (this.WLANParent.bShowInterpolatedQuality)
			{
				this.WLANParent.bShowInterpolatedQuality = false;
				showInterpolation.Checked = false;
				if (!this.WLANParent.bNothingChanged)
				{
					showInterpolation.Enabled = false;
				}
				else
				{
					showInterpolation.Enabled = true;
				}
			}
			else
			{
				this.WLANParent.bShowInterpolatedQuality=true;
				showInterpolation.Checked = true;
				if (!this.WLANParent.bNothingChanged)
				{
					showInterpolation.Enabled = false;
				}
				else
				{
					showInterpolation.Enabled = true;
				}
				showInterpolation.Checked = true;
			}
		}

		/// <summary>
		/// Each fixed scale sets scaleFactor (1, 2, 3 or 0.5), checks only its own item, hides the
		/// dynamic entry and its separator, and repaints.
		/// </summary>
		public void On100(object sender, System.EventArgs e)
		{
			this.WLANParent.scaleFactor = 1;
			scaleDynamic.Visible = false;
			separatorDynamic.Visible = false;
			scale50.Checked = false;
			scale100.Checked = true;
			scale200.Checked = false;
			scale300.Checked = false;
			this.WLANParent.drawingPanel.Invalidate(new Rectangle(0,0,1,1));
		}

		public void On200(object sender, System.EventArgs e)
		{
			this.WLANParent.scaleFactor = 2;
			scaleDynamic.Visible = false;
			separatorDynamic.Visible = false;
			scale50.Checked = false;
			scale100.Checked = false;
			scale200.Checked = true;
			scale300.Checked = false;
			this.WLANParent.drawingPanel.Invalidate(new Rectangle(0,0,1,1));
		}

		public void On300(object sender, System.EventArgs e)
		{
			this.WLANParent.scaleFactor = 3;
			scaleDynamic.Visible = false;
			separatorDynamic.Visible = false;
			scale50.Checked = false;
			scale100.Checked = false;
			scale200.Checked = false;
			scale300.Checked = true;
			this.WLANParent.drawingPanel.Invalidate(new Rectangle(0,0,1,1));
		}

		public void On50(object sender, System.EventArgs e)
		{
			this.WLANParent.scaleFactor = 0.5f;
			scaleDynamic.Visible = false;
			separatorDynamic.Visible = false;
			scale50.Checked = true;
			scale100.Checked = false;
			scale200.Checked = false;
			scale300.Checked = false;
			this.WLANParent.drawingPanel.Invalidate(new Rectangle(0,0,1,1));
		}

		/// <summary>
		/// Enabling and disabling take any command, for example one fetched by name from
		/// getMenuItems.
		/// </summary>
		public void enableMenuItem(MenuCommand command)
		{
			command.Enabled = true;
		}

		public void disableMenuItem(MenuCommand command)
		{
			command.Enabled = false;
		}

		/// <summary>
		/// Returns the field itself rather than a copy, so the caller sees and can change the same
		/// entries.
		/// </summary>
		public Hashtable getMenuItems()
		{
			return this.menuItems;
		}
	}
}
