/*
 * Drives the main window's dialogs through their private handlers by reflection, filling text
 * boxes by control name instead of typing. Each instance makes its own temporary folder with two
 * 120x80 white plans in a plans subfolder and an empty house folder that receives building files,
 * copied plans and exported pages; Dispose disposes the main window and deletes the folder. The
 * tests check what each dialog leaves in the main window's state and on disk, as well as the
 * legend statistics, the HTML export, the easter egg form and the preferences dialog.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using n_wlan_visualizer;
using n_wvis_core;
using Xunit;

namespace tests
{
	/// <summary>
	/// The dialogs and the export templates, run through the forms' own handlers under Xvfb.
	/// </summary>
	public class DialogTests : IDisposable
	{
		private readonly string sDir = Path.Combine(Path.GetTempPath(), "wvis_dialog_" + Guid.NewGuid().ToString("N"));
		private readonly string sHouse;
		/// <summary>
		/// One main window per test instance; the dialogs get this window and write their results
		/// into its fields.
		/// </summary>
		private readonly WLANVisualizer w = new WLANVisualizer();

		public DialogTests()
		{
			sHouse = Path.Combine(sDir, "house");
			Directory.CreateDirectory(sHouse);
			Directory.CreateDirectory(Path.Combine(sDir, "plans"));
			foreach (string sName in new[] { "ground.png", "upper.png" })
			{
				using (Bitmap b = new Bitmap(120, 80))
				{
					using (Graphics g = Graphics.FromImage(b)) { g.Clear(Color.White); }
					b.Save(Path.Combine(sDir, "plans", sName), ImageFormat.Png);
				}
			}
		}

		public void Dispose()
		{
			w.Dispose();
			Directory.Delete(sDir, true);
		}

		/// <summary>
		/// Invokes a non-public instance method by name, so a test can press a button or call an
		/// inner step without a real click.
		/// </summary>
		private static object call(object o, string sMethod, params object[] args)
		{
			return o.GetType().GetMethod(sMethod, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(o, args);
		}

		/// <summary>
		/// Searches nested controls by name and sets the first match, which must be a TextBox.
		/// </summary>
		private static void set(Form f, string sBox, string sText)
		{
			((TextBox)f.Controls.Find(sBox, true)[0]).Text = sText;
		}

		/// <summary>
		/// Valid input that single tests overwrite to make it invalid. The file box has no
		/// extension and the altitude uses a decimal comma; the first test expects house.wlan and
		/// 2.5 from them.
		/// </summary>
		private newBuildingWizard filledWizard()
		{
			newBuildingWizard cWizard = new newBuildingWizard(w, w.buildingMenu);
			set(cWizard, "buildingNameBox", "House");
			set(cWizard, "fileBox", Path.Combine(sHouse, "house"));
			set(cWizard, "floorNameBox", "Ground");
			set(cWizard, "altitudeBox", "2,5");
			set(cWizard, "groundplanBox", Path.Combine(sDir, "plans", "ground.png"));
			return cWizard;
		}

		/// <summary>
		/// A loaded building "House" (scale 10 pixels per meter) with floor "Ground" at 0 m.
		/// </summary>
		private void loadHouse()
		{
			// The plan is copied beside the building file first, because the floor stores only the
			// relative name ground.png.
			File.Copy(Path.Combine(sDir, "plans", "ground.png"), Path.Combine(sHouse, "ground.png"));
			c_building cBuilding = new c_building();
			cBuilding.Name = "House";
			c_floor cFloor = new c_floor("Ground");
			cFloor.FloorViewer.FileName = "ground.png";
			cBuilding.add_floor(cFloor);
			cBuilding.Scale = 10;
			c_archiver.save(Path.Combine(sHouse, "house.wlan"), cBuilding, true);
			// The main window gets both the building and its file path, which the add-floor tests
			// need in order to copy plans beside that file.
			w.loadBuilding(cBuilding, Path.Combine(sHouse, "house.wlan"));
		}

		[Fact]
		public void WizardSavesAndLoadsTheBuildingWithThePlanCopiedBesideIt()
		{
			// Finishing is expected to save house.wlan, copy the plan beside it, and load the
			// building into the main window with its only floor selected.
			call(filledWizard(), "finishButton_Click", null, EventArgs.Empty);
			string sFile = Path.Combine(sHouse, "house.wlan");
			Assert.Equal(sFile, w.buildingFilePath);
			Assert.True(File.Exists(Path.Combine(sHouse, "ground.png")));
			c_building cSaved = c_archiver.load(sFile);
			c_floor cFloor = (c_floor)cSaved.get_floor(0);
			// Altitude 2.5 comes from the "2,5" entry; the width and height come from the loaded
			// plan.
			Assert.Equal(("House", 1, "Ground", 2.5, "ground.png", 120, 80),
				(cSaved.Name, cSaved.Count, cFloor.Name, cFloor.Altitude, cFloor.FloorViewer.FileName, cFloor.FloorViewer.Width, cFloor.FloorViewer.Height));
			Assert.Equal("House", w.building.Name);
			Assert.Same(w.building.get_floor(0), w.floor);
		}

		[Theory]
		[InlineData("buildingNameBox", " ", "name for the building")]
		[InlineData("fileBox", "", "file of the building")]
		[InlineData("altitudeBox", "two", "altitude must be a number")]
		[InlineData("groundplanBox", "", "ground plan")]
		public void WizardRefusesIncompleteInput(string sBox, string sText, string sMessage)
		{
			newBuildingWizard cWizard = filledWizard();
			set(cWizard, sBox, sText);
			// createBuilding returns an error message instead of throwing, and only part of it is
			// checked. A name of one space counts as missing.
			Assert.Contains(sMessage, (string)call(cWizard, "createBuilding"));
			// A refused wizard must write nothing and leave the main window without a building.
			Assert.Empty(Directory.GetFiles(sHouse));
			Assert.Null(w.building);
		}

		[Fact]
		public void AddFloorAddsAndShowsTheFloorAndClearsTheMenuFlagOnClose()
		{
			loadHouse();
			// Set beforehand so the test can see the dialog clear it when it closes.
			w.buildingMenu.b_addFloorDialogOpen = true;
			addFloorForm cDialog = new addFloorForm(w);
			cDialog.Show();
			set(cDialog, "nameBox", "Upper");
			set(cDialog, "altitudeBox", "3");
			set(cDialog, "groundplanBox", Path.Combine(sDir, "plans", "upper.png"));
			// The OK handler is expected to add the floor, select it, copy its plan beside the
			// building file and mark the building modified.
			call(cDialog, "okButton_Click", null, EventArgs.Empty);
			Assert.Equal(2, w.building.Count);
			Assert.Same(w.building.get_floor("Upper"), w.floor);
			Assert.Equal((3.0, "upper.png", 120), (w.floor.Altitude, w.floor.FloorViewer.FileName, w.floor.FloorViewer.Width));
			Assert.True(File.Exists(Path.Combine(sHouse, "upper.png")));
			Assert.True(w.b_floor_available && w.fileModified);
			Assert.False(w.buildingMenu.b_addFloorDialogOpen);
		}

		[Theory]
		[InlineData("Ground", "5", "Floor with the same Name already exists!")]
		[InlineData("Upper", "0", "Floor with the same Altitude already exists!")]
		public void AddFloorReportsADuplicateAndAddsNothing(string sName, string sAltitude, string sMessage)
		{
			loadHouse();
			addFloorForm cDialog = new addFloorForm(w);
			set(cDialog, "nameBox", sName);
			set(cDialog, "altitudeBox", sAltitude);
			set(cDialog, "groundplanBox", Path.Combine(sDir, "plans", "upper.png"));
			// addFloor returns the building's exception message as text instead of throwing, and
			// the building keeps its single floor. Ground already holds both the name Ground and
			// the altitude 0, so either input clashes.
			Assert.Equal(sMessage, (string)call(cDialog, "addFloor"));
			Assert.Equal(1, w.building.Count);
		}

		/// <summary>
		/// Measured 0.2 and 0.8 near a station, an unmeasured point far off: interpolated, the far
		/// point gets the dummy 0, the measured points their own value.
		/// </summary>
		[Theory]
		[InlineData(false, true, 0.2)]
		[InlineData(true, false, 0.2)]
		[InlineData(true, true, 0.0)]
		public void LegendGivesTheRangeOfMeasuredOrOfUpToDateInterpolatedQuality(bool bShowInterpolated, bool bNothingChanged, double dMin)
		{
			c_building cBuilding = new c_building();
			c_floor cFloor = new c_floor("Ground");
			cFloor.MeasurementList.add(new c_measurement(10, 10, 0, 0.2));
			cFloor.MeasurementList.add(new c_measurement(20, 10, 0, 0.8));
			// Quality -1 marks this far point as unmeasured.
			cFloor.MeasurementList.add(new c_measurement(500, 500, 0, -1));
			cFloor.StationList.add(new c_station(15, 10, 0, "AP"));
			cBuilding.add_floor(cFloor);
			cBuilding.Interpolator.CreateDummys = true;
			cBuilding.Interpolator.RelevanceDistance = 50;
			w.building = cBuilding;
			w.floor = cFloor;
			w.bShowInterpolatedQuality = bShowInterpolated;
			// Interpolated values count only when shown and up to date; in either of the other
			// cases the range comes from the measured values, so the minimum stays 0.2.
			w.bNothingChanged = bNothingChanged;

			// The statistics are minimum, maximum and range, where index 2 is maximum minus
			// minimum.
			double[] dStatistics = legendForm.get_statistics(w);
			Assert.Equal(dMin, dStatistics[0], 9);
			Assert.Equal(0.8, dStatistics[1], 9);
			Assert.Equal(0.8 - dMin, dStatistics[2], 9);
			legendForm cLegend = new legendForm(w);
			// The label shows the maximum as a percentage formatted in the current culture, so the
			// expected text is built the same way.
			Assert.Equal((80.0).ToString("0.0") + " %", cLegend.Controls.Find("maxLabel", true)[0].Text);

			cFloor.MeasurementList.clear();
			// With no measurements there are no statistics, and the range label shows a dash.
			Assert.Null(legendForm.get_statistics(w));
			Assert.Equal("-", new legendForm(w).Controls.Find("rangeLabel", true)[0].Text);
		}

		[Fact]
		public void ExportThroughTheShippedTemplatesLinksTheBuildingsPages()
		{
			c_building cBuilding = new c_building();
			cBuilding.Name = "Tower";
			cBuilding.add_floor(new c_floor("Ground"));
			c_floor cRoof = new c_floor("Roof");
			cRoof.Altitude = 3;
			cBuilding.add_floor(cRoof);
			w.building = cBuilding;
			w.buildingFilePath = Path.Combine(sHouse, "tower.wlan");
			// The templates come from the Templates folder in the test's output directory.
			w.sTemplatesPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Templates");
			// The constructor itself writes index.html and one page per floor, named after the
			// floor, into the target folder.
			new c_export(cBuilding, sHouse, w);

			// The index must link every floor page by floor name and name the building file; each
			// floor page must show its image and link back to the index and to the other floors.
			string sIndex = File.ReadAllText(Path.Combine(sHouse, "index.html"));
			string sRoof = File.ReadAllText(Path.Combine(sHouse, "Roof.html"));
			foreach (string s in new[] { "<h1>Tower</h1>", "<a href=\"Ground.html\">Ground</a>", "<a href=\"Roof.html\">Roof</a>", "href=\"style/style.css\"", "tower.wlan" })
				Assert.Contains(s, sIndex);
			foreach (string s in new[] { "Tower: Roof", "src=\"Roof.jpg\"", "<a href=\"index.html\">", "<a href=\"Ground.html\">Ground</a>", "href=\"style/style.css\"" })
				Assert.Contains(s, sRoof);
			Assert.DoesNotContain("$", sIndex + sRoof);
		}

		/// <summary>
		/// Records whether the form's bounds were ever set from a thread other than the one that
		/// created it.
		/// </summary>
		private class WatchedEgg : EasterEgg
		{
			private readonly System.Threading.Thread tOwner = System.Threading.Thread.CurrentThread;
			public bool bMovedByAnotherThread;

			protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
			{
				// OR-assigned, so a single move from another thread keeps the flag set.
				bMovedByAnotherThread |= System.Threading.Thread.CurrentThread != tOwner;
				base.SetBoundsCore(x, y, width, height, specified);
			}
		}

		/// <summary>
		/// The egg is shown a little after it is made, as the program shows it. The closing handler
		/// hides it and waits, so that its thread has ended before the form is disposed.
		/// </summary>
		[Fact]
		public void EasterEggMovesOnceShownAndTheMagicWordClosesIt()
		{
			WatchedEgg cEgg = new WatchedEgg();
			cEgg.FormClosing += delegate { cEgg.Hide(); System.Threading.Thread.Sleep(200); };
			System.Threading.Thread.Sleep(200);
			cEgg.Show();
			// Pumps messages for about 400 ms so the form settles before its start position is
			// read.
			for (int i = 0; i < 20; i++) { Application.DoEvents(); System.Threading.Thread.Sleep(20); }
			Point pStart = cEgg.Location;
			// Waits up to 100 rounds of 20 ms, about 2 s, for the first move.
			for (int i = 0; i < 100 && cEgg.Location == pStart; i++) { Application.DoEvents(); System.Threading.Thread.Sleep(20); }
			Assert.NotEqual(pStart, cEgg.Location);
			// Every move is expected to happen on the creating thread.
			Assert.False(cEgg.bMovedByAnotherThread);
			// The keys go straight to the protected OnKeyPress. The first sequence is expected to
			// leave the form open and the second to close and dispose it.
			foreach (char c in "müxscha")
				call(cEgg, "OnKeyPress", new KeyPressEventArgs(c));
			Assert.True(cEgg.Visible);
			foreach (char c in "mümüscha")
				call(cEgg, "OnKeyPress", new KeyPressEventArgs(c));
			Assert.True(cEgg.IsDisposed);
		}

		[Fact]
		public void PreferencesKeepAnExistingTemplatesFolder()
		{
			preferencesForm cDialog = new preferencesForm(w);
			// The dialog starts with the main window's current templates path.
			Assert.Equal(w.sTemplatesPath, cDialog.Controls.Find("templatesBox", true)[0].Text);
			set(cDialog, "templatesBox", sHouse + Path.DirectorySeparatorChar);
			call(cDialog, "okButton_Click", null, EventArgs.Empty);
			// For an existing folder, OK is expected to store the path without its trailing
			// separator.
			Assert.Equal(sHouse, w.sTemplatesPath);
		}
	}
}
