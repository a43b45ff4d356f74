/*
 * Holds a building as a list of floors plus a pixel-per-meter scale, an interpolator and a GPS
 * calibration, and reads or writes them all in one binary layout. The Scale setter pushes the
 * scale into every floor and the interpolator, and load ends by calling it so freshly read floors
 * get the stored scale. add_floor keeps floors unique by name and altitude, and validate sorts
 * them by ascending altitude, which fixes the indexes get_floor(int) uses.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.IO;

namespace n_wvis_core
{
	/// <summary>
	/// Orders floors by ascending Altitude for ArrayList.Sort; both arguments must be i_floor or
	/// the casts throw.
	/// </summary>
	public class c_floor_comparer :IComparer
	{
		public int Compare(Object x, Object y)
		{
            i_floor c1 = (i_floor) x;
            i_floor c2 = (i_floor) y;

            if (c1.Altitude < c2.Altitude) { return -1; }
            if (c1.Altitude == c2.Altitude) { return 0; }
            return  1;
		}
	}
	
    public class c_building : i_building
    {
        private string sBuildingName;
        private ArrayList lFloors = new ArrayList();
        private n_gps.c_calibration cCalibration;

        private double dScale = 1.0;

        private c_interpolator cinterpolator = new c_interpolator();

        public c_building()
        {
            this.sBuildingName = "no name";

            this.cCalibration = new n_gps.c_calibration();
        }

        [TypeConverterAttribute(typeof(c_type_converter))]
        [CategoryAttribute("Settings"), DescriptionAttribute("Settings for the Interpolator"), BrowsableAttribute(true)]
        public i_interpolator Interpolator
        {
            get { return cinterpolator; }
            // The as-cast keeps only a c_interpolator; any other i_interpolator is stored as null.
            set { cinterpolator = value as c_interpolator; }
        }

        [CategoryAttribute("Settings"), DescriptionAttribute("The name of the building"), BrowsableAttribute(true)]
        public string Name
        {
            get { return sBuildingName; }
            set { sBuildingName = value; }
        }

        [TypeConverterAttribute(typeof(c_double_type_converter))]
        [CategoryAttribute("Settings"), DescriptionAttribute("The Pixel-per-meter scale factor"), BrowsableAttribute(true)]
        public double Scale
        {
            get { return dScale; }
            set
            {
                // Zero or negative scales are rejected before anything changes. Each floor takes
                // the new scale and keeps its altitude in meters; every list element must be a
                // c_floor for the foreach cast.
                if (value <= 0.0) { throw new ArgumentException("Invalid value for Scale!"); }
                dScale = value;
                foreach (c_floor cfloor in this)
                {
                    cfloor.Scale = dScale;
                }
                cinterpolator.Scale = dScale;
            }
        }


        public ArrayList get_missing_groundplan_images(string sDirectory)
        {
            string sFile;
            ArrayList alNotExisting = new ArrayList();

            for (int idxFloor = 0; idxFloor < this.Count; idxFloor++)
            {
                // The directory is joined by plain concatenation, so it needs its trailing
                // separator: "maps/" and "ground.png" give "maps/ground.png", while "maps" would
                // give "mapsground.png".
                sFile = sDirectory + ((i_floor)lFloors[idxFloor]).FloorViewer.FileName;
                if (!File.Exists(sFile)) { alNotExisting.Add(sFile); }
            }

            return alNotExisting;
        }

        #region Interface-Implementation
        //Interface implementations will be listed here

        /// <summary>
        /// Gets a floor
        /// </summary>
        /// <param name="i"> the index </param>
        /// <returns> the floor </returns>
        public i_floor get_floor(int i)
        {
            return (i_floor)lFloors[i];
        }
        public i_floor get_floor( string Name )
        {
			// Returns the first floor whose name matches exactly and case-sensitively, or null
			// when none does.
			foreach (c_floor floor in lFloors)
			{
				if (floor.Name.Equals(Name))
				{
					return floor ;
				}
			}
			return null;
        }

        public void add_floor(i_floor cFloor)
        {
            // Each existing floor is checked for the same name first and, only if the name
            // differs, for an exactly equal altitude; either clash throws and the new floor is not
            // added.
            foreach (i_floor cCurrentFloor in lFloors)
            {
                //Name uniqueness constraint
                if (cCurrentFloor.Name.Equals(cFloor.Name))
                {
                    throw new Exception("Floor with the same Name already exists!");
                }
                else    //Altitude uniqueness constraint
                    if (cCurrentFloor.Altitude == cFloor.Altitude)
                    {
                        throw new Exception("Floor with the same Altitude already exists!");
                    }
            }
            lFloors.Add(cFloor);
        }

        public void remove_floor(i_floor cFloor)
        {
            // ArrayList.Remove drops the first equal element and does nothing if the floor is
            // absent.
            lFloors.Remove(cFloor);
        }

        [BrowsableAttribute(false)]
        public int Count
        {
            get { return this.lFloors.Count; }
        }

        #endregion

        public void interpolate()
        {
            Interpolator.interpolate(this);
        }
        

        public void validate()
        {
            this.lFloors.Sort(new c_floor_comparer());
        }

        #region Special-Methods
        //Special methods will be listed here

        [BrowsableAttribute(false)]
        public n_gps.c_calibration GPSCalibration
        {
            get { return cCalibration; }
            set { cCalibration = value; }
        }

        [CategoryAttribute("GPS Calibration"), DescriptionAttribute("Indicates whether the GPS calibration is valid or not"), BrowsableAttribute(true)]
        public bool Valid { get { return this.cCalibration.Valid; } }

        #endregion


        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.lFloors.GetEnumerator();
        }

        #endregion

        #region File I/O

        public void load(System.IO.BinaryReader cReader)
        {
            // Reads in exactly the order save writes: name, scale, floor count, each floor,
            // interpolator, calibration.
            this.lFloors = new ArrayList();

            this.sBuildingName = cReader.ReadString();
            this.dScale = cReader.ReadDouble();

            int iFloor = cReader.ReadInt32();
            for (int idxFloor = 0; idxFloor < iFloor; idxFloor++)
            {
                i_floor cFloor = new c_floor();
                cFloor.load(cReader);
                lFloors.Add(cFloor);
            }

            cinterpolator.load(cReader);

            this.cCalibration.load(cReader);

            // dScale was read directly, so this runs the setter to pass it to the floors and
            // interpolator. A floor loaded at scale 1.0 with altitude 3 m holds z = 3; with a
            // scale of 50 it becomes z = 150 while still reporting 3 m. A stored scale of zero or
            // less throws here.
            this.Scale = this.dScale;
        }

        public void save(System.IO.BinaryWriter cWriter)
        {
            cWriter.Write(this.sBuildingName);
            cWriter.Write(this.dScale);

            cWriter.Write(this.lFloors.Count);
            foreach (i_floor cfloor in lFloors)
            {
                cfloor.save(cWriter);
            }

            cinterpolator.save(cWriter);

            this.cCalibration.save(cWriter);
        }
        #endregion 
    }
}
