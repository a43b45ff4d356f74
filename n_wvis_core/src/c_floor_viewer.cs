using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using DalviRix;

namespace n_wvis_core
{
    /// <summary>
    /// Holds and draws the ground plan of a floor. Width and Height are saved with the file name,
    /// so the plan's size is known before its image is loaded.
    /// </summary>
    public class c_floor_viewer : i_floor_viewer
    {
        private string sFileName = "";
        private int iWidth = 0;
        private int iHeight = 0;
        private Image cImage = null;

        public void draw(PaintHelp cPH)
        {
            if (cImage == null) { return; }

            // White and near-white parts of the plan become transparent, so the interpolation
            // drawn before it shows through; where the key is not supported the plan is drawn plain.
            ImageAttributes ia = new ImageAttributes();
            try
            {
                ia.SetColorKey(Color.WhiteSmoke, Color.White);
            }
            catch
            {
                ia.Dispose();
                ia = null;
            }
            cPH.PGr.DrawImage(cImage, cPH.Convert(0.0, 0.0, iWidth, iHeight),
                              0, 0, cImage.Width, cImage.Height, GraphicsUnit.Pixel, ia);
            if (ia != null) { ia.Dispose(); }
        }

        public void load_groundplan(string sDirectory)
        {
            // Read through a stream and copied, so the file is released at once.
            using (FileStream fs = new FileStream(sDirectory + sFileName, FileMode.Open, FileAccess.Read))
            using (Image img = Image.FromStream(fs))
            {
                this.MainImage = new Bitmap(img);
            }
        }

        #region properties
        [BrowsableAttribute(false)]
        public Image MainImage
        {
            get { return cImage; }
            set
            {
                cImage = value;
                if (cImage != null)
                {
                    iWidth = cImage.Width;
                    iHeight = cImage.Height;
                }
            }
        }

        [CategoryAttribute("Ground plan"), DescriptionAttribute("File name of the ground plan, relative to the folder of the building file"), ReadOnlyAttribute(true)]
        public string FileName
        {
            get { return sFileName; }
            set { sFileName = value; }
        }

        [CategoryAttribute("Ground plan"), DescriptionAttribute("Width of the ground plan (in pixels)")]
        public int Width
        {
            get { return iWidth; }
        }

        [CategoryAttribute("Ground plan"), DescriptionAttribute("Height of the ground plan (in pixels)")]
        public int Height
        {
            get { return iHeight; }
        }
        #endregion properties

        #region File I/O
        public void load(BinaryReader cReader)
        {
            sFileName = cReader.ReadString();
            iWidth = cReader.ReadInt32();
            iHeight = cReader.ReadInt32();
            cImage = null;
        }

        public void save(BinaryWriter cWriter)
        {
            cWriter.Write(sFileName);
            cWriter.Write(iWidth);
            cWriter.Write(iHeight);
        }
        #endregion
    }
}
