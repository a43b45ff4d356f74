/*
 * Checks the numeric and drawing helpers: double and decimal matrices, double and decimal complex
 * numbers, a boxed double, decimal series functions, the paint helper's view transform, and the
 * plan-to-GPS converter with its saved calibration. The matrix tests share a 3x3 example with
 * determinant -1 whose system has the integer solution (2, 3, -1), so double results can be
 * compared exactly or to 12 digits and decimal results exactly. Many tests pin down failure
 * behaviour: which calls throw, which return null for mismatched operands, and where NaN or
 * infinity appear instead.
 */
using System;
using System.Drawing;
using System.IO;
using DalviRix;
using n_gps;
using n_wvis_core;
using Xunit;

namespace tests
{
	public class LibraryTests
	{
		/// <summary>
		/// Row-major 3x3 with determinant 2(-2-2) - 1(-6+4) - 1(-3-2) = -8 + 2 + 5 = -1; with b =
		/// (8, -11, -3) the solution is (2, 3, -1).
		/// </summary>
		static readonly double[] A3 = { 2, 1, -1, -3, -1, 2, -2, 1, 2 };

		/// <summary>
		/// Fills row by row: value i goes to row i / cols and column i % cols, so in a 2x3 the
		/// fourth value lands at [1, 0].
		/// </summary>
		static Matrix M(int rows, int cols, params double[] v)
		{
			Matrix m = new Matrix(rows, cols);
			for (int i = 0; i < v.Length; i++)
				m[i / cols, i % cols] = v[i];
			return m;
		}

		[Fact]
		public void Matrix_SolvesInvertsAndTransposes()
		{
			Matrix a = M(3, 3, A3), b = M(3, 1, 8, -11, -3);
			Assert.Equal(-1, a.Determinante);
			Matrix x = a.GaussIt(b);
			// The inverse times b is expected to give the integers exactly, and GaussIt to agree
			// with it to 12 digits.
			Assert.Equal(M(3, 1, 2, 3, -1), a.Invers * b);
			for (int i = 0; i < 3; i++)
				Assert.Equal((a.Invers * b)[i, 0], x[i, 0], 12);
			// Compared through the overloaded == against the multiplicative identity.
			Assert.True(a * a.Invers == (Matrix)a.Identity_Mult);
			// Neither solving nor inverting may change the operands.
			Assert.Equal(M(3, 3, A3), a);
			Assert.Equal(M(3, 1, 8, -11, -3), b);
			Assert.Equal(M(3, 2, 1, 4, 2, 5, 3, 6), M(2, 3, 1, 2, 3, 4, 5, 6).Transponiert);
		}

		[Fact]
		public void Matrix_GroupAndFieldInterface()
		{
			Matrix a = M(2, 2, 1, 2, 3, 4);
			// Adding the negation gives the additive identity, the zero matrix.
			Assert.Equal(a.Identity_Add, a.Add(a.Negate()));
			Assert.Equal(M(2, 2, 7, 10, 15, 22), a.Mult(a));
			Matrix c = (Matrix)a.Clone();
			// Scales the clone in place while the original stays as it was.
			c.MultiplyFactor(2);
			Assert.Equal(a * 2, c);
			Assert.Equal(M(2, 2, 1, 2, 3, 4), a);
		}

		[Fact]
		public void Matrix_WrongSizesThrowOrGiveNull()
		{
			Matrix a23 = new Matrix(2, 3), a22 = new Matrix(2, 2);
			// Operators and the indexer throw on a size mismatch or an index out of range, while
			// the interface methods Mult, Add and Invert return null instead.
			Assert.Throws<Exception>(() => a23 * a23);
			Assert.Throws<Exception>(() => a23 + a22);
			Assert.Throws<Exception>(() => a23[2, 0]);
			Assert.Throws<Exception>(() => a23.Determinante);
			Assert.Throws<Exception>(() => a23.Invers);
			Assert.Null(a23.Mult(a23));
			Assert.Null(a23.Add(a22));
			Assert.Null(a23.Invert());
			// A non-matrix operand also gives null.
			Assert.Null(a22.Add(new DoubleBox(1)));
			Assert.Null(a22.Mult(new Complex(1, 0)));
			// The multiplicative identity of a 2x3 is 3x3, sized by the column count, the size a
			// right-hand factor needs.
			Assert.Equal(M(3, 3, 1, 0, 0, 0, 1, 0, 0, 0, 1), a23.Identity_Mult);
		}

