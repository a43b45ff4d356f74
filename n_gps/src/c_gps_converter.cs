/*
 * Maps between a 2D virtual plane and GPS latitude/longitude using 3x3 homogeneous matrices,
 * keeping a forward matrix and its inverse. The two-point calibrate derives an angle, a uniform
 * scale and a translation from two points known in both systems. It hands these to the other
 * overload, which builds both matrices, and the convert methods then apply them. Before any
 * calibrate call, both matrices are identity.
 */
using System;
using DalviRix;

using n_wvis_core;

namespace n_gps
{
    public class c_gps_converter
    {
        Matrix mMirror, mTransform, mBacktransform;

        public Matrix Transform
        {
            get
            {
                return mTransform;
            }
        }

        public Matrix Backtransform
        {
            get
            {
                return mBacktransform;
            }
        }

        public c_gps_converter()
        {
            mTransform = new Matrix(3, 3);
            mTransform = (Matrix)mTransform.Identity_Mult;

            mBacktransform = new Matrix(3, 3);
            mBacktransform = (Matrix)mBacktransform.Identity_Mult;

            mMirror = new Matrix(3, 3);
            mMirror = (Matrix)mMirror.Identity_Mult;
        }

        /// <summary>
        /// Returns the vector's direction in [0, 2π), using the sign of X to pick the half-plane
        /// that Atan alone cannot tell apart. For example, (1, -1) gives 2π - π/4 = 7π/4, and (-1,
        /// 1) gives π - π/4 = 3π/4. A zero vector gives NaN.
        /// </summary>
        private double get_angle(c_coordinate vector)
        {
            if (vector.X >= 0)
            {
                if (vector.Y >= 0)
                    return Math.Atan(vector.Y / vector.X);
                else
                    return Math.PI * 2 + Math.Atan(vector.Y / vector.X);
            }
            else
                return Math.PI + Math.Atan(vector.Y / vector.X);
        }

        /// <summary>
        /// Builds the forward matrix as translation · rotation · scale · mirror, so a column vector
        /// is mirrored first, then scaled, rotated counterclockwise by angle radians, and shifted.
        /// The backtransform multiplies the inverses in reverse order, and the mirror is its own
        /// inverse.
        /// </summary>
        public void calibrate(bool mirrorXaxis, bool mirrorYaxis,
            double scale, double angle, c_coordinate translation)
        {
            mMirror = (Matrix)mMirror.Identity_Mult;
            if (mirrorXaxis)
                mMirror[1, 1] = -1;
            else
                mMirror[1, 1] = 1;
            if (mirrorYaxis)
                mMirror[0, 0] = -1;
            else
                mMirror[0, 0] = 1;

            Matrix mScale = new Matrix(3, 3);
            mScale = (Matrix)mScale.Identity_Mult;
            mScale[0, 0] = scale;
            mScale[1, 1] = scale;
            Matrix mTranslation = new Matrix(3, 3);
            mTranslation = (Matrix)mTranslation.Identity_Mult;
            mTranslation[0, 2] = translation.X;
            mTranslation[1, 2] = translation.Y;
            Matrix mRotate = new Matrix(3, 3);
            mRotate = (Matrix)mRotate.Identity_Mult;
            mRotate[0, 0] = Math.Cos(angle);
            mRotate[0, 1] = -Math.Sin(angle);
            mRotate[1, 0] = Math.Sin(angle);
            mRotate[1, 1] = mRotate[0, 0];

            mTransform = (Matrix)mTransform.Identity_Mult;
            mTransform *= mTranslation;
            mTransform *= mRotate;
            mTransform *= mScale;
            mTransform *= mMirror;
            // These are the inverse factors: 1/scale, the negated translation, and the rotation by
            // -angle with the sine signs swapped. A zero scale makes the scale entries infinite.
            mScale = (Matrix)mScale.Identity_Mult;
            mScale[0, 0] = 1 / scale;
            mScale[1, 1] = mScale[0, 0];
            mTranslation = (Matrix)mTranslation.Identity_Mult;
            mTranslation[0, 2] = -translation.X;
            mTranslation[1, 2] = -translation.Y;
            mRotate = (Matrix)mRotate.Identity_Mult;
            mRotate[0, 0] = Math.Cos(angle);
            mRotate[0, 1] = Math.Sin(angle);
            mRotate[1, 0] = -Math.Sin(angle);
            mRotate[1, 1] = mRotate[0, 0];

            mBacktransform = (Matrix)mBacktransform.Identity_Mult;
            mBacktransform *= mMirror;
            mBacktransform *= mScale;
            mBacktransform *= mRotate;
            mBacktransform *= mTranslation;
        }

