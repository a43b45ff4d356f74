using System;
using System.Drawing;

namespace n_wvis_core
{
    /// <summary>
    /// interpolator interface for single predictions
    /// </summary>
    public interface i_interpolator : i_fileable
    {
        /// <summary>
        /// interpolates for all floors of a building
        /// </summary>
        /// <param name="cBuilding">the building to interpolate for</param>
        void interpolate(i_building cBuilding);
        /// <summary>
        /// interpolates for one specific floor
        /// </summary>
        /// <param name="cBuilding">the building the interpolation should take place for(because 
        /// of the jump points)</param>
        /// <param name="cFloor">the floor to interpolate for</param>
        void interpolate_floor(i_building cBuilding, i_floor cFloor);
        /// <summary>
        /// interpolates the mac addresses for one coordinate on one floor
        /// </summary>
        /// <param name="c">that coordinate</param>
        /// <param name="cBuilding">the building the interpolation should take place for(because 
        /// of the jump points)</param>
        /// <param name="cFloor">the floor on which that coordinate is located</param>
        /// <returns>interpolated values for that coordinate</returns>
        double[] interpolate_coordinate(c_coordinate c, i_building cBuilding, i_floor cFloor);
        /// <summary>
        /// whether or not to create dummy values for points outside the calculated
        /// area (because of the interpolation relevance distance)
        /// </summary>
        bool CreateDummys
        {
            // when set, points beyond RelevanceDistance from every measurement still receive dummy
            // values instead of being left out
            get;
            set;
        }
        /// <summary>
        /// distance a point can move at most per unit time (used for example for interpolating
        /// resolution)
        /// </summary>
        double DistanceCoefficient
        {
            get;
            set;
        }
        /// <summary>
        /// delegate of the prediction function to use
        /// </summary>
        dPredictFkt dPredictFunction { get; set; }
        /// <summary>
        /// delegate of the invalidate function to use
        /// </summary>
        dInvalidateFkt dInvalidateFuncion { get; set; }
        /// <summary>
        /// relative resolution compared to 30cm (so 60cm would be 2) 
        /// </summary>
        double RelativeResolution
        {
            get;
            set;
        }
        /// <summary>
        /// distance between neighbouring prediction points
        /// </summary>
        double StepWidth
        {
            get;
            set;
        }
        /// <summary>
        /// range used together with dInvalidateFuncion to decide how much is redrawn
        /// </summary>
        int InvalidateRange { get; set; }
        /// <summary>
        /// number of the floor currently processed
        /// </summary>
        int ProcessedFloor { get; }
        /// <summary>
        /// when set to true stops after the current local step
        /// </summary>
        bool ForceStop
        {
            // write only, so a running interpolation can be asked to stop from another caller, and
            // it only stops once the current step finishes
            set;
        }
        /// <summary>
        /// to get the progress status (0..1)
        /// </summary>
        double Progress
        {
            // fraction between 0 and 1, so 0.25 means a quarter of the work is done
            get;
        }
        /// <summary>
        /// color for a 100% match
        /// </summary>
        System.Drawing.Color Color100
        {
            // the match colours form a scale from Color0 through Color050 to Color100
            get;
            set;
        }
        /// <summary>
        /// color for a 50% match
        /// </summary>
        System.Drawing.Color Color050
        {
            get;
            set;
        }
        /// <summary>
        /// color for a 0% match
        /// </summary>
        System.Drawing.Color Color0
        {
            get;
            set;
        }
        /// <summary>
        /// maximum disrance a measurement can be distant from a predict point that is evaluated 
        /// for that predict point
        /// </summary>
        double RelevanceDistance
        {
            // measurements farther from a prediction point than this distance are ignored for that
            // point, which can leave areas with no value unless CreateDummys is set
            get;
            set;
        }
    }
}