		[Theory]
		[InlineData(1, 1, 1)]
		[InlineData(2, 3, 2)]
		[InlineData(2, 2, 3)]
		public void Matrix_GaussItChecksSizes(int rows, int cols, int rhsRows)
		{
			// Each case is expected to throw: the 1x1 system, the non-square 2x3, and a 2x2 whose
			// right side has three rows.
			Assert.Throws<Exception>(() => new Matrix(rows, cols).GaussIt(new Matrix(rhsRows, 1)));
		}

		[Fact]
		public void Matrix_SingularGivesNonFiniteValuesAZeroPivotIsSwapped()
		{
			// The second row is twice the first, so the determinant is 0; the double inverse then
			// holds +infinity instead of throwing.
			Matrix s = M(2, 2, 1, 2, 2, 4);
			Assert.Equal(0, s.Determinante);
			Matrix inv = (Matrix)s.Invert();
			Assert.True(double.IsPositiveInfinity(inv[0, 0]));
			Assert.True(double.IsInfinity(s.GaussIt(M(2, 1, 1, 1))[1, 0]));
			// The first pivot is 0, so a row swap is needed; with x = (1, 2, 3) the rows give x2 =
			// 2, x3 = 3 and x1 = 1.
			Assert.Equal(M(3, 1, 1, 2, 3), M(3, 3, 0, 1, 0, 0, 0, 1, 1, 0, 0).GaussIt(M(3, 1, 2, 3, 1)));
		}

		[Fact]
		public void EqualityOperatorsTakeNull()
		{
			Matrix mNull = null;
			Complex cNull = null;
			DoubleBox dNull = null;
			// The overloaded == and != must accept a null reference on either side without
			// throwing.
			Assert.True(mNull == null && cNull == null && dNull == null);
			Assert.False(mNull != null || cNull != null || dNull != null);
			Assert.False(mNull == M(1, 1, 0) || cNull == new Complex(0, 0) || dNull == new DoubleBox(0));
			Assert.True(M(1, 1, 0) != mNull && new Complex(0, 0) != cNull && new DoubleBox(0) != dNull);
		}

		static MatrixDec MD(int n, double[] v)
		{
			MatrixDec m = new MatrixDec(n, n);
			for (int i = 0; i < v.Length; i++)
				m[i / n, i % n] = (decimal)v[i];
			return m;
		}

		[Fact]
		public void MatrixDec_InvertsExactly()
		{
			MatrixDec a = MD(3, A3);
			Assert.Equal(-1m, a.Determinante);
			// In decimal the product with the inverse is exactly the identity, with no tolerance.
			MatrixDec p = a * a.Invers;
			for (int i = 0; i < 3; i++)
				for (int j = 0; j < 3; j++)
					Assert.Equal(i == j ? 1m : 0m, p[i, j]);
			Assert.Equal(a[0, 1], a.Transponiert[1, 0]);
		}

		[Fact]
		public void MatrixDec_Errors()
		{
			// Unlike the double matrix, a singular decimal matrix throws DivideByZeroException
			// when inverted.
			Assert.Throws<DivideByZeroException>(() => MD(2, new double[] { 1, 2, 2, 4 }).Invers);
			Assert.Throws<Exception>(() => new MatrixDec(2, 3).Invers);
			Assert.Throws<Exception>(() => new MatrixDec(2, 3) * new MatrixDec(2, 3));
			Assert.Throws<Exception>(() => new MatrixDec(2, 2)[0, 2]);
		}

