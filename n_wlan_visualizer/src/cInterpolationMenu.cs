using System;
using System.Drawing;
using Crownwood.Magic.Menus;
using System.Windows.Forms;
using n_wvis_core;
using System.Collections;

namespace n_wlan_visualizer
{
	/// <summary> Description: Implements the Interpolation menu
	/// Here you find all menu items necessary to understand how the interpolation algorithm works
	/// and how to initiate it.</summary>
	/// <see cref="WLANVisualizer"/>
	public class cInterpolationMenu
	{
		private WLANVisualizer WLANParent;				//Current visualizer instance
		
		//Interpolation menu items
		public MenuCommand interpolationMethodLinear;	//Linear method
		public MenuCommand interpolationMethodSquare;	//Square method
		public MenuCommand interpolationMethodExp;		//Exponential method
		public MenuCommand interpolationMethodConstant;	//Constant method
		private MenuCommand interpolationInterpolate;	//Start Interpolation

		//Just helps when dealing with this menu
		private Hashtable menuItems = new Hashtable();

		/// <summary> Constructor
		/// <param name="myMenu">Will be used to attach the menu to.</param>
		/// </summary>
		public cInterpolationMenu(MenuControl myMenu)
		{
			

			/////////////////////
			//INTERPOLATE-MENU //
			/////////////////////
			MenuCommand mInterpolate		= new MenuCommand("Interpolation");
			MenuCommand mInterpolateMethod	= new MenuCommand("Method");
			
			interpolationMethodLinear		= new MenuCommand("Linear",new EventHandler(this.OnMethodLinear));
			interpolationMethodSquare		= new MenuCommand("Square",new EventHandler(this.OnMethodSquare));
			interpolationMethodExp			= new MenuCommand("Exponential",new EventHandler(this.OnMethodExp));
			interpolationMethodConstant		= new MenuCommand("Constant",new EventHandler(this.OnMethodConstant));

			interpolationInterpolate		= new MenuCommand("Start Interpolation");
			MenuCommand mInterpolateDash_1	= new MenuCommand("-");
		
			// Method and Start Interpolation stay disabled until the parent enables them through
			// getMenuItems.
			mInterpolateMethod.Enabled	  = false;
			interpolationInterpolate.Enabled = false;
			// Exponential is checked at startup. The four method handlers keep exactly one of the
			// four items checked.
			interpolationMethodExp.Checked = true;

			// Only these two items are registered under keys. Callers use the keys "method" and
			// "interpolate" to enable or disable them.
			menuItems.Add("method",mInterpolateMethod);
			menuItems.Add("interpolate",interpolationInterpolate);

			interpolationInterpolate.Click +=new System.EventHandler(this.interpolationMenu_Click);
			
		
			mInterpolateMethod.MenuCommands.Add(interpolationMethodConstant);
			mInterpolateMethod.MenuCommands.Add(interpolationMethodExp);
			mInterpolateMethod.MenuCommands.Add(interpolationMethodLinear);
			mInterpolateMethod.MenuCommands.Add(interpolationMethodSquare);

			mInterpolate.MenuCommands.Add(mInterpolateMethod);
			mInterpolate.MenuCommands.Add(interpolationInterpolate);
			myMenu.MenuCommands.Add(mInterpolate);
		}

		/// <summary> Used to get corresponding parent class</summary>
		public WLANVisualizer parent
		{
			get { return this.WLANParent; }
			set { this.WLANParent = value; }
		}

		#region Menu event handlers

		#region Method selectors

		private void OnMethodLinear(object sender, System.EventArgs e)
		{
			interpolationMethodExp.Checked = false;
			interpolationMethodConstant.Checked = false;
			interpolationMethodLinear.Checked = true;
			interpolationMethodSquare.Checked = false;
		
			// The interpolator is read, changed and assigned back, so the building sees the new
			// prediction function and the property grid shows it.
			c_interpolator interpolator = (c_interpolator)WLANParent.building.Interpolator;
			interpolator.PredictFunction = c_interpolator.ePredictTypes.Linear;
			WLANParent.building.Interpolator = interpolator;
			WLANParent.updatePropertyGrid(WLANParent.building);
		}

