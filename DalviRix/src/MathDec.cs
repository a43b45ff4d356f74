using System;

namespace DalviRix
{
	/// <summary>
	/// Zusammenfassung für Math.
	/// </summary>
	public abstract class MathDec
	{
		/// <summary>
		/// Pi in nahezu unendlich Vielen Stellen
		/// </summary>
		public static readonly decimal PI=3.1415926535897932384626433833m;
		/// <summary>
		/// Eulers Zahl e, Basis des natürlichen Logarithmus.
		/// </summary>
		public static readonly decimal E=Exp(1);								// Quelle: eigene Berechnung via Exp-Reihe

		#region statische Methoden
		/// <summary>Sinusberechnung mit der Güte derzeitigen decimal-Auflösung</summary>
		/// <param name="x"><i>x</i> des Sinus <i>x</i>, im Bogenmaß!</param>
		/// <param name="prec">Beobachtete Präzision, nach x Schritten der Reihe</param>
		public static decimal Sin(decimal x,out int prec)
		{
			while(x>PI) x-=2m*PI;
			while(x<(-PI)) x+=2m*PI;
			// Sine series x - x^3/3! + x^5/5! ...: k is the current power, and x2 always holds
			// x^k/k!, built up one factor at a time.
			int k=1;
			decimal x2=x;	// x erster Wert, vereinfacht Exponentialmulitplikationen
			decimal pn=1;	// Inkretionszeiger, Zeigt was wir nun machen(-/+1)
			decimal summ=0;	// Reihe, Sinus-Werte
			do
			{
				// Only odd powers contribute to sine; even k still advances x2 so the factorial
				// stays in step.
				if(k%2!=0)
				{
					summ+=pn*x2;
					// Signs alternate between the odd terms: +x, -x^3/6, +x^5/120.
					pn=-pn;
				}
				// Unverzweigt besser, weil sonnst Fehlerüberlauf bei Decimalmultiplikationen!
				x2*=x/((decimal)k+1.0m);
				k++;
			}
			while(Math.Abs(x2)>1.0E-28m);
			// prec reports how many series steps were taken, not a count of correct digits.
			prec=k;
			// Results that come out near zero, such as Sin(PI), are set to exactly 0 so that
			// leftover rounding noise is not returned.
			if(Math.Abs(summ)<1.0E-26m) summ=0.0m;
			return summ;
		}
		/// <summary>Kosinusberechnung mit der Güte der derzeitigen decimal-Auflösung</summary>
		/// <param name="x"><i>x</i> des Kosinus <i>x</i>, im Bogenmaß!</param>
		/// <param name="prec">Beobachtete Präzision, nach <i>x</i> Schritten der Reihe</param>
		public static decimal Cos(decimal x,out int prec)
		{
			// Auf den Bereich von +-PI kürzen, veringert die Berechnungsteillänge
			while(x>PI) x-=2m*PI;			// Gilt es zu beachten?
			while(x<(-PI)) x+=2m*PI;		// Gilt es zu beachten?
			// Cosine uses the same walk as Sin, but starts at k=0 with x2=x^0/0!=1.
			int k=0;						// Reihen-Index
			decimal x2=1;					// x erster Wert, vereinfacht Exponentialmulitplikationen
			decimal pn=1;					// Inkretionszeiger, Zeigt was wir nun machen(-/+1)
			decimal summ=0;					// Reihe, Kosinus-Werte
			do
			{
				// Reihe Aufsummieren, es werden nur Summanden für die Ergebnisberechnung benutzt,
				// für die paarige Exponenten.
				if(k%2==0)					// Faktor?
				{
					// Only even powers are summed: 1 - x^2/2 + x^4/24 ...
					summ+=pn*x2;
					pn=-pn;
				}
				// Unverzweigt besser, weil sonnst Fehlerüberlauf bei Decimalmultiplikationen!
				// Exponenten mit dem Faktor multiplizieren und nächsten Faktor vorbereiten.
				x2*=x/((decimal)k+1.0m);
				k++;
			}
			while(Math.Abs(x2)>1.0E-28m);	// Zu feine Berechnungen überschreiten Gleitkommagrenze
			// prec is the step count, as in Sin.
			prec=k;							// Berechnungs-Index ausgeben
			if(Math.Abs(summ)<1.0E-26m) summ=0.0m;	// Fehlerkorrektur, die aufgrund durch Verschiebung gemacht werden
			return summ;					// Reihe, Kosinus-Wert
		}
		/// <summary>Sinusberechnung mit der Güte der derzeitigen decimal-Auflösung</summary>
		/// <param name="x"><i>x</i> des Sinus <i>x</i>, im Bogenmaß!</param>
		public static decimal Sin(decimal x) {int prec;return Sin(x,out prec);}
		/// <summary>Kosinusberechnung mit der Güte der derzeitigen decimal-Auflösung</summary>
		/// <param name="x"><i>x</i> des Kosinus <i>x</i>, im Bogenmaß!</param>
		public static decimal Cos(decimal x) {int prec;return Cos(x,out prec);}
		/// <summary>
		/// Berechnung von e^x (mit Lateinisch: e = Eulersche-Zahl), (expz)
		///  oder Pow(Math.E,x).
		/// </summary>
		public static decimal Exp(decimal x,out int prec)
		{
			// A decimal overflow in the series, for large negative x, is caught and reported as 0
			// with prec=1, since e^x is then below decimal's resolution; for positive x the result
			// itself does not fit, and the OverflowException is passed on.
			try
			{
				// Exp sums every term x^k/k!, so unlike Sin and Cos there is no parity test and no
				// sign flip.
				int k=0;						// Reihen-Index
				decimal x2=1;					// x erster Wert, vereinfacht Exponentialmulitplikationen
				decimal summ=0;					// Reihe, Exp-Werte
				do
				{
					// Reihe Aufsummieren
					summ+=x2;
					// Unverzweigt besser, weil sonnst Fehlerüberlauf bei Decimalmultiplikationen!
					// Exponenten mit dem Faktor multiplizieren und nächsten Faktor vorbereiten.
					x2*=x/((decimal)k+1.0m);
					k++;
				}
				while(Math.Abs(x2)>1.0E-28m);	// Zu feine Berechnungen überschreiten Gleitkommagrenze
				// prec is the number of terms summed.
				prec=k;							// Berechnungs-Index ausgeben
				return summ;					// Reihe, Exp-Wert
			}
			catch
			{if(x>0) throw; prec=1;return 0;}
		}
		/// <summary>
		/// Berechnung von e^x (mit Lateinisch: e = Eulersche-Zahl), (expz)
		///  oder Pow(Math.E,x).
		/// </summary>
		public static decimal Exp(decimal x) {int prec;return Exp(x,out prec);}
		/// <summary>	Berechnung des natürlichen Logarithmus (Ln(x)), oder Log(Math.E,x).	</summary>
		public static decimal Ln(decimal x,out int prec)
		{
			if(x<=0) throw new ArgumentOutOfRangeException("x",x,"Logarithmus nur für x>0 definiert");
			// log(x)=-log(1/x)
			if(x>1) return -Ln(1/x,out prec);
			// log(e*x)=log(e)+log(x)=1+log(x)
			if(x<1/E) return Ln(x*E,out prec)-1;
			// The inputs reaching here lie in [1/E, 1], so y=(x-1)/(x+1) lies between about -0.46
			// and 0, and the series converges.
			int k=1;						// Index
			// Uses ln x = 2*(y + y^3/3 + y^5/5 ...) with y=(x-1)/(x+1); x2 holds y^k.
			decimal x2=((x-1)/(x+1));		// x erster Wert, vereinfacht Exponentialmulitplikationen
			decimal summ=0;					// Reihe, Logarithmus-Werte
			do
			{
				// Only odd powers are summed, each divided by its exponent.
				if(k%2!=0) summ+=1/(decimal)k*x2;
				x2*=(x-1)/(x+1);
				k++;
			}
			while(Math.Abs(1/(decimal)k*x2)>1.0E-28m);
			prec=k;
			// The factor 2 comes from the series identity. Example x=0.5: y=-1/3, and
			// 2*(-1/3-1/81...) ≈ -0.693.
			return 2*summ;
		}
		/// <summary>	Berechnung des natürlichen Logarithmus (Ln(x)), oder Log(Math.E,x).	</summary>
		public static decimal Ln(decimal x) {int prec;return Ln(x,out prec);}
		/// <summary>
		/// Berechnung von <i>a</i><sup>b</sup> mit e als Basis, Pow(x,y)
		///  oder x^y.
		/// </summary>
		public static decimal Pow(decimal a,decimal b,out int prec)
		{
			// e2 is already set here, but Exp overwrites it through its out parameter.
			int e1,e2=0;
			// 0^b is 0 for b>0, as the radius of a zero complex number needs.
			if(a==0 && b>0) {prec=0;return 0;}
			// a^b = e^(b*ln a). Ln throws for a<=0, so a must otherwise be positive.
			decimal erg=Exp(b*Ln(a,out e1),out e2);
			// The reported step count is the sum of the Ln and Exp counts.
			prec=e1+e2;
			return erg;
		}
		/// <summary>
		/// Berechnung von <i>a</i><sup>b</sup> mit e als Basis, Pow(x,y)
		///  oder x^y.
		/// </summary>
		public static decimal Pow(decimal a,decimal b) {int prec;return Pow(a,b,out prec);}
		#endregion

	}

