using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using n_wvis_core;

namespace n_wlan_visualizer
{
	/// <summary>
	/// A non-modal, topmost tool window. While it is open the main form is in calibration mode and
	/// the user draws a reference line on the plan.
	/// </summary>
	public class cCalibrate : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private WLANVisualizer WLANParent;
		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.Button revertButton;
		private System.Windows.Forms.Button cancelButton;
		private System.Windows.Forms.TextBox lengthBox;
		/// <summary>
		/// Erforderliche Designervariable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Creates the calibrate form
		/// </summary>
		/// <param name="parent">Link to the main file</param>
		public cCalibrate(WLANVisualizer parent)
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
			this.lengthBox = new System.Windows.Forms.TextBox();
			this.okButton = new System.Windows.Forms.Button();
			this.revertButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// this.label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(264, 32);
			this.label1.TabIndex = 0;
			this.label1.Text = "Enter here the length (in meter) corresponding to the line you draw in the ground" +
				" plan";
			// 
			// this.lengthBox
			// 
			this.lengthBox.Location = new System.Drawing.Point(16, 48);
			this.lengthBox.Name = "lengthBox";
			this.lengthBox.Size = new System.Drawing.Size(72, 20);
			this.lengthBox.TabIndex = 1;
			this.lengthBox.Text = "5";
			// 
			// this.okButton
			// 
			this.okButton.Location = new System.Drawing.Point(192, 88);
			this.okButton.Name = "okButton";
			this.okButton.TabIndex = 2;
			this.okButton.Text = "OK";
			this.okButton.Click += new System.EventHandler(this.okButton_Click);
			// 
			// this.revertButton
			// 
			this.revertButton.Location = new System.Drawing.Point(112, 88);
			this.revertButton.Name = "revertButton";
			this.revertButton.TabIndex = 3;
			this.revertButton.Text = "Revert";
			// 
			// this.cancelButton
			// 
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Location = new System.Drawing.Point(32, 88);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.TabIndex = 4;
			this.cancelButton.Text = "Cancel";
			this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
			// 
			// cCalibrate
			// 
			this.AcceptButton = this.okButton;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(282, 122);
			this.Controls.Add(this.cancelButton);
			this.Controls.Add(this.revertButton);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.lengthBox);
			this.Controls.Add(this.label1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "cCalibrate";
			this.ShowInTaskbar = false;
			this.Text = "Calibrate Scale";
			this.TopMost = true;
			this.Closed += new System.EventHandler(this.cCalibrate_Closed);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// resets the gui when the user is closing the dialog
		/// </summary>
		private void cCalibrate_Closed(object sender, System.EventArgs e)
		{
			// Every way of closing the dialog (OK, Cancel, Escape or the window frame) runs this
			// reset. -1 marks "no line endpoint" and a LineLength of 0 marks "no line drawn", the
			// value okButton_Click checks.
			WLANParent.calibrationMode = false;
			WLANParent.drawingPanel.Invalidate(new Rectangle(0,0,1,1));
			WLANParent.iMouseEndX   = -1;
			WLANParent.iMouseEndY   = -1;
			WLANParent.iMouseStartX = -1;
			WLANParent.iMouseStartY = -1;
			WLANParent.LineLength = 0;
			WLANParent.updatePropertyGrid(WLANParent.building);
		}

		/// <summary>
		/// ends the calibrate process and calculates the new scale
		/// </summary>
		private void okButton_Click(object sender, System.EventArgs e)
		{
			// if the line has a proper length
			if(WLANParent.LineLength != 0) 
			{
				double dLength;
				if(!double.TryParse(lengthBox.Text, out dLength) || dLength <= 0)
				{
					MessageBox.Show("Please enter the length in meters as a number greater than 0.");
					return;
				}
				// set the new scale
				WLANParent.building.Scale = WLANParent.LineLength / dLength / WLANParent.scaleFactor;
			}
			Close();
		}

		/// <summary>
		/// cancel the calibrate process
		/// </summary>
		private void cancelButton_Click(object sender, System.EventArgs e)
		{
			Close();
		}
	}
}
