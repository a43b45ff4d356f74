/*
 * Extends a coordinate with a quality value, a measuring time and an optional reference to a
 * c_station. A quality of -1 means "not measured". Any other quality set through the Quality
 * property must lie between 0 and 1.
 */
using System;
using System.ComponentModel;

namespace n_wvis_core
{
	public class c_measurement : c_coordinate
	{
		private double dQuality;
		private DateTime tMeasuringDate;

		/// <summary>
		/// This stays null until Station is assigned, because no constructor sets it.
		/// </summary>
		private c_station    cstation;

		
		#region constructors

		public
			c_measurement()
		{
			// The quality starts as -1 ("not measured"), and the measuring time is set to the
			// moment of construction.
			dQuality	= -1;
			tMeasuringDate = System.DateTime.Now;
			
		}


		public c_measurement(double x, double y, double z, double quality, DateTime tDate)
			: base(x,y,z)
		{			
			dQuality = quality;
			tMeasuringDate = tDate;			
		}


		public c_measurement(double x, double y, double z, double quality)
			: base(x,y,z)
		{
			dQuality = quality;
			tMeasuringDate = System.DateTime.Now;	
		}

		#endregion



		#region Property
		
		[Browsable(true)]
		[Category("Settings")]
		[Description("The measured quality at this position.\n-1 for 'not measured'")]
		[TypeConverter(typeof(c_double_type_converter))]
		public double Quality{
			get{return dQuality;}
			set{
				// The -1 sentinel is let through first. Any other value outside 0 to 1, such as
				// 1.5 or -0.2, throws, and the stored quality stays unchanged.
				if (value != -1) {
					if (value < 0 || value > 1) {										
						throw new ArgumentException("Not a possible quality!");			
					}						
				}
				dQuality=value;
			}
		}


		/// <summary>
		/// ReadOnly only stops editing in the property grid, so code can still assign the date.
		/// </summary>
		[ReadOnly(true)]
		public DateTime MeasuringDate {
			get {return tMeasuringDate;}
			set {tMeasuringDate = value;}
		}

		[Browsable(false)]
		public c_station Station {
			get {return cstation;}
			set {cstation = value;}
		}

		#endregion
	}
}
