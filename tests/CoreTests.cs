/*
 * Exercises the building model end to end: a helper builds a two-floor building with a small
 * ground plan, stations and measurements, and the tests interpolate it, inspect the per-cell
 * bitmaps, save and reload it through the archiver, and check its floor and scale rules. The
 * interpolation test recomputes each expected cell value on its own, by inverse-distance weighting
 * over per-station predictions, and compares colours within one unit per channel. Each test
 * instance gets a temporary folder, created in the constructor and deleted with its contents in
 * Dispose, which holds the ground plan and any archives.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using DalviRix;
using n_wvis_core;
using Xunit;
using PT = n_wvis_core.c_interpolator.ePredictTypes;

namespace tests
{
    public class CoreTests : IDisposable
    {
        /// <summary>
        /// The Guid makes the folder unique per instance, so tests running in parallel do not share
        /// plan or archive files.
        /// </summary>
        private readonly string sDir = Path.Combine(Path.GetTempPath(), "coretests_" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Kept in fields so tests can compare against the very objects placed in the building;
        /// each MakeBuilding call reassigns them.
        /// </summary>
        private c_station s0, s1;
        private c_measurement m1, m2;

        public CoreTests() { Directory.CreateDirectory(sDir); }
        public void Dispose() { Directory.Delete(sDir, true); }

        // Two floors (0 m, 3 m), plan 100x50 px, 10 px per meter, 1 m steps: a 10x5 grid of 10 px cells.
        // m1 lies on the centre of cell (3,1) and belongs to s0; m2 serves any station.
        private c_building MakeBuilding(bool bStations = true)
        {
            using (Bitmap plan = new Bitmap(100, 50))
            {
                using (Graphics g = Graphics.FromImage(plan))
                {
                    g.Clear(Color.White);
                    // The left 20 px are black; the floor-drawing test expects this strip to cover
                    // the interpolation while the white rest lets it show.
                    g.FillRectangle(Brushes.Black, 0, 0, 20, 50);
                }
                plan.Save(Path.Combine(sDir, "plan.png"), ImageFormat.Png);
            }
            c_building b = new c_building();
            c_floor f0 = new c_floor("EG"), f1 = new c_floor("OG");
            f1.Altitude = 3;
            b.add_floor(f0);
            b.add_floor(f1);
            foreach (c_floor f in b)
            {
                f.FloorViewer.FileName = "plan.png";
                // The plan is loaded from the temporary folder, passed with a trailing separator,
                // by its relative file name; the archiver test expects that name and the 100 px
                // width to survive a reload.
                f.FloorViewer.load_groundplan(sDir + Path.DirectorySeparatorChar);
            }
            // Stations are created with Z 0; once the building's Scale applies, the station on the
            // 3 m floor is expected to have Z 30, altitude times pixels per metre.
            s0 = new c_station(10, 10, 0, "S0");
            s1 = new c_station(90, 40, 0, "S1");
            // Quality 0.8 maps to Blend(Yellow, Green, 0.6), since 0.8 * 2 - 1 = 0.6, which the
            // relevance test expects at cell (3,1).
            m1 = new c_measurement(35, 15, 0, 0.8) { Station = s0 };
            m2 = new c_measurement(10, 40, 0, 0.4);
            if (bStations) { f0.StationList.add(s0); f1.StationList.add(s1); }
            f0.MeasurementList.add(m1);
            f0.MeasurementList.add(m2);
            // Quality -1 marks a point without a measured value; the expected-value computation in
            // the interpolation test leaves it out.
            f0.MeasurementList.add(new c_measurement(60, 30, 0, -1));
            b.Scale = 10;
            b.Interpolator.StepWidth = 1.0;
            return b;
        }

        /// <summary>
        /// Distance in metres between pixel coordinates, assuming the 10 px per metre of
        /// MakeBuilding; Z counts too, so a cell at Z 0 is 3 m below s1 at Z 30 px.
        /// </summary>
        private static double Dist(c_coordinate a, c_coordinate b)
        {
            return Math.Sqrt(Math.Pow(a.X - b.X, 2) + Math.Pow(a.Y - b.Y, 2) + Math.Pow(a.Z - b.Z, 2)) / 10.0;
        }

        /// <summary>
        /// Mirrors the four predict types: dMS is the measurement-to-station distance and dBS the
        /// cell-to-station distance, and the result is clamped to [0,1]. On the measurement point
        /// itself dMS equals dBS and every type returns q, e.g. 0.8 for m1.
        /// </summary>
        private static double Predict(PT t, double q, double dMS, double dBS, double k)
        {
            double v = t == PT.Constant ? q : t == PT.Linear ? q * dMS / dBS
                     : t == PT.Square ? q * Math.Pow(dMS / dBS, 2) : q * Math.Exp(-(dBS - dMS) / k);
            return Math.Max(0, Math.Min(1, v));
        }

        /// <summary>
        /// Linear per-channel blend with rounding: t 0 gives a, t 1 gives b.
        /// </summary>
        private static Color Blend(Color a, Color b, double t)
        {
            Func<int, int, int> f = (x, y) => (int)Math.Round(x + (y - x) * t);
            return Color.FromArgb(f(a.A, b.A), f(a.R, b.R), f(a.G, b.G), f(a.B, b.B));
        }

        /// <summary>
        /// One unit of slack per channel lets rounding in the interpolator and in Blend differ.
        /// </summary>
        private static void AssertColor(Color expected, Color actual)
        {
            Assert.True(Math.Abs(expected.A - actual.A) <= 1 && Math.Abs(expected.R - actual.R) <= 1
                        && Math.Abs(expected.G - actual.G) <= 1 && Math.Abs(expected.B - actual.B) <= 1,
                        "expected " + expected + ", got " + actual);
        }

        [Theory]
        [InlineData(PT.Constant)]
        [InlineData(PT.Linear)]
        [InlineData(PT.Square)]
        [InlineData(PT.Exp)]
        public void Interpolate_colours_cells_by_method(PT t)
        {
            c_building b = MakeBuilding();
            c_interpolator ip = (c_interpolator)b.Interpolator;
            ip.PredictFunction = t;
            // This is the k passed to Predict below, so only the Exp type depends on it.
            ip.DistanceCoefficient = 4;
            b.interpolate();

            i_floor f0 = b.get_floor(0);
            Bitmap bmp = f0.InterpolatorViewer.MainBitmap;
            // One pixel per cell: 100x50 px in 10 px cells.
            Assert.Equal(new Size(10, 5), bmp.Size);
            Assert.Equal(1.0 / 0.3, f0.InterpolatorViewer.RelativeResolution, 9);
            Assert.Equal(1.0, ip.Progress);
            // Cell (3,1) holds m1 and takes the d == 0 branch; the other cells mix both
            // measurements by distance.
            foreach (Point cell in new[] { new Point(3, 1), new Point(2, 2), new Point(0, 3), new Point(7, 3) })
            {
                c_coordinate c = new c_coordinate(cell.X * 10 + 5, cell.Y * 10 + 5, 0);
                double best = -1;
                foreach (c_station s in new[] { s0, s1 })
                {
                    double sum = 0, w = 0;
                    // A measurement counts for a station when it is tied to that station or to
                    // none, so m1 counts only for s0 and m2 for both.
                    foreach (c_measurement m in new[] { m1, m2 }.Where(m => m.Station == null || m.Station == s))
                    {
                        double p = Predict(t, m.Quality, Dist(m, s), Dist(c, s), 4), d = Dist(m, c);
                        // A cell on a measurement point takes that point's prediction outright,
                        // which also keeps 1 / d from dividing by zero.
                        if (d == 0) { sum = p; w = 1; break; }
                        sum += p / d;
                        w += 1 / d;
                    }
                    // The cell shows the best estimate over all stations.
                    best = Math.Max(best, sum / w);
                }
                // 0 to 0.5 runs red to yellow and 0.5 to 1 yellow to green; e.g. 0.8 gives t = 0.6
                // on the yellow-green blend.
                Color expected = best <= 0.5 ? Blend(Color.Red, Color.Yellow, best * 2) : Blend(Color.Yellow, Color.Green, best * 2 - 1);
                AssertColor(expected, bmp.GetPixel(cell.X, cell.Y));
            }
            // The upper floor has stations but no measurements: nothing to show there.
            Assert.Equal(0, b.get_floor(1).InterpolatorViewer.MainBitmap.GetPixel(5, 2).A);
        }

        [Fact]
        public void Interpolate_without_stations_throws()
        {
            c_building b = MakeBuilding(false);
            // With no station on any floor, the run is expected to fail with a plain Exception
            // carrying this exact message.
            Exception e = Assert.Throws<Exception>(() => b.interpolate());
            Assert.Equal("No Stations!", e.Message);
        }

        [Fact]
        public void Invalidate_follows_rows_and_ForceStop_ends_run()
        {
            c_building b = MakeBuilding();
            i_interpolator ip = b.Interpolator;
            ip.InvalidateRange = 2;
            List<int> floors = new List<int>();
            List<double> progress = new List<double>();
            // The callback reads the interpolator's state each time it fires, recording which
            // floor is in progress and how far the run has got.
            ip.dInvalidateFuncion = () => { floors.Add(ip.ProcessedFloor); progress.Add(ip.Progress); };
            b.interpolate();
            // With InvalidateRange 2 and five rows per floor, the callback fires after rows 2 and
            // 4 of each floor, then once more with floor -1 at the end. Progress counts rows over
            // both floors, so row 2 of the upper floor is 7 of 10, giving 0.7.
            Assert.Equal(new[] { 0, 0, 1, 1, -1 }, floors);
            Assert.Equal(new[] { 0.2, 0.4, 0.7, 0.9, 1.0 }, progress.Select(p => Math.Round(p, 9)));

            floors.Clear();
            // Clearing the upper floor's bitmap shows whether the stopped run ever reached that
            // floor.
            b.get_floor(1).InterpolatorViewer.MainBitmap = null;
            ip.InvalidateRange = 1;
            // Setting ForceStop in the first callback is expected to end the run at once, leaving
            // only the final -1 call.
            ip.dInvalidateFuncion = () => { floors.Add(ip.ProcessedFloor); ip.ForceStop = true; };
            b.interpolate();
            Assert.Equal(new[] { 0, -1 }, floors);
            Assert.True(ip.Progress < 0.5);
            Assert.Null(b.get_floor(1).InterpolatorViewer.MainBitmap);
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void RelevanceDistance_leaves_far_cells_blank_or_Color0(bool bDummys)
        {
            c_building b = MakeBuilding();
            // Cell (9,0), centred at (95,5), lies about 6.1 m from m1, so with a relevance
            // distance of 1.5 no measured value reaches it.
            b.Interpolator.RelevanceDistance = 1.5;
            b.Interpolator.CreateDummys = bDummys;
            ((c_interpolator)b.Interpolator).PredictFunction = PT.Constant;
            b.interpolate();
            Bitmap bmp = b.get_floor(0).InterpolatorViewer.MainBitmap;
            AssertColor(Blend(Color.Yellow, Color.Green, 0.6), bmp.GetPixel(3, 1));
            Color far = bmp.GetPixel(9, 0);
            // With dummies the far cell takes the dummy quality 0, shown red; without them it
            // stays fully transparent.
            if (bDummys) { AssertColor(Color.Red, far); }
            else { Assert.Equal(0, far.A); }
        }

        [Fact]
        public void Floor_draw_shows_interpolation_through_white_of_plan()
        {
            c_building b = MakeBuilding();
            ((c_interpolator)b.Interpolator).PredictFunction = PT.Constant;
            b.Interpolator.CreateDummys = true;
            // At 0.1 only a cell centred on a measurement keeps a measured value, so the white
            // area at (60,25) is expected to show the dummy red.
            b.Interpolator.RelevanceDistance = 0.1;
            b.interpolate();
            c_floor f0 = (c_floor)b.get_floor(0);
            using (Bitmap target = new Bitmap(100, 50))
            {
                PaintHelp ph = new PaintHelp();
                // The callback returns true so painting goes on; the virtual area equals the plan
                // size, so target pixels line up with plan pixels.
                ph.StdInit(100, 50, p => { f0.draw(p); return true; });
                ph.DoPaint(Graphics.FromImage(target), 100, 50);
                // Inside the black strip the plan stays black; in the white area the interpolation
                // colour shows.
                AssertColor(Color.Black, target.GetPixel(10, 25));
                AssertColor(Color.Red, target.GetPixel(60, 25));
            }
        }

        [Fact]
        public void Building_survives_archiver_round_trip()
        {
            c_building b = MakeBuilding();
            b.Name = "HQ";
            b.interpolate();
            // The interpolation bitmap gets a file name before saving; the reloaded bitmap is
            // later expected to match it pixel for pixel.
            b.get_floor(0).InterpolatorViewer.FileName = "interpolation.png";
            b.GPSCalibration.VirtualPointA = new c_coordinate(1, 2, 0);
            b.GPSCalibration.GPSPointB = new n_gps.c_gps_coordinate(48.1, 11.5, 500);
            b.Interpolator.Color050 = Color.FromArgb(128, 1, 2, 3);
            string f1 = Path.Combine(sDir, "a.wlan"), f2 = Path.Combine(sDir, "b.wlan");
            c_archiver.save(f1, b, false);

            c_building l = c_archiver.load(f1);
            c_archiver.save(f2, l, false);
            // Saving the loaded building again must give the same bytes, so a load followed by a
            // save is expected to lose nothing the format stores.
            Assert.Equal(File.ReadAllBytes(f1), File.ReadAllBytes(f2));
            Assert.Equal("HQ", l.Name);
            Assert.Equal(10, l.Scale);
            Assert.True(l.Valid);
            i_floor g = l.get_floor("OG");
            Assert.Equal(3, g.Altitude);
            // Station Z is 30: the floor's 3 m altitude times 10 px per metre.
            Assert.Equal(30, g.StationList.get(0).Z);
            Assert.Equal("plan.png", g.FloorViewer.FileName);
            Assert.Equal(100, g.FloorViewer.Width);
            c_measurement m = (c_measurement)l.get_floor(0).MeasurementList.get(0);
            // The measurement's station reference is expected to be the very station object on the
            // loaded floor, not a copy.
            Assert.Same(l.get_floor(0).StationList.get(0), m.Station);
            Assert.Equal(m1.MeasuringDate, m.MeasuringDate);
            Assert.Equal(Color.FromArgb(128, 1, 2, 3).ToArgb(), l.Interpolator.Color050.ToArgb());
            Bitmap x = b.get_floor(0).InterpolatorViewer.MainBitmap, y = l.get_floor(0).InterpolatorViewer.MainBitmap;
            Assert.Equal(x.Size, y.Size);
            for (int i = 0; i < x.Width; i++)
                for (int j = 0; j < x.Height; j++)
                    Assert.Equal(x.GetPixel(i, j).ToArgb(), y.GetPixel(i, j).ToArgb());
        }

        [Fact]
        public void Building_enforces_floor_and_scale_rules()
        {
            c_building b = MakeBuilding();
            // The same name is refused even though altitude 7 is free.
            Assert.Equal("Floor with the same Name already exists!",
                Assert.Throws<Exception>(() => b.add_floor(new c_floor("EG") { Altitude = 7 })).Message);
            // Altitude 3 clashes with OG even though the name is new.
            Assert.Equal("Floor with the same Altitude already exists!",
                Assert.Throws<Exception>(() => b.add_floor(new c_floor("X") { Altitude = 3 })).Message);
            Assert.Equal(2, b.Count);

            // Altitude stays in metres while station heights rescale: s1 goes from 3 * 10 to 3 *
            // 20 = 60 px, and the interpolator takes the new scale too.
            b.Scale = 20;
            Assert.Equal(3, b.get_floor(1).Altitude, 9);
            Assert.Equal(60, s1.Z, 9);
            Assert.Equal(20, ((c_interpolator)b.Interpolator).Scale);
            // Zero and negative scales throw ArgumentException and leave the earlier scale of 20
            // in place.
            Assert.Throws<ArgumentException>(() => b.Scale = 0);
            Assert.Throws<ArgumentException>(() => b.Scale = -1);
            Assert.Equal(20, b.Scale);
        }

        [Fact]
        public void Type_converter_lists_array_elements_null_included()
        {
            // Each array element becomes a property named ArrayElement plus its 1-based position;
            // a null element still gets one, and its value reads back as null.
            System.ComponentModel.PropertyDescriptorCollection props = new c_type_converter().GetProperties(null, new object[] { "a", null }, null);
            Assert.Equal(new[] { "ArrayElement1", "ArrayElement2" }, props.Cast<System.ComponentModel.PropertyDescriptor>().Select(p => p.Name));
            Assert.Null(props[1].GetValue(null));
        }

        [Theory]
        [InlineData("0,5")]
        [InlineData("0.5")]
        public void Double_converter_accepts_comma_and_point(string s)
        {
            c_double_type_converter c = new c_double_type_converter();
            // Both decimal separators parse to 0.5, and the converter's own output parses back to
            // the same value.
            Assert.Equal(0.5, (double)c.ConvertFromString(s));
            Assert.Equal(0.5, (double)c.ConvertFromString(c.ConvertToString(0.5)));
        }
    }
}
