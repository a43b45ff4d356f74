/*
 * Draws measurement points and stations as filled circles onto the graphics object that PaintHelp
 * exposes as PGr. Each point's X and Y go through ConvertX/ConvertY, and the circle is centred on
 * the result. One draw overload handles measurements and two handle stations. Colour shows state:
 * measurement quality picks red or green, and a station's Enabled flag picks blue or light blue.
 * All brushes and pens are created once in the constructor and reused on every call.
 */
using System.Drawing;

using DalviRix;
namespace n_wvis_core
{
    public class c_measuring_point_viewer
    {
        /// <summary>
        /// Shared drawing resources: red and green are for measurements, blue and light blue for
        /// enabled and disabled stations, and black and gray are for outlines and crosses.
        /// </summary>
        private Brush cBrushRed;
        private Brush cBrushGreen;
        private Brush cBrushBlue;
        private Brush cBrushLightBlue;
        private Pen cPenBlack;
        private Pen cPenGray;
        /// <summary>
        /// Base circle size in pixels. The scaled overloads multiply it by the caller's factor, and
        /// the two-argument station overload uses it unchanged.
        /// </summary>
        private int iDiameter;

        public c_measuring_point_viewer(int iDiameter)
        {
            this.iDiameter = iDiameter;
            cBrushRed = new SolidBrush(System.Drawing.Color.Red);
            cBrushGreen = new SolidBrush(System.Drawing.Color.Green);
            cBrushBlue = new SolidBrush(System.Drawing.Color.Blue);
            cBrushLightBlue = new SolidBrush(System.Drawing.Color.LightBlue);
            cPenBlack = new Pen(System.Drawing.Color.Black);
            cPenGray = new Pen(System.Drawing.Color.Gray);
        }

        public void draw(PaintHelp cPaintHelp, c_measurement cPoint, float fScaleFactor)
        {
            // The cast truncates toward zero. For example, 10 * 1.5 gives 15, and 15 / 2 is 7 in
            // integer division, so the circle spans from x-7 to x+8 and sits one pixel off centre
            // for odd sizes.
            int iScaledDiameter = (int)(fScaleFactor * iDiameter);
            // A negative quality draws only a plain red dot. Zero or above draws a green dot with
            // a black cross.
            if (cPoint.Quality < 0)
                cPaintHelp.PGr.FillEllipse(cBrushRed, cPaintHelp.ConvertX(cPoint.X) - iScaledDiameter / 2,
                                                              cPaintHelp.ConvertY(cPoint.Y) - iScaledDiameter / 2,
                                                              iScaledDiameter, iScaledDiameter);
            else
            {
                cPaintHelp.PGr.FillEllipse(cBrushGreen, cPaintHelp.ConvertX(cPoint.X) - iScaledDiameter / 2,
                                                              cPaintHelp.ConvertY(cPoint.Y) - iScaledDiameter / 2,
                                                              iScaledDiameter, iScaledDiameter);
                                // The two diagonals form an X across the dot's bounding square.
                                // Each end is pulled one pixel inward so the strokes stay inside
                                // the filled circle; with size 15 the first line runs from (x-6,
                                // y-6) to (x+6, y+6).
                                cPaintHelp.PGr.DrawLine(cPenBlack, 1 + cPaintHelp.ConvertX(cPoint.X) - iScaledDiameter / 2,
                                                              1 + cPaintHelp.ConvertY(cPoint.Y) - iScaledDiameter / 2,
                                                              -1 + cPaintHelp.ConvertX(cPoint.X) + iScaledDiameter / 2,
                                                              -1 + cPaintHelp.ConvertY(cPoint.Y) + iScaledDiameter / 2);
                cPaintHelp.PGr.DrawLine(cPenBlack, -1 + cPaintHelp.ConvertX(cPoint.X) + iScaledDiameter / 2,
                                                              1 + cPaintHelp.ConvertY(cPoint.Y) - iScaledDiameter / 2,
                                                              1 + cPaintHelp.ConvertX(cPoint.X) - iScaledDiameter / 2,
                                                              -1 + cPaintHelp.ConvertY(cPoint.Y) + iScaledDiameter / 2);
            }
        }

        /// <summary>
        /// Stations get a filled inner dot plus an outline ring of twice the diameter around it.
        /// The ring is black when the station is enabled and gray when it is disabled.
        /// </summary>
        public void draw(PaintHelp cPaintHelp, c_station cPoint,float fScaleFactor)
        {
            int iScaledDiameter = (int)(iDiameter * fScaleFactor);
            if (cPoint.Enabled)
            {
                cPaintHelp.PGr.FillEllipse(cBrushBlue, cPaintHelp.ConvertX(cPoint.X) - iScaledDiameter / 2,
                                                              cPaintHelp.ConvertY(cPoint.Y) - iScaledDiameter / 2,
                                                              iScaledDiameter, iScaledDiameter);
                // The ring's box runs from centre minus diameter and is 2 * diameter wide, so its
                // radius equals the dot's full diameter. For size 15 the ring spans 30 pixels.
                cPaintHelp.PGr.DrawEllipse(cPenBlack, cPaintHelp.ConvertX(cPoint.X) - iScaledDiameter,
                                                              cPaintHelp.ConvertY(cPoint.Y) - iScaledDiameter,
                                                              2 * iScaledDiameter, 2 * iScaledDiameter);
            }
            else
            {
                cPaintHelp.PGr.FillEllipse(cBrushLightBlue, cPaintHelp.ConvertX(cPoint.X) - iScaledDiameter / 2,
                                                              cPaintHelp.ConvertY(cPoint.Y) -  iScaledDiameter / 2,
                                                              iScaledDiameter, iScaledDiameter);
                cPaintHelp.PGr.DrawEllipse(cPenGray, cPaintHelp.ConvertX(cPoint.X) - iScaledDiameter,
                                                              cPaintHelp.ConvertY(cPoint.Y) - iScaledDiameter,
                                                              2 * iScaledDiameter, 2 * iScaledDiameter);
            }
        }

        /// <summary>
        /// Same drawing as the scaled station overload, but it uses iDiameter directly, which
        /// matches calling that overload with a factor of 1.
        /// </summary>
        public void draw(PaintHelp cPaintHelp, c_station cPoint)
        {
            if (cPoint.Enabled)
            {
                cPaintHelp.PGr.FillEllipse(cBrushBlue, cPaintHelp.ConvertX(cPoint.X) - iDiameter / 2,
                                                              cPaintHelp.ConvertY(cPoint.Y) - iDiameter / 2,
                                                              iDiameter, iDiameter);
                cPaintHelp.PGr.DrawEllipse(cPenBlack, cPaintHelp.ConvertX(cPoint.X) - iDiameter,
                                                              cPaintHelp.ConvertY(cPoint.Y) - iDiameter,
                                                              2 * iDiameter, 2 * iDiameter);
            }
            else
            {
                cPaintHelp.PGr.FillEllipse(cBrushLightBlue, cPaintHelp.ConvertX(cPoint.X) - iDiameter / 2,
                                                              cPaintHelp.ConvertY(cPoint.Y) - iDiameter / 2,
                                                              iDiameter, iDiameter);
                cPaintHelp.PGr.DrawEllipse(cPenGray, cPaintHelp.ConvertX(cPoint.X) - iDiameter,
                                                              cPaintHelp.ConvertY(cPoint.Y) - iDiameter,
                                                              2 * iDiameter, 2 * iDiameter);
            }
        }

    }
}
