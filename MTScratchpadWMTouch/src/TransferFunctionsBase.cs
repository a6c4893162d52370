/*
 * Abstract base for point transfer functions. EnableSimulatin fills in the screen size, regions,
 * per-region matrices and calibration points, and subclasses implement Transform with the
 * protected helpers. trapezoidCorrection applies a 4x4 matrix to a point as a row vector with z 0
 * and w 1, boundarylimit clamps a point to the screen, and distanceProvider gives a normalised
 * distance.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Microsoft.Samples.Touch.MTScratchpadWMTouch
{
    public abstract class TransferFunctionsBase : ITransferFunction
    {

        // The height and width of the screen
        public int Height { get; set; }
        public int Width { get; set; }

        // The dictionary of all region informations, indicated by the region id.
        public Dictionary<int, Trapezium> DictRegions { get; set; }

        // The dictionary of homography matrices of all regions, indicated by the region id.
        public Dictionary<int, double[]> HMatrixDict { get; set; }

        // The calibration point information
        public CaliPoint[,] CaliPoints { get; set; }
        



        /// <summary>
        /// Divides by the projective w. An identity matrix keeps (10,20) as (10,20), since w = 1; a
        /// w of 0 gives infinities.
        /// </summary>
        protected virtual PointF trapezoidCorrection(PointF origin, double[] matrix)
        {

            double z = 0.0;

            double x = origin.X * matrix[0] + origin.Y * matrix[4] + z * matrix[8] + 1 * matrix[12];
            double y = origin.X * matrix[1] + origin.Y * matrix[5] + z * matrix[9] + 1 * matrix[13];
            double w = origin.X * matrix[3] + origin.Y * matrix[7] + z * matrix[11] + 1 * matrix[15];



            return new PointF((float)(x / w), (float)(y / w));
        }

        

        /// <summary>
        /// Clamps each axis to the inclusive ranges 0..Width and 0..Height, so (-5, 2000) on a
        /// 1920x1080 screen becomes (0, 1080).
        /// </summary>
        protected virtual PointF boundarylimit(PointF p)
        {
            PointF o = p;

            if (o.X < 0)
            {
                o.X = 0;

            }
            if (o.X > this.Width)
            {
                o.X = this.Width;
            }
            if (o.Y < 0)
            {
                o.Y = 0;
            }
            if (o.Y > this.Height)
            {
                o.Y = this.Height;
            }

            return o;
        }

        /// <summary>
        /// Absolute offset as a fraction of total; for example, p 30, refp 10 and total 40 give
        /// 0.5. A total of 0 gives infinity or NaN.
        /// </summary>
        protected virtual Single distanceProvider(Single p, Single refp, Single total)
        {
            return Math.Abs(p - refp) / total;
        }


        public abstract PointF Transform(PointF p);

    }
}
