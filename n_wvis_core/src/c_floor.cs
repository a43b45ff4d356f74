/*
 * Holds one floor: its name, altitude, lists of stations and measurements, and the two viewers
 * that draw it. Altitude is kept internally as z in scaled units, meters times dScale, and is
 * copied into the Z of every station and measurement whenever the altitude or the scale changes.
 * load and save share a fixed binary order: name, altitude in meters, stations, measurements that
 * refer to stations by index, then floor viewer and interpolator viewer data. Drawing skips the
 * interpolation overlay when the ImageAttributes probe has failed.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using DalviRix;
using System.Drawing.Imaging;

namespace n_wvis_core
{
    /// <summary>
    /// Summary description for c_floor.
    /// </summary>
    public class c_floor : i_floor
    {
        private string sFloorName;
        private c_coordinate_list Measurements = new c_coordinate_list();
        private c_coordinate_list Stations = new c_coordinate_list();
        private i_floor_viewer MyView = new c_floor_viewer();
        private i_interpolator_viewer MyInterpolatorView = new c_interpolator_viewer();
        private double z = 0.0;
        private bool bIsPocketMode = false;
        private bool bShowInterpolation = true;
        private double dScale = 1.0;

        public c_floor()
        {
            this.sFloorName = "no name";

            // Any exception while creating ImageAttributes or setting a color key marks the floor
            // as bIsPocketMode, which stops draw from painting the interpolator view.
            try
            {
                ImageAttributes ia = new ImageAttributes();
                ia.SetColorKey(Color.WhiteSmoke, Color.White);
            }
            catch
            {
                bIsPocketMode = true;
            }
        }

        public c_floor(string Name)
            : this()
        {
            this.sFloorName = Name;
        }

        [BrowsableAttribute(false)]
        public bool ShowInterpolation
        {
            get { return bShowInterpolation; }
            set { bShowInterpolation = value; }
        }

        [BrowsableAttribute(false)]
        public double Scale
        {
            // Write-only: reads the altitude in meters, swaps the scale, then writes the same
            // altitude back, so z and every coordinate's Z are rescaled. With z = 30 and dScale 10
            // the altitude is 3 m; setting 20 turns z into 60.
            set
            {
                double h = this.Altitude;
                this.dScale = value; 
                this.Altitude = h;
            }
        }

        public void draw(PaintHelp cPH)
        {
            // The interpolator view is painted first so the floor view and the black frame around
            // its Width by Height area land on top of it.
            if ((!bIsPocketMode) && (bShowInterpolation)) 
            {
                this.MyInterpolatorView.draw(cPH);
            }

            this.MyView.draw(cPH);
            cPH.PGr.DrawRectangle(Pens.Black, cPH.Convert(0.0, 0.0, this.MyView.Width, this.MyView.Height));
        }
 

        #region Getter & Setter
        [BrowsableAttribute(false)]
        public c_coordinate_list MeasurementList
        {
            get { return this.Measurements; }
        }

        [BrowsableAttribute(false)]
        public c_coordinate_list StationList
        {
            get { return this.Stations; }
        }

        [CategoryAttribute("Settings"), DescriptionAttribute("The name of the floor"), BrowsableAttribute(true)]
        public string Name
        {
            get { return this.sFloorName; }
            set { this.sFloorName = value; }
        }

        [BrowsableAttribute(false)]
        public i_interpolator_viewer InterpolatorViewer
        {
            get { return this.MyInterpolatorView; }
        }

        [CategoryAttribute("Views"), DescriptionAttribute("Viewer Settings"), BrowsableAttribute(true)]
        [TypeConverterAttribute(typeof(c_type_converter))]
        public i_floor_viewer FloorViewer
        {
            get { return this.MyView; }
        }

        [TypeConverterAttribute(typeof(c_double_type_converter))]
        [CategoryAttribute("Settings"), DescriptionAttribute("The altitude of the floor (in meters)"), BrowsableAttribute(true)]
        public double Altitude
        {
            get { return z / this.dScale; }
            set
            {
                z = value * this.dScale;
                // Every measurement and station is forced onto this floor's z, so their own Z
                // values do not survive an altitude change.
                foreach (c_coordinate c in this.MeasurementList)
                {
                    c.Z = z;
                }
                foreach (c_coordinate c in this.StationList)
                {
                    c.Z = z;
                }
            }
        }
        #endregion
        
        #region File I/O

        public void load(System.IO.BinaryReader cReader)
        {
            Measurements = new c_coordinate_list();
            Stations = new c_coordinate_list();
			
            this.sFloorName = cReader.ReadString();
            // The lists are still empty here, so this only sets z; the stored value is in meters
            // and is multiplied by the floor's current dScale.
            this.Altitude = cReader.ReadDouble();

            //Stations
            int C = cReader.ReadInt32();
            for (int i = 0; i < C; i++)
            {
                double x = cReader.ReadDouble();
                double y = cReader.ReadDouble();
                double z = cReader.ReadDouble();
                bool Enabled = cReader.ReadBoolean();
                string Note = cReader.ReadString();
                string Description = cReader.ReadString();
                // The second string is the one save wrote from Name; the constructor takes it
                // ahead of Note.
                c_station cstat = new c_station(x, y, z, Description, Note);
                cstat.Enabled = Enabled;

                this.Stations.add(cstat);
            }

            //Measurements
            C = cReader.ReadInt32();
            for (int i = 0; i < C; i++)
            {
                double x = cReader.ReadDouble();
                double y = cReader.ReadDouble();
                double z = cReader.ReadDouble();
                double quality = cReader.ReadDouble();
                string Note = cReader.ReadString();
                // The date is rebuilt from its tick count; DateTime(long) sets Kind to
                // Unspecified, so the saved Kind is not kept.
                DateTime MeasuringDate = new DateTime( cReader.ReadInt64() );
                int Station = cReader.ReadInt32();
                
                
                c_measurement cmes = new c_measurement(x, y, z, quality, MeasuringDate);
                cmes.Note = Note;
                // Station is an index into Stations, which are already loaded at this point; -1
                // means the measurement has no station.
                if (Station != -1) { cmes.Station = this.Stations.get(Station) as c_station; }
                
                this.Measurements.add(cmes);
            }
            
            // Re-applying the altitude overwrites the z read for each station and measurement with
            // the floor's own z.
            Altitude = Altitude;

			// bIsPocketMode is reset and probed again, as in the constructor.
			this.bIsPocketMode = false;
            try
            {
                ImageAttributes ia = new ImageAttributes();
                ia.SetColorKey(Color.WhiteSmoke, Color.White);
            }
            catch
            {
                this.bIsPocketMode = true;
            }
            this.FloorViewer.load( cReader);
            this.InterpolatorViewer.load( cReader);

        }

        public void save(System.IO.BinaryWriter cWriter)
        {
            cWriter.Write( this.sFloorName );
            cWriter.Write( this.Altitude );

            //Write the stations
            cWriter.Write(this.Stations.Count);
            foreach (c_station cstat in this.Stations)
            {
                cWriter.Write(cstat.X);
                cWriter.Write(cstat.Y);
                cWriter.Write(cstat.Z);

                cWriter.Write( cstat.Enabled );

                cWriter.Write(cstat.Note);
                cWriter.Write( cstat.Name );
            }
            
            //Write the Measurements
            cWriter.Write(this.Measurements.Count);
            foreach (c_measurement cmes in this.Measurements)
            {
                cWriter.Write(cmes.X);
                cWriter.Write(cmes.Y);
                cWriter.Write(cmes.Z);

                cWriter.Write(cmes.Quality);

                cWriter.Write(cmes.Note);
                cWriter.Write(cmes.MeasuringDate.Ticks );

                // Stores the station's position in Stations so load can relink it; load treats -1
                // as no station.
                cWriter.Write(this.Stations.index_of(cmes.Station));
            }

            this.MyView.save( cWriter );
            this.MyInterpolatorView.save( cWriter );
        }

        #endregion
    }
}
