using DalviRix;

namespace n_wvis_core
{
    /// <summary>
    /// callback with no arguments that an interpolator calls when part of a floor needs redrawing
    /// </summary>
    public delegate void dInvalidateFkt();
    /// <summary>
    /// delegate for the prediction function to predict the signal strength
    /// at a specified location for a specified source
    /// </summary>
    /// <param name="M">measurement class, needed for quality and MAC</param>
    /// <param name="S">station class, needed for position and MAC</param>
    /// <param name="B">position of prediction point</param>
    /// <returns>predicted signal strength at B caused by S</returns>
    public delegate double dPredictFkt(c_measurement M, c_station S, c_coordinate B);

    /// <summary>
    /// a single floor with its measurement points, stations, ground plan and interpolation result,
    /// stored at a given altitude
    /// </summary>
    public interface i_floor : i_fileable
    {
        /// <summary>
        /// draws floor including ground plan
        /// </summary>
        void draw(PaintHelp cPH);

        #region properties
        /// <summary>
        /// returns a list of all measurement points
        /// </summary>
        c_coordinate_list MeasurementList { get; }
        /// <summary>
        /// returns a list of all stations
        /// </summary>
        c_coordinate_list StationList { get; }
        /// <summary>
        /// gets or sets the name of the floor
        /// </summary>
        string Name { get; set; }
        /// <summary>
        /// gets the interpolator viewer for this floor
        /// </summary>
        i_interpolator_viewer InterpolatorViewer { get; }
        /// <summary>
        /// gets the floor viewer for this floor
        /// </summary>
        i_floor_viewer FloorViewer { get; }
        /// <summary>
        /// gets or sets the Altitude (in meter)
        /// </summary>
        double Altitude { get; set; }
        #endregion
    }
}
