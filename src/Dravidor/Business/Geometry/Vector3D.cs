using System;
using System.ComponentModel;

namespace Dravidor.Business.Geometry
{
    /// <summary>
    /// Is a three dimensional vector.
    /// </summary>
    /// <remarks>
    /// This class defines a three-dimensional vector and implements common vector operations
    /// such as length, dot product and cross product.
    /// </remarks>
    [Serializable]
    public class Vector3D : IVector3d, INotifyPropertyChanged
    {
        #region Fields and Constants
        /// <summary>
        /// Bound on the absolute components of a unit vector, below which the axis choosers treat
        /// the vector as lying on a world axis. 0.015625 is exactly 1/64, so the double holds it
        /// with no rounding.
        /// </summary>
        public const double ARBBOUND = 0.015625; // 1.0 / 64.0
        double m_x = 0d;
        double m_y = 0d;
        double m_z = 0d;
        #endregion

        #region Structors
        /// <summary>
        /// Default constructor.
        /// </summary>
        /// <remarks>
        /// Constructs a zero vector.
        /// </remarks>
        public Vector3D()
        {
        }

        /// <summary>
        /// Constructor with known vector.
        /// </summary>
        /// <remarks>
        /// Constructs a vector with the x, y and z values of the given vector.
        /// </remarks>
        /// <param name="vector">the vector whose coordinates are copied.</param>
        public Vector3D(IVector3d vector)
        {
            // A null argument throws NullReferenceException here.
            this.X = vector.X;
            this.Y = vector.Y;
            this.Z = vector.Z;
        }