		[Fact]
		public void Complex_Arithmetic()
		{
			Complex a = new Complex(1, 2), b = new Complex(3, -1);
			// (1+2i)(3-i) = 3 - i + 6i + 2 = 5 + 5i.
			Assert.Equal(new Complex(5, 5), a * b);
			Assert.Equal(a, a * b / b);
			Assert.Equal(new Complex(4, 1), a.Add(b));
			// 1/(1+i) = (1-i)/2.
			Assert.Equal(new Complex(0.5, -0.5), new Complex(1, 1).Invert());
			// e^(i pi) = -1, checked to 12 digits.
			Complex e = Complex.Exp(new Complex(0, Math.PI));
			Assert.Equal(-1, e.Re, 12);
			Assert.Equal(0, e.Im, 12);
			Assert.Equal(-1, Complex.Pow(new Complex(0, 1), 2).Re, 12);
			// ln(i e) = 1 + i pi/2.
			Complex l = Complex.Ln(new Complex(0, Math.E));
			Assert.Equal(1, l.Re, 12);
			Assert.Equal(Math.PI / 2, l.Im, 12);
		}

		[Theory]
		[InlineData(3, -1, "3 - i")]
		[InlineData(1, 1, "1 + i")]
		[InlineData(-1, 2, "- 1 + 2i")]
		[InlineData(0, -2, "- 2i")]
		[InlineData(2, 0, "2")]
		[InlineData(0, 0, "0")]
		public void Complex_ToString(double re, double im, string text)
		{
			// Signs are written as separate words with spaces, a unit imaginary part drops its
			// coefficient, zero parts are left out, and 0 + 0i prints as 0.
			Assert.Equal(text, new Complex(re, im).ToString());
		}

		[Fact]
		public void Complex_ZeroAndForeignOperands()
		{
			// Division by zero gives NaN in both parts rather than throwing, and inverting zero
			// gives NaN too.
			Complex q = new Complex(1, 0) / new Complex(0, 0);
			Assert.True(double.IsNaN(q.Re) && double.IsNaN(q.Im));
			Assert.True(double.IsNaN(((Complex)new Complex(0, 0).Invert()).Re));
			Assert.Null(new Complex(1, 0).Add(new DoubleBox(1)));
			Assert.Null(new Complex(1, 0).Mult(new DoubleBox(1)));
			// Equals is false for a plain double, unlike DoubleBox below.
			Assert.False(new Complex(1, 0).Equals(1.0));
		}

		[Fact]
		public void ComplexDec_Arithmetic()
		{
			ComplexDec a = new ComplexDec(1, 2), b = new ComplexDec(3, -1);
			ComplexDec p = a * b;
			// ComplexDec prints as real part, slash, imaginary part.
			Assert.Equal("5 / 5", p.ToString());
			// (5+5i)/(3-i) comes back exactly to 1+2i in decimal.
			ComplexDec q = p / b;
			Assert.Equal(1m, q.Re);
			Assert.Equal(2m, q.Im);
			// Rad is the modulus: sqrt(9 + 16) = 5.
			Assert.Equal(5m, new ComplexDec(3, 4).Rad, 20);
			ComplexDec e = ComplexDec.Exp(new ComplexDec(0, MathDec.PI));
			Assert.Equal(-1m, e.Re, 25);
			Assert.Equal(0m, e.Im);
			// Ln(i) has imaginary part pi/2, which comes out as exactly 1.5707963267949.
			Assert.Equal(1.5707963267949m, ComplexDec.Ln(new ComplexDec(0, 1)).Im);
			// Unlike Complex, division by zero throws; Ln of zero throws
			// ArgumentOutOfRangeException, while the modulus and the square of zero are 0.
			Assert.Throws<DivideByZeroException>(() => a / new ComplexDec());
			Assert.Equal(0m, new ComplexDec().Rad);
			Assert.Equal(0m, ComplexDec.Pow(new ComplexDec(), 2).Rad);
			Assert.Throws<ArgumentOutOfRangeException>(() => ComplexDec.Ln(new ComplexDec()));
		}