	/// <summary>
	/// Complex number held in decimal; the angle goes through double, so Phi keeps only double
	/// precision.
	/// </summary>
	public class ComplexDec
	{
		#region Daten
		private decimal R=0;
		private decimal I=0;
		/// <summary>
		/// Realteil
		/// </summary>
		public decimal Re{get{return R;}set{R=value;}}
		/// <summary>
		/// Imaginärteil
		/// </summary>
		public decimal Im{get{return I;}set{I=value;}}
		/// <summary>
		/// Radius
		/// </summary>
		public decimal Rad{get{return MathDec.Pow(R*R+I*I,0.5m);}}
		/// <summary>
		/// Phi-Winkel in Rad
		/// </summary>
		public decimal Phi{get{return decimal.Round((decimal)Math.Atan2((double)I,(double)R),14);}}
		#endregion
		#region statische Initiallokation
		/// <summary>
		/// Erstellung einer Komplexzahl über den Konstruktor
		/// </summary>
		public ComplexDec(decimal r,decimal i)
		{
			R=r;I=i;
		}
		/// <summary>
		/// Erstellung einer Komplexzahl über den Konstruktor
		/// </summary>
		public ComplexDec():this(0,0){}

		/// <summary>
		/// Erstellung einer Komplexzahl in Polarkoodinaten (Rad,Phi)
		/// </summary>
		public static ComplexDec FromPolar(decimal Rad,decimal Phi)
		{
				// Cos and Sin reduce Phi to ±PI themselves, so any angle may be passed in.
				return new ComplexDec(Rad*MathDec.Cos(Phi),Rad*MathDec.Sin(Phi));
		}
		#endregion
		#region Methoden
		/// <summary>
		/// Compiler-Addition, Operator +
		/// </summary>
		public static ComplexDec operator +(ComplexDec C1,ComplexDec C2)
		{
			return new ComplexDec(C1.R+C2.R,C1.I+C2.I);
		}
		/// <summary>
		/// Compiler-Multiplikation, Operator *
		/// </summary>
		public static ComplexDec operator *(ComplexDec C1,ComplexDec C2)
		{
			// (a+bi)(c+di) = (ac-bd) + (ad+bc)i.
			return new ComplexDec(C1.Re*C2.Re-C1.Im*C2.Im,C1.Re*C2.Im+C2.Re*C1.Im);
		}
		/// <summary>
		/// Compiler-Division, Operator /
		/// </summary>
		public static ComplexDec operator /(ComplexDec C1,ComplexDec C2)
		{
			// The numerator is C1 times the conjugate of C2: (ac+bd) + (bc-ad)i.
			ComplexDec temp=new ComplexDec(C1.Re*C2.Re+C1.Im*C2.Im,C2.Re*C1.Im-C1.Re*C2.Im);
			// Dividing by |C2|² finishes the division; C2=0 throws DivideByZeroException, because
			// decimal division by zero throws.
			temp=1/(C2.Re*C2.Re+C2.Im*C2.Im)*temp;
			return temp;
		}
		/// <summary>
		/// Compiler-Multiplikation, Operator *
		/// </summary>
		public static ComplexDec operator *(decimal S,ComplexDec C)
		{
			return new ComplexDec(C.R*S,C.I*S);
		}
		/// <summary>
		/// Compiler-Addition, Operator +
		/// </summary>
		public static ComplexDec operator +(decimal S,ComplexDec C)
		{
			// Adding a real scalar changes only the real part.
			return new ComplexDec(C.R+S,C.I);
		}
		/// <summary>
		/// Compiler-Multiplikation, Operator *
		/// </summary>
		public static ComplexDec operator *(ComplexDec C,decimal S)
		{
			return S*C;
		}
		/// <summary>
		/// Compiler-Addition, Operator +
		/// </summary>
		public static ComplexDec operator +(ComplexDec C,decimal S)
		{
			return S+C;
		}
		/// <summary>
		/// Komplexe-Exponential-Funktion
		/// </summary>
		public static ComplexDec Exp(ComplexDec E)
		{
			decimal exr=MathDec.Exp(E.Re);
			return new ComplexDec(exr*MathDec.Cos(E.Im),exr*MathDec.Sin(E.Im));
		}
		/// <summary>
		/// Komplexe-Power-Funktion (mit komplexe-Zahl als Basis!), hoch einer Deximalzahl.
		/// </summary>
		public static ComplexDec Pow(ComplexDec E,decimal p)
		{
			// De Moivre: r^p at angle p*phi; the base must be non-zero, because Pow needs Ln of
			// the radius.
			return ComplexDec.FromPolar(MathDec.Pow(E.Rad,p),E.Phi*p);
		}
		/// <summary>
		/// Komplexer-Logarithmus
		/// </summary>
		public static ComplexDec Ln(ComplexDec E)
		{
			// Principal logarithm: ln|z| + i*arg z, with arg taken from Phi in (-PI, PI].
			return new ComplexDec(MathDec.Ln(E.Rad),E.Phi);
		}
		/// <summary>
		/// Konjugiert-Komplex zur Zahl
		/// </summary>
		public ComplexDec Conjugiert{get{return new ComplexDec(R,-I);}}
		/// <summary>
		/// Übergibt einen String, der beide Teile per Konvention darstellt.
		/// </summary>
		public override string ToString()
		{
			return this.R.ToString()+" / "+I.ToString();
		}
		#endregion
	}

