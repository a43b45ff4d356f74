/*
 * Collects a building name, a target file and the first floor's name, altitude and ground plan. On
 * Finish, the building is built in memory, the ground plan is copied into the file's folder, and
 * the building is saved and handed to the main form. createBuilding checks the inputs in order and
 * returns the first message that applies, or null once the building is loaded; finishButton_Click
 * shows that message and keeps the form open so the user can correct it and retry. The ground plan
 * path comes from the main form's add floor file dialog.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using n_wvis_core;

namespace n_wlan_visualizer
{
	/// <summary>
	/// A non-modal wizard that creates a building with its first floor, saves it and makes it the
	/// current building of the main form.
	/// </summary>
	public class newBuildingWizard : System.Windows.Forms.Form
	{
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.TextBox buildingNameBox;
		private System.Windows.Forms.TextBox fileBox;
		private System.Windows.Forms.Button fileButton;
		private System.Windows.Forms.TextBox floorNameBox;
		private System.Windows.Forms.TextBox altitudeBox;
		private System.Windows.Forms.TextBox groundplanBox;
		private System.Windows.Forms.Button selectButton;
		private System.Windows.Forms.Button finishButton;
		private System.Windows.Forms.Button cancelButton;
		private WLANVisualizer WLANParent;
		/// <summary>
		/// Erforderliche Designervariable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Creates the wizard. The main form's loadBuilding enables the menus of the new building,
		/// buildingMenu among them.
		/// </summary>
		/// <param name="parent">Link to the main file</param>
		/// <param name="buildingMenu">The building menu of the main file</param>
		public newBuildingWizard(WLANVisualizer parent, cBuildingMenu buildingMenu)
		{
			//
			// Erforderlich für die Windows Form-Designerunterstützung
			//
			InitializeComponent();
			//
			// The link to the WLANVisualizer form
			WLANParent = parent;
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
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.buildingNameBox = new System.Windows.Forms.TextBox();
			this.fileBox = new System.Windows.Forms.TextBox();
			this.fileButton = new System.Windows.Forms.Button();
			this.floorNameBox = new System.Windows.Forms.TextBox();
			this.altitudeBox = new System.Windows.Forms.TextBox();
			this.groundplanBox = new System.Windows.Forms.TextBox();
			this.selectButton = new System.Windows.Forms.Button();
			this.finishButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			this.groupBox1.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.groupBox3.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.Controls.Add(this.buildingNameBox);
			this.groupBox1.Location = new System.Drawing.Point(8, 8);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(344, 56);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "1. Building";
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 26);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(80, 16);
			this.label1.TabIndex = 0;
			this.label1.Text = "Name:";
			// 
			// buildingNameBox
			// 
			this.buildingNameBox.Location = new System.Drawing.Point(96, 24);
			this.buildingNameBox.Name = "buildingNameBox";
			this.buildingNameBox.Size = new System.Drawing.Size(232, 20);
			this.buildingNameBox.TabIndex = 1;
			this.buildingNameBox.Text = "";
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.fileBox);
			this.groupBox2.Controls.Add(this.fileButton);
			this.groupBox2.Location = new System.Drawing.Point(8, 72);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(344, 56);
			this.groupBox2.TabIndex = 1;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "2. Building file (ground plans are kept beside it)";
			// 
			// fileBox
			// 
			this.fileBox.Location = new System.Drawing.Point(8, 24);
			this.fileBox.Name = "fileBox";
			this.fileBox.Size = new System.Drawing.Size(240, 20);
			this.fileBox.TabIndex = 0;
			this.fileBox.Text = "";
			// 
			// fileButton
			// 
			this.fileButton.Location = new System.Drawing.Point(256, 22);
			this.fileButton.Name = "fileButton";
			this.fileButton.TabIndex = 1;
			this.fileButton.Text = "Browse...";
			this.fileButton.Click += new System.EventHandler(this.fileButton_Click);
			// 
			// groupBox3
			// 
			this.groupBox3.Controls.Add(this.label2);
			this.groupBox3.Controls.Add(this.floorNameBox);
			this.groupBox3.Controls.Add(this.label3);
			this.groupBox3.Controls.Add(this.altitudeBox);
			this.groupBox3.Controls.Add(this.label4);
			this.groupBox3.Controls.Add(this.groundplanBox);
			this.groupBox3.Controls.Add(this.selectButton);
			this.groupBox3.Location = new System.Drawing.Point(8, 136);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new System.Drawing.Size(344, 112);
			this.groupBox3.TabIndex = 2;
			this.groupBox3.TabStop = false;
			this.groupBox3.Text = "3. First floor";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(8, 26);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(80, 16);
			this.label2.TabIndex = 0;
			this.label2.Text = "Name:";
			// 
			// floorNameBox
			// 
			this.floorNameBox.Location = new System.Drawing.Point(96, 24);
			this.floorNameBox.Name = "floorNameBox";
			this.floorNameBox.Size = new System.Drawing.Size(232, 20);
			this.floorNameBox.TabIndex = 1;
			this.floorNameBox.Text = "";
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(8, 54);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(80, 16);
			this.label3.TabIndex = 2;
			this.label3.Text = "Altitude (m):";
			// 
			// altitudeBox
			// 
			this.altitudeBox.Location = new System.Drawing.Point(96, 52);
			this.altitudeBox.Name = "altitudeBox";
			this.altitudeBox.Size = new System.Drawing.Size(72, 20);
			this.altitudeBox.TabIndex = 3;
			this.altitudeBox.Text = "0";
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(8, 82);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(80, 16);
			this.label4.TabIndex = 4;
			this.label4.Text = "Ground plan:";
			// 
			// groundplanBox
			// 
			this.groundplanBox.Location = new System.Drawing.Point(96, 80);
			this.groundplanBox.Name = "groundplanBox";
			this.groundplanBox.Size = new System.Drawing.Size(152, 20);
			this.groundplanBox.TabIndex = 5;
			this.groundplanBox.Text = "";
			// 
			// selectButton
			// 
			this.selectButton.Location = new System.Drawing.Point(256, 78);
			this.selectButton.Name = "selectButton";
			this.selectButton.TabIndex = 6;
			this.selectButton.Text = "Select...";
			this.selectButton.Click += new System.EventHandler(this.selectButton_Click);
			// 
			// finishButton
			// 
			this.finishButton.Location = new System.Drawing.Point(277, 256);
			this.finishButton.Name = "finishButton";
			this.finishButton.TabIndex = 3;
			this.finishButton.Text = "Finish";
			this.finishButton.Click += new System.EventHandler(this.finishButton_Click);
			// 
			// cancelButton
			// 
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Location = new System.Drawing.Point(197, 256);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.TabIndex = 4;
			this.cancelButton.Text = "Cancel";
			this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
			// 
			// newBuildingWizard
			// 
			this.AcceptButton = this.finishButton;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(360, 288);
			this.Controls.Add(this.cancelButton);
			this.Controls.Add(this.finishButton);
			this.Controls.Add(this.groupBox3);
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.groupBox1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "newBuildingWizard";
			this.ShowInTaskbar = false;
			this.Text = "New Building";
			this.groupBox1.ResumeLayout(false);
			this.groupBox2.ResumeLayout(false);
			this.groupBox3.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// The dialog only picks a name; nothing is written until Finish, and DefaultExt adds .wlan
		/// when the user types a name without it.
		/// </summary>
		private void fileButton_Click(object sender, System.EventArgs e)
		{
			SaveFileDialog cDialog = new SaveFileDialog();
			cDialog.Filter = "WLAN-Visualizer buildings (*.wlan)|*.wlan";
			cDialog.DefaultExt = "wlan";
			if (cDialog.ShowDialog() == DialogResult.OK)
			{
				fileBox.Text = cDialog.FileName;
			}
		}

		private void selectButton_Click(object sender, System.EventArgs e)
		{
			// The chosen file is kept by the main form and read back right after the dialog
			// closes.
			WLANParent.showAddFloorFileDialog();
			groundplanBox.Text = WLANParent.getFloorFilePath();
		}

		private void cancelButton_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		private void finishButton_Click(object sender, System.EventArgs e)
		{
			// A null result means the building was created, saved and loaded.
			string sError = createBuilding();
			if (sError != null)
			{
				MessageBox.Show(sError, "New Building");
				return;
			}
			Close();
		}

		/// <summary>
		/// Creates, saves and loads the building. Returns null, or the message that tells the user
		/// why nothing was created.
		/// </summary>
		private string createBuilding()
		{
			double dAltitude;
			string sPath = fileBox.Text.Trim();
			if (buildingNameBox.Text.Trim().Length == 0)
				return "Please enter a name for the building.";
			if (sPath.Length == 0)
				return "Please choose the file of the building.";
			if (floorNameBox.Text.Trim().Length == 0)
				return "Please enter a name for the first floor.";
			// Commas become dots before an invariant parse, so "2,5" and "2.5" both give 2.5,
			// while "1,000" gives 1.
			if (!double.TryParse(altitudeBox.Text.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out dAltitude))
				return "The altitude must be a number (in meters).";
			// File.Exists is false for an empty text, so this also catches a plan that was never
			// selected.
			if (!File.Exists(groundplanBox.Text))
				return "Please select the ground plan of the first floor.";

			// c_archiver.save appends the extension too; the window must get the same path.
			if (!sPath.EndsWith(".wlan"))
				sPath += ".wlan";
			// Nothing is created until every check above has passed.
			c_building cBuilding = new c_building();
			cBuilding.Name = buildingNameBox.Text.Trim();
			c_floor cFloor = new c_floor(floorNameBox.Text.Trim());
			cFloor.Altitude = dAltitude;
			try
			{
				// A relative name is resolved against the current directory; a malformed path
				// throws here and its message is returned by the catch below.
				sPath = Path.GetFullPath(sPath);
				string sDirectory = Path.GetDirectoryName(sPath);
				if (!Directory.Exists(sDirectory))
					return "The folder " + sDirectory + " does not exist.";
				// The copy's returned name is kept on the floor viewer, and the plan is loaded
				// from the building's folder, with a trailing backslash added, before the floor
				// joins the building.
				cFloor.FloorViewer.FileName = addFloorForm.copyGroundplan(groundplanBox.Text, sDirectory);
				cFloor.FloorViewer.load_groundplan(sDirectory + "\\");
				cBuilding.add_floor(cFloor);
				c_archiver.save(sPath, cBuilding, true);
			}
			catch (Exception ex)
			{
				// A failure while copying, loading or saving becomes the message shown to the
				// user, and the main form is left untouched.
				return ex.Message;
			}

			// Reached only after a successful save, so the main form receives a building that
			// exists on disk under sPath.
			WLANParent.loadBuilding(cBuilding, sPath);
			return null;
		}
	}
}
