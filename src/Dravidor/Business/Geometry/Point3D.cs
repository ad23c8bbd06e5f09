using System;

namespace Dravidor.Business.Geometry
{
    /// <summary>
    /// Is a three dimensional point.
    /// </summary>
    /// <remarks>
    /// Unlike a <see cref="Vector3D"/>, a point is moved by the translation of a matrix.
    /// </remarks>
    [Serializable]
    public class Point3D : IPoint3d
    {
        #region Structors
        /// <summary>
        /// Default constructor.
        /// </summary>
        /// <remarks>
        /// Constructs a point at 0, 0, 0.
        /// </remarks>
        public Point3D()
        {
        }

        /// <summary>
        /// Constructor with known point.
        /// </summary>
        /// <remarks>
        /// Constructs a point with the x, y and z values of the given point.
        /// </remarks>
        /// <param name="point">the point whose coordinates are copied.</param>
        public Point3D(IPoint3d point)
        {
            this.X = point.X;
            this.Y = point.Y;
            this.Z = point.Z;
        }

        /// <summary>
        /// Constructor with known coordinates.
        /// </summary>
        /// <param name="x">the x coordinate of the new Point3D.</param>
        /// <param name="y">the y coordinate of the new Point3D.</param>
        /// <param name="z">the z coordinate of the new Point3D.</param>
        public Point3D(double x, double y, double z)
        {
            this.X = x;
            this.Y = y;
            this.Z = z;
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Static property returning a new point at 0, 0, 0.
        /// </summary>
        /// <remarks>
        /// A new instance on every read, as callers keep it and move it in place.
        /// </remarks>
        public static Point3D Origin
        {
            get
            {
                return new Point3D();
            }
        }

        public double X { get; set; }

        public double Y { get; set; }

        public double Z { get; set; }
        #endregion

        #region Public Access Methods
        /// <summary>
        /// Overloaded ToString method.
        /// </summary>
        /// <remarks>
        /// Returns "x, y, z" rendered in fixed point format to two decimal places, as
        /// <see cref="Vector3D.ToString"/> does.
        /// </remarks>
        public override string ToString()
        {
            return string.Format("{0:0.00}, {1:0.00}, {2:0.00}", this.X, this.Y, this.Z);
        }
        #endregion

        #region Operator Overloads
        /// <summary>
        /// Returns the point reflected through the origin.
        /// </summary>
        public static Point3D operator - (Point3D point)
        {
            return new Point3D(-point.X, -point.Y, -point.Z);
        }

        /// <summary>
        /// Returns the vector from b to a.
        /// </summary>
        public static Vector3D operator - (Point3D a, Point3D b)
        {
            return new Vector3D(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
        }

        /// <summary>
        /// Returns the point moved by the vector.
        /// </summary>
        public static Point3D operator + (Point3D point, Vector3D vec)
        {
            return new Point3D(point.X + vec.X, point.Y + vec.Y, point.Z + vec.Z);
        }
        #endregion

        #region Transform Point
        /// <summary>
        /// Transforms the point by the whole matrix, translation included.
        /// </summary>
        public static Point3D TransformBy(Point3D point, Matrix3D xform)
        {
            double[] source = new double[] { point.X, point.Y, point.Z };
            double[] result = new double[3];
            double[,] values = xform.Values;
            // result[row] = Σ values[row,col] * source[col] + values[row,3]: the point is a
            // column with 1 as its fourth value, so the translation column moves it.
            for (int row = 0; row < 3; row++)
            {
                result[row] = values[row, 3];
                for (int col = 0; col < 3; col++)
                    result[row] += values[row, col] * source[col];
            }
            return new Point3D(result[0], result[1], result[2]);
        }

        /// <summary>
        /// Transforms this point in place.
        /// </summary>
        public void TransformBy(Matrix3D xform)
        {
            Point3D point = TransformBy(this, xform);
            this.X = point.X;
            this.Y = point.Y;
            this.Z = point.Z;
        }
        #endregion
    }
}
