/*
 * Turns each floor's measurements into a grid of predicted qualities and paints that grid as a
 * bitmap. interpolate takes the floors in order through interpolate_floor. That method lays cell
 * centres over the ground plan, asks interpolate_coordinate for one value per station and colours
 * the cell by the highest value through get_color. A station's value is an inverse-distance
 * average over the floor's nearby measurements, each passed through the chosen prediction
 * delegate. Progress, ProcessedFloor and ForceStop are read and set by the caller while a run goes
 * on, and the invalidate callback lets the view redraw as rows finish.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;

namespace n_wvis_core
{
    /// <summary>
    /// Predicts the quality of every station over a grid on each floor from the measured points
    /// and paints the best station's value into the floor's interpolation bitmap.
    /// Distances are 3D (Z is the altitude in pixels) and turned into meters by Scale.
    /// </summary>
    public class c_interpolator : i_interpolator
    {
        /// <summary>
        /// Saved as its int value; load maps any unknown number to the exponential method through
        /// the PredictFunction setter.
        /// </summary>
        public enum ePredictTypes { Constant, Linear, Square, Exp }

        /// <summary>
        /// Step width that a RelativeResolution of 1 stands for (meters).
        /// </summary>
        private const double dBaseResolution = 0.30;

        private ePredictTypes ePredictType;
        private dPredictFkt dPredict;
        private dInvalidateFkt dInvalidate = null;
        private bool bCreateDummys = false;
        private double dDistanceCoefficient = 10.0;
        private double dRelevanceDistance = 20.0;
        private double dStepWidth = dBaseResolution;
        private int iInvalidateRange = 10;
        /// <summary>
        /// Index of the floor being filled, or -1 while no run is going on.
        /// </summary>
        private int iProcessedFloor = -1;
        /// <summary>
        /// Checked after each row; interpolate clears it at its start, so a stop set before that
        /// call is lost.
        /// </summary>
        private bool bForceStop = false;
        private double dProgress = 0.0;
        private Color cColor100 = Color.Green;
        private Color cColor050 = Color.Yellow;
        private Color cColor0 = Color.Red;
        private double dScale = 1.0;

        public c_interpolator()
        {
            this.PredictFunction = ePredictTypes.Exp;
        }

        #region prediction functions
        /// <summary>
        /// dMS / dBS; a prediction point on the station counts as nearer than any measurement.
        /// </summary>
        private double ratio(c_measurement M, c_station S, c_coordinate B)
        {
            double dMS = distance(M, S);
            double dBS = distance(B, S);
            // Example: a measurement 4 m from the station and a point 8 m from it give 0.5, so the
            // linear method halves the measured quality.
            if (dBS > 0) { return dMS / dBS; }
            // With the point on the station, a measurement elsewhere gives infinity (clamped to 1
            // later) and one also on the station gives 1.
            return (dMS > 0) ? double.PositiveInfinity : 1.0;
        }

        private double predict_constant(c_measurement M, c_station S, c_coordinate B)
        {
            return clamp(M.Quality);
        }

        private double predict_linear(c_measurement M, c_station S, c_coordinate B)
        {
            return clamp(M.Quality * ratio(M, S, B));
        }

        private double predict_square(c_measurement M, c_station S, c_coordinate B)
        {
            double r = ratio(M, S, B);
            return clamp(M.Quality * r * r);
        }

        private double predict_exp(c_measurement M, c_station S, c_coordinate B)
        {
            // The quality falls by e for every DistanceCoefficient the point is farther from the
            // station than the measurement. Example: coefficient 10, point 10 m farther gives
            // quality times 0.368; a nearer point gives a factor above 1, clamped to 1.
            return clamp(M.Quality * Math.Exp(-(distance(B, S) - distance(M, S)) / dDistanceCoefficient));
        }

        /// <summary>
        /// Limits to 0..1; NaN (0 times infinity) gives 0.
        /// </summary>
        private static double clamp(double d)
        {
            // Written as "not above zero" so NaN fails the test as well as negatives.
            if (!(d > 0.0)) { return 0.0; }
            return (d > 1.0) ? 1.0 : d;
        }

        /// <summary>
        /// Distance in meters.
        /// </summary>
        private double distance(c_coordinate a, c_coordinate b)
        {
            double dx = a.X - b.X;
            double dy = a.Y - b.Y;
            double dz = a.Z - b.Z;
            // X, Y and Z are in plan pixels; dividing by Scale (pixels per meter) gives meters.
            return Math.Sqrt(dx * dx + dy * dy + dz * dz) / dScale;
        }
        #endregion

        #region interpolation
        public void interpolate(i_building cBuilding)
        {
            bool bStations = false;
            foreach (i_floor cFloor in cBuilding)
            {
                if (cFloor.StationList.Count > 0) { bStations = true; }
            }
            // Checked over all floors, because a floor without stations still gets values from
            // stations on other floors.
            if (!bStations) { throw new Exception("No Stations!"); }

            bForceStop = false;
            dProgress = 0.0;
            try
            {
                for (int idxFloor = 0; (idxFloor < cBuilding.Count) && !bForceStop; idxFloor++)
                {
                    interpolate_floor(cBuilding, cBuilding.get_floor(idxFloor));
                }
                // A stopped run leaves Progress where the last row put it.
                if (!bForceStop) { dProgress = 1.0; }
            }
            finally
            {
                // Done even on an exception or stop, so the view is refreshed once more and shows
                // no floor as busy.
                iProcessedFloor = -1;
                invalidate();
            }
        }

        public void interpolate_floor(i_building cBuilding, i_floor cFloor)
        {
            int iFloors = cBuilding.Count;
            iProcessedFloor = -1;
            // Found by reference; a floor not in the building keeps -1 and counts as floor 0 for
            // the progress.
            for (int idxFloor = 0; idxFloor < iFloors; idxFloor++)
            {
                if (cBuilding.get_floor(idxFloor) == cFloor) { iProcessedFloor = idxFloor; }
            }
            double dDone = Math.Max(iProcessedFloor, 0);

            int iWidth = cFloor.FloorViewer.Width;
            int iHeight = cFloor.FloorViewer.Height;
            // Cell size in plan pixels, at least 1. Example: StepWidth 0.3 m at Scale 20 gives
            // 6-pixel cells.
            double dCell = Math.Max(1.0, dStepWidth * dScale);
            // Rounded up so the grid covers the whole plan: a 600 by 400 plan with 6-pixel cells
            // gives 100 columns and 67 rows.
            int iCols = (int)Math.Ceiling(iWidth / dCell);
            int iRows = (int)Math.Ceiling(iHeight / dCell);
            // An empty plan (no image size known) leaves the floor's earlier bitmap in place.
            if ((iCols < 1) || (iRows < 1)) { return; }

            // The bitmap is handed over first, so a redraw during the run shows the rows done.
            Bitmap bmp = new Bitmap(iCols, iRows);
            cFloor.InterpolatorViewer.MainBitmap = bmp;
            cFloor.InterpolatorViewer.RelativeResolution = this.RelativeResolution;

            // Altitude is multiplied by Scale, just as distance divides X and Y by it.
            double dZ = cFloor.Altitude * dScale;
            for (int iRow = 0; iRow < iRows; iRow++)
            {
                for (int iCol = 0; iCol < iCols; iCol++)
                {
                    // Cell centres spread evenly over the plan, as the bitmap is stretched over it.
                    c_coordinate c = new c_coordinate((iCol + 0.5) * iWidth / iCols, (iRow + 0.5) * iHeight / iRows, dZ);
                    // Stays -1 when every station is left blank, and then the pixel keeps the
                    // empty state of the new bitmap.
                    double dMax = -1.0;
                    foreach (double d in interpolate_coordinate(c, cBuilding, cFloor))
                    {
                        dMax = Math.Max(dMax, d);
                    }
                    // Every value is a weighted mean of clamped predictions and so lies in 0..1,
                    // which keeps get_color in range.
                    if (dMax >= 0.0) { bmp.SetPixel(iCol, iRow, get_color(dMax)); }
                }

                // Example: the second of four floors (index 1) with half its rows done gives (1 +
                // 0.5) / 4 = 0.375.
                dProgress = (dDone + (iRow + 1.0) / iRows) / Math.Max(iFloors, 1);
                if (bForceStop) { return; }
                // Math.Max keeps a zero or negative InvalidateRange from dividing by zero; it then
                // means every row.
                if ((iRow + 1) % Math.Max(iInvalidateRange, 1) == 0) { invalidate(); }
            }
        }

        public double[] interpolate_coordinate(c_coordinate c, i_building cBuilding, i_floor cFloor)
        {
            int iStations = 0;
            // One slot per station of the whole building, in floor and list order, so the same
            // index always means the same station.
            foreach (i_floor cStationFloor in cBuilding) { iStations += cStationFloor.StationList.Count; }

            double[] dValues = new double[iStations];
            int idxStation = 0;
            foreach (i_floor cStationFloor in cBuilding)
            {
                foreach (c_station S in cStationFloor.StationList)
                {
                    double dSum = 0.0;
                    double dWeights = 0.0;
                    bool bExact = false;
                    foreach (c_measurement M in cFloor.MeasurementList)
                    {
                        // Only measurements of the given floor count; a negative quality skips
                        // one, and a measurement tied to a station counts only for that station.
                        if ((M.Quality < 0) || ((M.Station != null) && (M.Station != S))) { continue; }
                        double dDist = distance(M, c);
                        // Measurements beyond RelevanceDistance do not count; if none is left, the
                        // station stays blank.
                        if (dDist > dRelevanceDistance) { continue; }
                        if (dDist == 0.0)
                        {
                            // A measurement on the point itself stands alone.
                            dSum = dPredict(M, S, c);
                            dWeights = 1.0;
                            bExact = true;
                            break;
                        }
                        // Inverse-distance weighting. Example: predictions 0.8 at 1 m and 0.4 at 3
                        // m give (0.8 + 0.133) / (1 + 0.333) = 0.7.
                        dSum += dPredict(M, S, c) / dDist;
                        dWeights += 1.0 / dDist;
                    }
                    // A station that no measurement reaches gets -1 (blank), or 0 with
                    // CreateDummys.
                    if (bExact || (dWeights > 0.0)) { dValues[idxStation] = dSum / dWeights; }
                    else { dValues[idxStation] = bCreateDummys ? 0.0 : -1.0; }
                    idxStation++;
                }
            }
            return dValues;
        }

        /// <summary>
        /// Blends Color0 -> Color050 for 0..0.5 and Color050 -> Color100 for 0.5..1.
        /// </summary>
        private Color get_color(double dValue)
        {
            // Example: 0.25 lies halfway between Color0 and Color050, and 0.75 halfway between
            // Color050 and Color100.
            if (dValue <= 0.5) { return blend(cColor0, cColor050, dValue * 2.0); }
            return blend(cColor050, cColor100, (dValue - 0.5) * 2.0);
        }

        private static Color blend(Color a, Color b, double t)
        {
            // Each channel is moved linearly and rounded: red to yellow at t = 0.5 gives a green
            // of 128.
            return Color.FromArgb((int)Math.Round(a.A + (b.A - a.A) * t), (int)Math.Round(a.R + (b.R - a.R) * t),
                                  (int)Math.Round(a.G + (b.G - a.G) * t), (int)Math.Round(a.B + (b.B - a.B) * t));
        }

        private void invalidate()
        {
            if (dInvalidate != null) { dInvalidate(); }
        }
        #endregion

        #region properties
        [CategoryAttribute("Interpolation"), DescriptionAttribute("The prediction method: Constant, Linear, Square or Exp(onential)")]
        public ePredictTypes PredictFunction
        {
            get { return ePredictType; }
            set
            {
                ePredictType = value;
                // Every run calls the delegate chosen here, so a change takes effect at the next
                // cell computed.
                switch (value)
                {
                    case ePredictTypes.Constant: dPredict = new dPredictFkt(predict_constant); break;
                    case ePredictTypes.Linear: dPredict = new dPredictFkt(predict_linear); break;
                    case ePredictTypes.Square: dPredict = new dPredictFkt(predict_square); break;
                    // Exp and any value outside the enum both use the exponential method.
                    default: dPredict = new dPredictFkt(predict_exp); break;
                }
            }
        }

        [BrowsableAttribute(false)]
        public double Scale
        {
            get { return dScale; }
            set { dScale = value; }
        }

        [CategoryAttribute("Interpolation"), DescriptionAttribute("Give points that no measurement reaches the value 0 instead of leaving them blank")]
        public bool CreateDummys
        {
            get { return bCreateDummys; }
            set { bCreateDummys = value; }
        }

        [TypeConverterAttribute(typeof(c_double_type_converter))]
        [CategoryAttribute("Interpolation"), DescriptionAttribute("Distance (in meters) over which the exponential method lets the quality fall to 1/e")]
        public double DistanceCoefficient
        {
            get { return dDistanceCoefficient; }
            set { dDistanceCoefficient = value; }
        }

        /// <summary>
        /// A delegate set here replaces the prediction without changing PredictFunction, and save
        /// writes only PredictFunction.
        /// </summary>
        [BrowsableAttribute(false)]
        public dPredictFkt dPredictFunction
        {
            get { return dPredict; }
            set { dPredict = value; }
        }

        [BrowsableAttribute(false)]
        public dInvalidateFkt dInvalidateFuncion
        {
            get { return dInvalidate; }
            set { dInvalidate = value; }
        }

        [TypeConverterAttribute(typeof(c_double_type_converter))]
        [CategoryAttribute("Resolution"), DescriptionAttribute("Step width relative to 30 cm (60 cm is 2)")]
        public double RelativeResolution
        {
            // Both this property and StepWidth edit dStepWidth: 1 stands for 0.30 m and 2 for 0.60
            // m.
            get { return dStepWidth / dBaseResolution; }
            set { dStepWidth = value * dBaseResolution; }
        }

        [TypeConverterAttribute(typeof(c_double_type_converter))]
        [CategoryAttribute("Resolution"), DescriptionAttribute("Distance between neighbouring prediction points (in meters)")]
        public double StepWidth
        {
            get { return dStepWidth; }
            set { dStepWidth = value; }
        }

        [CategoryAttribute("Resolution"), DescriptionAttribute("Number of grid rows after which the drawing is refreshed")]
        public int InvalidateRange
        {
            get { return iInvalidateRange; }
            set { iInvalidateRange = value; }
        }

        [BrowsableAttribute(false)]
        public int ProcessedFloor
        {
            get { return iProcessedFloor; }
        }

        [BrowsableAttribute(false)]
        public bool ForceStop
        {
            get { return bForceStop; }
            set { bForceStop = value; }
        }

        [BrowsableAttribute(false)]
        public double Progress
        {
            get { return dProgress; }
        }

        [CategoryAttribute("Colors"), DescriptionAttribute("Colour for a quality of 100%")]
        public Color Color100
        {
            get { return cColor100; }
            set { cColor100 = value; }
        }

        [CategoryAttribute("Colors"), DescriptionAttribute("Colour for a quality of 50%")]
        public Color Color050
        {
            get { return cColor050; }
            set { cColor050 = value; }
        }

        [CategoryAttribute("Colors"), DescriptionAttribute("Colour for a quality of 0%")]
        public Color Color0
        {
            get { return cColor0; }
            set { cColor0 = value; }
        }

        [TypeConverterAttribute(typeof(c_double_type_converter))]
        [CategoryAttribute("Interpolation"), DescriptionAttribute("Measurements farther than this (in meters) from a point are not used for it")]
        public double RelevanceDistance
        {
            get { return dRelevanceDistance; }
            set { dRelevanceDistance = value; }
        }
        #endregion

        #region File I/O
        public void load(BinaryReader cReader)
        {
            // Read in the same order save writes. It goes through the property so the prediction
            // delegate follows the stored type; Scale and the callbacks are not stored.
            this.PredictFunction = (ePredictTypes)cReader.ReadInt32();
            bCreateDummys = cReader.ReadBoolean();
            dDistanceCoefficient = cReader.ReadDouble();
            dRelevanceDistance = cReader.ReadDouble();
            dStepWidth = cReader.ReadDouble();
            iInvalidateRange = cReader.ReadInt32();
            cColor100 = Color.FromArgb(cReader.ReadInt32());
            cColor050 = Color.FromArgb(cReader.ReadInt32());
            cColor0 = Color.FromArgb(cReader.ReadInt32());
        }

        public void save(BinaryWriter cWriter)
        {
            cWriter.Write((int)ePredictType);
            cWriter.Write(bCreateDummys);
            cWriter.Write(dDistanceCoefficient);
            cWriter.Write(dRelevanceDistance);
            cWriter.Write(dStepWidth);
            cWriter.Write(iInvalidateRange);
            // Colours are stored as packed ARGB ints and restored with Color.FromArgb.
            cWriter.Write(cColor100.ToArgb());
            cWriter.Write(cColor050.ToArgb());
            cWriter.Write(cColor0.ToArgb());
        }
        #endregion
    }
}
