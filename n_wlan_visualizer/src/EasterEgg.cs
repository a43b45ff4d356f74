/*
 * Shows a small picture window that drifts around the primary screen and fades according to how
 * near the mouse pointer is to the picture. Loading the form starts a background thread that,
 * while the form is visible, posts a movement step to the form's thread about every 10 ms. That
 * step reads the pointer position stored in Mx and My by the mouse-move handler, and the typing
 * progress in ExitPos. The window closes when the picture is clicked or the characters of Exit are
 * typed in order, and typing most of them adds random shaking to the motion.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;

namespace n_wlan_visualizer
{
	/// <summary>
	/// Ein EasterEgg
	/// </summary>
	public class EasterEgg : System.Windows.Forms.Form
	{
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.Label label1;
		/// <summary>
		/// Erforderliche Designervariable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public EasterEgg()
		{
			//
			// Erforderlich für die Windows Form-Designerunterstützung
			//
			InitializeComponent();

            // Position is kept as doubles so fractional speeds add up between frames; Mx and My
            // start at the picture's client offset until the first mouse move stores screen
            // coordinates.
            Px = Location.X;
			Py = Location.Y;
			Mx = pictureBox1.Location.X;
			My = pictureBox1.Location.Y;
		}

		/// <summary>
		/// Die verwendeten Ressourcen bereinigen.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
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
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(EasterEgg));
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.label1 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // pictureBox1
            // 
            this.pictureBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(8, 8);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(512, 56);
            this.pictureBox1.TabIndex = 0;
            this.pictureBox1.TabStop = false;
            this.pictureBox1.Click += new System.EventHandler(this.pictureBox1_Click);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(8, 72);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(512, 16);
            this.label1.TabIndex = 1;
            this.label1.Text = "Click the image or type the magic word!";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // EasterEgg
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(530, 95);
            this.ControlBox = false;
            this.Controls.Add(this.label1);
            this.Controls.Add(this.pictureBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "EasterEgg";
            this.ShowInTaskbar = false;
            this.Text = "EasterEgg";
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.EasterEgg_KeyPress);
            this.Load += new System.EventHandler(this.EasterEgg_Load);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.EasterEgg_MouseMove);
            this.ResumeLayout(false);

		}
		#endregion

		static private readonly string Exit = "müscha";
		private int ExitPos = 0;
		private void EasterEgg_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Converted to screen coordinates because the step compares it with the picture's
			// screen position; Capture keeps mouse moves arriving when the pointer leaves the
			// form.
			Point p = PointToScreen(new Point(e.X, e.Y));
			Mx = p.X;
			My = p.Y;
			Capture = true;
		}

		double Px, Py, Vx = 0.5, Vy = 0.5, R = 1, Vr = 0, Mx, My;
		Random Rand = new Random();
		private void ThreadFkt()
		{
			while(Visible)
			{
				// The step reads and sets the form, so it runs on the form's own thread; BeginInvoke
				// does not wait for it.
				BeginInvoke(new MethodInvoker(delegate
				{
					Px += Vx; Py += Vy;
					R += Vr;

					// Each edge check clamps the position to the primary screen and reverses that
					// axis's speed, so the form bounces.
					if (Px + Width > Screen.PrimaryScreen.Bounds.Right)
					{
						Px = Screen.PrimaryScreen.Bounds.Right - Width; Vx = -Vx;
					}
					if (Px < Screen.PrimaryScreen.Bounds.Left)
					{
						Px = Screen.PrimaryScreen.Bounds.Left; Vx = -Vx;
					}
					if (Py + Height > Screen.PrimaryScreen.Bounds.Bottom)
					{
						Py = Screen.PrimaryScreen.Bounds.Bottom - Height; Vy = -Vy;
					}
					if (Py < Screen.PrimaryScreen.Bounds.Top)
					{
						Py = Screen.PrimaryScreen.Bounds.Top; Vy = -Vy;
					}

					int mx = PointToScreen(pictureBox1.Location).X;
					int my = PointToScreen(pictureBox1.Location).Y;

					double dx, dy;
					// dx and dy are the pointer's distance beyond a margin inside the picture, 20
					// pixels across and 10 down; inside the margins both are 0.
					if (Mx < mx + 20) dx = (mx + 20) - Mx;
					else if (Mx > mx + pictureBox1.Width - 20) dx = Mx - mx - pictureBox1.Width + 20;
					else dx = 0;
					if (My < my + 10) dy = my - My + 10;
					else if (My > my + pictureBox1.Height - 10) dy = My - my - pictureBox1.Height + 10;
					else dy = 0;
					// Example: a pointer 300 px beyond the margin gives R = 1, opacity 1 and speed
					// 0.8; a pointer inside the margins gives R = 0, opacity 0 and speed 0.8/0.1 =
					// 8.
					R = Math.Sqrt(dx * dx + dy * dy) / 300;
					Vx = Math.Sign(Vx) * Math.Max(0.3, 0.8 / Math.Max(0.1, R));
					Vy = Math.Sign(Vy) * Math.Max(0.3, 0.8 / Math.Max(0.1, R));
					if (ExitPos > Exit.Length * 0.4) // there is already a little mouse around!
					{
						Vx += (1 - 2 * Rand.NextDouble()) * (10 - Math.Max(0, 2 * (Exit.Length - ExitPos)));
						Vy += (1 - 2 * Rand.NextDouble()) * (10 - Math.Max(0, 2 * (Exit.Length - ExitPos)));
					}

					if (R < 0) R = 0; if (R > 1) R = 1;
					Opacity = R;
					Location = new Point((int)Px, (int)Py);
				}));
				
				Application.DoEvents();
				Thread.Sleep(10);
            }
        }

        private void EasterEgg_Load(object sender, System.EventArgs e)
        {
            new Thread(new ThreadStart(ThreadFkt)).Start();
        }

        private void pictureBox1_Click(object sender, System.EventArgs e)
        {
            Close();
        }

        private void EasterEgg_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            if (e.KeyChar == Exit[ExitPos]) ExitPos++;
            else if (e.KeyChar == Exit[0]) ExitPos = 1;
            else ExitPos = 0;
            if (ExitPos == Exit.Length) Close();
        }
	}
}
