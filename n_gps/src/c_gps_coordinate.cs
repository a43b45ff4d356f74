/*
 * A plain mutable holder for latitude, longitude and altitude with no range checks. Both
 * constructors set all three values, and the parameterless one sets them to zero.
 */
namespace n_gps
{
    public class c_gps_coordinate
    {
        private double dLatitude, dLongitude, dAltitude;

        public double Latitude
        {
            get
            {
                return dLatitude;
            }
            set
            {
                dLatitude = value;
            }
        }

        public double Longitude
        {
            get
            {
                return dLongitude;
            }
            set
            {
                dLongitude = value;
            }
        }

        public double Altitude
        {
            get
            {
                return dAltitude;
            }
            set
            {
                dAltitude = value;
            }
        }

        public c_gps_coordinate()
        {
            Latitude = Longitude = Altitude = 0;
        }

        /// <summary>
        /// The argument order is latitude, longitude, altitude, which convert_to_gps relies on when
        /// it passes matrix rows 0, 1 and 2.
        /// </summary>
        public c_gps_coordinate(double dLat, double dLong, double dAlt)
        {
            Latitude = dLat;
            Longitude = dLong;
            Altitude = dAlt;
        }
    }
}