	public class MatrixDec
	{
		//Komfort-Funktionen:
		/// <summary>
		/// Prüft, ob die Position innerhalb der Matrix liegt.
		/// </summary>
		/// <param name="i">Zeilenwert</param>
		/// <param name="j">Spaltenwert</param>
		public bool isInside(int i,int j)
		{
			// Used by the indexer so that bad indices raise an error message that includes the
			// matrix size.
			if(i>=0 && i<Zeilen && j>=0 && j<Spalten) return true;
			return false;
		}
		private decimal[,] M;
		/// <summary>
		/// Zugriff auf die Matrix.
		/// </summary>
		/// <param name="i">Zeilenwert</param>
		/// <param name="j">Spaltenwert</param>
		public decimal this[int i,int j]
		{
			get
			{
				if(!isInside(i,j)) throw new Exception("Fehlzugriff: "+i.ToString()+"/"+j.ToString()+" in "+Zeilen.ToString()+"x"+Spalten.ToString());
				return M[i,j];
			}
			set
			{
				if(!isInside(i,j)) throw new Exception("Fehlzugriff: "+i.ToString()+"/"+j.ToString()+" in "+Zeilen.ToString()+"x"+Spalten.ToString());
				M[i,j]=value;
			}
		}
		/// <summary>
		/// Anzahl der Zeilen in der Matrix
		/// </summary>
		public int Zeilen{get{ return M.GetLength(0);}}
		/// <summary>
		/// Anzahl der Spalten in der Matrix
		/// </summary>
		public int Spalten{get{ return M.GetLength(1);}}
		/// <summary>
		/// Erschafft Matrix mit i X j (i zeilen, j spalten) große Matrix mit Nullen
		/// </summary>
		public MatrixDec(int i,int j)
		{
			M=new decimal[i,j];
			for(int a=0;a<Zeilen;a++)
			{
				for(int b=0;b<Spalten;b++)
				{
					M[a,b]=0;
				}
			}
		}
		/// <summary>
		/// Erschafft Matrix mit einer Matrix als Vorlage
		/// </summary>
		public MatrixDec(MatrixDec Copy)
		{
			M=new decimal[Copy.Zeilen,Copy.Spalten];
			for(int i=0;i<Zeilen;i++)
			{
				for(int j=0;j<Spalten;j++)
				{
					M[i,j]=Copy[i,j];
				}
			}
		}
		/// <summary>
		/// Operator*: Setzt AXB Gleichungen in Matrix-Syntax um.
		/// </summary>
		/// <remarks>C=A*B</remarks>
		public static MatrixDec operator *(MatrixDec A,MatrixDec B)
		{
			// Probe auf einhaltung der Kriterien: Spalten(A)==Zeilen(B)
			if(A.Spalten!=B.Zeilen) throw new Exception("Falsche Matrixmultiplikation: "+A.Zeilen.ToString()+"x"+A.Spalten.ToString()+" * "+B.Zeilen.ToString()+"x"+B.Spalten.ToString());
			// Erstelle "ausgabe"matrix aus ParameterA.Zeilen X ParameterB.Spalten
			MatrixDec output=new MatrixDec(A.Zeilen,B.Spalten);
			for(int i=0;i<output.Zeilen;i++)
			{
				for(int j=0;j<output.Spalten;j++)
				{
					// Nullen, wird durch vergleichweise hohe Operationskosten wenig Speicher
					// und Operationen kosten
					output[i,j]=0;
					for(int k=0;k<A.Spalten;k++)
					{
						output[i,j]+=A[i,k]*B[k,j];
					}
				}
			}
			return output;
		}

