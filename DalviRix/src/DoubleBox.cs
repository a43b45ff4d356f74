using System;

namespace DalviRix
{
	/// <summary>
	/// Summary description for DoubleBox.
	/// </summary>
	public class DoubleBox:GroupMath,FieldMath
	{
		private double D;
		/// <summary>
		/// Implizite Konversion DoubleBox2double
		/// </summary>
		public static implicit operator double(DoubleBox B)
		{
			return B.D;
		}
		/// <summary>
		/// Implizite Konversion double2DoubleBox
		/// </summary>
		public static implicit operator DoubleBox(double D)
		{
			return new DoubleBox(D);
		}
		/// <summary>
		/// Konstruktor
		/// </summary>
		public DoubleBox(double d)
		{
			D=d;
		}
		/// <summary>
		/// True, wenn es gleich ist.
		/// </summary>
		public override bool Equals(object B)
		{
			// A boxed double also counts as equal when its value matches.
			if(!(B is DoubleBox) && !(B is double)) return false;
			if(B is DoubleBox && ((DoubleBox)B).D!=D) return false;
			if(B is double && ((double)B)!=D) return false;
			return true;
		}
		/// <summary>
		/// 'istgleich'
		/// </summary>
		/// <param name="A"></param>
		/// <param name="B"></param>
		/// <returns></returns>
		public static bool operator==(DoubleBox A,DoubleBox B)
		{
			if((object)A==null) return (object)B==null;
			return A.Equals(B);
		}
		/// <summary>
		/// 'istungleich'
		/// </summary>
		/// <param name="A"></param>
		/// <param name="B"></param>
		/// <returns></returns>
		public static bool operator!=(DoubleBox A,DoubleBox B)
		{
			return !(A==B);
		}
		#region GroupMath Members

		public GroupMath Add(GroupMath B)
		{
			if(!(B is DoubleBox)) return null;
			// The operand is turned into double by the implicit conversion.
			return new DoubleBox(D+((DoubleBox)B));
		}

		public GroupMath Negate()
		{
			return new DoubleBox(-D);
		}

		public object Identity_Add
		{
			get
			{
				return new DoubleBox(0);
			}
		}

		#endregion
		#region FieldMath Members

		public FieldMath Mult(FieldMath B)
		{
			if(!(B is DoubleBox)) return null;
			return new DoubleBox(D*((DoubleBox)B));
		}

		public FieldMath Invert()
		{
			// Zero has no inverse; zero is returned unchanged.
			if(D!=0) return new DoubleBox(1/D);
			return new DoubleBox(D);
		}

		public object Identity_Mult
		{
			get
			{
				return new DoubleBox(1);
			}
		}

		#endregion
		/// <summary>
		/// Ausgabe
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			return D.ToString();
		}
	}
}
