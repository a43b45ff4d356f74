using System;

namespace DalviRix
{
	/// <summary>
	/// Zusammenfassung für Klasse Complex.
	/// </summary>
	public class Complex:GroupMath,FieldMath
	{
		#region Daten
		private double R=0;
		private double I=0;
		/// <summary>
		/// Realteil
		/// </summary>
		public double Re{get{return R;}set{R=value;}}
		/// <summary>
		/// Imaginärteil
		/// </summary>
		public double Im{get{return I;}set{I=value;}}
		/// <summary>
		/// Radius
		/// </summary>
		public double Rad{get{return Math.Sqrt(R*R+I*I);}}
		/// <summary>
		/// Phi-Winkel in Rad
		/// </summary>
		public double Phi{get{return Math.Atan2(I,R);}}
		#endregion
		#region statische Initiallokation
		/// <summary>
		/// Erstellung einer Komplexzahl über den Konstruktor
		/// </summary>
		public Complex(double r,double i)
		{
			R=r;I=i;
		}
		/// <summary>
		/// Erstellung einer Komplexzahl über den Konstruktor
		/// </summary>
		public Complex():this(0.0,0.0){}

		/// <summary>
		/// Erstellung einer Komplexzahl in Polarkoodinaten (Rad,Phi)
		/// </summary>
		public static Complex FromPolar(double Rad,double Phi)
		{
			return new Complex(Rad*Math.Cos(Phi),Rad*Math.Sin(Phi));
		}
		#endregion
		#region Methoden
		/// <summary>
		/// Compiler-Addition, Operator +
		/// </summary>
		public static Complex operator +(Complex C1,Complex C2)
		{
			return new Complex(C1.R+C2.R,C1.I+C2.I);
		}
		/// <summary>
		/// Compiler-Multiplikation, Operator *
		/// </summary>
		public static Complex operator *(Complex C1,Complex C2)
		{
			return new Complex(C1.Re*C2.Re-C1.Im*C2.Im,C1.Re*C2.Im+C2.Re*C1.Im);
		}
		/// <summary>
		/// Compiler-Division, Operator /
		/// </summary>
		public static Complex operator /(Complex C1,Complex C2)
		{
			Complex temp=new Complex(C1.Re*C2.Re+C1.Im*C2.Im,C2.Re*C1.Im-C1.Re*C2.Im);
			// A zero divisor in double gives Infinity or NaN parts and does not throw.
			temp=1/(C2.Re*C2.Re+C2.Im*C2.Im)*temp;
			return temp;
		}
		/// <summary>
		/// Compiler-Division, Operator /
		/// </summary>
		public static Complex operator /(double D,Complex C2)
		{
			// A real numerator is lifted to D+0i first, so the complex division is reused.
			return new Complex(D,0)/C2;
		}
		/// <summary>
		/// Compiler-Multiplikation, Operator *
		/// </summary>
		public static Complex operator *(double S,Complex C)
		{
			return new Complex(C.R*S,C.I*S);
		}
		/// <summary>
		/// Compiler-Addition, Operator +
		/// </summary>
		public static Complex operator +(double S,Complex C)
		{
			return new Complex(C.R+S,C.I);
		}
		/// <summary>
		/// Compiler-Multiplikation, Operator *
		/// </summary>
		public static Complex operator *(Complex C,double S)
		{
			return S*C;
		}
		/// <summary>
		/// Compiler-Addition, Operator +
		/// </summary>
		public static Complex operator +(Complex C,double S)
		{
			return S+C;
		}
		/// <summary>
		/// Komplexe-Exponential-Funktion
		/// </summary>
		public static Complex Exp(Complex E)
		{
			double exr=Math.Exp(E.Re);
			return new Complex(exr*Math.Cos(E.Im),exr*Math.Sin(E.Im));
		}
		/// <summary>
		/// Komplexe-Power-Funktion (mit komplexe-Zahl als Basis!)
		/// </summary>
		public static Complex Pow(Complex E,double p)
		{
			// Complex power in polar form; Math.Pow handles a radius of 0.
			return Complex.FromPolar(Math.Pow(E.Rad,p),E.Phi*p);
		}
		/// <summary>
		/// Komplexer-Logarithmus
		/// </summary>
		public static Complex Ln(Complex E)
		{
			return new Complex(Math.Log(E.Rad),E.Phi);
		}
		/// <summary>
		/// Konjugiert-Komplex zur Zahl
		/// </summary>
		public Complex Conjugiert{get{return new Complex(R,-I);}}
		/// <summary>
		/// Übergibt einen String, der beide Teile per Konvention darstellt.
		/// </summary>
		public override string ToString()
		{
			string re=(R>=0)?R.ToString():"- "+(-R).ToString();
			// Drops the coefficient 1 or -1 before i, and adds "+ " only when there is a real part
			// to follow. Example 3-1i becomes "3 - i".
			string im=((I>=0)?((R!=0)?"+ ":"")+((I!=1)?I.ToString():""):"- "+((I==-1)?"":((-I).ToString())))+"i";
			// Prints only the parts that are non-zero, and "0" when both are zero.
			if(R!=0 && I==0) return re;
			if(R==0 && I!=0) return im;
			if(R==0 && I==0) return "0";
			return re+" "+im;
		}
		/// <summary>
		/// True, wenn R und I gleich sind.
		/// </summary>
		public override bool Equals(object B)
		{
			if(!(B is Complex)) return false;
			// Compares exactly, with no tolerance, so results of arithmetic may differ in the last
			// bit.
			if(((Complex)B).Re!=Re || ((Complex)B).Im!=Im) return false;
			return true;
		}
		/// <summary>
		/// Operator '=='
		/// </summary>
		/// <param name="A"></param>
		/// <param name="B"></param>
		/// <returns></returns>
		public static bool operator==(Complex A,Complex B)
		{
			// Two nulls are equal, one null is unequal to any number.
			if((object)A==null) return (object)B==null;
			return A.Equals(B);
		}
		/// <summary>
		/// Operator '!='
		/// </summary>
		/// <param name="A"></param>
		/// <param name="B"></param>
		/// <returns></returns>
		public static bool operator!=(Complex A,Complex B)
		{
			return !(A==B);
		}
		#endregion
		#region Schnittstellen: GroupMath
		// Neue Fassung der Addition
		/// <summary>
		/// Addition innerhalb von Komplexzahlen. Nur Komplex+Komplex addierbar, sonnst null
		/// </summary>
		public GroupMath Add(GroupMath B)
		{
			if(!(B is Complex)) return null;
			return this+((Complex)B);
		}
		/// <summary>
		/// Gibt diese Zahl mit einem Faktor -1 multipliziert
		/// </summary>
		public GroupMath Negate()
		{
			return new Complex(-Re,-Im);
		}
		/// <summary>
		/// Komplexes 0-Objekt.
		/// </summary>
		public object Identity_Add
		{
			get{return new Complex(0,0);}
		}
		#endregion

		#region Schnittstellen: FieldMath
		/// <summary>
		/// Multiplikation innerhalb von Komplexzahlen. Nur Komplex*Komplex multiplizierbar, sonnst null
		/// </summary>
		public FieldMath Mult(FieldMath B)
		{
			if(!(B is Complex)) return null;
			return this*((Complex)B);
		}
		/// <summary>
		/// Gibt die inverse Zahl, mit dem Einheits-Element (Identity) multipliziert.
		/// </summary>
		public FieldMath Invert()
		{
			// For 0 this gives Infinity; the result is conj(z)/|z|². Example: 1/(1+i) = (1-i)/2.
			double quad=1/(Re*Re+Im*Im);
			return quad*Conjugiert;
		}
		/// <summary>
		/// Komplexe 1-Objekt.
		/// </summary>
		public object Identity_Mult
		{
			get{return new Complex(1,0);}
		}
		#endregion
	}
}
