using System;
using System.IO;
using Crownwood.Magic.Menus;
using System.Windows.Forms;
using System.Diagnostics;

namespace n_wlan_visualizer
{
	/// <summary> Description: Implements the help menu. Contents links to help files and the about dialog</summary>
	public class cHelpMenu
	{
		/// <summary>
		/// This must be set through parent before Show Help is clicked, because OnShowHelp reads
		/// sLocalPath from it.
		/// </summary>
		private WLANVisualizer WLANParent;

		/// <summary> Constructor
		/// <param name="myMenu">Will be used to attach the menu to.</param>
		/// </summary>
		public cHelpMenu(MenuControl myMenu)
		{
			///////////////
			//HELP-MENU  //
			///////////////

			MenuCommand mHelp = new MenuCommand("&Help");
			MenuCommand mHelpShowHelp = new MenuCommand("Show Help...",new EventHandler(this.OnShowHelp));
			MenuCommand mHelpAbout = new MenuCommand("About...",new EventHandler(this.OnAbout));
			mHelp.MenuCommands.Add(mHelpShowHelp);
			mHelp.MenuCommands.Add(new MenuCommand("-"));
			mHelp.MenuCommands.Add(mHelpAbout);
			myMenu.MenuCommands.Add(mHelp);
		}

		/// <summary> Gives a reference to the applications parent class. Necessary for most operations</summary>
		public WLANVisualizer parent
		{
			get { return this.WLANParent; }
			set { this.WLANParent = value; }
		}

		private void OnShowHelp(object sender, System.EventArgs e)
		{
			System.Diagnostics.Process p = new Process();
			// The help index is looked up under the application's local path. If it is missing, a
			// message is shown instead of starting a process.
			if(File.Exists(WLANParent.sLocalPath+"\\Help\\html\\index.html"))
			{
				p.StartInfo.FileName=WLANParent.sLocalPath+"\\Help\\html\\index.html";
				// Starting the process with an HTML file as FileName opens it in the program
				// registered for that file type. Mono cannot do that, so on Unix xdg-open gets the page.
				if(Environment.OSVersion.Platform == PlatformID.Unix)
				{
					p.StartInfo.Arguments = "\"" + p.StartInfo.FileName.Replace('\\', '/') + "\"";
					p.StartInfo.FileName = "xdg-open";
					p.StartInfo.UseShellExecute = false;
				}
				p.Start();
			}
			else
			{
				MessageBox.Show("The help files had been removed.\nPlease put the help files back to their location within the programm's folder.");
			}
			p.Dispose();
		}

		private void OnAbout(object sender, System.EventArgs e)
		{
			About aboutDialog = new About();
			// The About dialog is modal, so the menu waits until it is closed.
			aboutDialog.ShowDialog();
		}
	}
}
