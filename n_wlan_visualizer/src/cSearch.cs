using System;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;
using n_wvis_core;

namespace n_wlan_visualizer
{
	/// <summary>
	/// Dialog that searches the measuring points of the current floor by their note.
	/// </summary>
	public class cSearch : System.Windows.Forms.Form
	{
		private System.Windows.Forms.TextBox cSearchInputbox;
		private System.Windows.Forms.CheckBox matchCase;
		private System.Windows.Forms.CheckBox wholeWord;
		private System.Windows.Forms.Button searchButton;
		private System.Windows.Forms.Button cancelButton;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private WLANVisualizer WLANParent;
		public cSearch(WLANVisualizer parent)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// The parent must not be null, because the search reads its current floor and focuses
			// the found point through it.
			WLANParent = parent;
	
		}

		/// <summary>
		/// Clean up any resources being used.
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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.cSearchInputbox = new System.Windows.Forms.TextBox();
			this.matchCase = new System.Windows.Forms.CheckBox();
			this.wholeWord = new System.Windows.Forms.CheckBox();
			this.searchButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// cSearchInputbox
			// 
			this.cSearchInputbox.Location = new System.Drawing.Point(8, 16);
			this.cSearchInputbox.Name = "cSearchInputbox";
			this.cSearchInputbox.Size = new System.Drawing.Size(192, 20);
			this.cSearchInputbox.TabIndex = 0;
			this.cSearchInputbox.Text = "";
			// 
			// matchCase
			// 
			this.matchCase.Location = new System.Drawing.Point(24, 48);
			this.matchCase.Name = "matchCase";
			this.matchCase.TabIndex = 1;
			this.matchCase.Text = "Match case";
			// 
			// wholeWord
			// 
			this.wholeWord.Location = new System.Drawing.Point(24, 72);
			this.wholeWord.Name = "wholeWord";
			this.wholeWord.TabIndex = 2;
			this.wholeWord.Text = "Whole word";
			// 
			// searchButton
			// 
			this.searchButton.Location = new System.Drawing.Point(120, 104);
			this.searchButton.Name = "searchButton";
			this.searchButton.Size = new System.Drawing.Size(72, 23);
			this.searchButton.TabIndex = 3;
			this.searchButton.Text = "Search";
			this.searchButton.Click += new System.EventHandler(this.searchButton_Click);
			// 
			// cancelButton
			// 
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Location = new System.Drawing.Point(40, 104);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Size = new System.Drawing.Size(72, 23);
			this.cancelButton.TabIndex = 4;
			this.cancelButton.Text = "Cancel";
			this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
			// 
			// cSearch
			// 
			this.AcceptButton = this.searchButton;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(210, 135);
			this.Controls.Add(this.cancelButton);
			this.Controls.Add(this.searchButton);
			this.Controls.Add(this.wholeWord);
			this.Controls.Add(this.matchCase);
			this.Controls.Add(this.cSearchInputbox);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.Name = "cSearch";
			this.ShowInTaskbar = false;
			this.Text = "Search";
			this.ResumeLayout(false);

		}
		#endregion

		private void cancelButton_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		private void searchButton_Click(object sender, System.EventArgs e)
		{
			c_measurement resultPoint = null;

			// With no current floor nothing is searched, and the "not found" message is shown.
			if(WLANParent.floor != null)
			{
				// Case sensitiv search, if box matchCase is checked
				if(matchCase.Checked)
				{
					// the whole note has to match if "whole word" is checked
					if(wholeWord.Checked)
					{
						foreach ( c_measurement myPoint in WLANParent.floor.MeasurementList )
						{
							// Only the first matching point in list order is selected and focused.
							// Later matches are never shown.
							if(myPoint.Note.Equals(cSearchInputbox.Text))
							{
								resultPoint = myPoint;
								WLANParent.point = myPoint;
								WLANParent.focus_point(myPoint);
								break;
							}
						}
					}
					// any part of the note may match if "whole word" is not checked
					else
					{
						foreach ( c_measurement myPoint in WLANParent.floor.MeasurementList )
						{
							// An empty input matches every note, because IndexOf of an empty
							// string returns 0. The first point is then selected.
							if(myPoint.Note.IndexOf(cSearchInputbox.Text) >= 0)
							{
								resultPoint = myPoint;
								WLANParent.point = myPoint;
								WLANParent.focus_point(myPoint);
								break;
							}
						}
					}
				}
				else
				{
					// The input is lowered once. Each note is lowered as it is compared, so case
					// is ignored on both sides.
					string searchString = cSearchInputbox.Text.ToLower();
	
					// the whole note has to match if "whole word" is checked
					if(wholeWord.Checked)
					{
						foreach ( c_measurement myPoint in WLANParent.floor.MeasurementList )
						{
							if(myPoint.Note.ToLower().Equals(searchString))
							{
								resultPoint = myPoint;
								WLANParent.point = myPoint;
								WLANParent.focus_point(myPoint);
								break;
							}
						}
					}
					// any part of the note may match if "whole word" is not checked
					else
					{
						foreach ( c_measurement myPoint in WLANParent.floor.MeasurementList )
						{
							if(myPoint.Note.ToLower().IndexOf(searchString) >= 0)
							{
								resultPoint = myPoint;
								WLANParent.point = myPoint;
								WLANParent.focus_point(myPoint);
								break;
							}
						}
					}
				}

			}

			// resultPoint is set only on a match, so null here means nothing was found, whichever
			// options were checked.
			if(resultPoint == null)
			{
				MessageBox.Show("There is no measuring point with description >>"+cSearchInputbox.Text+"<< on this floor.","Information");
			}

			// The dialog closes after every search, whether or not a point was found.
			this.Close();
		}

	}
}
