/*
 * Holds two reference points, each known both in virtual coordinates and in GPS coordinates, and
 * persists them as twelve doubles through the i_fileable load and save methods. Validity is not a
 * separate flag. An X of negative infinity on the first virtual point marks the calibration as
 * unset. The parameterless constructor and invalidate both write that value, and Valid checks for
 * it. The marker is stored in an ordinary double, so it survives a save and load round trip and an
 * unset calibration reads back as unset.
 */
using n_wvis_core;
using System.IO;

namespace n_gps
{
    public class c_calibration : i_fileable
    {
        private c_coordinate cPoint1Virtual, cPoint2Virtual;
        private c_gps_coordinate cPoint1GPS, cPoint2GPS;

        public c_calibration(c_coordinate cPoint1Virtual, c_coordinate cPoint2Virtual,
            c_gps_coordinate cPoint1GPS, c_gps_coordinate cPoint2GPS)
        {
            this.cPoint1Virtual = cPoint1Virtual;
            this.cPoint2Virtual = cPoint2Virtual;
            this.cPoint1GPS = cPoint1GPS;
            this.cPoint2GPS = cPoint2GPS;
        }

        /// <summary>
        /// Starts in the unset state, and the remaining points are default-constructed.
        /// </summary>
        public c_calibration()
        {
            cPoint1Virtual = new c_coordinate(double.NegativeInfinity, 0, 0);
            cPoint2Virtual = new c_coordinate();
            cPoint1GPS = new c_gps_coordinate();
            cPoint2GPS = new c_gps_coordinate();
        }

        public bool Valid
        {
            get
            {
                return cPoint1Virtual.X != double.NegativeInfinity;
            }
        }

        /// <summary>
        /// Only the marker is written, so the other eleven values keep their contents and are still
        /// saved.
        /// </summary>
        public void invalidate()
        {
            cPoint1Virtual.X = double.NegativeInfinity;
        }

        public c_coordinate VirtualPointA
        {
            get
            {
                return cPoint1Virtual;
            }
            set
            {
                // Assigning a point with a finite X here makes Valid true again.
                cPoint1Virtual = value;
            }
        }

        public c_coordinate VirtualPointB
        {
            get
            {
                return cPoint2Virtual;
            }
            set
            {
                cPoint2Virtual = value;
            }
        }

        public c_gps_coordinate GPSPointA
        {
            get
            {
                return cPoint1GPS;
            }
            set
            {
                cPoint1GPS = value;
            }
        }

        public c_gps_coordinate GPSPointB
        {
            get
            {
                return cPoint2GPS;
            }
            set
            {
                cPoint2GPS = value;
            }
        }

        /// <summary>
        /// Reads values in exactly the order save writes them: virtual A X, Y, Z, then virtual B X,
        /// Y, Z, then each GPS point as longitude, latitude, altitude. Changing either method alone
        /// misaligns every later value.
        /// </summary>
        public void load(BinaryReader cReader)
        {
            cPoint1Virtual = new c_coordinate();
            cPoint2Virtual = new c_coordinate();
            cPoint1GPS = new c_gps_coordinate();
            cPoint2GPS = new c_gps_coordinate();
            cPoint1Virtual.X = cReader.ReadDouble();
            cPoint1Virtual.Y = cReader.ReadDouble();
            cPoint1Virtual.Z = cReader.ReadDouble();
            cPoint2Virtual.X = cReader.ReadDouble();
            cPoint2Virtual.Y = cReader.ReadDouble();
            cPoint2Virtual.Z = cReader.ReadDouble();
            cPoint1GPS.Longitude = cReader.ReadDouble();
            cPoint1GPS.Latitude = cReader.ReadDouble();
            cPoint1GPS.Altitude = cReader.ReadDouble();
            cPoint2GPS.Longitude = cReader.ReadDouble();
            cPoint2GPS.Latitude = cReader.ReadDouble();
            cPoint2GPS.Altitude = cReader.ReadDouble();
        }

        public void save(BinaryWriter cWriter)
        {
            cWriter.Write(cPoint1Virtual.X);
            cWriter.Write(cPoint1Virtual.Y);
            cWriter.Write(cPoint1Virtual.Z);
            cWriter.Write(cPoint2Virtual.X);
            cWriter.Write(cPoint2Virtual.Y);
            cWriter.Write(cPoint2Virtual.Z);
            // GPS points are written longitude first, unlike the latitude-first argument order of
            // the c_gps_coordinate constructor.
            cWriter.Write(cPoint1GPS.Longitude);
            cWriter.Write(cPoint1GPS.Latitude);
            cWriter.Write(cPoint1GPS.Altitude);
            cWriter.Write(cPoint2GPS.Longitude);
            cWriter.Write(cPoint2GPS.Latitude);
            cWriter.Write(cPoint2GPS.Altitude);
        }
    }
}