		[Fact]
		public void DoubleBox_FieldOperations()
		{
			// Implicit conversion from double.
			DoubleBox d = 4;
			Assert.Equal(6.0, (double)(DoubleBox)d.Add(new DoubleBox(2)));
			Assert.True(d.Mult(new DoubleBox(0.5)).Equals(2.0));
			Assert.True(d.Negate().Equals(-4.0));
			Assert.True(d.Invert().Equals(0.25));
			// Inverting 0 gives 0, not infinity.
			Assert.True(new DoubleBox(0).Invert().Equals(0.0));
			// Operands of another type give null, and Equals compares against doubles but not
			// against strings.
			Assert.Null(d.Add(new Complex(1, 0)));
			Assert.Null(d.Mult(M(1, 1, 4)));
			Assert.False(d.Equals("4"));
			Assert.True(d == 4.0);
		}

		[Fact]
		public void MathDec_Series()
		{
			// Series results are compared to 25 digits, and Sin(pi) comes out exactly 0.
			Assert.Equal(0.5m, MathDec.Sin(MathDec.PI / 6), 25);
			Assert.Equal(0.5m, MathDec.Cos(MathDec.PI / 3), 25);
			Assert.Equal(0m, MathDec.Sin(MathDec.PI));
			Assert.Equal(2.7182818284590452353602874714m, MathDec.E, 26);
			Assert.Equal(1m, MathDec.Ln(MathDec.E), 25);
			Assert.Equal(-0.6931471805599453094172321215m, MathDec.Ln(0.5m), 25);
			Assert.Equal(1024m, MathDec.Pow(2, 10), 20);
		}

		[Fact]
		public void MathDec_ReducesAnglesAndCatchesOverflow()
		{
			// Angles several periods away give the same value, so arguments are expected to be
			// reduced before the series runs.
			Assert.Equal(MathDec.Sin(1m), MathDec.Sin(1m + 10 * MathDec.PI), 20);
			Assert.Equal(MathDec.Cos(-1m), MathDec.Cos(-1m - 8 * MathDec.PI), 20);
			int prec;
			// e^-100 underflows decimal to 0 and reports prec 1; e^100, about 2.7e43, is beyond
			// decimal's range of about 7.9e28 and throws OverflowException.
			Assert.Equal(0m, MathDec.Exp(-100m, out prec));
			Assert.Equal(1, prec);
			Assert.Throws<OverflowException>(() => MathDec.Exp(100m));
		}

		/// <summary>
		/// A 2000x1000 virtual area drawn on an 800x600 screen: x scales by 0.4 and y by 0.6.
		/// </summary>
		static PaintHelp View()
		{
			PaintHelp ph = new PaintHelp();
			ph.StdInit(2000, 1000);
			ph.Pw = 800;
			ph.Ph = 600;
			return ph;
		}

		[Fact]
		public void PaintHelp_ConvertAndConvertBack()
		{
			PaintHelp ph = View();
			// 500 * 0.4 = 200 and 250 * 0.6 = 150; ConvertBack undoes the mapping.
			Assert.Equal(new Point(200, 150), ph.Convert(500, 250));
			Assert.Equal(new PointF(500, 250), ph.ConvertBack(200, 150));
			// The rectangle form takes two corners: (1000, 500) maps to (400, 300), giving width
			// 200 and height 150.
			Assert.Equal(new Rectangle(200, 150, 200, 150), ph.Convert(500, 250, 1000, 500));
			// Aw shifts screen x by 10 px: 200 + 10 = 210.
			ph.Aw = 10;
			Assert.Equal(210, ph.ConvertX(500));
			Assert.Equal(500f, ph.ConvertBackX(210));
		}