        /// <summary>
        /// Calibrates the coordinate convertion.
        /// </summary>
        /// <param name="mirrorXaxis">Should the x-axis be mirored?</param>
        /// <param name="mirrorYaxis">Should the y-axis be mirored?</param>
        /// <param name="a">point 1 in virtual coordinates</param>
        /// <param name="b">point 2 in virtual coordinates</param>
        /// <param name="a_in_gps">point 1 in gps coordinates</param>
        /// <param name="b_in_gps">point 2 in gps coordinates</param>
        public void calibrate(bool mirrorXaxis, bool mirrorYaxis,
            c_coordinate a, c_coordinate b,
            c_gps_coordinate a_in_gps, c_gps_coordinate b_in_gps)
        {
            //Assume, that a and b are different from each other in at
            //least one coordinate.
            c_coordinate move_vector = new c_coordinate();
            c_coordinate diff_yours = new c_coordinate();
            c_coordinate diff_theirs = new c_coordinate();

            // Virtual points are mirrored with the mirror of the flags passed here, the one the
            // final call builds again.
            mMirror[1, 1] = mirrorXaxis ? -1 : 1;
            mMirror[0, 0] = mirrorYaxis ? -1 : 1;
            Matrix v = new Matrix(3, 1);
            Matrix a_mirrored = new Matrix(3, 1);
            Matrix b_mirrored = new Matrix(3, 1);

            v[0, 0] = a.X;
            v[1, 0] = a.Y;
            v[2, 0] = a.Z;
            a_mirrored = mMirror * v;

            v[0, 0] = b.X;
            v[1, 0] = b.Y;
            v[2, 0] = b.Z;
            b_mirrored = mMirror * v;

            //difference in virtual points
            diff_yours.X = a_mirrored[0, 0] - b_mirrored[0, 0];
            diff_yours.Y = a_mirrored[1, 0] - b_mirrored[1, 0];

            //difference in gps points
            diff_theirs.X = a_in_gps.Latitude - b_in_gps.Latitude;
            diff_theirs.Y = a_in_gps.Longitude - b_in_gps.Longitude;

            //calculate angle and scaling factor
            double dAngle, dScale;

            double dAngleYours = get_angle(diff_yours);
            double dAngleTheirs = get_angle(diff_theirs);
            // The difference of the two directions is wrapped into [0, 2π). For example, with
            // yours at 7π/4 and theirs at π/4, the angle is π/4 + 2π - 7π/4 = π/2.
            if (dAngleYours > dAngleTheirs)
                dAngle = dAngleTheirs + Math.PI * 2 - dAngleYours;
            else
                dAngle = dAngleTheirs - dAngleYours;

            // This is the ratio of the GPS segment length to the virtual segment length. For a
            // virtual difference (3, 4) and a GPS difference (0.6, 0.8), it is 1 / 5 = 0.2.
            dScale = (Math.Sqrt(diff_theirs.X * diff_theirs.X + diff_theirs.Y * diff_theirs.Y)
                    / Math.Sqrt(diff_yours.X * diff_yours.X + diff_yours.Y * diff_yours.Y));
            
            // Chosen so the rotated and scaled image of mirrored point a lands exactly on
            // a_in_gps: translation = gps - R·s·a, written out per row with cos and sin. Point b
            // then follows from the matched angle and scale.
            move_vector.X = a_in_gps.Latitude
                - a_mirrored[0, 0] * dScale * Math.Cos(dAngle)
                + a_mirrored[1, 0] * dScale * Math.Sin(dAngle);
            move_vector.Y = a_in_gps.Longitude
                - a_mirrored[0, 0] * dScale * Math.Sin(dAngle)
                - a_mirrored[1, 0] * dScale * Math.Cos(dAngle);

            calibrate(mirrorXaxis, mirrorYaxis, dScale, dAngle, move_vector);
        }

        /// <summary>
        /// Z is ignored and 1 is appended. Every factor keeps (0, 0, 1) as its third row, so the
        /// third output is 1 and becomes the third constructor argument, while rows 0 and 1 become
        /// latitude and longitude.
        /// </summary>
        public c_gps_coordinate convert_to_gps(c_coordinate c)
        {
            Matrix cout = new Matrix(3, 1);
            Matrix cin = new Matrix(3, 1);
            cin[0, 0] = c.X;
            cin[1, 0] = c.Y;
            cin[2, 0] = 1;
            cout = mTransform * cin;

            return new c_gps_coordinate(cout[0, 0], cout[1, 0], cout[2, 0]);
        }

        /// <summary>
        /// Works like convert_to_gps but through the backtransform, with latitude in row 0 and
        /// longitude in row 1. Altitude is not read.
        /// </summary>
        public c_coordinate convert_from_gps(c_gps_coordinate c)
        {
            Matrix cout = new Matrix(3, 1);
            Matrix cin = new Matrix(3, 1);
            cin[0, 0] = c.Latitude; 
            cin[1, 0] = c.Longitude;
            cin[2, 0] = 1;
            cout = mBacktransform * cin;

            return new c_coordinate(cout[0, 0], cout[1, 0], cout[2, 0]);
        }

    }
}