		/// <summary>
		/// AdjazenzMatrix bestimmen. Dies von der Matrix,
		/// die in einer Zeile i und Spalte j eine Macke hat
		/// </summary>
		public MatrixDec AdjazenzMatrix(int i,int j)
		{
			// der Input muss angehörig der Matrix sein
			if(!isInside(i,j)) throw new Exception("Adjazenz außerhalb der Matrix!");
			// Minor: the matrix with row i and column j removed, so the result is one smaller in
			// each dimension.
			MatrixDec AdjM=new MatrixDec(Zeilen-1,Spalten-1);
			for(int x=0;x<AdjM.Zeilen;x++)
			{
				for(int y=0;y<AdjM.Spalten;y++)
				{
					// alter Info-Bereich
					if(x<i && y<j) AdjM[x,y]=this[x,y];
					// Zeilen S-17 fehlt + N-F
					if(x>=i && y<j) AdjM[x,y]=this[x+1,y];
					// Spalte N-14 fehlt+ 17-N
					if(x<i && y>=j) AdjM[x,y]=this[x,y+1];
					if(x>=i && y>=j) AdjM[x,y]=this[x+1,y+1];
				}
			}
			return AdjM;
		}
		/// <summary>
		/// Rekursiv, s. Mathehilfe
		/// </summary>
		public decimal Determinante
		{
			get
			{
				// quadratische Matrix als Voraussetzung
				if(Zeilen!=Spalten) throw new Exception("Matrix muss für Determinante quadratisch sein: "+Zeilen.ToString()+"x"+Spalten.ToString());
				// Die leere Matrix (Minor einer 1x1-Matrix) hat die Determinante 1
				if(Zeilen==0) return 1;
				// Abbruch der rekursion für Zeilen==1
				if(Zeilen==1) return this[0,0];
				// Abbruch der rekursion für Zeilen==2
				if(Zeilen==2) return (this[0,0]*this[1,1]-this[0,1]*this[1,0]);
				// sonnst Normalfall: Adjazenzmatrizen und rekursiver call
				decimal summ=0;	// Gesammtsumme der Adjazenzmatrix-Determinanten
				decimal plmi=1; // Ausgangsvorzeichen
				// Laplace expansion along row 0 with signs alternating +,-,+; the cost grows
				// factorially with size.
				for(int i=0;i<Spalten;i++)
				{
					summ+=AdjazenzMatrix(0,i).Determinante*this[0,i]*plmi;
					plmi=-plmi; // Vorzeichenwechsel
				}
				return summ;
			}
		}
		/// <summary>
		/// Invers- oder Reziprokmatrix der derzeitigen Matrix. Absloutwert negativ, wenn die Determinante es ist.
		/// </summary>
		public MatrixDec Invers
		{
			get
			{
				// das Ergebnis ist nur bei quadratiscen Matrizen möglich!
				if(Zeilen!=Spalten) throw new Exception("Matrix muss für Invertierung quadratisch sein: "+Zeilen.ToString()+"x"+Spalten.ToString());
				MatrixDec invM=new MatrixDec(Zeilen,Spalten);
				decimal plmiZS=1; // Ausgangsvorzeichen Zeilen/Spalten
				decimal plmi=1; // Ausgangsvorzeichen Feld
				// Computed once as a reciprocal; a singular matrix throws DivideByZeroException.
				decimal Det=1/this.Determinante;
				for(int i=0;i<Zeilen;i++)
				{
					// Every row starts with the sign of its diagonal parity: +, -, + ...
					plmi=plmiZS;
					for(int j=0;j<Spalten;j++)
					{
						// The adjugate is transposed, which is why the minor is taken at (j,i) and
						// not (i,j). The sign (-1)^(i+j) comes from plmiZS for each row start and
						// flips with each column.
						invM[i,j]=AdjazenzMatrix(j,i).Determinante*plmi*Det;
						plmi=-plmi;
					}
					plmiZS=-plmiZS;
				}
				return invM;
			}
		}
		/// <summary>
		/// Liefert die transponierte Matrix, A^T
		/// </summary>
		public MatrixDec Transponiert
		{
			get
			{
				MatrixDec tras=new MatrixDec(Spalten,Zeilen);
				// Zeile<->Spalte
				for(int i=0;i<Zeilen;i++)
				{
					for(int j=0;j<Spalten;j++)
					{
						// Writes to [j,i], so the target has Spalten rows and Zeilen columns.
						tras[j,i]=this[i,j];
					}
				}
				return tras;
			}
		}
		/// <summary>
		/// Gruppe von Elementen / Punkten in Zeile-Spalten-darstellung.
		/// </summary>
		public override string ToString()
		{
			string Output="<MatrixDec: "+Zeilen.ToString()+"x"+Spalten.ToString()+">:\n";
			for(int i=0;i<Zeilen;i++)
			{
				for(int j=0;j<Spalten;j++)
				{
					Output+=this[i,j].ToString()+"\t";
				}
				Output+="\n";
			}
			return Output;
		}
	}
}
