/*
 * Drives the main WLANVisualizer window through its menus, private event handlers and dialogs,
 * against a two-floor building that the constructor writes to a fresh temp folder and opens. Each
 * test starts from that state: a 200x100 plan on both floors, one measured point on the ground
 * floor, one station and a scale of 10. The helpers find menu entries by their visible text, call
 * non-public methods by reflection, and feed left-button mouse events to the drawing panel. Test
 * parallelization is turned off for the whole assembly, so windows from different tests never run
 * at the same time.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Crownwood.Magic.Menus;
using n_wlan_visualizer;
using n_wvis_core;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace tests
{
	/// <summary>
	/// The main window's jobs, run through its own handlers under Xvfb.
	/// </summary>
	public class WindowTests : IDisposable
	{
		/// <summary>
		/// The GUID suffix gives each test class instance its own folder, and xUnit creates a new
		/// instance per test, so no test sees files left by another.
		/// </summary>
		private readonly string sDir = Path.Combine(Path.GetTempPath(), "wvis_window_" + Guid.NewGuid().ToString("N"));
		private readonly WLANVisualizer w = new WLANVisualizer();

		public WindowTests()
		{
			Directory.CreateDirectory(sDir);
			// The 200x100 size is what later tests expect as the drawing panel size at normal
			// zoom.
			using (Bitmap b = new Bitmap(200, 100))
			{
				using (Graphics g = Graphics.FromImage(b)) { g.Clear(Color.White); g.DrawLine(Pens.Black, 0, 50, 199, 50); }
				b.Save(Path.Combine(sDir, "plan.png"), ImageFormat.Png);
			}
			c_building cBuilding = new c_building();
			cBuilding.Name = "Lab";
			foreach (string sName in new[] { "Ground", "First" })
			{
				c_floor cFloor = new c_floor(sName);
				// Ground gets altitude 0, every other floor 3.
				cFloor.Altitude = sName == "Ground" ? 0 : 3;
				cFloor.FloorViewer.FileName = "plan.png";
				cFloor.FloorViewer.load_groundplan(sDir + "\\");
				cBuilding.add_floor(cFloor);
			}
			// The point at (40,40) with quality 0.8 is what the drag, zoom and search tests act
			// on.
			c_measurement cPoint = new c_measurement(40, 40, 0, 0.8);
			cPoint.Note = "Room 12 window";
			((c_floor)cBuilding.get_floor(0)).MeasurementList.add(cPoint);
			((c_floor)cBuilding.get_floor(0)).StationList.add(new c_station(150, 60, 0, "AP1"));
			// Scale 10 is the baseline that the calibration and reopen tests compare against.
			cBuilding.Scale = 10;
			// Saving with c_archiver and then calling openBuilding makes every test start from the
			// window's real load path.
			c_archiver.save(Path.Combine(sDir, "lab.wlan"), cBuilding, true);
			w.openBuilding(Path.Combine(sDir, "lab.wlan"));
		}

		public void Dispose()
		{
			w.Dispose();
			// The recursive delete also removes the copies and exports that some tests write
			// inside this folder.
			Directory.Delete(sDir, true);
		}

		/// <summary>
		/// Walks the menu one level per string, matching Text exactly, including the '&amp;'
		/// accelerator. If several entries match, the last one wins. If a level has no match, found
		/// is null and the next step throws.
		/// </summary>
		private MenuCommand menu(params string[] sPath)
		{
			MenuCommands commands = w.menuControl.MenuCommands;
			MenuCommand found = null;
			foreach (string sText in sPath)
			{
				found = null;
				foreach (MenuCommand c in commands)
				{
					if (c.Text == sText) { found = c; }
				}
				commands = found.MenuCommands;
			}
			return found;
		}

		/// <summary>
		/// GetMethod returns null for an unknown name, so a misspelt handler fails at Invoke, and
		/// exceptions from the handler arrive wrapped in TargetInvocationException.
		/// </summary>
		private static void call(object o, string sMethod, params object[] args)
		{
			o.GetType().GetMethod(sMethod, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(o, args);
		}

		private void mouse(string sHandler, int x, int y)
		{
			// Coordinates are panel pixels, so they scale with the current zoom.
			call(w, sHandler, w.drawingPanel, new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
		}

		[Fact]
		public void OpenFillsFloorsMenuAndDrawsTheFirstFloor()
		{
			MenuCommand floors = menu("&View", "Floors");
			Assert.Equal(new[] { "Ground", "First" }, new[] { floors.MenuCommands[0].Text, floors.MenuCommands[1].Text });
			Assert.Equal("Ground", w.floor.Name);
			Assert.Equal(new Size(200, 100), w.drawingPanel.Size);
			Assert.True(menu("&Building", "Add Point").Enabled);
			Assert.False(w.fileModified);

			floors.MenuCommands[1].PerformClick();
			Assert.Equal("First", w.floor.Name);
			Assert.Equal("WLAN-Visualizer - Lab - First", w.Text);
		}

		[Fact]
		public void AddPointPlacesItAtThePanelCentreAndTheNextBesideIt()
		{
			// Clearing the constructor's point makes indices 0 and 1 the two added ones. The
			// expected (100,50) is the centre of the 200x100 panel, and -1 marks an unmeasured
			// quality.
			w.floor.MeasurementList.clear();
			w.buildingMenu.OnAddPoint(this, EventArgs.Empty);
			w.buildingMenu.OnAddPoint(this, EventArgs.Empty);
			c_measurement first = (c_measurement)w.floor.MeasurementList.get(0);
			c_measurement second = (c_measurement)w.floor.MeasurementList.get(1);
			Assert.Equal(new[] { 100.0, 50.0, -1 }, new[] { first.X, first.Y, first.Quality });
			Assert.True(second.X > first.X && second.Y > first.Y);
			Assert.Same(first, w.get_selected_measuring_point(100, 50));
		}

		[Fact]
		public void PaintAndStationModeClicksAddItemsAndDraggingMovesThem()
		{
			w.paintMode = true;
			// In paint mode a press and release adds a point, giving a count of 2 with the
			// constructor's point, and that point becomes w.point.
			mouse("drawingPanel_MouseDown", 20, 80);
			mouse("drawingPanel_MouseUp", 20, 80);
			Assert.Equal(2, w.floor.MeasurementList.Count);
			Assert.Equal(20, w.point.X);

			w.paintMode = false;
			w.stationMode = true;
			// In station mode MouseDown alone adds the station and clears the selected point.
			mouse("drawingPanel_MouseDown", 100, 20);
			Assert.Equal(2, w.floor.StationList.Count);
			Assert.Null(w.point);

			w.stationMode = false;
			// With no mode set, pressing on the existing point at (40,40) grabs it, and the move
			// and release drop it at (60,70).
			mouse("drawingPanel_MouseDown", 40, 40);
			mouse("drawingPanel_MouseMove", 60, 70);
			mouse("drawingPanel_MouseUp", 60, 70);
			c_measurement moved = (c_measurement)w.floor.MeasurementList.get(0);
			Assert.Equal(new[] { 60.0, 70.0 }, new[] { moved.X, moved.Y });
			Assert.Same(moved, w.point);
			Assert.True(w.fileModified);
		}

		[Fact]
		public void ZoomAndFiltersChangeWhatIsHit()
		{
			// At 200% the point at (40,40) is drawn at (80,80) and the station at (150,60) at
			// (300,120), which is where the hits are tested.
			w.viewMenu.On200(this, EventArgs.Empty);
			Assert.Equal(new Size(400, 200), w.drawingPanel.Size);
			Assert.NotNull(w.get_selected_measuring_point(80, 80));

			menu("&View", "Measured Points").PerformClick();
			Assert.Null(w.get_selected_measuring_point(80, 80));
			menu("&View", "Stations").PerformClick();
			Assert.Null(w.get_selected_station(300, 120));
		}

		[Fact]
		public void CalibrationLineSetsTheBuildingScale()
		{
			w.calibrationMode = true;
			mouse("drawingPanel_MouseDown", 10, 10);
			// A vertical drag from y=10 to y=110 gives a line length of 100 pixels.
			mouse("drawingPanel_MouseMove", 10, 110);
			Assert.Equal(100, w.LineLength);
			cCalibrate cDialog = new cCalibrate(w);
			// Both a non-number and zero must be refused with exactly one message box, leaving the
			// scale at 10.
			foreach (string sLength in new[] { "abc", "0" })
			{
				cDialog.Controls["lengthBox"].Text = sLength;
				int iShown = 0;
				// The timer is started before the click because the message box is modal. Its
				// ticks still fire while the box runs, and they close it, found by type name.
				Timer answer = new Timer { Interval = 100 };
				answer.Tick += delegate
				{
					Form cMessage = null;
					foreach (Form f in Application.OpenForms)
						if (f.GetType().Name == "MessageBoxForm") { cMessage = f; }
					if (cMessage != null) { iShown++; cMessage.Close(); }
				};
				answer.Start();
				call(cDialog, "okButton_Click", cDialog, EventArgs.Empty);
				answer.Dispose();
				Assert.Equal(1, iShown);
				Assert.Equal(10, w.building.Scale);
			}
			// 100 pixels over a length of 5 gives 100 / 5 = 20, and the interpolator must pick up
			// the same scale.
			cDialog.Controls["lengthBox"].Text = "5";
			call(cDialog, "okButton_Click", cDialog, EventArgs.Empty);
			Assert.Equal(20, w.building.Scale);
			Assert.Equal(20, ((c_interpolator)w.building.Interpolator).Scale);
		}

		[Fact]
		public void StartInterpolationFromTheMenuFillsTheOverlay()
		{
			menu("Interpolation", "Start Interpolation").PerformClick();
			Bitmap overlay = w.building.get_floor(0).InterpolatorViewer.MainBitmap;
			Assert.NotNull(overlay);
			// A non-zero alpha at (50,50) shows that the overlay was painted there and not left
			// transparent.
			Assert.NotEqual(0, overlay.GetPixel(overlay.Width / 4, overlay.Height / 2).A);
			Assert.False(w.progressBar.Visible);
			Assert.NotNull(menu("Interpolation", "Start Interpolation"));
			Assert.True(w.fileModified);
		}

		[Fact]
		public void SaveAsCarriesThePlansAndOpenKeepsEverything()
		{
			string sOther = Path.Combine(sDir, "copy");
			Directory.CreateDirectory(sOther);
			w.floor.MeasurementList.add(new c_measurement(5, 6, 0, 0.25));
			// The name has no extension, yet the reopen reads moved.wlan, and the plan image must
			// be copied into the new folder.
			w.saveBuildingAs(Path.Combine(sOther, "moved"));
			Assert.True(File.Exists(Path.Combine(sOther, "plan.png")));
			Assert.False(w.fileModified);

			WLANVisualizer reopened = new WLANVisualizer();
			reopened.openBuilding(Path.Combine(sOther, "moved.wlan"));
			Assert.Equal(2, reopened.floor.MeasurementList.Count);
			Assert.Equal(0.25, ((c_measurement)reopened.floor.MeasurementList.get(1)).Quality);
			Assert.Equal(10, reopened.building.Scale);
			reopened.Dispose();
		}

		[Fact]
		public void ExportWritesIndexAPageAndAnImagePerFloor()
		{
			// The export templates are read from the test output directory.
			w.sTemplatesPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Templates");
			string sOut = Path.Combine(sDir, "export");
			Directory.CreateDirectory(sOut);
			w.exportBuilding(sOut);
			foreach (string sFile in new[] { "index.html", "Ground.html", "First.html", "Ground.jpg", "First.jpg" })
			{
				Assert.True(File.Exists(Path.Combine(sOut, sFile)), sFile);
			}
			// After the export the window must be back on the first floor at normal size.
			Assert.Equal("Ground", w.floor.Name);
			Assert.Equal(new Size(200, 100), w.drawingPanel.Size);
		}

		[Fact]
		public void ChangeGroundplanShowsTheNewPlanAtOnce()
		{
			using (Bitmap b = new Bitmap(150, 90)) { b.Save(Path.Combine(sDir, "plan2.png"), ImageFormat.Png); }
			menu("&Building", "Change Groundplan...").PerformClick();
			Form cDialog = null;
			foreach (Form f in Application.OpenForms) { if (f is cChangeGroundplan) cDialog = f; }
			// The private sFilePath field is set directly, in place of choosing a file in the
			// picker.
			cDialog.GetType().GetField("sFilePath", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(cDialog, Path.Combine(sDir, "plan2.png"));
			call(cDialog, "okButton_Click", cDialog, EventArgs.Empty);
			Assert.Equal(new Size(150, 90), w.drawingPanel.Size);
		}

		[Fact]
		public void ShowHelpHandsTheHelpPageToTheBrowser()
		{
			string sOut = Path.Combine(sDir, "browser.txt");
			string sScript = Path.Combine(sDir, "browser.sh");
			// The fake browser writes its first argument to a .part file and then renames it, so
			// the polling loop never reads a half-written file. The test expects Show Help to
			// launch whatever the BROWSER variable names.
			File.WriteAllText(sScript, "#!/bin/sh\necho \"$1\" > " + sOut + ".part && mv " + sOut + ".part " + sOut + "\n");
			System.Diagnostics.Process.Start("chmod", "+x " + sScript).WaitForExit();
			Environment.SetEnvironmentVariable("BROWSER", sScript);
			w.sLocalPath = AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar);
			w.Show();
			menu("&Help", "Show Help...").PerformClick();
			// Polls at most 100 times at 100 ms, about ten seconds.
			for (int i = 0; i < 100 && !File.Exists(sOut); i++) { System.Threading.Thread.Sleep(100); }
			Assert.Equal(Path.Combine(w.sLocalPath, "Help/html/index.html"), File.ReadAllText(sOut).Trim());
			Assert.True(w.Visible);
		}

		[Fact]
		public void SearchFindsAPointByItsNote()
		{
			cSearch cDialog = new cSearch(w);
			((TextBox)cDialog.Controls["cSearchInputbox"]).Text = "room 12";
			call(cDialog, "searchButton_Click", cDialog, EventArgs.Empty);
			Assert.Equal("Room 12 window", w.point.Note);
			Assert.True(menu("&Building", "Delete Point").Enabled);
		}
	}
}