		[Fact]
		public void PaintHelp_PrivateOffsetsRegionsAndZoom()
		{
			PaintHelp ph = View();
			ph.AddPrivate(100, 50);
			// The private offset is added in virtual units before scaling: (500 + 100) * 0.4 = 240
			// and (250 + 50) * 0.6 = 180.
			Assert.Equal(new Point(240, 180), ph.Convert(500, 250));
			Assert.Equal(new PointF(500, 250), ph.ConvertBack(240, 180));
			ph.LeavePrivate();
			ph.MultiplyScreen(0.5);
			Assert.Equal(new Point(400, 300), ph.Convert(1000, 500));
			ph.RegionList.Add(new PaintHelp.RegionStruct(1, 250, 0));
			// with two regions the private offset no longer counts, the region shift does
			Assert.Equal(new Point(400, 300), ph.Convert(500, 250));
			Assert.Equal(new Point(600, 300), ph.Convert(500, 250, 1));
			// Leaving private mode with nothing entered throws ArgumentOutOfRangeException.
			Assert.Throws<ArgumentOutOfRangeException>(() => new PaintHelp().LeavePrivate());
		}

		[Fact]
		public void PaintHelp_DoPaintKeepsAspectAndStopsOnFalse()
		{
			PaintHelp ph = new PaintHelp();
			int calls = 0;
			// The init callback returns false (calls becomes 1, which is not below 0); this is
			// expected to stop painting before the added handler runs, so calls stays 1.
			ph.StdInit(2000, 1000, p => ++calls < 0);
			ph.Paint += p => ++calls > 0;
			// With doAspect the same factor applies to both axes, so virtual 1000 maps to 489 on x
			// and y alike.
			ph.doAspect = true;
			using (Bitmap screen = new Bitmap(800, 600))
			using (Graphics g = Graphics.FromImage(screen))
				ph.DoPaint(g, 800, 600);
			Assert.Equal(1, calls);
			Assert.Equal(489, ph.ConvertX(1000));
			Assert.Equal(489, ph.ConvertY(1000));

			PaintHelp clone = (PaintHelp)ph.Clone();
			// The clone's commands are cleared and a white fill is added; the clone is expected to
			// keep the aspect-corrected mapping.
			clone.PaintComms.Clear();
			clone.Paint += p => { p.Clear(Brushes.White); return true; };
			using (Bitmap screen = new Bitmap(800, 600))
			using (Graphics g = Graphics.FromImage(screen))
			{
				clone.DoPaint(g, 800, 600);
				Assert.Equal(Color.White.ToArgb(), screen.GetPixel(400, 300).ToArgb());
			}
			Assert.Equal(489, clone.ConvertY(1000));
		}

		static void AssertGps(c_gps_coordinate expected, c_gps_coordinate actual)
		{
			Assert.Equal(expected.Latitude, actual.Latitude, 9);
			Assert.Equal(expected.Longitude, actual.Longitude, 9);
		}

		static void AssertRoundTrip(c_gps_converter conv, c_coordinate p)
		{
			c_gps_coordinate gps = conv.convert_to_gps(p);
			c_coordinate back = conv.convert_from_gps(gps);
			Assert.Equal(p.X, back.X, 9);
			Assert.Equal(p.Y, back.Y, 9);
			// the homogeneous 1 comes out as altitude and as Z
			Assert.Equal(1, gps.Altitude);
			Assert.Equal(1, back.Z);
		}

		[Fact]
		public void Converter_CalibratesFromTwoPointsAndRoundTrips()
		{
			c_coordinate a = new c_coordinate(100, 200, 0), b = new c_coordinate(700, 500, 0);
			// Both GPS points come from the fetcher, and calibrating must map each plan point
			// exactly onto its GPS point.
			c_gps_coordinate aGps = c_gps_coordinate_fetcher.get_coordinate();
			c_gps_coordinate bGps = c_gps_coordinate_fetcher.get_coordinate();
			c_gps_converter conv = new c_gps_converter();
			conv.calibrate(false, false, a, b, aGps, bGps);
			AssertGps(aGps, conv.convert_to_gps(a));
			AssertGps(bGps, conv.convert_to_gps(b));
			AssertRoundTrip(conv, new c_coordinate(400, 320, 0));
		}