        /// <summary>
        /// Constructor with known vector.
        /// </summary>
        /// <remarks>
        /// Constructs a vector with the given three values for the x, y and z dimensions
        /// respectively.
        /// </remarks>
        /// <param name="x">the x coordinate of the new Vector3D.</param>
        /// <param name="y">the y coordinate of the new Vector3D.</param>
        /// <param name="z">the z coordinate of the new Vector3D.</param>
        public Vector3D(double x, double y, double z)
        {
            this.X = x;
            this.Y = y;
            this.Z = z;
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Static property returning a unit vector (1,0,0);
        /// </summary>
        public static Vector3D XAxis
        {
            get
            {
                return new Vector3D(1.0, 0, 0);
            }
        }

        /// <summary>
        /// Static property returning a unit vector (0,1,0);
        /// </summary>
        public static Vector3D YAxis
        {
            get
            {
                return new Vector3D(0, 1.0, 0);
            }
        }

        /// <summary>
        /// Static property returning a unit vector (0,0,1);
        /// </summary>
        public static Vector3D ZAxis
        {
            get
            {
                return new Vector3D(0, 0, 1.0);
            }
        }
        #endregion

        #region Public Access Methods
        /// <summary>
        /// Goes through the setters, so each changed component raises its own PropertyChanged.
        /// Listeners can observe a half-copied vector between events.
        /// </summary>
        public void CopyFrom(Vector3D copyFrom)
        {
            X = copyFrom.X;
            Y = copyFrom.Y;
            Z = copyFrom.Z;
        }

        /// <summary>
        /// Overloaded ToString method.
        /// </summary>
        /// <remarks>
        /// Returns a string for the current vector in the format:
        /// "x, y, z" where x, y and z are the x, y and z values.  The values
        /// are rendered in fixed point format to an accuracy of two decimal
        /// places.
        /// </remarks>
        /// <returns>
        /// The formatted string for the current vector.
        /// </returns>
        public override string ToString()
        {
            // Formatting uses the current culture, so the decimal separator may itself be a comma.
            return string.Format("{0:0.00}, {1:0.00}, {2:0.00}", this.X, this.Y, this.Z);
        }
        #endregion

        #region Public Properties
        public double X
        {
            get
            {
                return this.m_x;
            }
            set
            {
                // The event fires only on an exact change. NaN != NaN is true, so assigning NaN
                // raises the event every time.
                if (this.m_x != value)
                {
                    this.m_x = value;
                    OnPropertyChanged("X");
                }
            }
        }

        public void LoadX(IStreamable streamable, double value)
        {
            // The load path compares with the IsEqualTo extension rather than the exact != of the
            // setter. It writes the field directly, so no PropertyChanged is raised; only the
            // streamable is marked dirty. A null streamable throws only when the value differs.
            if (m_x.IsEqualTo(value))
                return;
            m_x = value;
            streamable.MarkDirty();
        }

        public double Y
        {
            get
            {
                return this.m_y;
            }
            set
            {
                if (this.m_y != value)
                {
                    this.m_y = value;
                    OnPropertyChanged("Y");
                }
            }
        }

        public void LoadY(IStreamable streamable, double value)
        {
            if (m_y.IsEqualTo(value))
                return;
            m_y = value;
            streamable.MarkDirty();
        }

        public double Z
        {
            get
            {
                return this.m_z;
            }
            set
            {
                if (this.m_z != value)
                {
                    this.m_z = value;
                    OnPropertyChanged("Z");
                }
            }
        }

        public void LoadZ(IStreamable streamable, double value)
        {
            if (m_z.IsEqualTo(value))
                return;
            m_z = value;
            streamable.MarkDirty();
        }
        /// <summary>
        /// Indexed property for the three dimension of the Vector3D class object.
        /// </summary>
        /// <param name="index">This parameter may assume a value of 0, 1 or 2 denoting
        /// the x, y or z dimension respectively.  Other values will raise an
        /// IndexOutOfRange exception.</param>
        /// <returns>
        /// The return value will be of <see cref="double"/> type and shall contain
        /// the value of the dimension referred to by the index parameter.
        /// </returns>
        public double this[int index]
        {
            get
            {
                switch (index)
                {
                    case 0:
                        return this.X;
                    case 1:
                        return this.Y;
                    case 2:
                        return this.Z;
                    default:
                        throw new IndexOutOfRangeException();
                }
            }
            set
            {
                switch (index)
                {
                    // Writes go through the properties, so PropertyChanged is raised as with
                    // direct assignment.
                    case 0:
                        this.X = value;
                        break;
                    case 1:
                        this.Y = value;
                        break;
                    case 2:
                        this.Z = value;
                        break;
                    default:
                        throw new IndexOutOfRangeException();
                }
            }
        }
        #endregion

        #region Public Access Methods
        /// <summary>
        /// Returns the dot product or inner product of two vectors.
        /// </summary>
        /// <remarks>
        /// The DotProduct method returns the dot product operation's numerical
        /// result of the two vectors.  Vector dot product is calculated as the sum
        /// of the products of the components of the argument vectors. The argument vector
        /// (the right hand vector, or the parameter) must be of type Vector3D.
        /// This method is implemented on the left hand vector.
        /// </remarks>
        /// <param name="vec">The right hand vector, or argument vector of the
        /// dot product operator.</param>
        /// <returns>
        /// The return value is the dot product of the this vector and the supplied
        /// argument vector (as LHS . vec).
        /// </returns>
        public double DotProduct(Vector3D vec)
        {
            return (X * vec.X) + (Y * vec.Y) + (Z * vec.Z);
        }

        /// <summary>
        /// Returns the dot product or inner product of two vectors.
        /// </summary>
        /// <remarks>
        /// The DotProduct method returns the dot product operation's numerical
        /// result of the two vectors.  Vector dot product is calculated as the sum
        /// of the products of the components of the argument vectors. The argument vector
        /// (the right hand vector, or the parameter) must be of type Vector3D.
        /// This method is implemented on the left hand vector.
        /// </remarks>
        /// <param name="vec">The right hand vector, or argument vector of the
        /// dot product operator.</param>
        /// <param name="tolerance">The tolerance to which the
        /// calculation is rounded.</param>
        /// <returns>
        /// The return value is the dot product of the this vector and the supplied
        /// argument vector (as LHS . vec), rounded by <see cref="GeometryHelper"/>
        /// to the given tolerance.
        /// </returns>
        public double DotProduct(Vector3D vec, double tolerance)
        {
            double dotProduct = DotProduct(vec);
            return GeometryHelper.Round(dotProduct, tolerance);
        }

        /// <summary>
        /// Dot product rounded to a tolerance of 1e-10.
        /// </summary>
        public double DotProductRounded(Vector3D vec)
        {
            return DotProduct(vec, GeometryHelper.VECTOR_TOLERANCE);
        }

        /// <summary>
        /// Returns the scalar length of the vector.
        /// </summary>
        /// <remarks>
        /// Returns the scalar length of the vector.
        /// Implemented as the square root of the dot product of the vector with
        /// itself. See <see cref="DotProduct(Vector3D)"/>.
        /// </remarks>
        /// <returns>
        /// The return value is the scalar length of the vector.
        /// </returns>
        public double Length
        {
            get
            {
                // Components above about 1.34e154 square to infinity, so Length becomes infinity.
                // Components below about 1e-162 square to zero.
                return Math.Sqrt(DotProduct(this));
            }
        }

        /// <summary>
        /// Returns true if this vector is zero length.
        /// </summary>
        public bool IsZeroLength
        {
            // The threshold applies to the length itself, not its square.
            get { return this.Length < GeometryHelper.VECTOR_TOLERANCE; }
        }

        /// <summary>
        /// Returns the cross product of a vector with another.
        /// </summary>
        /// <remarks>
        /// Computes the vector product (cross product) of two vectors.  The cross
        /// product between two vectors returns a vector which is normal to the two
        /// argument vectors.
        /// </remarks>
        /// <param name="vec">The right hand vector, or argument vector of the
        /// cross product operator.</param>
        /// <returns>
        /// The return value is the cross product of the this vector and the supplied
        /// argument vector (as LHS x vec).
        /// </returns>
        public Vector3D CrossProduct(Vector3D vec)
        {
            double resX = (Y * vec.Z) - (Z * vec.Y);
            double resY = (Z * vec.X) - (X * vec.Z);
            // Follows the right-hand rule, for example X x Y = Z. Parallel or zero operands give
            // the zero vector.
            double resZ = (X * vec.Y) - (Y * vec.X);

            return new Vector3D(resX, resY, resZ);
        }

        /// <summary>
        /// Returns the cosine value between two vectors.
        /// </summary>
        /// <remarks>
        /// The CosineTo method provides a numerical value indicating the angle of
        /// separation between the vector and another vector(argument vector).
        /// The value returned is equivalent to the cosine of the angle of separation between the vectors.
        /// This method returns cosine of the angle between this vector and
        /// the argument vector.  The parameter must be of type Vector3D.
        /// This method is implemented on the left hand vector.
        /// </remarks>
        /// <param name="vec">The right hand vector, or argument vector for the
        /// cosine operator.</param>
        /// <returns>
        /// The return value is the numerical cosine of the angle of separation between
        /// the vectors.
        /// </returns>
        public double CosineTo(Vector3D vec)
        {
            // Zero whenever either length is zero, including vectors so small that their squares
            // underflow.
            double d = Length * vec.Length;
            // if the product of the vector lengths is zero then the cosine is unmeasureable.
            // we use this rare case to set the cosine to zero rather than return NaN.
            //
            if (d != 0.0)
            {
                // Update cos_a with the scalar cosine between this and a
                double cos_a = DotProduct(vec) / d;
                // Rounding can push the quotient just past ±1, for example 1.0000000000000002 for
                // parallel vectors. Math.Acos in AngleTo would then return NaN, so the value is
                // clamped.
                if (cos_a > 1.0) return 1.0;
                if (cos_a < -1.0) return -1.0;
                return cos_a;
            }
            return 0.0;
        }

        /// <summary>
        /// Returns the sine value between two vectors.
        /// </summary>
        /// <remarks>
        /// The SineTo method returns the sine of the angle of separation
        /// between this vector and the argument vector, as given by
        /// <see cref="AngleTo(Vector3D)"/>.  The parameter must be of
        /// type Vector3D.
        /// This method is implemented on the left hand vector.
        /// </remarks>
        /// <param name="vec">The right hand vector, or argument vector for the
        /// sine operator.</param>
        /// <returns>
        /// The return value is the numerical sine of the angle of separation between
        /// the vectors.
        /// </returns>
        public double SineTo(Vector3D vec)
        {
            // The angle is in 0..π, so the sine is never negative and carries no turning
            // direction.
            return Math.Sin(AngleTo(vec));
        }

        public double AngleTo(Vector3D vec)
        {
            // Result lies in 0..π. A zero-length operand on either side gives Acos(0) = π/2.
            return Math.Acos(CosineTo(vec));
        }

        public double AngleToPlane(Vector3D normal)
        {
            // Ranges from -π/2 to π/2 and is negative when the vector points against the normal.
            // Example: (1,0,1) with normal Z gives π/2 - π/4 = π/4.
            return GeometryHelper.RAD90 - AngleTo(normal);
        }

        /// <summary>
        /// Compares with another vector and compares their directions in a tolerance sensitive manner.
        /// </summary>
        public VectorDirection VectorCompare(Vector3D vec)
        {
            double cosine = CosineTo(vec);
            // The value tested is the cosine from CosineTo. |cos| of at least 1 - 1e-10 counts as
            // parallel, which allows about 1.4e-5 radians of deviation. A zero-length operand
            // gives cosine 0, so it always compares as Different.
            if (Math.Abs(cosine) < 0.9999999999)
            {
                return VectorDirection.Different;
            }
            else if (cosine < 0)
            {
                return VectorDirection.Opposite;
            }
            else
            {
                return VectorDirection.Same;
            }
        }

        /// <summary>
        /// Returns true if two vectors point in the same direction.
        /// </summary>
        public bool IsCodirectionalTo(Vector3D vec)
        {
            return VectorCompare(vec) == VectorDirection.Same;
        }

        /// <summary>
        /// Returns true if two vectors lie on a parallel line - i.e. point either
        /// opposite or the same direction.
        /// </summary>
        public bool IsParallelTo(Vector3D vec)
        {
            return VectorCompare(vec) != VectorDirection.Different;
        }
        #endregion

        #region Operator Overloads
        /// <summary>
        /// Overloads the multiplication operator to return a Vector3D
        /// scaled by the specified double.
        /// </summary>
        /// <remarks>
        /// Scales the specified vector in the specified direction by the scale
        /// provided.
        /// </remarks>
        public static Vector3D operator * (Vector3D vec, double scale)
        {
            // Operators always build a new vector and leave both operands unchanged.
            return new Vector3D(vec.X * scale, vec.Y * scale, vec.Z * scale);
        }

        /// <summary>
        /// Overloads the division operator to return a Vector3D
        /// divided by the specified double.
        /// </summary>
        /// <remarks>
        /// Divides the specified vector in the specified direction by the divisor
        /// provided.
        /// </remarks>
        public static Vector3D operator / (Vector3D vec, double scale)
        {
            // Dividing by zero follows IEEE rules and gives infinities or NaN rather than an
            // exception.
            return new Vector3D(vec.X / scale, vec.Y / scale, vec.Z / scale);
        }

        /// <summary>
        /// Overloads the unary minus operator to return a Vector3D with
        /// opposite direction vectors.
        /// </summary>
        /// <remarks>
        /// Returns a Vector3D with opposite direction vectors. Each of the vector's
        /// component values are negated within the returned Vector3D.
        /// </remarks>
        public static Vector3D operator - (Vector3D vec)
        {
            return new Vector3D(-vec.X, -vec.Y, -vec.Z);
        }

        /// <summary>
        /// Overloads the addition operator to return a Vector3D sum of
        /// two Vector3D vectors
        /// </summary>
        /// <remarks>
        /// Returns a Vector3D with vectors equivalent to the sum of two Vector3D
        /// vector. Each of the vector's
        /// component values are added within the returned Vector3D.
        /// </remarks>
        public static Vector3D operator + (Vector3D a, Vector3D b)
        {
            return new Vector3D(a.X + b.X, a.Y + b.Y, a.Z + b.Z);
        }

        /// <summary>
        /// Overloads the subtraction operator to return a Vector3D difference between
        /// two Vector3D vectors.
        /// </summary>
        /// <remarks>
        /// Returns a Vector3D with vectors equivalent to the difference between two
        /// Vector3D vectors. Each of the vector's
        /// component values are subtracted within the returned Vector3D.
        /// </remarks>
        public static Vector3D operator - (Vector3D a, Vector3D b)
        {
            return new Vector3D(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
        }
        #endregion

        #region Explicit Structural Changes
        /// <summary>
        /// Rescales the vector in direction of same components.
        /// </summary>
        /// <remarks>
        /// Scaling a vector, without altering its dimension ratios, is
        /// effected by multiplying the vector by a scalar.
        /// </remarks>
        /// <param name="scale">The multiplication scalar.</param>
        public void Scale(double scale)
        {
            // Each changed component raises its own PropertyChanged, up to three events per call.
            X *= scale;
            Y *= scale;
            Z *= scale;
        }

        /// <summary>
        /// Normalises the current vector to unit length.
        /// </summary>
        /// <remarks>
        /// The normalisation of a vector is the creation of a short
        /// vector (length 1) but with components equivalent to the
        /// original vector.  Zero vectors will remain unchanged.
        /// </remarks>
        public void Normalise()
        {
            double length = Length;
            // Only an exact zero is skipped. That keeps a zero vector zero rather than NaN (1/0 =
            // ∞, and ∞ * 0 = NaN). A tiny non-zero vector is still scaled.
            if (length != 0.0)
            {
                Scale(1.0 / length);
            }
        }

        /// <summary>
        /// Normalises the current vector to unit length.
        /// </summary>
        /// <remarks>
        /// The normalisation of a vector is the creation of a short
        /// vector (length 1) but with components equivalent to the
        /// original vector.  Zero vectors are not scaled, the same zero vector
        /// is returned.
        /// </remarks>
        public Vector3D GetNormal()
        {
            // Works on a copy, so this vector and its subscribers are untouched.
            Vector3D normalised = new Vector3D(this);
            normalised.Normalise();
            return normalised;
        }

        /// <summary>
        /// Negates the vector.
        /// </summary>
        /// <remarks>
        /// Reverses the direction of this vector.
        /// Each of the vector's
        /// component values are negated within the resulting Vector3D.
        /// </remarks>
        public void Negate()
        {
            X = -X;
            Y = -Y;
            Z = -Z;
        }

        /// <summary>
        /// Returns the projection of this vector onto the direction of b.
        /// </summary>
        /// <remarks>
        /// Creates a vector parallel to vector b whose length is the component
        /// of this vector along b.
        /// </remarks>
        public Vector3D Project(Vector3D b)
        {
            // If b is zero, GetNormal leaves it zero and the result is the zero vector. Example:
            // (3,4,0) onto X gives (3,0,0), and onto -X gives factor -3 and the same (3,0,0).
            Vector3D a = b.GetNormal();
            double factor = DotProduct(a);
            return a * factor;
        }
        #endregion

        #region Angle functions
        /// <summary>
        /// Returns the angle from this vector to the specified one, measured about
        /// the axis zVec, normalised by <see cref="GeometryHelper.Radians2PI"/>.
        /// </summary>
        public double AngleOnPlane(Vector3D vector, Vector3D zVec)
        {
            Vector3D thisVec = GetNormal();
            Vector3D relXAxis = zVec.GetNormal();
            // zVec x this is perpendicular to both, so the two dot products below are the
            // coordinates of vector in a frame whose first axis is this. The length of vector
            // cancels in Atan2. Example: this = X, zVec = Z, vector = Y gives Z x X = Y, the
            // coordinates (0, 1), and Atan2 = π/2. If this is not perpendicular to zVec, normalVec
            // is shorter than one and the angle is skewed.
            Vector3D normalVec = relXAxis.CrossProduct(thisVec);

            double otherOnThis = vector.DotProduct(thisVec);
            double otherOnRelYAxis = vector.DotProduct(normalVec);

            double angle = Math.Atan2(otherOnRelYAxis, otherOnThis);
            return GeometryHelper.Radians2PI(angle);
        }

        /// <summary>
        /// Calculates the XY angle of a vector.
        /// </summary>
        public double XYangle()
        {
            // Z is ignored, so the angle is that of the projection on the XY plane. Example:
            // (0,1,5) gives Atan2(1,0) = π/2 before Radians2PI.
            if (X.IsEqualToZero())
                if (Y.IsEqualToZero())
                    return 0.0;
            return GeometryHelper.Radians2PI(Math.Atan2(Y, X));
        }

        /// <summary>
        /// Angle to the XY plane.
        /// </summary>
        public double AngleToXYPlane()
        {
            // Positive above the XY plane (positive Z) and negative below it.
            return AngleToPlane(Vector3D.ZAxis);
        }
        #endregion

        #region AngleAsVector
        /// <summary>
        /// Angle as a XY directed vector.
        /// </summary>
        public static Vector3D AngleAsVector3D(double radians)
        {
            // The result always has unit length with Z = 0. Example: π/2 gives (6.1e-17, 1, 0),
            // because Math.Cos(π/2) is not exactly zero.
            return new Vector3D(Math.Cos(radians), Math.Sin(radians), 0.0);
        }
        #endregion

        #region Can Cast Operators
        /// <summary>
        /// Overrides the base Equals operator, for value comparison.
        /// </summary>
        public override bool Equals(object obj)
        {
            // Null and unrelated types give false, and derived types are compared by value.
            Vector3D vec = obj as Vector3D;
            if (vec == null)
                return false;

            return this.IsEqualTo(vec);
        }

        /// <summary>
        /// Overrides GetHashCode, for comparison onto HashTables and such.
        /// </summary>
        public override int GetHashCode()
        {
            // Components combined by XOR, so permutations such as (1,2,3) and (2,1,3) collide. They
            // are rounded first, so rounding drift that Equals allows does not change the hash.
            return Math.Round(X, 9).GetHashCode() ^ Math.Round(Y, 9).GetHashCode() ^ Math.Round(Z, 9).GetHashCode();
        }

        /// <summary>
        /// Compares with a tolerance of 1e-10.
        /// </summary>
        public bool IsEqualTo(Vector3D vec)
        {
            return IsEqualTo(vec, GeometryHelper.VECTOR_TOLERANCE);
        }

        /// <summary>
        /// Tolerance sensitive in IsEqual.
        /// </summary>
        public bool IsEqualTo(Vector3D vec, double tolerance)
        {
            // Each axis is compared on its own, so the test is a per-axis box rather than a
            // distance. A vector of zeros with 1e-11 in every component still matches zero.
            return GeometryHelper.IsEqualTo(this.X, vec.X, tolerance) && GeometryHelper.IsEqualTo(this.Y, vec.Y, tolerance) && GeometryHelper.IsEqualTo(this.Z, vec.Z, tolerance);
        }
        #endregion

        #region Cast Operators
        /// <summary>
        /// Defines for implicit cast operator for class Vector3D.
        /// </summary>
        /// <remarks>
        /// This operator override enables use of cast statements in code which
        /// takes on implicit cast operator for class Vector3D.
        /// </remarks>
        public static implicit operator Point3D(Vector3D vec)
        {
            // Creates a separate Point3D, so later changes to either one do not affect the other.
            return new Point3D(vec.X, vec.Y, vec.Z);
        }
        #endregion

        #region Rotation

        /// <summary>
        /// Rotates the vector by angle on a given axis. The axis is assumed to pass
        /// through the origin.
        /// </summary>
        public static Vector3D RotateBy(Vector3D vector, double angle, Vector3D axis)
        {
            Matrix3D matrix = Matrix3D.Rotate(angle, axis, Point3D.Origin);
            return TransformBy(vector, matrix);
        }
        /// <summary>
        /// Rotates this vector by angle on a given axis. The axis is assumed to pass
        /// through the origin.
        /// </summary>
        public void RotateBy(double angle, Vector3D axis)
        {
            // The result is copied back through the setters, so listeners see one event per
            // changed component.
            Vector3D vec = RotateBy(this, angle, axis);
            this.CopyFrom(vec);
        }
        #endregion

        #region Transform Vector
        /// <summary>
        /// Transforms the vector by the 3x3 part of the matrix; translation is ignored.
        /// </summary>
        public static Vector3D TransformBy(Vector3D vector, Matrix3D xform)
        {
            double[] source = new double[] { vector.X, vector.Y, vector.Z };
            double[] result = new double[3];
            double[,] values = xform.Values;
            // Only the upper-left 3x3 block is read, with the vector treated as a column:
            // result[row] = Σ values[row,col] * source[col]. A translation column is never
            // touched, so directions are not shifted. Values must be at least 3x3.
            for (int row = 0; row < 3; row++)
            {
                for (int col = 0; col < 3; col++)
                    result[row] += values[row, col] * source[col];
            }
            return new Vector3D(result[0], result[1], result[2]);
        }

        /// <summary>
        /// Transforms this vector in place.
        /// </summary>
        public void TransformBy(Matrix3D xform)
        {
            Vector3D vec = TransformBy(this, xform);
            this.CopyFrom(vec);
        }

        /// <summary>
        /// Create a transformed copy of this vector.
        /// </summary>
        public Vector3D GetTransformedCopy(Matrix3D xform)
        {
            return TransformBy(this, xform);
        }
        #endregion

        #region XY chooser
        /// <summary>
        /// Selects arbitray X and Y axes to match this vector.
        /// </summary>
        /// <param name="xAxis">Dependent axis.</param>
        /// <param name="yAxis">Dependent axis.</param>
        /// <remarks>
        /// xAxis, yAxis are arbitrary orthogonal
        /// vectors completing a right-hand axis (not necessarily
        /// world aligned) about the Z axis ("normal").
        /// </remarks>
        public void ChooseXYaxis(out Vector3D xAxis, out Vector3D yAxis)
        {
            // Demand Z-axis normal to calculate
            Vector3D normal = GetNormal();

            // take the cross product with the world Y
            // axis if we're close to the Z axis, or
            // the Z axis if we're far enough from the
            // Z axis to avoid bad normalisation

            double dX = Math.Abs(normal.X);
            double dY = Math.Abs(normal.Y);

            // Switches reference axis when the unit normal lies within about 1.3 degrees of world
            // Z (both |X| and |Y| under 1/64). Crossing world Z with such a normal would give a
            // vector shorter than about 0.022, which normalises poorly, so world Y is used
            // instead. Otherwise at least one of |X|, |Y| is 1/64 or more, so Z x normal has at
            // least that length. Example: normal (0,0,1) gives Y x Z = (1,0,0), then yAxis = Z x X
            // = (0,1,0).
            if (dX < Vector3D.ARBBOUND && dY < Vector3D.ARBBOUND)
                xAxis = Vector3D.YAxis.CrossProduct(normal);
            else
                xAxis = Vector3D.ZAxis.CrossProduct(normal);

            // Normalise X axis
            xAxis.Normalise();

            // Set other axes
            yAxis = normal.CrossProduct(xAxis);
            // normal and xAxis are unit length and orthogonal, so this only removes rounding
            // drift. A zero vector leaves both axes zero.
            yAxis.Normalise();
        }
        #endregion

        #region YZ chooser
        /// <summary>
        /// Selects arbitray Y and Z axes to match this vector.
        /// </summary>
        public void ChooseYZaxis(out Vector3D yAxis, out Vector3D zAxis)
        {
            Vector3D xAxis = GetNormal();

            double dX = Math.Abs(xAxis.X);
            double dY = Math.Abs(xAxis.Y);
            double dZ = Math.Abs(xAxis.Z);

            // World X crossed with a vector lying near X has almost no length, so that case
            // crosses with world Y instead. Example: xAxis (1,0,0) gives X x Y = (0,0,1).
            if (dY < Vector3D.ARBBOUND && dZ < Vector3D.ARBBOUND)
            {
                // close to the X axis - cross with world Y
                zAxis = xAxis.CrossProduct(Vector3D.YAxis);
            }
            else if (dX < Vector3D.ARBBOUND && dY < Vector3D.ARBBOUND)
            {
                // close to the Z axis - cross with world Y
                zAxis = xAxis.CrossProduct(Vector3D.YAxis);
            }
            else
            {
                // anywhere else - cross world X with the normal
                zAxis = Vector3D.XAxis.CrossProduct(xAxis);
            }

            zAxis.Normalise();
            // z x x = y keeps (x, y, z) right-handed. Changing the operand order flips yAxis.
            yAxis = zAxis.CrossProduct(xAxis);
            yAxis.Normalise();
        }
        #endregion

        #region Direction Enum
        /// <summary>
        /// Enumeration of directional properties between two Vector3D objects
        /// </summary>
        public enum VectorDirection
        {
            /// <summary>
            /// Same is 0, the default value of the enum.
            /// </summary>
            Same, Opposite, Different
        };
        #endregion

        #region INotifyPropertyChanges
        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string propertyName)
        {
            // Raised only when at least one handler is attached.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion
    }
}
