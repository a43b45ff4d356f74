/*
 * Holds a point in 3D space as three doubles, plus a free-text note. The attributes hide X, Y and
 * Z from a property grid and show Note under the "Settings" category. c_measurement and c_station
 * both build on this class.
 */
using System.ComponentModel;

namespace n_wvis_core
{
	public class c_coordinate
	{
		private double dX=0;
		private double dY=0;
		private double dZ=0;		

		public c_coordinate()
		{
			X	= Y	= Z	= 0;
		}

		public c_coordinate(double x, double y, double z)
		{
			X = x;
			Y = y;
			Z = z;
		}

		
		#region Properties

		/// <summary>
		/// Get/Sets X
		/// </summary>
		[Browsable(false)]
		public double X{
			get{return dX;}
			set{dX = value;}
		}


		[Category("Settings")]
		[Browsable(true)]
		[Description("A description of this coordinate")]
		public string Note{
			get{return sNote;}
			set{sNote=value;}
		}
		/// <summary>
		/// Starts as an empty string, so Note is never null unless a caller assigns null.
		/// </summary>
		private string sNote="";

		/// <summary>
		/// Get/Sets Y
		/// </summary>
		[Browsable(false)]
		public double Y{
			get{return dY;}
			set{dY = value;}
		}

		/// <summary>
		/// Get/Sets Z
		/// </summary>		
		[Browsable(false)]
		public double Z{
			get{return dZ;}
			set{dZ = value;}
		}

		#endregion
	}
}
