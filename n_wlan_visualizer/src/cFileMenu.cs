using System;
using Crownwood.Magic.Menus;
using System.Windows.Forms;
using System.Collections;
using n_wvis_core;

namespace n_wlan_visualizer
{
	/// <summary> Description: Implements the file menu.
	///           This contents menu items for all file operations</summary>
	/// <remark> Save, Save As and Export are disabled initially</remark>
	/// <see cref="WLANVisualizer"/>
	public class cFileMenu
	{
		/// <summary>
		/// This is null until the parent property is set. Every handler dereferences it, so it must
		/// be assigned before the menu is used.
		/// </summary>
		private WLANVisualizer WLANParent;
		
		private Hashtable menuItems = new Hashtable();
			
		/// <summary> Constructor
		/// <param name="myMenu">This menu will be attached to</param>>
		/// </summary>
		public cFileMenu(MenuControl myMenu)
		{
			///////////////
			//FILE-MENU  //
			///////////////

			MenuCommand mFile = new MenuCommand("&File");
			MenuCommand mFileNew = new MenuCommand("&New Building...",Shortcut.CtrlN,new EventHandler(this.OnNewBuilding));
			MenuCommand mFileOpen = new MenuCommand("&Open Building...",Shortcut.CtrlO,new EventHandler(this.OnOpen));
			MenuCommand mFileDash1 = new MenuCommand("-");
			MenuCommand mFileSave = new MenuCommand("&Save",Shortcut.CtrlS,new EventHandler(this.OnSave));
			MenuCommand mFileSaveAs = new MenuCommand("Save As...",Shortcut.CtrlShiftS,new EventHandler(this.OnSaveAs));
			MenuCommand mFileExport = new MenuCommand("Export...",new EventHandler(this.OnExport));
			MenuCommand mFileQuit = new MenuCommand("&Quit",Shortcut.CtrlQ,new EventHandler(this.OnQuit));

			// These items stay disabled until a building is loaded. The parent reaches them
			// through the keys registered below.
			mFileSave.Enabled = false;
			mFileExport.Enabled = false;
			mFileSaveAs.Enabled = false;

			mFile.MenuCommands.Add(mFileNew);
			mFile.MenuCommands.Add(mFileOpen);
			mFile.MenuCommands.Add(mFileDash1);
			mFile.MenuCommands.Add(mFileSave);
			mFile.MenuCommands.Add(mFileSaveAs);
			mFile.MenuCommands.Add(mFileDash1);
			mFile.MenuCommands.Add(mFileExport);
			mFile.MenuCommands.Add(mFileDash1);
			mFile.MenuCommands.Add(mFileQuit);

			// The keys "fileSave", "fileSaveAs" and "fileExport" are how other code finds these
			// items. Renaming them breaks those lookups.
			menuItems.Add("fileSave",mFileSave);
			menuItems.Add("fileSaveAs",mFileSaveAs);
			menuItems.Add("fileExport",mFileExport);
			myMenu.MenuCommands.Add(mFile);
		}

		/// <summary> Used to get corresponding parent class</summary>
		public WLANVisualizer parent
		{
			get { return this.WLANParent; }
			set { this.WLANParent = value; }
		}

		/// <summary> Handles click-event.
		/// Quits the applications and closes the corresponding building. Closed confirmation dialog if building hasn't been saved</summary>
		private void OnQuit(object sender, System.EventArgs e)
		{
			if( !WLANParent.fileModified )
			{
				Application.Exit();
			}
			else
			{
				// Confirmation diaolg
				DialogResult confirm = MessageBox.Show("This file has been modified. Do you want to save the changes?","Warning",MessageBoxButtons.YesNoCancel,MessageBoxIcon.Question,MessageBoxDefaultButton.Button1);
				// No exits without saving. Cancel leaves everything as it was. Yes saves first and
				// then exits.
				if( confirm == DialogResult.No)		//Exit w/o saving
				{
					Application.Exit();
				}
				else if( confirm == DialogResult.Cancel )	//Abort
				{
					return;
				}
				else 	//Save and exit
				{ 	if(WLANParent.buildingFilePath.Equals(""))  //Path is unknown
					{
						// If the user cancels the Save As dialog, the application stays open and
						// nothing is saved.
						WLANParent.showSaveBuildingAsDialog();
						if(WLANParent.dialogResult == DialogResult.Cancel)
						{
							return;
						}
						Application.Exit();
					}
					else		//Path is known
					{
						// The building is saved to the known path without a dialog, and the
						// application exits right after.
						c_archiver.save(WLANParent.buildingFilePath,WLANParent.building,true);
						// Free resources and quit
						Application.Exit();
					}

				}
			}
			
			
		}

