/*
 * Gives a coordinate a name and an enabled flag. Its Quality is not stored but derived from that
 * flag.
 */
using System.ComponentModel;

namespace n_wvis_core
{
	public class c_station:c_coordinate
	{
		private string sName;
		/// <summary>
		/// Stations start enabled. This matches the DefaultValue(true) on Enabled, so a property
		/// grid does not show a new station's flag as changed.
		/// </summary>
		private bool bEnabled = true;

		public c_station()
			:base()		
		{
			sName = "no name";
		}

		
		public c_station(double x, double y, double z, string name)
			: base(x,y,z)
		{
			sName = name;
		}


		public c_station(double x, double y, double z, string name, string note)
			: base(x,y,z)
		{
			sName = name;
			Note = note;
		}



		#region Properties
		
		/// <summary>
		/// Get/Sets Name
		/// </summary>
		[Browsable(true)]
		[Category("Settings")]
		[Description("The name of this station")]
		public string Name{
			get{return sName;}
			set{sName=value;}
		}

		
		
		[Browsable(true)]		
		[Category("Settings")]
		[Description("Determines whether this station is enabled or disabled.")]
		[DefaultValue(true)]
		public bool Enabled {
			get {return bEnabled;}
			set {bEnabled=value;}
		}
	
		[Browsable(false)]
		public double Quality {
			get {
				// This is worked out on every read: an enabled station gives 1 and a disabled one
				// gives 0.
				return bEnabled ? 1 : 0;
			}
		}

		#endregion
	}




}
