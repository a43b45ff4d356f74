/*
 * Asks a multiple-choice question and opens the EasterEgg window only on the fourth answer. Any
 * other choice just closes the dialog; the fourth fades it out, closes it and shows EasterEgg
 * modally.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;

namespace n_wlan_visualizer
{
	/// <summary>
	/// Ein Zugang für das EasterEgg
	/// </summary>
	public class EasterZugang : System.Windows.Forms.Form
	{
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.RadioButton radioButton1;
		private System.Windows.Forms.RadioButton radioButton2;
		private System.Windows.Forms.RadioButton radioButton3;
		private System.Windows.Forms.RadioButton radioButton4;
		private System.Windows.Forms.Button button1;
		/// <summary>
		/// Erforderliche Designervariable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public EasterZugang()
		{
			//
			// Erforderlich für die Windows Form-Designerunterstützung
			//
			InitializeComponent();
		}

		/// <summary>
		/// Die verwendeten Ressourcen bereinigen.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if(disposing && (components != null))
				components.Dispose();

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
            this.radioButton4 = new System.Windows.Forms.RadioButton();
            this.radioButton3 = new System.Windows.Forms.RadioButton();
            this.radioButton2 = new System.Windows.Forms.RadioButton();
            this.radioButton1 = new System.Windows.Forms.RadioButton();
            this.button1 = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.radioButton4);
            this.groupBox1.Controls.Add(this.radioButton3);
            this.groupBox1.Controls.Add(this.radioButton2);
            this.groupBox1.Controls.Add(this.radioButton1);
            this.groupBox1.Location = new System.Drawing.Point(16, 16);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(144, 120);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Ein EasterEgg war...";
            // 
            // radioButton4
            // 
            this.radioButton4.Location = new System.Drawing.Point(16, 96);
            this.radioButton4.Name = "radioButton4";
            this.radioButton4.Size = new System.Drawing.Size(104, 16);
            this.radioButton4.TabIndex = 3;
            this.radioButton4.Text = "obligatorisch";
            // 
            // radioButton3
            // 
            this.radioButton3.Location = new System.Drawing.Point(16, 72);
            this.radioButton3.Name = "radioButton3";
            this.radioButton3.Size = new System.Drawing.Size(104, 16);
            this.radioButton3.TabIndex = 2;
            this.radioButton3.Text = "notwendig";
            // 
            // radioButton2
            // 
            this.radioButton2.Location = new System.Drawing.Point(16, 48);
            this.radioButton2.Name = "radioButton2";
            this.radioButton2.Size = new System.Drawing.Size(104, 16);
            this.radioButton2.TabIndex = 1;
            this.radioButton2.Text = "fakultativ";
            // 
            // radioButton1
            // 
            this.radioButton1.Checked = true;
            this.radioButton1.Location = new System.Drawing.Point(16, 24);
            this.radioButton1.Name = "radioButton1";
            this.radioButton1.Size = new System.Drawing.Size(104, 16);
            this.radioButton1.TabIndex = 0;
            this.radioButton1.TabStop = true;
            this.radioButton1.Text = "möglich";
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(48, 144);
            this.button1.Name = "button1";
            this.button1.TabIndex = 1;
            this.button1.Text = "Weiter";
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // EasterZugang
            // 
            this.AcceptButton = this.button1;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(176, 173);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Name = "EasterZugang";
            this.ShowInTaskbar = false;
            this.Text = "EasterZugang";
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion

		private void button1_Click(object sender, System.EventArgs e)
		{
			if(!this.radioButton4.Checked)
			{
				this.Close();
				return;
			}
			// Opacity drops from 1 in steps of 0.05 every 50 ms, about one second in all, with
			// DoEvents letting each step repaint.
			for(double d = 1;d >= 0;d -= 0.05)
			{
				this.Opacity = d;
				Application.DoEvents();
				Thread.Sleep(50);
			}
			this.Close();

			Application.DoEvents();
			EasterEgg egg = new EasterEgg();
			egg.ShowDialog();
			// A form shown with ShowDialog is not disposed when it closes, so it is released here.
			egg.Dispose();
		}
    }
}