		/// <summary> Handles the click event.
		/// Saves the building to its current file path.</summary>
		private void OnSave(object sender, System.EventArgs e)
		{
			c_archiver.save(WLANParent.buildingFilePath,WLANParent.building,true);
			// Clearing the flag keeps the quit, open and new actions from asking to save again.
			WLANParent.fileModified = false;
		}

		/// <summary> Handles the click event.
		/// Closes the building and opens a new one. Asks if user wants to save first</summary>
		private void OnOpen(object sender, System.EventArgs e)
		{
			//Confirmation box
			if( WLANParent.fileModified )
			{
				DialogResult confirm = MessageBox.Show("This file has been modified. Do you want to save the changes?","Warning",MessageBoxButtons.YesNoCancel,MessageBoxIcon.Question,MessageBoxDefaultButton.Button1);
				if( confirm == DialogResult.Cancel )
				{
					return;
				}
				else if( confirm == DialogResult.Yes)
				{
					// With a known path, the building is saved silently before the open dialog is
					// shown. Without one, the user is asked for a path.
					if(!WLANParent.buildingFilePath.Equals(""))
					{
					c_archiver.save(WLANParent.buildingFilePath,WLANParent.building,true);				
					}
					else
					{
						WLANParent.showSaveBuildingAsDialog();
						if(WLANParent.dialogResult == DialogResult.Cancel)
						{
							return;
						}
					}
				}
			}
			
			//Open new building
			WLANParent.showOpenBuildingDialog();
		}

		/// <summary> Shows the save dialog</summary>
		/// <see cref="WLANVisualizer.showSaveBuildingAsDialog"> For more information</see>
		private void OnSaveAs(object sender, System.EventArgs e)
		{
			WLANParent.showSaveBuildingAsDialog();
		}

		/// <summary> Handles the click event.
		/// Closes the building and opens a wizard for a newly created building. </summary>
		private void OnNewBuilding(object sender, System.EventArgs e)
		{
			//Confirmation dialog
			if( WLANParent.fileModified )
			{
				// Warning dialog
				DialogResult confirm = MessageBox.Show("This file has been modified. Do you want to save the changes?","Warning",MessageBoxButtons.YesNoCancel,MessageBoxIcon.Question,MessageBoxDefaultButton.Button1);
				// Yes always goes through the Save As dialog here, even when the building already
				// has a path.
				if( confirm == DialogResult.Yes )		//Yes will show the save dialog and proceed afterwards
				{
					WLANParent.showSaveBuildingAsDialog();
					if( WLANParent.dialogResult == DialogResult.Cancel)
					{
						return;
					}
				}
				else if( confirm == DialogResult.Cancel )		//Cancel will exit this method
				{
					return;
				}
			}
			
			//Open new building wizard
			newBuildingWizard nbw = new newBuildingWizard(WLANParent,WLANParent.buildingMenu);
			// The wizard is shown without blocking, so this handler returns before the new
			// building exists.
			nbw.Show();
		}
		
		
		#region  Export

		private void OnExport(object sender, System.EventArgs e)
		{
			WLANParent.showSaveExportDialog();
		}
		#endregion
		#region  Implement common functions to all menus

		public void enableMenuItem(MenuCommand command) { command.Enabled=true; }
		public void disableMenuItem(MenuCommand command) { command.Enabled=false; }
		
		/// <summary> Return a collection of all menu items in this menu</summary>
		public Hashtable getMenuItems()
		{
			return menuItems;
		}

		#endregion

	}	
}
