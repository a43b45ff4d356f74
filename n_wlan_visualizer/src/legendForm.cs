/*
 * Fills three group boxes: a colour scale painted from the building's interpolator colours, four
 * sample markers drawn through a paint helper, and the minimum, maximum and range of the quality
 * on the current floor. The constructor picks the source text with the same test that
 * get_statistics uses, so the label and the numbers describe the same values. Because
 * get_statistics is public and static, callers can get the figures without opening the form. Both
 * paint handlers read WLANParent or its building each time they run, so the parent's building must
 * still be set while the legend is shown.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Windows.Forms;
using DalviRix;
using n_wvis_core;

namespace n_wlan_visualizer
{
	/// <summary>
	/// Shows the colour scale of the interpolation, the markers of points and stations and the
	/// quality range of the current floor.
	/// </summary>
	public class legendForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.Panel gradientPanel;
		private System.Windows.Forms.Panel markerPanel;
		private System.Windows.Forms.Label label0;
		private System.Windows.Forms.Label label50;
		private System.Windows.Forms.Label label100;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.Label sourceLabel;
		private System.Windows.Forms.Label minLabel;
		private System.Windows.Forms.Label maxLabel;
		private System.Windows.Forms.Label rangeLabel;
		private System.Windows.Forms.Button closeButton;
		private WLANVisualizer WLANParent;
		/// <summary>
		/// Erforderliche Designervariable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Creates the legend of the current building and floor
		/// </summary>
		/// <param name="parent">Link to the main file</param>
		public legendForm(WLANVisualizer parent)
		{
			//
			// Erforderlich für die Windows Form-Designerunterstützung
			//
			InitializeComponent();
			//
			// The link to the WLANVisualizer form
			WLANParent = parent;

			// This condition is evaluated again inside get_statistics; the two must stay
			// identical, or the label names a source the numbers were not taken from.
			if (parent.bShowInterpolatedQuality && parent.bNothingChanged)
				sourceLabel.Text = "interpolated at the measuring points";
			else
				sourceLabel.Text = "measured at the points";
			double[] dStatistics = get_statistics(parent);
			if (dStatistics != null)
			{
				// The statistics are fractions, so they are scaled by 100 with one decimal, e.g.
				// 0.734 becomes "73.4 %"; when the result is null the designer's "-" texts remain.
				minLabel.Text = (dStatistics[0] * 100).ToString("0.0") + " %";
				maxLabel.Text = (dStatistics[1] * 100).ToString("0.0") + " %";
				rangeLabel.Text = (dStatistics[2] * 100).ToString("0.0") + " %";
			}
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
			this.gradientPanel = new System.Windows.Forms.Panel();
			this.markerPanel = new System.Windows.Forms.Panel();
			this.label0 = new System.Windows.Forms.Label();
			this.label50 = new System.Windows.Forms.Label();
			this.label100 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.label7 = new System.Windows.Forms.Label();
			this.sourceLabel = new System.Windows.Forms.Label();
			this.minLabel = new System.Windows.Forms.Label();
			this.maxLabel = new System.Windows.Forms.Label();
			this.rangeLabel = new System.Windows.Forms.Label();
			this.closeButton = new System.Windows.Forms.Button();
			this.groupBox1.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.groupBox3.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.gradientPanel);
			this.groupBox1.Controls.Add(this.label0);
			this.groupBox1.Controls.Add(this.label50);
			this.groupBox1.Controls.Add(this.label100);
			this.groupBox1.Location = new System.Drawing.Point(8, 8);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(232, 72);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Interpolated quality";
			// 
			// gradientPanel
			// 
			this.gradientPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.gradientPanel.Location = new System.Drawing.Point(8, 20);
			this.gradientPanel.Name = "gradientPanel";
			this.gradientPanel.Size = new System.Drawing.Size(216, 20);
			this.gradientPanel.TabIndex = 0;
			this.gradientPanel.Paint += new System.Windows.Forms.PaintEventHandler(this.gradientPanel_Paint);
			// 
			// label0
			// 
			this.label0.Location = new System.Drawing.Point(8, 44);
			this.label0.Name = "label0";
			this.label0.Size = new System.Drawing.Size(56, 16);
			this.label0.TabIndex = 1;
			this.label0.Text = "0 %";
			// 
			// label50
			// 
			this.label50.Location = new System.Drawing.Point(88, 44);
			this.label50.Name = "label50";
			this.label50.Size = new System.Drawing.Size(56, 16);
			this.label50.TabIndex = 2;
			this.label50.Text = "50 %";
			this.label50.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// label100
			// 
			this.label100.Location = new System.Drawing.Point(168, 44);
			this.label100.Name = "label100";
			this.label100.Size = new System.Drawing.Size(56, 16);
			this.label100.TabIndex = 3;
			this.label100.Text = "100 %";
			this.label100.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.markerPanel);
			this.groupBox2.Controls.Add(this.label1);
			this.groupBox2.Controls.Add(this.label2);
			this.groupBox2.Controls.Add(this.label3);
			this.groupBox2.Controls.Add(this.label4);
			this.groupBox2.Location = new System.Drawing.Point(8, 88);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(232, 116);
			this.groupBox2.TabIndex = 1;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Markers";
			// 
			// markerPanel
			// 
			this.markerPanel.Location = new System.Drawing.Point(8, 16);
			this.markerPanel.Name = "markerPanel";
			this.markerPanel.Size = new System.Drawing.Size(32, 96);
			this.markerPanel.TabIndex = 0;
			this.markerPanel.Paint += new System.Windows.Forms.PaintEventHandler(this.markerPanel_Paint);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(48, 20);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(176, 16);
			this.label1.TabIndex = 1;
			this.label1.Text = "measured point";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(48, 44);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(176, 16);
			this.label2.TabIndex = 2;
			this.label2.Text = "unmeasured point";
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(48, 68);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(176, 16);
			this.label3.TabIndex = 3;
			this.label3.Text = "station";
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(48, 92);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(176, 16);
			this.label4.TabIndex = 4;
			this.label4.Text = "disabled station";
			// 
			// groupBox3
			// 
			this.groupBox3.Controls.Add(this.sourceLabel);
			this.groupBox3.Controls.Add(this.label5);
			this.groupBox3.Controls.Add(this.minLabel);
			this.groupBox3.Controls.Add(this.label6);
			this.groupBox3.Controls.Add(this.maxLabel);
			this.groupBox3.Controls.Add(this.label7);
			this.groupBox3.Controls.Add(this.rangeLabel);
			this.groupBox3.Location = new System.Drawing.Point(8, 212);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new System.Drawing.Size(232, 96);
			this.groupBox3.TabIndex = 2;
			this.groupBox3.TabStop = false;
			this.groupBox3.Text = "Quality on this floor";
			// 
			// sourceLabel
			// 
			this.sourceLabel.Location = new System.Drawing.Point(8, 20);
			this.sourceLabel.Name = "sourceLabel";
			this.sourceLabel.Size = new System.Drawing.Size(216, 16);
			this.sourceLabel.TabIndex = 0;
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(8, 40);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(80, 16);
			this.label5.TabIndex = 1;
			this.label5.Text = "Minimum:";
			// 
			// minLabel
			// 
			this.minLabel.Location = new System.Drawing.Point(96, 40);
			this.minLabel.Name = "minLabel";
			this.minLabel.Size = new System.Drawing.Size(128, 16);
			this.minLabel.TabIndex = 2;
			this.minLabel.Text = "-";
			// 
			// label6
			// 
			this.label6.Location = new System.Drawing.Point(8, 56);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(80, 16);
			this.label6.TabIndex = 3;
			this.label6.Text = "Maximum:";
			// 
			// maxLabel
			// 
			this.maxLabel.Location = new System.Drawing.Point(96, 56);
			this.maxLabel.Name = "maxLabel";
			this.maxLabel.Size = new System.Drawing.Size(128, 16);
			this.maxLabel.TabIndex = 4;
			this.maxLabel.Text = "-";
			// 
			// label7
			// 
			this.label7.Location = new System.Drawing.Point(8, 72);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(80, 16);
			this.label7.TabIndex = 5;
			this.label7.Text = "Range:";
			// 
			// rangeLabel
			// 
			this.rangeLabel.Location = new System.Drawing.Point(96, 72);
			this.rangeLabel.Name = "rangeLabel";
			this.rangeLabel.Size = new System.Drawing.Size(128, 16);
			this.rangeLabel.TabIndex = 6;
			this.rangeLabel.Text = "-";
			// 
			// closeButton
			// 
			this.closeButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.closeButton.Location = new System.Drawing.Point(165, 316);
			this.closeButton.Name = "closeButton";
			this.closeButton.TabIndex = 3;
			this.closeButton.Text = "Close";
			this.closeButton.Click += new System.EventHandler(this.closeButton_Click);
			// 
			// legendForm
			// 
			this.AcceptButton = this.closeButton;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.closeButton;
			this.ClientSize = new System.Drawing.Size(248, 348);
			this.Controls.Add(this.closeButton);
			this.Controls.Add(this.groupBox3);
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.groupBox1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "legendForm";
			this.ShowInTaskbar = false;
			this.Text = "Legend";
			this.groupBox1.ResumeLayout(false);
			this.groupBox2.ResumeLayout(false);
			this.groupBox3.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Returns {min, max, range} of the quality on the parent's floor, or null when there is
		/// no value. While the interpolation shown is up to date (bShowInterpolatedQuality and
		/// bNothingChanged) the values are the interpolated ones at the measuring points, each the
		/// highest of its station values as in a cell of the interpolation; else the measured
		/// qualities. Negative values mean "none" in both cases.
		/// </summary>
		public static double[] get_statistics(WLANVisualizer parent)
		{
			// Without a building or a floor there is nothing to evaluate, and the labels keep "-".
			if (parent.building == null || parent.floor == null)
				return null;
			bool bInterpolated = parent.bShowInterpolatedQuality && parent.bNothingChanged;
			// The start values lie outside any real value, so the first kept value sets both; if
			// no value is kept, dMin stays above dMax.
			double dMin = double.MaxValue;
			double dMax = double.MinValue;
			foreach (c_measurement cPoint in parent.floor.MeasurementList)
			{
				double dValue = cPoint.Quality;
				if (bInterpolated)
				{
					// Starting at -1 means a point whose interpolation yields no station value
					// stays negative and is skipped; otherwise the highest station value wins,
					// e.g. {0.2, 0.6} gives 0.6.
					dValue = -1;
					foreach (double dStation in parent.building.Interpolator.interpolate_coordinate(cPoint, parent.building, parent.floor))
						dValue = Math.Max(dValue, dStation);
				}
				// Skipped values count in neither minimum nor maximum.
				if (dValue < 0)
					continue;
				dMin = Math.Min(dMin, dValue);
				dMax = Math.Max(dMax, dValue);
			}
			// True when the floor has no measurement or every value was negative; values 0.3 and
			// 0.8 instead give {0.3, 0.8, 0.5}.
			if (dMin > dMax)
				return null;
			return new double[] { dMin, dMax, dMax - dMin };
		}

		/// <summary>
		/// Paints the blend Color0 -> Color050 -> Color100 over white, as the interpolation shows
		/// on a white ground plan.
		/// </summary>
		private void gradientPanel_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			i_interpolator cInterpolator = WLANParent.building.Interpolator;
			Rectangle rArea = gradientPanel.ClientRectangle;
			// The two white end colours are replaced by the three-stop blend assigned through
			// InterpolationColors below.
			LinearGradientBrush cBrush = new LinearGradientBrush(rArea, Color.White, Color.White, LinearGradientMode.Horizontal);
			ColorBlend cBlend = new ColorBlend(3);
			cBlend.Colors = new Color[] { cInterpolator.Color0, cInterpolator.Color050, cInterpolator.Color100 };
			cBlend.Positions = new float[] { 0f, 0.5f, 1f };
			cBrush.InterpolationColors = cBlend;
			e.Graphics.Clear(Color.White);
			e.Graphics.FillRectangle(cBrush, rArea);
			// One brush is made per paint, so it is released here each time.
			cBrush.Dispose();
		}

		private void markerPanel_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			PaintHelp cPaintHelp = new PaintHelp();
			// drawMarkers is handed over as the PH_Comm callback; DoPaint then paints onto this
			// panel's Graphics at the panel's size.
			cPaintHelp.StdInit(markerPanel.Width, markerPanel.Height, new PaintHelp.PH_Comm(this.drawMarkers));
			cPaintHelp.DoPaint(e.Graphics, markerPanel.Width, markerPanel.Height);
		}

		/// <summary>
		/// Draws one marker of each kind, centred beside its label.
		/// </summary>
		private bool drawMarkers(PaintHelp cPaintHelp)
		{
			// Markers sit at x 16 and y 12, 36, 60, 84, 24 px apart like the labels: label1 top 20
			// in the group box plus half its height 8, minus the panel top 16, gives 12.
			c_measuring_point_viewer cViewer = new c_measuring_point_viewer(10);
			c_station cDisabled = new c_station(16, 84, 0, "");
			cDisabled.Enabled = false;
			cPaintHelp.PGr.Clear(markerPanel.BackColor);
			// The measured and the unmeasured point differ only in y and in the last argument, 0.5
			// against -1.
			cViewer.draw(cPaintHelp, new c_measurement(16, 12, 0, 0.5), 1);
			cViewer.draw(cPaintHelp, new c_measurement(16, 36, 0, -1), 1);
			cViewer.draw(cPaintHelp, new c_station(16, 60, 0, ""), 1);
			cViewer.draw(cPaintHelp, cDisabled, 1);
			return true;
		}

		/// <summary>
		/// The same button is the form's AcceptButton and CancelButton, so Enter and Esc also end
		/// here.
		/// </summary>
		private void closeButton_Click(object sender, System.EventArgs e)
		{
			Close();
		}
	}
}
