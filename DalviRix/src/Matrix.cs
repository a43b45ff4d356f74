using System;

namespace DalviRix
{
	/// <summary>
	/// Zusammenfassung für Klasse Matrix.
	/// </summary>
	public class Matrix:GroupMath,FieldMath,ICloneable
	{
		//Komfort-Funktionen
		/// <summary>
		/// Prüft, ob die Position innerhalb der Matrix liegt.
		/// </summary>
		/// <param name="i">Zeilenwert</param>
		/// <param name="j">Spaltenwert</param>
		public bool isInside(int i,int j)
		{
			// Bounds check used by the indexer, which then throws with the matrix size in the
			// message.
			if(i>=0 && i<Zeilen && j>=0 && j<Spalten) return true;
			return false;
		}
		private double[,] M;
		/// <summary>
		/// Zugriff auf die Matrix.
		/// </summary>
		/// <param name="zeile">Zeilenwert</param>
		/// <param name="spalte">Spaltenwert</param>
		public double this[int zeile,int spalte]
		{
			get
			{
				if(!isInside(zeile,spalte)) throw new Exception("Fehlzugriff: "+zeile.ToString()+"/"+spalte.ToString()+" in "+Zeilen.ToString()+"x"+Spalten.ToString());
				return M[zeile,spalte];
			}
			set
			{
				if(!isInside(zeile,spalte)) throw new Exception("Fehlzugriff: "+zeile.ToString()+"/"+spalte.ToString()+" in "+Zeilen.ToString()+"x"+Spalten.ToString());
				M[zeile,spalte]=value;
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
		public Matrix(int zeilen,int spalten)
		{
			M=new double[zeilen,spalten];
			for(int i=0;i<Zeilen;i++)
			{
				for(int j=0;j<Spalten;j++)
				{
					M[i,j]=0;
				}
			}
		}

		/// <summary>
		/// Erschafft Matrix mit einer Matrix als Vorlage
		/// </summary>
		public Matrix(Matrix Copy)
		{
			M=new double[Copy.Zeilen,Copy.Spalten];
			for(int i=0;i<Zeilen;i++)
			{
				for(int j=0;j<Spalten;j++)
				{
					M[i,j]=Copy[i,j];
				}
			}
		}
		/// <summary>
		/// Multipliziert eine Matrix mit einem Faktor. Äußert die Matrix selbst!
		/// </summary>
		public void MultiplyFactor(double r)
		{
			for(int i=0;i<Zeilen;i++)
			{
				for(int j=0;j<Spalten;j++)
				{
					// Changes this instance in place, unlike operator*, which returns a new
					// matrix.
					this[i,j]*=r;
				}
			}
		}

		/// <summary>
		/// (Compiler-Function) Operator*: Setzt AXB Gleichungen in Matrix-Syntax um, Multiplikation.
		/// </summary>
		/// <remarks>C=A*B</remarks>
		public static Matrix operator*(Matrix A,Matrix B)
		{
			// Probe auf einhaltung der Kriterien: Spalten(A)==Zeilen(B)
			if(A.Spalten!=B.Zeilen) throw new Exception("Falsche Matrixmultiplikation: "+A.Zeilen.ToString()+"x"+A.Spalten.ToString()+" * "+B.Zeilen.ToString()+"x"+B.Spalten.ToString());
			// Erstelle "ausgabe"matrix aus ParameterA.Zeilen X ParameterB.Spalten
			Matrix output=new Matrix(A.Zeilen,B.Spalten);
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
		/// (Compiler-Function) Setzt AXB+C(XB) Gleichungen in Matrix-Syntax um, Addition.
		/// </summary>
		/// <remarks>C=A+B</remarks>
		public static Matrix operator+(Matrix A,Matrix B)
		{
			// Probe auf einhaltung der Kriterien: Spalten(A)==Spalten(B) && Zeilen(A)==Zeilen(B)
			if(A.Spalten!=B.Spalten || A.Zeilen!=B.Zeilen) throw new Exception("Falsche Matrixaddition: "+A.Zeilen.ToString()+"x"+A.Spalten.ToString()+" * "+B.Zeilen.ToString()+"x"+B.Spalten.ToString());
			// Erstelle "ausgabe"matrix aus ParameterA.Zeilen X ParameterA.Spalten
			Matrix output=new Matrix(A.Zeilen,A.Spalten);
			for(int i=0;i<output.Zeilen;i++)
			{
				for(int j=0;j<output.Spalten;j++)
				{
					output[i,j]=A[i,j]+B[i,j];
				}
			}
			return output;
		}
		/// <summary>
		/// (Compiler-Function) Setzt AxB Gleichungen in Matrix-Syntax um, Multiplikation mit Skalar.
		/// </summary>
		public static Matrix operator*(Matrix A,double S)
		{
			// Erstelle "ausgabe"matrix aus ParameterA.Zeilen X ParameterA.Spalten
			Matrix output=new Matrix(A.Zeilen,A.Spalten);
			for(int i=0;i<output.Zeilen;i++)
			{
				for(int j=0;j<output.Spalten;j++)
				{
					output[i,j]=A[i,j]*S;
				}
			}
			return output;
		}
		/// <summary>
		/// (Compiler-Function) Setzt AxB Gleichungen in Matrix-Syntax um, Multiplikation mit Skalar.
		/// </summary>
		public static Matrix operator*(double S,Matrix A)
		{
			return A*S;
		}
		/// <summary>
		/// AdjazenzMatrix bestimmen. Dies von der Matrix,
		/// die in einer Zeile i und Spalte j eine Macke hat
		/// </summary>
		public Matrix AdjazenzMatrix(int i,int j)
		{
			// der Input muss angehörig der Matrix sein
			if(!isInside(i,j)) throw new Exception("Adjazenz außerhalb der Matrix!");
			// Minor with row i and column j removed.
			Matrix AdjM=new Matrix(Zeilen-1,Spalten-1);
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
					// Indices past the removed row or column shift by one in the source.
					if(x>=i && y>=j) AdjM[x,y]=this[x+1,y+1];
				}
			}
			return AdjM;
		}
		/// <summary>
		/// Determinanten-Berechnung (Bring-nach-Wert-entscheidung) der Matrix A mit Rekursion,
		/// s. Mathehilfe
		/// </summary>
		public double Determinante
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
				double summ=0;	// Gesammtsumme der Adjazenzmatrix-Determinanten
				double plmi=1; // Ausgangsvorzeichen
				// Cofactor expansion along row 0; the cost grows factorially with n.
				for(int i=0;i<Spalten;i++)
				{
					summ+=AdjazenzMatrix(0,i).Determinante*this[0,i]*plmi;
					plmi=-plmi; // Vorzeichenwechsel
				}
				return summ;
			}
		}
		/// <summary>
		/// Invers- oder Reziprokmatrix der derzeitigen Matrix. Absloutwert negativ, wenn die Determinante negativ ist.
		/// </summary>
		public Matrix Invers
		{
			get
			{
				// das Ergebnis ist nur bei quadratiscen Matrizen möglich!
				if(Zeilen!=Spalten) throw new Exception("Matrix muss für Invertierung quadratisch sein: "+Zeilen.ToString()+"x"+Spalten.ToString());
				Matrix invM=new Matrix(Zeilen,Spalten);
				double plmiZS=1; // Ausgangsvorzeichen Zeilen/Spalten
				double plmi=1; // Ausgangsvorzeichen Feld
				// A determinant of 0 gives Infinity, and the result is filled with Infinity or NaN
				// without throwing.
				double Det=1/this.Determinante;
				for(int i=0;i<Zeilen;i++)
				{
					plmi=plmiZS;
					for(int j=0;j<Spalten;j++)
					{
						// Transposed minor (j,i) with a checkerboard sign: the inverse is
						// adjugate/det.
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
		public Matrix Transponiert
		{
			get
			{
				Matrix tras=new Matrix(Spalten,Zeilen);
				// Zeile<->Spalte
				for(int i=0;i<Zeilen;i++)
				{
					for(int j=0;j<Spalten;j++)
					{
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
			string Output="<Matrix: "+Zeilen.ToString()+"x"+Spalten.ToString()+">:\n";
			for(int i=0;i<Zeilen;i++)
			{
				for(int j=0;j<Spalten;j++)
				{
					Output+=this[i,j].ToString();
					if(j<Spalten-1) Output+=";";
				}
				Output+="\n";
			}
			return Output;
		}
		/// <summary>
		/// True, wenn Zelleninhalte gleich.
		/// </summary>
		public override bool Equals(object B)
		{
			if(!(B is Matrix)) return false;
			Matrix other=(Matrix)B;
			if(other.Zeilen!=Zeilen || other.Spalten!=Spalten) return false;
			for(int i=0;i<Zeilen;i++)
			{
				for(int j=0;j<Spalten;j++)
				{
					// Compares element by element with exact double equality.
					if(other.M[i,j]!=M[i,j]) return false;
				}
			}
			return true;
		}
		/// <summary>
		/// Vergleichsoperator 'istgleich'
		/// </summary>
		public static bool operator==(Matrix A,Matrix B)
		{
			// Two nulls are equal, one null is unequal to any matrix.
			if((object)A==null) return (object)B==null;
			return A.Equals(B);
		}
		/// <summary>
		/// Vergleichsoperator 'istungleich'
		/// </summary>
		public static bool operator!=(Matrix A,Matrix B)
		{
			return !(A==B);
		}

		#region Schnittstellen: GroupMath
		// Neue Fassung der Addition
		/// <summary>
		/// Addition innerhalb von Matrizen. Nur gleich große Matrizen sind addierbar, sonnst null.
		/// </summary>
		public GroupMath Add(GroupMath B)
		{
			if(!(B is Matrix)) return null;
			// Mismatched sizes throw inside operator+; here that is turned into null as the
			// interface requires.
			try
			{
				return this+((Matrix)B);
			}
			catch
			{
				return null;
			}
		}
		/// <summary>
		/// Gibt die Inverse zurück.
		/// </summary>
		public GroupMath Negate()
		{
			// Returns the additive inverse -A, not the matrix inverse.
			return this*(-1.0);
		}
		/// <summary>
		/// Inneres 0-Objekt. Gibt die Nullmatrix mit zeilezahl=spaltenzahl als Matrix selbst wieder.
		/// </summary>
		public object Identity_Add
		{
			get{return new Matrix(Zeilen,Spalten);}
		}
		#endregion

		#region Schnittstellen: FieldMath
		/// <summary>
		/// Multiplikation innerhalb von matrizen. Passende Matrizen multiplizierbar, sonnst null
		/// </summary>
		public FieldMath Mult(FieldMath B)
		{
			if(!(B is Matrix)) return null;
			// Operand sizes that do not fit throw inside operator*, which is turned into null.
			try
			{
				return this*((Matrix)B);
			}
			catch
			{
				return null;
			}
		}
		/// <summary>
		/// Gibt die Inverse Matrix.
		/// </summary>
		public FieldMath Invert()
		{
			try
			{
				// Non-square matrices throw and give null; a singular matrix does not throw and
				// comes back filled with Infinity or NaN values.
				return this.Invers;
			}
			catch
			{
				return null;
			}
		}
		/// <summary>
		/// Innere 1-Matrix.
		/// </summary>
		public object Identity_Mult
		{
			get
			{
				// A square identity of side max(rows, columns), so for a non-square matrix its
				// size matches neither side.
				Matrix ret=new Matrix(Math.Max(Spalten,Zeilen),Math.Max(Spalten,Zeilen));
				for(int i=0;i<ret.Zeilen;i++)
				{
					ret[i,i]=1;
				}
				return ret;
			}
		}
		#endregion

		// Gauß-Verfahren
		/// <summary>
		/// Löst Gleichungssystem (A*X=Bv) mit Gaußverfahren nach X auf
		/// </summary>
		/// <param name="Bv">Ergebnis B aus dem Gleichungssystem</param>
		public Matrix GaussIt(Matrix Bv)
		{
			// Kopien für Bearbeitung
			Matrix M=new Matrix(this);	// Matrix A im Ausgangsgleichungssystem (A*X=B)
			// Works on copies, so this matrix and Bv stay unchanged.
			Matrix B=new Matrix(Bv);		// Ergebnismatrix B im Ausgang
			// Matrix |b| >= 2
			if(Zeilen<2 || Spalten<2) throw new Exception("Gauss: Matrix zu klein!");
			// Matrix quadratisch
			if(Zeilen!=Spalten) throw new Exception("Gauss: Matrix nicht quadratisch!");
			// Vektor, Zeilen=M.Zeilen
			if(B.Spalten!=1 || B.Zeilen!=Zeilen) throw new Exception("Gauss: Matrizen nicht passend!");
			// Ergebnismatrix: Zeilenvektor
			Matrix X=new Matrix(Zeilen,1);
			// Obere Dreiecksform erstellen
			for(int i=0;i<Spalten;i++)
			{
				// A zero on the diagonal M[i,i] is swapped with the first row below that has a
				// value in column i; a singular matrix still gives Infinity or NaN.
				for(int p=i+1;p<Zeilen && M[i,i]==0;p++)
				{
					if(M[p,i]==0) continue;
					for(int k=0;k<Spalten;k++)
					{
						double t=M[i,k]; M[i,k]=M[p,k]; M[p,k]=t;
					}
					double tb=B[i,0]; B[i,0]=B[p,0]; B[p,0]=tb;
				}
				for(int j=i+1;j<Spalten;j++)
				{
					// Faktor
					double Fac=-M[j,i]/M[i,i];
					// M bearbeiten, für jeweils einen Spaltenwert
					for(int k=0;k<Spalten;k++)
					{
						// Row j gets row i times Fac added to it, which clears M[j,i]; B is
						// updated the same way to keep the system equal.
						M[j,k]=M[j,k]+M[i,k]*Fac;
					}
					// Ergebnismatrix B
					B[j,0]=B[j,0]+B[i,0]*Fac;
				}
			}
			// Denn den Rest zurechhämmern...
			for(int i=Spalten-1;i>=0;i--)
			{
				// Back substitution from the last row, subtracting the X values already solved.
				for(int j=i+1;j<Spalten;j++)
				{
					B[i,0]=B[i,0]-M[i,j]*X[j,0];
					M[i,j]=0;
				}
				// X[i] = remaining right side / diagonal element.
				X[i,0]=B[i,0]/M[i,i];
			}
			// Das wars!
			return X;
		}

		#region ICloneable Members

		/// <summary>
		/// Compiler-Kopie
		/// </summary>
		/// <returns></returns>
		public object Clone()
		{
			return new Matrix(this);
		}

		#endregion
	}
}
