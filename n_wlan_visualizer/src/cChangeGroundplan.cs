using System;
using System.Drawing;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;


namespace n_wlan_visualizer
{
	/// <summary>
	/// A non-modal dialog that repoints the current floor to another ground plan image.
	/// </summary>
	public class cChangeGroundplan : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.Button cancelButton;
		private System.Windows.Forms.Label label2;
		/// <summary>
		/// The full path of the chosen file. It stays at its initial value until Select is used.
		/// </summary>
		private string sFilePath = "";
		private System.Windows.Forms.Button selectButton;
		private System.Windows.Forms.GroupBox groupBox1;
		private WLANVisualizer WLANParent;
		private System.Windows.Forms.Label label1;

		/// <summary>
		/// Erforderliche Designervariable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// creates a instance of the cChangeGroundplan class
		/// </summary>
		/// <param name="parent">Link to the main file</param>
		public cChangeGroundplan(WLANVisualizer parent)
		{
			//
			// Erforderlich für die Windows Form-Designerunterstützung
			//
			InitializeComponent();
			//
			// link to the main file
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
			this.okButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			this.label2 = new System.Windows.Forms.Label();
			this.selectButton = new System.Windows.Forms.Button();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.label1 = new System.Windows.Forms.Label();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// this.okButton
			// 
			this.okButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.okButton.Location = new System.Drawing.Point(152, 168);
			this.okButton.Name = "okButton";
			this.okButton.TabIndex = 1;
			this.okButton.Text = "OK";
			this.okButton.Click += new System.EventHandler(this.okButton_Click);
			// 
			// this.cancelButton
			// 
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Location = new System.Drawing.Point(72, 168);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.TabIndex = 2;
			this.cancelButton.Text = "Cancel";
			this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
			// 
			// this.label2
			// 
			this.label2.Location = new System.Drawing.Point(8, 24);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(208, 23);
			this.label2.TabIndex = 3;
			this.label2.Text = "no new file selected";
			// 
			// this.selectButton
			// 
			this.selectButton.Location = new System.Drawing.Point(136, 56);
			this.selectButton.Name = "selectButton";
			this.selectButton.TabIndex = 4;
			this.selectButton.Text = "Select";
			this.selectButton.Click += new System.EventHandler(this.selectButton_Click);
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.label2);
			this.groupBox1.Controls.Add(this.selectButton);
			this.groupBox1.Location = new System.Drawing.Point(8, 72);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(224, 88);
			this.groupBox1.TabIndex = 5;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Select new groundplan file";
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(224, 56);
			this.label1.TabIndex = 6;
			this.label1.Text = "Be aware of the fact, that the complete interpolation is useless when you select " +
				"a new groundplan. Therefor the interpolation is deleted.";
			// 
			// cChangeGroundplan
			// 
			this.AcceptButton = this.okButton;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(240, 197);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.cancelButton);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.groupBox1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "cChangeGroundplan";
			this.Text = "Select new groundplan...";
			this.groupBox1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// closes the dialog without changing the current view
		/// </summary>
		private void cancelButton_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		/// <summary>
		/// brings up the file open dialog and gets the path of the selected groundplan.
		/// The file name is updated, to show it in the second label
		/// </summary>
		private void selectButton_Click(object sender, System.EventArgs e)
		{
			WLANParent.showAddFloorFileDialog();
			sFilePath = WLANParent.getFloorFilePath();
			// Long paths are shortened to the first 7 characters, "..." and the last 22. A
			// 60-character path therefore shows as 32 characters, which fits label2.
			if(sFilePath.Length > 45) 
			{
				label2.Text = sFilePath.Substring(0, 7)+
					"..." + sFilePath.Substring(sFilePath.Length-22, 22);
			} 
			else 
			{
				label2.Text = sFilePath;
			}
		}

		/// <summary>
		/// this changes the groundplan, and distorts the whole interpolated plan
		/// </summary>
		private void okButton_Click(object sender, System.EventArgs e)
		{
			// Only the selected file's name is kept. Its path is rebuilt under
			// sBuildingImageDirectory, so the image must be present there.
			// does the selected file exist?
			if(!(File.Exists(sFilePath))) 
			{
				MessageBox.Show("You have no file selected");
				return;
			}
			// point the floor to the selected image in the building image directory
			WLANParent.floor.FloorViewer.FileName =  WLANParent.sBuildingImageDirectory + @"\" + Path.GetFileName(sFilePath);
			// set the modify flag
			WLANParent.fileModified = true;
			Close();
		}
	}
}
