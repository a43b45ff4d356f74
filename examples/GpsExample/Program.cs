/*
 * Calibrates a GPS converter from two plan points and their GPS positions, converts both points
 * and a third one to GPS, and converts the third one back. It then solves a 3x3 linear system
 * twice, by GaussIt and by the inverse, and prints a few MathDec and Complex results. Gps and
 * Column only format the values for the console.
 */
using System;
using DalviRix;
using n_gps;
using n_wvis_core;

namespace GpsExample
{
	class Program
	{
		static void Main()
		{
			// Two plan points (pixels on the ground plan) whose GPS positions are known.
			c_coordinate a = new c_coordinate(100, 200, 0);
			c_coordinate b = new c_coordinate(700, 500, 0);
			c_gps_coordinate aGps = c_gps_coordinate_fetcher.get_coordinate();
			c_gps_coordinate bGps = c_gps_coordinate_fetcher.get_coordinate();

			c_gps_converter converter = new c_gps_converter();
			converter.calibrate(false, false, a, b, aGps, bGps);
			Console.WriteLine("A: GPS {0:F6}/{1:F6}, converted {2}", aGps.Latitude, aGps.Longitude, Gps(converter.convert_to_gps(a)));
			Console.WriteLine("B: GPS {0:F6}/{1:F6}, converted {2}", bGps.Latitude, bGps.Longitude, Gps(converter.convert_to_gps(b)));

			c_coordinate p = new c_coordinate(400, 320, 0);
			c_gps_coordinate pGps = converter.convert_to_gps(p);
			// Converting back should give about 400/320 again, so the printout shows how far the
			// round trip drifts.
			c_coordinate back = converter.convert_from_gps(pGps);
			Console.WriteLine("Plan point {0}/{1} -> GPS {2} -> plan point {3:F6}/{4:F6}", p.X, p.Y, Gps(pGps), back.X, back.Y);

			// 2x + y - z = 8, -3x - y + 2z = -11, -2x + y + 2z = -3
			Matrix m = new Matrix(3, 3);
			// Row i holds the coefficients of equation i; the exact solution is x = 2, y = 3, z =
			// -1, and the exact determinant is -1.
			double[,] values = { { 2, 1, -1 }, { -3, -1, 2 }, { -2, 1, 2 } };
			for (int i = 0; i < 3; i++)
				for (int j = 0; j < 3; j++)
					m[i, j] = values[i, j];
			Matrix rhs = new Matrix(3, 1);
			rhs[0, 0] = 8;
			rhs[1, 0] = -11;
			rhs[2, 0] = -3;
			Console.WriteLine("det = {0}", m.Determinante);
			Console.WriteLine("GaussIt:   {0}", Column(m.GaussIt(rhs)));
			Console.WriteLine("Invers*b:  {0}", Column(m.Invers * rhs));

			// The exact values are sin(π/6) = 0.5 and e ≈ 2.718281828.
			Console.WriteLine("MathDec.Sin(PI/6) = {0}", MathDec.Sin(MathDec.PI / 6));
			Console.WriteLine("MathDec.Exp(1)    = {0}", MathDec.Exp(1));

			// (1 + 2i)(3 - i) = 3 - i + 6i + 2 = 5 + 5i, whose modulus is 5√2 ≈ 7.071068.
			Complex z = new Complex(1, 2) * new Complex(3, -1);
			Console.WriteLine("(1 + 2i) * (3 - i) = {0}, |z| = {1:F6}", z, z.Rad);
		}

		static string Gps(c_gps_coordinate c)
		{
			return string.Format("{0:F6}/{1:F6}", c.Latitude, c.Longitude);
		}

		static string Column(Matrix x)
		{
			// Only column 0 is read, one row after the other, each with 12 decimals and joined by
			// two spaces.
			string[] parts = new string[x.Zeilen];
			for (int i = 0; i < x.Zeilen; i++)
				parts[i] = x[i, 0].ToString("F12");
			return string.Join("  ", parts);
		}
	}
}
