using System;
using System.Collections.Generic;
using System.Collections;

namespace n_wvis_core
{
    /// <summary>
    /// a building is a sequence of floors that can also be saved and loaded through i_fileable
    /// </summary>
    public interface i_building : IEnumerable, i_fileable
    {
        #region properties
        /// <summary>
        /// sets and gets the name of the building
        /// </summary>
        string Name { get; set; }
        /// <summary>
        /// sets or gets the scale factor
        /// </summary>
        double Scale { get; set; }
        /// <summary>
        /// calibration relating plan positions to GPS coordinates; read only, so it cannot be
        /// replaced through this interface
        /// </summary>
        n_gps.c_calibration GPSCalibration { get; }
        #endregion properties
        #region Methods
        /// <summary>
        /// gets all floors where a ground plan image cannot be loaded from file
        /// </summary>
        /// <param name="sDirectory">directory to look for the ground plan images in</param>
        System.Collections.ArrayList get_missing_groundplan_images(String sDirectory);
        /// <summary>
        /// looks up a floor by index
        /// </summary>
        i_floor get_floor(int i);
        i_floor get_floor(string Name);
        void add_floor(i_floor cFloor);
        void remove_floor(i_floor cFloor);
        int Count { get; }
        i_interpolator Interpolator { get; }
        /// <summary>
        /// runs the building's interpolator over all its floors
        /// </summary>
        void interpolate();

        /// <summary>
        /// checks the building for consistency
        /// </summary>
        void validate();

        #endregion
    }
}
