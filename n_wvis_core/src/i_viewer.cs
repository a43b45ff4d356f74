using System.Drawing;
using DalviRix;

namespace n_wvis_core
{
    /// <summary>
    /// general interface for a viewer class, is responsible for transforming data into values
    /// for an image (depending on the scale factor) and drawing that image
    /// </summary>
    public interface i_viewer
    {
        /// <summary>
        /// does the drawing
        /// </summary>
        void draw(PaintHelp cPH);

        
        #region properties
        /// <summary>
        /// gets or sets the bitmap (or other kind of image) to draw on,
        /// if not possible throws an exception
        /// </summary>
        Image MainImage { get; set; }
        #endregion properties
    }
}
