// Stand-in for the Crownwood.Magic library (docking) used by the WLAN visualizer's main window:
// only the captioned content of the property panel.
using System.Drawing;
using System.Windows.Forms;

namespace Crownwood.Magic.Docking
{
	/// <summary>
	/// Puts a caption showing FullTitle at the top of the given control.
	/// </summary>
	public class Content
	{
		private Control cControl;
		private Label cCaption = new Label();

		public Content(Control control, string fullTitle)
		{
			cControl = control;
			cCaption.Dock = DockStyle.Top;
			cCaption.Font = new Font(cCaption.Font, FontStyle.Bold);
			cCaption.Height = cCaption.Font.Height + 8;
			cCaption.TextAlign = ContentAlignment.MiddleLeft;
			cCaption.BackColor = SystemColors.ActiveCaption;
			cCaption.ForeColor = SystemColors.ActiveCaptionText;
			cCaption.Text = fullTitle;
			control.Controls.Add(cCaption);
			// Kept last among the children so it is docked first and stays above a filling control.
			control.ControlAdded += delegate { control.Controls.SetChildIndex(cCaption, control.Controls.Count - 1); };
		}

		public Control Control { get { return cControl; } }

		public string FullTitle
		{
			get { return cCaption.Text; }
			set { cCaption.Text = value; }
		}
	}
}
