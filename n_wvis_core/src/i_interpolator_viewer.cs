using System.Drawing;

namespace n_wvis_core
{
    /// <summary>
    /// interface for a viewer that is responsible for drawing the interpolation
    /// and sending the pixels to the master
    /// </summary>
    public interface i_interpolator_viewer : i_viewer, i_fileable
    {
        #region properties
        /// <summary>
        /// gets or sets the bitmap to draw on of this viewer
        /// </summary>
        Bitmap MainBitmap { get; set; }
        /// <summary>
        /// gets and sets the relative resolution (relative to master resolution of 30cm)
        /// </summary>
        double RelativeResolution { get; set; }
        /// <summary>
        /// path and filename of interpolation bitmap, eg "interpolation.png"
        /// </summary>
        string FileName { get; set; }
        #endregion properties
    }
}
