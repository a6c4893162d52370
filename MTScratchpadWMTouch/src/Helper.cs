/*
 * Static helpers for XML files, lookup of types by reflection, and the 4x4 projective matrices
 * used for calibration. WriteXML and ReadXML build the same overrides, which turn X and Y of Point
 * and PointF into XML attributes, so files written by one read back with the other. FindTMatrix
 * chains QuadMatrix, FindMatrixInverse and MatrixMultiply into one matrix that carries points from
 * one quadrilateral to another. Matrices are 16 doubles in row-major order, applied to row
 * vectors.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using System.Drawing;
using System.Reflection;

namespace Microsoft.Samples.Touch.MTScratchpadWMTouch
{
    public class Helper
    {

        /// <summary>
        /// Serialises using the runtime type of obj, so a derived object writes its own members; an
        /// existing file is overwritten.
        /// </summary>
        public static void WriteXML(object obj, String filename)
        {


            XmlAttributes xAttrib = new XmlAttributes();
            XmlAttributes yAttrib = new XmlAttributes();

            xAttrib.XmlAttribute = new XmlAttributeAttribute("X");
            yAttrib.XmlAttribute = new XmlAttributeAttribute("Y");

            XmlAttributeOverrides xOver = new XmlAttributeOverrides();


            xOver.Add(typeof(Point), "X", xAttrib);
            xOver.Add(typeof(Point), "Y", yAttrib);
            
            xOver.Add(typeof(PointF), "X", xAttrib);
            xOver.Add(typeof(PointF), "Y", yAttrib);

           var serializer = new XmlSerializer(obj.GetType(), xOver);
            // The writer is closed even if Serialize throws, so the file is not left open.
            using (var writer = new StreamWriter(filename))
                serializer.Serialize(writer, obj);

        }


        /// <summary>
        /// DTDs are rejected and no resolver is set, so a file containing a DTD throws instead of
        /// being read. Disposing the StreamReader closes the file under the XmlReader, and a
        /// missing file throws before anything is deserialised.
        /// </summary>
        public static T ReadXML<T>(String filename)
        {

            XmlAttributes xAttrib = new XmlAttributes();
            XmlAttributes yAttrib = new XmlAttributes();

            xAttrib.XmlAttribute = new XmlAttributeAttribute("X");
            yAttrib.XmlAttribute = new XmlAttributeAttribute("Y");

            XmlAttributeOverrides xOver = new XmlAttributeOverrides();

            xOver.Add(typeof(Point), "X", xAttrib);
            xOver.Add(typeof(Point), "Y", yAttrib);

            xOver.Add(typeof(PointF), "X", xAttrib);
            xOver.Add(typeof(PointF), "Y", yAttrib);

            

            var deserializer = new XmlSerializer(typeof(T),xOver);
            var reader = new StreamReader(filename);
            var xmlReader = XmlReader.Create(reader, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null });
            T toReturn;
            using (reader)
                toReturn = (T)deserializer.Deserialize(xmlReader);

            return toReturn;

        }
        /// <summary>
        /// Scans every type in every loaded assembly for non-interface types assignable to T,
        /// including abstract ones. It returns the first whose simple name equals name, or null if
        /// none matches; assemblies not yet loaded are not searched.
        /// </summary>
        public static Type FindClassOfInterface<T>(string name)
        {
            Type type = typeof(T);
            var allTypes = AppDomain.CurrentDomain.GetAssemblies().SelectMany(s => s.GetTypes()).Where(p => type.IsAssignableFrom(p) && !p.IsInterface);

            return allTypes.Where(pp=> pp.Name == name).FirstOrDefault();
        }

        
        /// <summary>
        /// Q maps the unit square onto the touch quad, and its inverse maps the touch quad back
        /// onto the square. Multiplying by P then maps the square onto the screen quad, so with row
        /// vectors the product applies touch-to-square and then square-to-screen. Collinear touch
        /// points make the inverse divide by zero, filling the result with infinities or NaN.
        /// </summary>
        public static double[] FindTMatrix(PointF[] ScreenPts, PointF[] TouchPts)
        {
            // Find Transform matrix

            double[] Q = QuadMatrix(TouchPts);

            FindMatrixInverse(ref Q);

            double[] P = QuadMatrix(ScreenPts);

            return MatrixMultiply(Q, P);

        }

        // Builds the projective matrix that maps the unit square onto the given quadrilateral
        private static double[] QuadMatrix(PointF[] Pts)
        {
            double X0 = Pts[0].X;
            double Y0 = Pts[0].Y;
            double X1 = Pts[1].X;
            double Y1 = Pts[1].Y;
            double X2 = Pts[2].X;
            double Y2 = Pts[2].Y;
            double X3 = Pts[3].X;
            double Y3 = Pts[3].Y;
     
            // For a parallelogram dx3 and dy3 are 0, so a13 and a23 are 0 and the map is affine.
            // For example, points (0,0), (1,0), (1,1), (0,1) give dx1=0, dy1=-1, dx2=-1, dy2=0,
            // dx3=dy3=0, hence a11=1, a22=1 and all else 0: the identity.
            double dx1 = X1 - X2;
            double dy1 = Y1 - Y2;
            double dx2 = X3 - X2;
            double dy2 = Y3 - Y2;
            double dx3 = X0 - X1 + X2 - X3;
            double dy3 = Y0 - Y1 + Y2 - Y3;

            // The shared denominator is zero when the sides from point 2 to points 1 and 3 are
            // parallel, giving infinities or NaN.
            double a13 = (dx3 * dy2 - dx2 * dy3) / (dx1 * dy2 - dx2 * dy1);
            double a23 = (dx1 * dy3 - dx3 * dy1) / (dx1 * dy2 - dx2 * dy1);
            double a11 = X1 - X0 + a13 * X1;
            double a21 = X3 - X0 + a23 * X3;
            double a31 = X0;
            double a12 = Y1 - Y0 + a13 * Y1;
            double a22 = Y3 - Y0 + a23 * Y3;
            double a32 = Y0;

            return new double[]{ a11, a12, 0, a13,
                                 a21, a22, 0, a23,
                                 0, 0, 1, 0,
                                 a31, a32, 0, 1};
        }

        /// <summary>
        /// Inverts in place by cofactors, treating indices 0,1,3 / 4,5,7 / 12,13,15 as a 3x3
        /// matrix. Indices 2, 6, 8 to 11 and 14 are left unchanged, which suits QuadMatrix output,
        /// where they form an identity row and column.
        /// </summary>
        private static void FindMatrixInverse(ref double[] m)
        {
            double a11 = m[5] * m[15] - m[7] * m[13];
            double a21 = m[7] * m[12] - m[4] * m[15];
            double a31 = m[4] * m[13] - m[12] * m[5];

            double a12 = m[3] * m[13] - m[1] * m[15];
            double a22 = m[0] * m[15] - m[3] * m[12];
            double a32 = m[1] * m[12] - m[13] * m[0];

            double a13 = m[1] * m[7] - m[3] * m[5];
            double a23 = m[3] * m[4] - m[0] * m[7];
            double a33 = m[0] * m[5] - m[1] * m[4];

            // Determinant expanded along the column m[0], m[4], m[12]; a zero determinant makes
            // invDet infinite.
            double invDet = 1 / (m[0] * a11 + m[4] * a12 + m[12] * a13);

     
            m[0] = a11 * invDet;
            m[1] = a12 * invDet;
            m[3] = a13 * invDet;
            m[4] = a21 * invDet;
            m[5] = a22 * invDet;
            m[7] = a23 * invDet;
            m[12] = a31 * invDet;
            m[13] = a32 * invDet;
            m[15] = a33 * invDet;

         
        }


        /// <summary>
        /// Row-major 4x4 product, where result[i*4+j] is row i of X dotted with column j of Y; X
        /// sets the result length, so both arrays must hold 16 values.
        /// </summary>
        private static double[] MatrixMultiply(double[] X, double[] Y)
        {


            double[,] mx = { { X[0], X[1], X[2], X[3] },
                             { X[4], X[5], X[6], X[7] },
                             { X[8], X[9], X[10],X[11] },
                             { X[12], X[13], X[14],X[15] }};

            double[,] my = {{ Y[0], Y[1], Y[2], Y[3] },
                             { Y[4], Y[5], Y[6], Y[7] },
                             { Y[8], Y[9], Y[10],Y[11] },
                             { Y[12], Y[13], Y[14],Y[15] }};


            double[] result = new double[X.Length];
            int idx = 0;
            for (int i = 0; i < 4; i++)
            {
                for (int j = 0; j < 4; j++)
                {
                    result[idx] = mx[i, 0] * my[0, j] + mx[i, 1] * my[1, j] + mx[i, 2] * my[2, j] + mx[i, 3] * my[3, j];
                    idx++;
                }
            }



            return result;



        }





    }
}
