/*
 * Keeps a floor's interpolation result, one pixel per grid cell, and draws it stretched over the
 * plan area. The interpolator hands over a new bitmap and its RelativeResolution at the start of
 * each floor. load and save keep the bitmap in the building file as length-prefixed PNG bytes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using DalviRix;

namespace n_wvis_core
{
    /// <summary>
    /// Holds the interpolation result of a floor, one pixel per grid cell, and stretches it over
    /// the ground plan when drawing.
    /// </summary>
    public class c_interpolator_viewer : i_interpolator_viewer
    {
        private string sFileName = "";
        private double dRelativeResolution = 1.0;
        private Bitmap cBitmap = null;

        public void draw(PaintHelp cPH)
        {
            if (cBitmap == null) { return; }

            Graphics g = cPH.PGr;
            // The caller's drawing modes are saved here and restored after drawing, so later
            // drawing on the same Graphics is not affected.
            InterpolationMode eMode = g.InterpolationMode;
            PixelOffsetMode eOffset = g.PixelOffsetMode;
            // Nearest neighbour keeps each cell a sharp block instead of a blur.
            g.InterpolationMode = InterpolationMode.NearestNeighbor;
            // With nearest-neighbour scaling, a half-pixel offset keeps the edge cells at full
            // size rather than cut in half.
            g.PixelOffsetMode = PixelOffsetMode.Half;
            g.DrawImage(cBitmap, cPH.Convert(0.0, 0.0, cPH.Ow, cPH.Oh));
            g.InterpolationMode = eMode;
            g.PixelOffsetMode = eOffset;
        }

        #region properties
        public Bitmap MainBitmap
        {
            get { return cBitmap; }
            set { cBitmap = value; }
        }

        public Image MainImage
        {
            get { return cBitmap; }
            set
            {
                // Null clears the result; any image that is not a Bitmap throws an exception.
                if ((value != null) && !(value is Bitmap))
                {
                    throw new ArgumentException("The interpolation image must be a Bitmap!");
                }
                cBitmap = (Bitmap)value;
            }
        }

        public double RelativeResolution
        {
            get { return dRelativeResolution; }
            set { dRelativeResolution = value; }
        }

        public string FileName
        {
            get { return sFileName; }
            set { sFileName = value; }
        }
        #endregion properties

        #region File I/O
        public void load(BinaryReader cReader)
        {
            sFileName = cReader.ReadString();
            dRelativeResolution = cReader.ReadDouble();
            // A length of 0 means no bitmap was saved.
            int iLength = cReader.ReadInt32();
            cBitmap = null;
            if (iLength > 0)
            {
                // The stream stays with the bitmap, which may read from it later.
                cBitmap = new Bitmap(new MemoryStream(cReader.ReadBytes(iLength)));
            }
        }

        public void save(BinaryWriter cWriter)
        {
            cWriter.Write(sFileName);
            cWriter.Write(dRelativeResolution);
            // The layout is the file name, the resolution, then the length of the PNG data and the
            // data itself, matching load.
            if (cBitmap == null)
            {
                cWriter.Write(0);
                return;
            }
            MemoryStream ms = new MemoryStream();
            cBitmap.Save(ms, ImageFormat.Png);
            byte[] bData = ms.ToArray();
            cWriter.Write(bData.Length);
            cWriter.Write(bData);
        }
        #endregion
    }
}