		[Theory]
		[InlineData(200, 100, 100, 400, false, false)]
		[InlineData(100, 200, 700, 500, true, false)]
		[InlineData(100, 200, 700, 500, false, true)]
		[InlineData(-50, 300, 20, -10, true, true)]
		public void Converter_WrapsAngleAndMirrors(double ax, double ay, double bx, double by, bool mx, bool my)
		{
			c_coordinate a = new c_coordinate(ax, ay, 0), b = new c_coordinate(bx, by, 0);
			c_gps_coordinate aGps = new c_gps_coordinate(52.1, 34.2, 2), bGps = new c_gps_coordinate(52.3, 34.9, 2);
			c_gps_converter conv = new c_gps_converter();
			// The cases cover negative direction components and every mirror combination, and a
			// and b must still land on their GPS points.
			conv.calibrate(mx, my, a, b, aGps, bGps);
			AssertGps(aGps, conv.convert_to_gps(a));
			AssertGps(bGps, conv.convert_to_gps(b));
			// Exactly one mirrored axis makes the transform a reflection with a negative
			// determinant; mirroring both axes gives a rotation again.
			Assert.Equal(mx != my, conv.Transform.Determinante < 0);
			AssertRoundTrip(conv, new c_coordinate(7, 11, 0));
		}

		[Fact]
		public void Converter_IdenticalPlanPointsGiveNaN()
		{
			c_coordinate a = new c_coordinate(100, 200, 0);
			c_gps_converter conv = new c_gps_converter();
			// Identical plan points give no distance to scale by, and the result is NaN rather
			// than an exception.
			conv.calibrate(false, false, a, a, new c_gps_coordinate(52.1, 34.2, 2), new c_gps_coordinate(52.3, 34.9, 2));
			Assert.True(double.IsNaN(conv.convert_to_gps(a).Latitude));
		}

		static c_calibration Calibration()
		{
			return new c_calibration(new c_coordinate(1, 2, 3), new c_coordinate(4, 5, 6),
				new c_gps_coordinate(52.1, 34.2, 2.5), new c_gps_coordinate(52.3, 34.9, 2.7));
		}

		[Fact]
		public void Calibration_SaveLoadAndInvalidate()
		{
			MemoryStream ms = new MemoryStream();
			Calibration().save(new BinaryWriter(ms));
			// 96 bytes = 12 doubles of 8 bytes each: the six plan values and the six GPS values.
			Assert.Equal(96, ms.Length);
			ms.Position = 0;
			c_calibration loaded = new c_calibration();
			Assert.False(loaded.Valid);
			// Loading is expected to replace the point objects rather than fill the old ones.
			c_coordinate before = loaded.VirtualPointA;
			loaded.load(new BinaryReader(ms));
			Assert.True(loaded.Valid);
			Assert.NotSame(before, loaded.VirtualPointA);
			Assert.Equal(new double[] { 1, 2, 3, 4, 5, 6 }, new[] { loaded.VirtualPointA.X, loaded.VirtualPointA.Y, loaded.VirtualPointA.Z, loaded.VirtualPointB.X, loaded.VirtualPointB.Y, loaded.VirtualPointB.Z });
			Assert.Equal(new double[] { 52.1, 34.2, 2.5, 52.3, 34.9, 2.7 }, new[] { loaded.GPSPointA.Latitude, loaded.GPSPointA.Longitude, loaded.GPSPointA.Altitude, loaded.GPSPointB.Latitude, loaded.GPSPointB.Longitude, loaded.GPSPointB.Altitude });
			// invalidate clears Valid but keeps the stored values.
			loaded.invalidate();
			Assert.False(loaded.Valid);
			Assert.Equal(2, loaded.VirtualPointA.Y);
		}

		[Fact]
		public void Calibration_InvalidMarkerIsSavedAndShortStreamThrows()
		{
			MemoryStream ms = new MemoryStream();
			// An invalid calibration is saved so that it loads back as invalid, even when loaded
			// over a valid one.
			new c_calibration().save(new BinaryWriter(ms));
			ms.Position = 0;
			c_calibration loaded = Calibration();
			loaded.load(new BinaryReader(ms));
			Assert.False(loaded.Valid);
			// 40 bytes are fewer than the 96 a calibration takes, so reading runs out of data.
			Assert.Throws<EndOfStreamException>(() => Calibration().load(new BinaryReader(new MemoryStream(new byte[40]))));
		}
	}
}