		private void OnMethodSquare(object sender, System.EventArgs e)
		{
			interpolationMethodExp.Checked = false;
			interpolationMethodConstant.Checked = false;
			interpolationMethodLinear.Checked = false;
			interpolationMethodSquare.Checked = true;
			
			c_interpolator interpolator = (c_interpolator)WLANParent.building.Interpolator;
			interpolator.PredictFunction = c_interpolator.ePredictTypes.Square;
			WLANParent.building.Interpolator = interpolator;
			WLANParent.updatePropertyGrid(WLANParent.building);
		}

		private void OnMethodExp(object sender, System.EventArgs e)
		{
			interpolationMethodExp.Checked = true;
			interpolationMethodConstant.Checked = false;
			interpolationMethodLinear.Checked = false;
			interpolationMethodSquare.Checked = false;
			
			c_interpolator interpolator = (c_interpolator)WLANParent.building.Interpolator;
			interpolator.PredictFunction = c_interpolator.ePredictTypes.Exp;
			WLANParent.building.Interpolator = interpolator;
			WLANParent.updatePropertyGrid(WLANParent.building);
		}

		private void OnMethodConstant(object sender, System.EventArgs e)
		{
			interpolationMethodExp.Checked = false;
			interpolationMethodConstant.Checked = true;
			interpolationMethodLinear.Checked = false;
			interpolationMethodSquare.Checked = false;
			
			c_interpolator interpolator = (c_interpolator)WLANParent.building.Interpolator;
			interpolator.PredictFunction = c_interpolator.ePredictTypes.Constant;
			WLANParent.building.Interpolator = interpolator;
			WLANParent.updatePropertyGrid(WLANParent.building);
		}
		#endregion

