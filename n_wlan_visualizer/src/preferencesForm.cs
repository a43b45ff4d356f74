using System;
using System.Drawing;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;

namespace n_wlan_visualizer
{
	/// <summary>
	/// Edits the program-wide settings the main form keeps: the folder of the export templates.
	/// </summary>
	public class preferencesForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.TextBox templatesBox;
		private System.Windows.Forms.Button browseButton;
		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.Button cancelButton;
		private WLANVisualizer WLANParent;
		/// <summary>
		/// Erforderliche Designervariable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Creates the preferences form, filled with the current settings
		/// </summary>
		/// <param name="parent">Link to the main file</param>
		public preferencesForm(WLANVisualizer parent)
		{
			//
			// Erforderlich für die Windows Form-Designerunterstützung
			//
			InitializeComponent();
			//
			// The link to the WLANVisualizer form
			WLANParent = parent;
			templatesBox.Text = parent.sTemplatesPath;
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
			this.templatesBox = new System.Windows.Forms.TextBox();
			this.browseButton = new System.Windows.Forms.Button();
			this.okButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.templatesBox);
			this.groupBox1.Controls.Add(this.browseButton);
			this.groupBox1.Location = new System.Drawing.Point(8, 8);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(344, 56);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Folder of the HTML export templates";
			// 
			// templatesBox
			// 
			this.templatesBox.Location = new System.Drawing.Point(8, 24);
			this.templatesBox.Name = "templatesBox";
			this.templatesBox.Size = new System.Drawing.Size(240, 20);
			this.templatesBox.TabIndex = 0;
			this.templatesBox.Text = "";
			// 
			// browseButton
			// 
			this.browseButton.Location = new System.Drawing.Point(256, 22);
			this.browseButton.Name = "browseButton";
			this.browseButton.TabIndex = 1;
			this.browseButton.Text = "Browse...";
			this.browseButton.Click += new System.EventHandler(this.browseButton_Click);
			// 
			// okButton
			// 
			this.okButton.Location = new System.Drawing.Point(277, 72);
			this.okButton.Name = "okButton";
			this.okButton.TabIndex = 1;
			this.okButton.Text = "OK";
			this.okButton.Click += new System.EventHandler(this.okButton_Click);
			// 
			// cancelButton
			// 
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Location = new System.Drawing.Point(197, 72);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.TabIndex = 2;
			this.cancelButton.Text = "Cancel";
			this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
			// 
			// preferencesForm
			// 
			this.AcceptButton = this.okButton;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(360, 104);
			this.Controls.Add(this.cancelButton);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.groupBox1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "preferencesForm";
			this.ShowInTaskbar = false;
			this.Text = "Preferences";
			this.groupBox1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void browseButton_Click(object sender, System.EventArgs e)
		{
			FolderBrowserDialog cDialog = new FolderBrowserDialog();
			cDialog.SelectedPath = templatesBox.Text;
			if (cDialog.ShowDialog() == DialogResult.OK)
			{
				templatesBox.Text = cDialog.SelectedPath;
			}
		}

		private void cancelButton_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		/// <summary>
		/// The export looks for its templates in this folder, so only an existing one is kept.
		/// </summary>
		private void okButton_Click(object sender, System.EventArgs e)
		{
			string sPath = templatesBox.Text.Trim().TrimEnd('\\', '/');
			if (!Directory.Exists(sPath))
			{
				MessageBox.Show("The folder \"" + sPath + "\" does not exist.", "Preferences");
				return;
			}
			WLANParent.sTemplatesPath = sPath;
			Close();
		}
	}
}
