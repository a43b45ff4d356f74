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
	/// A non-modal dialog that adds a floor with its ground plan to the current building.
	/// </summary>
	public class addFloorForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TextBox nameBox;
		private System.Windows.Forms.TextBox altitudeBox;
		private System.Windows.Forms.TextBox groundplanBox;
		private System.Windows.Forms.Button selectButton;
		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.Button cancelButton;
		private WLANVisualizer WLANParent;
		/// <summary>
		/// Erforderliche Designervariable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Creates the add floor form
		/// </summary>
		/// <param name="parent">Link to the main file</param>
		public addFloorForm(WLANVisualizer parent)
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
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.nameBox = new System.Windows.Forms.TextBox();
			this.altitudeBox = new System.Windows.Forms.TextBox();
			this.groundplanBox = new System.Windows.Forms.TextBox();
			this.selectButton = new System.Windows.Forms.Button();
			this.okButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 16);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(80, 16);
			this.label1.TabIndex = 0;
			this.label1.Text = "Name:";
			// 
			// nameBox
			// 
			this.nameBox.Location = new System.Drawing.Point(96, 14);
			this.nameBox.Name = "nameBox";
			this.nameBox.Size = new System.Drawing.Size(232, 20);
			this.nameBox.TabIndex = 1;
			this.nameBox.Text = "";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(8, 44);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(80, 16);
			this.label2.TabIndex = 2;
			this.label2.Text = "Altitude (m):";
			// 
			// altitudeBox
			// 
			this.altitudeBox.Location = new System.Drawing.Point(96, 42);
			this.altitudeBox.Name = "altitudeBox";
			this.altitudeBox.Size = new System.Drawing.Size(72, 20);
			this.altitudeBox.TabIndex = 3;
			this.altitudeBox.Text = "0";
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(8, 72);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(80, 16);
			this.label3.TabIndex = 4;
			this.label3.Text = "Ground plan:";
			// 
			// groundplanBox
			// 
			this.groundplanBox.Location = new System.Drawing.Point(96, 70);
			this.groundplanBox.Name = "groundplanBox";
			this.groundplanBox.Size = new System.Drawing.Size(152, 20);
			this.groundplanBox.TabIndex = 5;
			this.groundplanBox.Text = "";
			// 
			// selectButton
			// 
			this.selectButton.Location = new System.Drawing.Point(256, 68);
			this.selectButton.Name = "selectButton";
			this.selectButton.TabIndex = 6;
			this.selectButton.Text = "Select...";
			this.selectButton.Click += new System.EventHandler(this.selectButton_Click);
			// 
			// okButton
			// 
			this.okButton.Location = new System.Drawing.Point(256, 104);
			this.okButton.Name = "okButton";
			this.okButton.TabIndex = 7;
			this.okButton.Text = "OK";
			this.okButton.Click += new System.EventHandler(this.okButton_Click);
			// 
			// cancelButton
			// 
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Location = new System.Drawing.Point(176, 104);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.TabIndex = 8;
			this.cancelButton.Text = "Cancel";
			this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
			// 
			// addFloorForm
			// 
			this.AcceptButton = this.okButton;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(338, 136);
			this.Controls.Add(this.cancelButton);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.selectButton);
			this.Controls.Add(this.groundplanBox);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.altitudeBox);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.nameBox);
			this.Controls.Add(this.label1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "addFloorForm";
			this.ShowInTaskbar = false;
			this.Text = "Add Floor";
			this.Closed += new System.EventHandler(this.addFloorForm_Closed);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Puts the ground plan beside the building file, copying it there (over a file of the same
		/// name) when it lies elsewhere, and returns the plain file name that FloorViewer.FileName
		/// holds.
		/// </summary>
		/// <param name="sImagePath">full path of the chosen ground plan</param>
		/// <param name="sBuildingDirectory">folder of the building file</param>
		public static string copyGroundplan(string sImagePath, string sBuildingDirectory)
		{
			string sFileName = Path.GetFileName(sImagePath);
			string sTarget = Path.Combine(sBuildingDirectory, sFileName);
			StringComparison cComparison = Path.DirectorySeparatorChar == '\\' ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;
			if (!string.Equals(Path.GetFullPath(sImagePath), Path.GetFullPath(sTarget), cComparison))
			{
				File.Copy(sImagePath, sTarget, true);
			}
			return sFileName;
		}

		/// <summary>
		/// Every way of closing the dialog lets the Add Floor menu item open a new one.
		/// </summary>
		private void addFloorForm_Closed(object sender, System.EventArgs e)
		{
			WLANParent.buildingMenu.b_addFloorDialogOpen = false;
		}

		private void selectButton_Click(object sender, System.EventArgs e)
		{
			WLANParent.showAddFloorFileDialog();
			groundplanBox.Text = WLANParent.getFloorFilePath();
		}

		private void cancelButton_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		private void okButton_Click(object sender, System.EventArgs e)
		{
			string sError = addFloor();
			if (sError != null)
			{
				MessageBox.Show(sError, "Add Floor");
				return;
			}
			Close();
		}

		/// <summary>
		/// Adds the floor to the building and shows it. Returns null, or the message that tells
		/// the user why nothing was added.
		/// </summary>
		private string addFloor()
		{
			double dAltitude;
			if (nameBox.Text.Trim().Length == 0)
				return "Please enter a name for the floor.";
			if (!double.TryParse(altitudeBox.Text.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out dAltitude))
				return "The altitude must be a number (in meters).";
			if (!File.Exists(groundplanBox.Text))
				return "Please select the ground plan of the floor.";

			c_floor cFloor = new c_floor(nameBox.Text.Trim());
			// The scale comes first, so the altitude is kept in meters.
			cFloor.Scale = WLANParent.building.Scale;
			cFloor.Altitude = dAltitude;
			try
			{
				string sDirectory = Path.GetDirectoryName(WLANParent.buildingFilePath);
				cFloor.FloorViewer.FileName = copyGroundplan(groundplanBox.Text, sDirectory);
				cFloor.FloorViewer.load_groundplan(sDirectory + "\\");
				// Throws when a floor of the same name or altitude exists.
				WLANParent.building.add_floor(cFloor);
			}
			catch (Exception ex)
			{
				return ex.Message;
			}

			WLANParent.b_floor_available = true;
			WLANParent.viewMenu.addItem();
			WLANParent.updatePropertyGrid(cFloor);
			WLANParent.drawFloor(cFloor);
			return null;
		}
	}
}
