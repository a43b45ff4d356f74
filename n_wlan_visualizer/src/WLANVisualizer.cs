/*
 * Holds the current building, the floor shown and the selected point or station, and the menu
 * wrappers reach all of this through their parent field. After a change of floor or building,
 * drawFloor must be called: it loads the ground plan when needed, sizes the drawing panel to plan
 * size times zoom, and refreshes the title and the enabled menu items. Painting runs through
 * cPaintHelp, which calls paintFloor back to draw the plan, the visible points and stations, the
 * selection box and the calibration line. The mouse handlers draw the calibration line, select,
 * add points or stations in paint or station mode, and drag the selection.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Crownwood.Magic.Menus;
using Crownwood.Magic.Docking;
using DalviRix;
using n_wvis_core;

namespace n_wlan_visualizer
{
	/// <summary>
	/// The main window: menus, toolbar, the drawing of the current floor and the property panel.
	/// </summary>
	public class WLANVisualizer : System.Windows.Forms.Form
	{
		public c_building building;
		public c_floor floor;
		/// <summary>
		/// The handlers in this class keep at most one of point and station set; selectionChanged
		/// shows that one in the property grid.
		/// </summary>
		public c_measurement point;
		public c_station station;
		/// <summary>
		/// Empty until the building is saved; saveBuildingAs then treats the new folder as the old
		/// one.
		/// </summary>
		public string buildingFilePath = "";
		/// <summary>
		/// Set by property edits and by adding or dragging on the plan; cleared by loadBuilding and
		/// saveBuildingAs.
		/// </summary>
		public bool fileModified = false;
		public DialogResult dialogResult;

		public string sLocalPath;
		public string sTemplatesPath;
		/// <summary>
		/// The ground plans lie beside the building file, so FloorViewer.FileName is relative to it.
		/// </summary>
		public string sBuildingImageDirectory = ".";
		public string s_floorFilePath = "";

		public cFileMenu fileMenu;
		public cEditMenu editMenu;
		public cViewMenu viewMenu;
		public cBuildingMenu buildingMenu;
		public cInterpolationMenu interpolationMenu;
		public cHelpMenu helpMenu;

		public bool bNothingChanged = false;
		public bool bShowInterpolatedQuality = false;
		public bool b_floor_available = false;
		/// <summary>
		/// While set, a mouse drag draws a magenta line instead of selecting, adding or moving
		/// anything.
		/// </summary>
		public bool calibrationMode = false;
		public bool paintMode = false;
		public bool stationMode = false;
		public bool showMeasuredPoints = true;
		public bool showUnmeasuredPoints = true;
		public bool showAccesspoints = true;

		/// <summary>
		/// -1 means no line has been started yet; paintFloor and MouseMove test the start X for
		/// this.
		/// </summary>
		public int iMouseStartX = -1;
		public int iMouseStartY = -1;
		public int iMouseEndX = -1;
		public int iMouseEndY = -1;
		/// <summary>
		/// Length of the calibration line in panel pixels, so it grows with the zoom; a drag from
		/// (0,0) to (30,40) gives 50.
		/// </summary>
		public double LineLength = 0;

		public Form addFloorDialogReference;
		/// <summary>
		/// This class uses its ConvertX/ConvertY to turn plan coordinates into panel pixels and
		/// ConvertBackX/ConvertBackY for the reverse.
		/// </summary>
		public PaintHelp cPaintHelp = new PaintHelp();
		public Content myPropertyContent;

		private float fScaleFactor = 1;
		private c_measuring_point_viewer cPointViewer = new c_measuring_point_viewer(10);
		/// <summary>
		/// Floor and plan file last loaded by drawFloor, so a plan is reloaded only when either of
		/// them changes.
		/// </summary>
		private c_floor cDrawnFloor;
		private string sDrawnPlan;
		/// <summary>
		/// True from a MouseDown that selected or created something until the next MouseUp.
		/// </summary>
		private bool bDragging = false;

		public MenuControl menuControl;
		public System.Windows.Forms.ToolBar toolbar;
		public System.Windows.Forms.Panel panel1;
		public System.Windows.Forms.Panel drawingPanel;
		public System.Windows.Forms.Panel myPropertyPanel;
		public System.Windows.Forms.PropertyGrid propertyGrid;
		public System.Windows.Forms.Panel statusPanel;
		public System.Windows.Forms.ProgressBar progressBar;
		public System.Windows.Forms.Label progressLabel;
		private System.Windows.Forms.ToolBarButton addPointButton;
		private System.Windows.Forms.ToolBarButton deletePointButton;
		private System.Windows.Forms.ToolBarButton addStationButton;
		private System.Windows.Forms.ToolBarButton deleteStationButton;
		private System.Windows.Forms.ToolBarButton paintModeButton;
		private System.Windows.Forms.ToolBarButton stationModeButton;
		/// <summary>
		/// Erforderliche Designervariable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public WLANVisualizer()
		{
			//
			// Erforderlich für die Windows Form-Designerunterstützung
			//
			InitializeComponent();

			sLocalPath = Application.StartupPath;
			// exportBuilding copies the style subfolder of this folder only when it exists.
			sTemplatesPath = sLocalPath + "\\Templates";

			fileMenu = new cFileMenu(menuControl);
			editMenu = new cEditMenu(menuControl);
			viewMenu = new cViewMenu(menuControl);
			buildingMenu = new cBuildingMenu(menuControl);
			interpolationMenu = new cInterpolationMenu(menuControl);
			helpMenu = new cHelpMenu(menuControl);
			// Each parent is set only after its constructor has run, so the menu constructors
			// cannot reach the form yet.
			fileMenu.parent = this;
			editMenu.parent = this;
			viewMenu.parent = this;
			buildingMenu.parent = this;
			interpolationMenu.parent = this;
			helpMenu.parent = this;

			myPropertyContent = new Content(myPropertyPanel, "Properties");
			// paintFloor is handed over as the drawing callback that DoPaint uses.
			cPaintHelp.StdInit(1, 1, new PaintHelp.PH_Comm(this.paintFloor));
			// With no building yet, every building item and every toolbar button starts disabled.
			updateMenuItems();
		}

		/// <summary>
		/// Die verwendeten Ressourcen bereinigen.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Vom Windows Form-Designer generierter Code
		/// <summary>
		/// Erforderliche Methode für die Designerunterstützung.
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
			this.menuControl = new Crownwood.Magic.Menus.MenuControl();
			this.toolbar = new System.Windows.Forms.ToolBar();
			this.addPointButton = new System.Windows.Forms.ToolBarButton();
			this.deletePointButton = new System.Windows.Forms.ToolBarButton();
			this.addStationButton = new System.Windows.Forms.ToolBarButton();
			this.deleteStationButton = new System.Windows.Forms.ToolBarButton();
			this.paintModeButton = new System.Windows.Forms.ToolBarButton();
			this.stationModeButton = new System.Windows.Forms.ToolBarButton();
			this.panel1 = new System.Windows.Forms.Panel();
			this.drawingPanel = new cDrawingPanel();
			this.myPropertyPanel = new System.Windows.Forms.Panel();
			this.propertyGrid = new System.Windows.Forms.PropertyGrid();
			this.statusPanel = new System.Windows.Forms.Panel();
			this.progressBar = new System.Windows.Forms.ProgressBar();
			this.progressLabel = new System.Windows.Forms.Label();
			this.panel1.SuspendLayout();
			this.myPropertyPanel.SuspendLayout();
			this.statusPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// menuControl
			// 
			this.menuControl.Dock = System.Windows.Forms.DockStyle.Top;
			this.menuControl.Name = "menuControl";
			// 
			// toolbar
			// 
			this.toolbar.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
			this.toolbar.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
																					   this.addPointButton,
																					   this.deletePointButton,
																					   this.addStationButton,
																					   this.deleteStationButton,
																					   this.paintModeButton,
																					   this.stationModeButton});
			this.toolbar.ButtonSize = new System.Drawing.Size(90, 22);
			this.toolbar.Dock = System.Windows.Forms.DockStyle.Top;
			this.toolbar.Name = "toolbar";
			this.toolbar.ShowToolTips = true;
			this.toolbar.TextAlign = System.Windows.Forms.ToolBarTextAlign.Right;
			this.toolbar.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolbar_ButtonClick);
			// 
			// toolbar buttons
			// 
			this.addPointButton.Text = "Add Point";
			this.deletePointButton.Text = "Delete Point";
			this.addStationButton.Text = "Add Station";
			this.deleteStationButton.Text = "Delete Station";
			this.paintModeButton.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
			this.paintModeButton.Text = "Paint Mode";
			this.paintModeButton.ToolTipText = "A click on the plan adds a measuring point";
			this.stationModeButton.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
			this.stationModeButton.Text = "Station Mode";
			this.stationModeButton.ToolTipText = "A click on the plan adds a station";
			// 
			// panel1
			// 
			this.panel1.AutoScroll = true;
			this.panel1.BackColor = System.Drawing.SystemColors.AppWorkspace;
			this.panel1.Controls.Add(this.drawingPanel);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel1.Name = "panel1";
			// 
			// drawingPanel
			// 
			this.drawingPanel.BackColor = System.Drawing.Color.White;
			this.drawingPanel.Location = new System.Drawing.Point(0, 0);
			this.drawingPanel.Name = "drawingPanel";
			this.drawingPanel.Size = new System.Drawing.Size(0, 0);
			this.drawingPanel.Paint += new System.Windows.Forms.PaintEventHandler(this.drawingPanel_Paint);
			this.drawingPanel.MouseDown += new System.Windows.Forms.MouseEventHandler(this.drawingPanel_MouseDown);
			this.drawingPanel.MouseMove += new System.Windows.Forms.MouseEventHandler(this.drawingPanel_MouseMove);
			this.drawingPanel.MouseUp += new System.Windows.Forms.MouseEventHandler(this.drawingPanel_MouseUp);
			// 
			// myPropertyPanel
			// 
			this.myPropertyPanel.Controls.Add(this.propertyGrid);
			this.myPropertyPanel.Dock = System.Windows.Forms.DockStyle.Right;
			this.myPropertyPanel.Name = "myPropertyPanel";
			this.myPropertyPanel.Size = new System.Drawing.Size(260, 500);
			// 
			// propertyGrid
			// 
			this.propertyGrid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.propertyGrid.Name = "propertyGrid";
			this.propertyGrid.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.propertyGrid_PropertyValueChanged);
			// 
			// statusPanel
			// 
			this.statusPanel.Controls.Add(this.progressBar);
			this.statusPanel.Controls.Add(this.progressLabel);
			this.statusPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.statusPanel.Name = "statusPanel";
			this.statusPanel.Size = new System.Drawing.Size(800, 24);
			// 
			// progressLabel
			// 
			this.progressLabel.Location = new System.Drawing.Point(4, 4);
			this.progressLabel.Name = "progressLabel";
			this.progressLabel.Size = new System.Drawing.Size(100, 16);
			this.progressLabel.Text = "Interpolating...";
			this.progressLabel.Visible = false;
			// 
			// progressBar
			// 
			this.progressBar.Location = new System.Drawing.Point(108, 4);
			this.progressBar.Name = "progressBar";
			this.progressBar.Size = new System.Drawing.Size(240, 16);
			this.progressBar.Visible = false;
			this.progressBar.VisibleChanged += new System.EventHandler(this.progressBar_VisibleChanged);
			// 
			// WLANVisualizer
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(1000, 700);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.myPropertyPanel);
			this.Controls.Add(this.statusPanel);
			this.Controls.Add(this.toolbar);
			this.Controls.Add(this.menuControl);
			this.Name = "WLANVisualizer";
			this.Text = "WLAN-Visualizer";
			this.panel1.ResumeLayout(false);
			this.myPropertyPanel.ResumeLayout(false);
			this.statusPanel.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Der Haupteinstiegspunkt für die Anwendung.
		/// </summary>
		[STAThread]
		static void Main() 
		{
			Application.Run(new WLANVisualizer());
		}

		/// <summary>
		/// Zoom of the drawing, 1 = 100 %; the drawing panel is resized to match.
		/// </summary>
		public float scaleFactor
		{
			get { return fScaleFactor; }
			set
			{
				fScaleFactor = value;
				// A plan of 800x600 at zoom 1.5 gives a panel of 1200x900.
				sizeDrawingPanel();
			}
		}

		#region Building and floors

		/// <summary>
		/// Makes a new or opened building the current one and shows its first floor.
		/// </summary>
		public void loadBuilding(c_building cBuilding, string sPath)
		{
			building = cBuilding;
			buildingFilePath = sPath;
			// The building is validated before its first floor is taken.
			building.validate();
			// A building without floors leaves floor null, so the panel shrinks to 0x0 and the
			// grid shows the building itself.
			floor = building.Count > 0 ? (c_floor)building.get_floor(0) : null;
			b_floor_available = floor != null;
			point = null;
			station = null;
			// Clearing the cached floor forces drawFloor to load the plan even when the new floor
			// equals the old one.
			cDrawnFloor = null;
			bNothingChanged = false;
			viewMenu.addItem();
			drawFloor();
			updatePropertyGrid(floor != null ? (object)floor : building);
			// Reset last, after the menus and the drawing have been set up for the loaded
			// building.
			fileModified = false;
		}

		/// <summary>
		/// Opens a building file and reports the ground plans that are missing beside it.
		/// </summary>
		public void openBuilding(string sPath)
		{
			// A load error reaches the caller; showOpenBuildingDialog catches it and reports it.
			c_building cBuilding = c_archiver.load(sPath);
			ArrayList alMissing = cBuilding.get_missing_groundplan_images(Path.GetDirectoryName(sPath) + "\\");
			// Missing plans only raise a warning, one per line; the building is opened anyway and
			// drawn without them.
			if (alMissing.Count > 0)
			{
				MessageBox.Show("These ground plans could not be found:\n" + String.Join("\n", (string[])alMissing.ToArray(typeof(string))), "Warning");
			}
			loadBuilding(cBuilding, sPath);
		}

		/// <summary>
		/// Saves the building under a new path; the ground plans go along when the folder changes.
		/// </summary>
		public void saveBuildingAs(string sPath)
		{
			// The test is case-sensitive: "house" becomes "house.wlan".
			if (!sPath.EndsWith(".wlan")) { sPath = sPath + ".wlan"; }
			string sNewDirectory = Path.GetDirectoryName(Path.GetFullPath(sPath));
			// An unsaved building counts as lying in the new folder already, so no plan is copied
			// then.
			string sOldDirectory = buildingFilePath != "" ? Path.GetDirectoryName(Path.GetFullPath(buildingFilePath)) : sNewDirectory;
			if (sOldDirectory != sNewDirectory)
			{
				foreach (c_floor cFloor in building)
				{
					// FileName is relative to the building folder, so a plan in a subfolder keeps
					// that subfolder, which CreateDirectory makes first; a plan that is missing at
					// the source is skipped without a message.
					string sSource = sOldDirectory + "\\" + cFloor.FloorViewer.FileName;
					string sTarget = sNewDirectory + "\\" + cFloor.FloorViewer.FileName;
					if (File.Exists(sSource))
					{
						Directory.CreateDirectory(Path.GetDirectoryName(sTarget));
						File.Copy(sSource, sTarget, true);
					}
				}
			}
			c_archiver.save(sPath, building, true);
			buildingFilePath = sPath;
			fileModified = false;
			updateTitle();
		}

		/// <summary>
		/// Writes the HTML pages and one image per floor into sPath.
		/// </summary>
		public void exportBuilding(string sPath)
		{
			// The current floor is remembered so that drawFloor can show it again after the
			// export.
			c_floor cCurrent = floor;
			c_export cExport = new c_export(building, sPath, this);
			cExport.createImages(sPath, cPaintHelp);
			if (Directory.Exists(sTemplatesPath + "\\style"))
			{
				cExport.copyFiles(new DirectoryInfo(sTemplatesPath + "\\style"), sPath + "\\style");
			}
			drawFloor(cCurrent);
		}

		public void drawFloor(c_floor cFloor)
		{
			floor = cFloor;
			drawFloor();
		}

		/// <summary>
		/// Shows the current floor: loads its ground plan and sizes the drawing to it.
		/// </summary>
		public void drawFloor()
		{
			// A plan is loaded only for a new floor or a changed plan file name, for example one
			// edited in the property grid.
			if (floor != null && (floor != cDrawnFloor || floor.FloorViewer.FileName != sDrawnPlan))
			{
				try
				{
					floor.FloorViewer.load_groundplan(Path.GetDirectoryName(buildingFilePath) + "\\");
				}
				catch (Exception)
				{
					// a missing plan was reported when the building was opened; the floor is drawn without it
				}
				// The cache is updated even when loading failed, so no retry happens until the
				// floor or its file name changes.
				cDrawnFloor = floor;
				sDrawnPlan = floor.FloorViewer.FileName;
			}
			sizeDrawingPanel();
			updateTitle();
			updateMenuItems();
			drawingPanel.Invalidate();
		}

		private void sizeDrawingPanel()
		{
			if (floor == null)
			{
				drawingPanel.Size = new Size(0, 0);
				return;
			}
			// The casts truncate: a width of 801 at zoom 1.5 is 1201.5 and gives 1201.
			drawingPanel.Size = new Size((int)(floor.FloorViewer.Width * fScaleFactor), (int)(floor.FloorViewer.Height * fScaleFactor));
			cPaintHelp.Ow = floor.FloorViewer.Width;
			cPaintHelp.Oh = floor.FloorViewer.Height;
			cPaintHelp.Pw = drawingPanel.Width;
			cPaintHelp.Ph = drawingPanel.Height;
			drawingPanel.Invalidate();
		}

		private void updateTitle()
		{
			Text = "WLAN-Visualizer";
			if (building != null) { Text += " - " + building.Name; }
			if (floor != null) { Text += " - " + floor.Name; }
		}

		/// <summary>
		/// Enables the menu items by their keys according to what exists and what is selected.
		/// </summary>
		public void updateMenuItems()
		{
			bool bBuilding = building != null;
			// Floor items need a building as well as a floor.
			bool bFloor = bBuilding && floor != null;
			setMenuItem(fileMenu.getMenuItems(), bBuilding, "fileSave", "fileSaveAs", "fileExport");
			setMenuItem(editMenu.getMenuItems(), bFloor, "search");
			setMenuItem(viewMenu.getMenuItems(), bBuilding, "legend", "buildingInfo");
			setMenuItem(viewMenu.getMenuItems(), bFloor, "floorInfo");
			setMenuItem(viewMenu.getMenuItems(), bFloor && point != null, "pointInfo");
			setMenuItem(buildingMenu.getMenuItems(), bBuilding, "addFloor", "addFloors");
			setMenuItem(buildingMenu.getMenuItems(), bFloor, "deleteFloor", "changeGroundplan", "addPoint", "addStation",
				"deleteAllPoints", "deleteAllStations", "calibrate");
			setMenuItem(buildingMenu.getMenuItems(), bFloor && point != null, "deletePoint");
			setMenuItem(buildingMenu.getMenuItems(), bFloor && station != null, "deleteStation");
			setMenuItem(interpolationMenu.getMenuItems(), bFloor, "method", "interpolate");
			// All buttons follow the floor first, then the two delete buttons are narrowed to an
			// existing selection.
			for (int i = 0; i < toolbar.Buttons.Count; i++)
			{
				toolbar.Buttons[i].Enabled = bFloor;
			}
			deletePointButton.Enabled = bFloor && point != null;
			deleteStationButton.Enabled = bFloor && station != null;
		}

		private void setMenuItem(Hashtable htItems, bool bEnabled, params string[] sKeys)
		{
			foreach (string sKey in sKeys)
			{
				((MenuCommand)htItems[sKey]).Enabled = bEnabled;
			}
		}

		public void updatePropertyGrid(object o)
		{
			// Any other type, and null, keep the title that was set before; the grid still shows
			// the object.
			if (o is c_measurement) { myPropertyContent.FullTitle = "Point Properties"; }
			else if (o is c_station) { myPropertyContent.FullTitle = "Station Properties"; }
			else if (o is c_floor) { myPropertyContent.FullTitle = "Floor Properties"; }
			else if (o is c_building) { myPropertyContent.FullTitle = "Building Properties"; }
			propertyGrid.SelectedObject = o;
		}

		private void propertyGrid_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
		{
			fileModified = true;
			bNothingChanged = false;
			updateTitle();
			drawingPanel.Invalidate();
		}

		#endregion

		#region Dialogs

		public void showAddFloorFileDialog()
		{
			OpenFileDialog cDialog = new OpenFileDialog();
			cDialog.Title = "Select ground plan";
			cDialog.Filter = "Images (*.png;*.jpg;*.jpeg;*.bmp;*.gif)|*.png;*.jpg;*.jpeg;*.bmp;*.gif|All files (*.*)|*.*";
			if (cDialog.ShowDialog(this) == DialogResult.OK)
			{
				// A cancelled dialog keeps the path picked before, which getFloorFilePath returns.
				s_floorFilePath = cDialog.FileName;
			}
		}

		public string getFloorFilePath()
		{
			return s_floorFilePath;
		}

		public void showAddFloorDialog()
		{
			// The dialog is modeless, and each call creates a new one.
			addFloorDialogReference = new addFloorForm(this);
			addFloorDialogReference.Show();
		}

		public void showSaveBuildingAsDialog()
		{
			SaveFileDialog cDialog = new SaveFileDialog();
			cDialog.Filter = "WLAN building (*.wlan)|*.wlan";
			cDialog.FileName = Path.GetFileName(buildingFilePath);
			// Kept in a field so that callers can see afterwards whether the user cancelled.
			dialogResult = cDialog.ShowDialog(this);
			if (dialogResult == DialogResult.OK)
			{
				saveBuildingAs(cDialog.FileName);
			}
		}

		public void showOpenBuildingDialog()
		{
			OpenFileDialog cDialog = new OpenFileDialog();
			cDialog.Filter = "WLAN building (*.wlan)|*.wlan";
			if (cDialog.ShowDialog(this) == DialogResult.OK)
			{
				try
				{
					openBuilding(cDialog.FileName);
				}
				catch (Exception err)
				{
					MessageBox.Show("The building could not be opened:\n" + err.Message, "Error");
				}
			}
		}

		public void showSaveExportDialog()
		{
			FolderBrowserDialog cDialog = new FolderBrowserDialog();
			cDialog.Description = "Folder for the exported pages";
			if (cDialog.ShowDialog(this) == DialogResult.OK)
			{
				exportBuilding(cDialog.SelectedPath);
			}
		}

		#endregion

		#region Drawing and mouse

		/// <summary>
		/// The paint callback covers the whole panel, so its background is not erased first.
		/// </summary>
		private class cDrawingPanel : System.Windows.Forms.Panel
		{
			public cDrawingPanel()
			{
				SetStyle(ControlStyles.Opaque | ControlStyles.AllPaintingInWmPaint, true);
			}
		}

		private void drawingPanel_Paint(object sender, PaintEventArgs e)
		{
			if (floor != null)
			{
				// the menus invalidate only a 1x1 rectangle to raise this event, so the whole drawing is
				// painted without the clip of the event
				using (Graphics g = drawingPanel.CreateGraphics())
				{
					cPaintHelp.DoPaint(g, drawingPanel.Width, drawingPanel.Height);
				}
			}
		}

		/// <summary>
		/// Paints the floor with its points and stations through the given PaintHelp.
		/// </summary>
		private bool paintFloor(PaintHelp cPH)
		{
			// The panel is opaque, so the white clear is its only background; with no floor
			// nothing more is drawn.
			cPH.Clear(Brushes.White);
			if (floor == null) { return true; }
			// Drawing order: plan, visible points, stations, selection box, and the calibration
			// line on top.
			floor.draw(cPH);
			foreach (c_measurement cPoint in floor.MeasurementList)
			{
				if (isVisible(cPoint))
				{
					cPointViewer.draw(cPH, cPoint, fScaleFactor);
				}
			}
			if (showAccesspoints)
			{
				foreach (c_station cStation in floor.StationList)
				{
					cPointViewer.draw(cPH, cStation, fScaleFactor);
				}
			}
			if (point != null && isVisible(point))
			{
				markSelection(cPH, point);
			}
			if (station != null && showAccesspoints)
			{
				markSelection(cPH, station);
			}
			if (calibrationMode && iMouseStartX >= 0)
			{
				cPH.PGr.DrawLine(new Pen(Color.Magenta, 2), iMouseStartX, iMouseStartY, iMouseEndX, iMouseEndY);
			}
			return true;
		}

		private void markSelection(PaintHelp cPH, c_coordinate c)
		{
			// The box is 16 pixels at zoom 1 and 32 at zoom 2, centered on the point.
			int iSize = (int)(16 * fScaleFactor);
			cPH.PGr.DrawRectangle(new Pen(Color.Black), cPH.ConvertX(c.X) - iSize / 2, cPH.ConvertY(c.Y) - iSize / 2, iSize, iSize);
		}

		private bool isVisible(c_measurement cPoint)
		{
			// A quality below 0 counts as unmeasured, as for the points added in paint mode with
			// -1.
			return cPoint.Quality >= 0 ? showMeasuredPoints : showUnmeasuredPoints;
		}

		private bool isHit(c_coordinate c, int x, int y)
		{
			// The hit area is a square of half-width 7 pixels at zoom 1 and 12 at zoom 2.
			int iRadius = (int)(5 * fScaleFactor) + 2;
			return Math.Abs(cPaintHelp.ConvertX(c.X) - x) <= iRadius && Math.Abs(cPaintHelp.ConvertY(c.Y) - y) <= iRadius;
		}

		/// <summary>
		/// Finds the visible measuring point under a pixel of the drawing panel.
		/// </summary>
		public c_measurement get_selected_measuring_point(int x, int y)
		{
			if (floor == null) { return null; }
			// The first hit in list order wins when points overlap.
			foreach (c_measurement cPoint in floor.MeasurementList)
			{
				if (isVisible(cPoint) && isHit(cPoint, x, y)) { return cPoint; }
			}
			return null;
		}

		public c_station get_selected_station(int x, int y)
		{
			if (floor == null || !showAccesspoints) { return null; }
			foreach (c_station cStation in floor.StationList)
			{
				if (isHit(cStation, x, y)) { return cStation; }
			}
			return null;
		}

		/// <summary>
		/// Selects a point and scrolls the drawing so that it is in view.
		/// </summary>
		public void focus_point(c_measurement cPoint)
		{
			point = cPoint;
			station = null;
			// Scrolls so the point sits in the middle of the visible area; the panel clamps values
			// beyond its scroll range.
			panel1.AutoScrollPosition = new Point(cPaintHelp.ConvertX(cPoint.X) - panel1.ClientSize.Width / 2,
				cPaintHelp.ConvertY(cPoint.Y) - panel1.ClientSize.Height / 2);
			selectionChanged();
		}

		private void selectionChanged()
		{
			// The property grid prefers the point, then the station, then the floor.
			if (point != null) { updatePropertyGrid(point); }
			else if (station != null) { updatePropertyGrid(station); }
			else { updatePropertyGrid(floor); }
			updateMenuItems();
			drawingPanel.Invalidate();
		}

		private void drawingPanel_MouseDown(object sender, MouseEventArgs e)
		{
			if (floor == null) { return; }
			if (calibrationMode)
			{
				// A new calibration line starts with zero length where the button went down.
				iMouseStartX = iMouseEndX = e.X;
				iMouseStartY = iMouseEndY = e.Y;
				LineLength = 0;
				drawingPanel.Invalidate();
				return;
			}
			point = get_selected_measuring_point(e.X, e.Y);
			// Points are hit-tested before stations, so a station under a point cannot be chosen
			// here.
			station = point == null ? get_selected_station(e.X, e.Y) : null;
			if (point == null && station == null)
			{
				if (paintMode)
				{
					// New points lie at the floor's altitude with quality -1.
					point = new c_measurement(cPaintHelp.ConvertBackX(e.X), cPaintHelp.ConvertBackY(e.Y), floor.Altitude, -1);
					floor.MeasurementList.add(point);
					fileModified = true;
				}
				else if (stationMode)
				{
					station = new c_station(cPaintHelp.ConvertBackX(e.X), cPaintHelp.ConvertBackY(e.Y), floor.Altitude, "");
					floor.StationList.add(station);
					fileModified = true;
					bNothingChanged = false;
				}
			}
			// A new or hit item can be dragged at once in the same press.
			bDragging = point != null || station != null;
			selectionChanged();
		}

		private void drawingPanel_MouseMove(object sender, MouseEventArgs e)
		{
			if (calibrationMode && e.Button == MouseButtons.Left && iMouseStartX >= 0)
			{
				iMouseEndX = e.X;
				iMouseEndY = e.Y;
				LineLength = Math.Sqrt(Math.Pow(iMouseEndX - iMouseStartX, 2) + Math.Pow(iMouseEndY - iMouseStartY, 2));
				drawingPanel.Invalidate();
			}
			else if (bDragging && e.Button == MouseButtons.Left)
			{
				c_coordinate c = point != null ? (c_coordinate)point : station;
				// The mouse is clamped to the panel: e.X = -20 stores the coordinate of pixel 0.
				c.X = cPaintHelp.ConvertBackX(Math.Max(0, Math.Min(e.X, drawingPanel.Width)));
				c.Y = cPaintHelp.ConvertBackY(Math.Max(0, Math.Min(e.Y, drawingPanel.Height)));
				fileModified = true;
				bNothingChanged = false;
				drawingPanel.Invalidate();
			}
		}

		private void drawingPanel_MouseUp(object sender, MouseEventArgs e)
		{
			bDragging = false;
		}

		/// <summary>
		/// The progress display hides when a run ends: the rows after the last refresh are drawn then.
		/// </summary>
		private void progressBar_VisibleChanged(object sender, EventArgs e)
		{
			drawingPanel.Invalidate();
		}

		private void toolbar_ButtonClick(object sender, ToolBarButtonClickEventArgs e)
		{
			// The indices follow the button order set in InitializeComponent, so reordering the
			// buttons changes what each one does.
			switch (toolbar.Buttons.IndexOf(e.Button))
			{
				case 0: buildingMenu.OnAddPoint(sender, e); break;
				case 1: if (point != null) { buildingMenu.OnDeletePoint(sender, e); } break;
				case 2: buildingMenu.OnAddStation(sender, e); break;
				case 3: if (station != null) { buildingMenu.OnDeleteStation(sender, e); } break;
				case 4:
					// Paint mode and station mode exclude each other: pushing one releases the
					// other.
					paintMode = paintModeButton.Pushed;
					stationMode = false;
					stationModeButton.Pushed = false;
					break;
				case 5:
					stationMode = stationModeButton.Pushed;
					paintMode = false;
					paintModeButton.Pushed = false;
					break;
			}
			// Every button refreshes the grid, the menus and the drawing.
			selectionChanged();
		}

		#endregion
	}
}