		private void interpolationMenu_Click(object sender, System.EventArgs e)
		{
			//When interpolation should start, disabled the calibration output/editing
			try
			{
				WLANParent.viewMenu.OnShowInterpolatedQuality(this,new EventArgs());
				// bNothingChanged is used for statistics (min,max,range), so it has to be false if we
				// start interpolation
				WLANParent.bNothingChanged = false;
				MenuCommand mSender = (MenuCommand)sender;
				// The same menu item starts and stops the run. Its caption is the only state that
				// tells the two apart, so any change to the caption strings has to be made here,
				// in OnInvalidate and in the error handler.
				if(mSender.Text.Equals("Start Interpolation"))
				{
					// A scale of exactly 1 is taken to mean the building has not been calibrated,
					// so the user must confirm before the interpolation runs on unscaled
					// distances.
					if(WLANParent.building.Scale == 1)
					{
						// Warning dialog
						DialogResult result = MessageBox.Show("It seems that this building is not calibrated yet. This causes the interpolation to be false. Do you want to continue?","Warning",MessageBoxButtons.YesNo,MessageBoxIcon.Warning,MessageBoxDefaultButton.Button1);
						if( result == DialogResult.No)		//Abort interpolation
							return;
					}
					mSender.Text = "Stop Interpolation";
					WLANParent.fileModified = true;
					// The callback is attached before interpolate() is called, so progress updates
					// and the final reset of the caption reach this menu during the run.
					WLANParent.building.Interpolator.dInvalidateFuncion = new dInvalidateFkt(this.OnInvalidate);
					try
					{
						WLANParent.building.interpolate();
					}
					catch (Exception err)
					{
						// Only the Constant method can run with no stations. A temporary station
						// at the origin is added so interpolate() has one to use, and the station
						// list is cleared right after.
						if(err.Message == "No Stations!" && interpolationMethodConstant.Checked)
						{
							c_floor floor = WLANParent.floor;
							WLANParent.floor.StationList.add(new c_station(0,0,0,"dummy"));
							WLANParent.building.interpolate();
							// This clears the whole station list of the floor captured before the
							// dummy was added, so any stations that floor held before are gone as
							// well.
							floor.StationList.clear();
							// We have to invalidate the drawingframe in order to see progress (repainting)
							WLANParent.drawingPanel.Invalidate(new Rectangle(0,0,1,1));

						}
						else
						{
							// In case of an error we display it to the user and stop interpolation
							throw err;
						}
					}
					WLANParent.fileModified = true;

					// This counts the floors that still have stations after the run. It decides
					// whether the view shows interpolated quality or raw statistics.
					int intFloors = 0;
					foreach ( c_floor myFloor in WLANParent.building )
					{
						if(myFloor.StationList.Count > 0)
							intFloors ++;
					}

					if(intFloors > 0 ) // We had stations enabled, so we can show interpolation quality
					{

						// bNothingChanged and bShowInterpolatedQuality are set before
						// OnShowInterpolatedQuality is called, because that handler reads them.
						WLANParent.bNothingChanged = true;
						WLANParent.bShowInterpolatedQuality = false;
						WLANParent.viewMenu.OnShowInterpolatedQuality(this,new EventArgs());
					}
					else // In case of no stations, we deliver raw stats rather than interpolated stats
					{

						WLANParent.bNothingChanged = false;
						WLANParent.bShowInterpolatedQuality = true;
						WLANParent.viewMenu.OnShowInterpolatedQuality(this,new EventArgs());
					}
				}
				else
				{
					mSender.Text = "Start Interpolation";
					// Stopping only raises ForceStop. The interpolator is expected to see the flag
					// and finish, after which OnInvalidate hides the progress display.
					WLANParent.building.Interpolator.ForceStop = true;
				}
			}
			catch (Exception err)
			{
				((MenuCommand)sender).Text = "Start Interpolation";
				// Any failure, including a rethrown interpolation error, resets the caption and
				// asks the interpolator to stop, so the menu is never left showing "Stop
				// Interpolation".
				WLANParent.building.Interpolator.ForceStop = true;
				MessageBox.Show("There was an error during Interpolation:\n"+err.Message);
			}
		}

		private void OnInvalidate()
		{
			// A ProcessedFloor of -1 marks the end of the run. Any other value is the index of the
			// floor being drawn.
			if(WLANParent.building.Interpolator.ProcessedFloor == -1)			//Interpolation finished
			{
				interpolationInterpolate.Text = "Start Interpolation";
				this.WLANParent.progressLabel.Visible = false;
				this.WLANParent.progressBar.Visible = false;
			}
			else
			{
				this.WLANParent.progressLabel.Visible = true;
				this.WLANParent.progressBar.Visible = true;
				// Progress is a fraction. For example, 0.37 becomes a bar value of 37.
				this.WLANParent.progressBar.Value = System.Convert.ToInt16(WLANParent.building.Interpolator.Progress*100);
				WLANParent.drawFloor(WLANParent.building.get_floor(WLANParent.building.Interpolator.ProcessedFloor) as c_floor);
				// We have to invalidate the drawingframe in order to see progress (repainting)
				// the invalidation itself is corrupt if already invalidated but not processed
				WLANParent.drawingPanel.Invalidate(new Rectangle(0,0,1,1));
				// DoEvents lets the repaint and the Stop click get handled while the interpolation
				// is still running.
				Application.DoEvents();
			}
		}
		#endregion Menu event handlers

		#region Implement common functions to all menus

		public void enableMenuItem(MenuCommand command) { command.Enabled=true; }
		public void disableMenuItem(MenuCommand command) { command.Enabled=false; }

		/// <summary>Gives a reference to the menu items</summary>
		public Hashtable getMenuItems()
		{
			return menuItems;
		}

		#endregion Implement common functions to all menus
	}
}
