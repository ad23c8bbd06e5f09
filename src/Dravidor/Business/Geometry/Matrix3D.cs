using System;
using System.Text;

namespace Dravidor.Business.Geometry {
    /// <summary>
    /// A homogeneous matrix.
    /// </summary>
    public class Matrix3D {
        #region Constant declarations

        /// <summary>
        /// The vector value for the world X-Axis.
        /// <para>See Matrix3D.Vector(int) and Matrix3D.SetVector(int, Vector).</para>
        /// </summary>
        public const int X = 0;

        /// <summary>
        /// The vector value for the world Y-Axis.
        /// <para>See Matrix3D.Vector(int) and Matrix3D.SetVector(int, Vector).</para>
        /// </summary>
        public const int Y = 1;

        /// <summary>
        /// The vector value for the world Z-Axis.
        /// <para>See Matrix3D.Vector(int) and Matrix3D.SetVector(int, Vector).</para>
        /// </summary>
        public const int Z = 2;

        /// <summary>
        /// The vector value for the translation (move) of this matrix.
        /// <para>See Matrix3D.Vector(int) and Matrix3D.SetVector(int, Vector).</para>
        /// </summary>
        public const int T = 3;

        #endregion // end region Constants declarations.

        #region Field declarations

        /// <summary>
        /// A two dimensional array that represents the homogeneous matrix.
        /// </summary>
        /// <remarks>
        /// <para>The Matrix is in the following format:</para>
        ///     <para>m = ┌ Xx, Xy, Xz, Tx ┐</para>
        ///     <para>    │ Yx, Yy, Yz, Ty │</para>
        ///     <para>    │ Zx, Zy, Zz, Tz │</para>
        ///     <para>    └ 0, 0, 0, 1 ┘</para>
        /// </remarks>
        public double[,] Values { get { return m_values; } }
        /// <summary>
        /// Row r holds axis r in columns 0 to 2, and column 3 holds the translation, which
        /// Matrix3D(Point3D) writes into.
        /// </summary>
        protected double[,] m_values = new double[4, 4];

        /// <summary>
        /// A read-only identity matrix.
        /// </summary>
        protected static readonly double[,] s_identity = 
        {
            {1,0,0,0},
            {0,1,0,0},
            {0,0,1,0},
            {0,0,0,1}
        };
        #endregion // end region Field declarations.

        #region Constructors
        /// <summary>
        /// Initializes a new instance with default values.
        /// </summary>
        public Matrix3D() {
            SetToIdentity();
        }

        /// <summary>
        /// Initializes a new instance that copies its values from a specified instance.
        /// </summary>
        /// <param name="that">The matrix to copy values from.</param>
        public Matrix3D(Matrix3D that) {
            CopyFrom(that);
        }

        /// <summary>
        /// Initializes a new instance that is moved to a specified point.
        /// </summary>
        /// <param name="origin">The point to move this instance to.</param>
        public Matrix3D(Point3D origin) {
            SetToIdentity();
            m_values[0, 3] = origin.X;
            m_values[1, 3] = origin.Y;
            m_values[2, 3] = origin.Z;
        }
        #endregion

        /// <summary>
        /// Copies the values from an existing instance.
        /// </summary>
        /// <param name="that">The matrix to copy the values from.</param>
        public void CopyFrom(Matrix3D that) {
            // Array.Copy treats the 4x4 array as 16 consecutive values in row order, so this
            // copies the whole matrix, translation included.
            System.Array.Copy(that.m_values, 0, m_values, 0, 16);
        }

        /// <summary>
        /// Checks the homogeneous matrix to see if it equals the identity matrix.
        /// </summary>
        /// <returns>True if the matrix represents the identity matrix.</returns>
        public bool IsIdentity {
            get {
                for (int i = 0; i < 4; i++) {
                    for (int j = 0; j < 4; j++) {
                        if (i == j) {
                            // Diagonal and off-diagonal entries are compared through the tolerance
                            // helpers, so values that differ from the identity only by rounding
                            // still count as identity.
                            if (m_values[i, j].IsNotEqualTo(1)) {
                                return false;  
                            }
                        }
                        else if (m_values[i, j].IsNotEqualToZero()) {
                            return false;
                        }
                    } // end inner loop.
                } // end outer loop.

                // If we made it here then we must be an identity matrix.
                return true;
            }
        }

        /// <summary>
        /// Assigns this instance to the identity matrix.
        /// </summary>
        public void SetToIdentity() {
            Array.Copy(s_identity, 0, m_values, 0, 16);
        }

        /// <summary>
        /// Gets or sets the X-Axis vector for the current instance.
        /// </summary>
        public Vector3D XAxis {
            get { return Axis(X); }
            set { SetAxis(X, value); }
        }

        /// <summary>
        /// Gets or sets the Y-Axis vector for the current instance.
        /// </summary>
        public Vector3D YAxis {
            get { return Axis(Y); }
            set { SetAxis(Y, value); }
        }

        /// <summary>
        /// Gets or sets the Z-Axis vector for the current instance.
        /// </summary>
        public Vector3D ZAxis {
            get { return Axis(Z); }
            set { SetAxis(Z, value); }
        }

        /// <summary>
        /// Gets the axis of this instance.
        /// </summary>
        /// <param name="axis">The index of the axis: Matrix3D.X, Matrix3D.Y, or Matrix3D.Z.</param>
        /// <returns>The vector representing the specified axis.</returns>
        public Vector3D Axis(int axis) {
            return new Vector3D(m_values[axis, 0], m_values[axis, 1], m_values[axis, 2]);
        }

        /// <summary>
        /// Sets the axis of this instance.
        /// </summary>
        /// <param name="axis">The index of the axis: Matrix3D.X, Matrix3D.Y, or Matrix3D.Z.</param>
        /// <param name="vector">The vector representing the new axis.</param>
        public void SetAxis(int axis, Vector3D vector) {
            m_values[axis, 0] = vector.X;
            m_values[axis, 1] = vector.Y;
            m_values[axis, 2] = vector.Z;
        }

        /// <summary>
        /// Gets or sets the translation vector for the current instance.
        /// </summary>
        public Vector3D Translation {
            get { 
                // Column 3 holds the translation, as the point constructor and Inverse keep it.
                return new Vector3D(m_values[0, 3], m_values[1, 3], m_values[2, 3]); 
            }
            set {
                m_values[0, 3] = value.X;
                m_values[1, 3] = value.Y;
                m_values[2, 3] = value.Z;
                // Setting the translation also forces the corner back to 1.
                m_values[3, 3] = 1;
            }
        }

        /// <summary>
        /// Gets or sets the factors for scaling X, Y and Z.
        /// </summary>
        public Vector3D ScaleFactors {
            get { return new Vector3D(Axis(X).Length, Axis(Y).Length, Axis(Z).Length); }
            set {
                // A zero factor means leave that axis unchanged, and an axis of zero length is
                // skipped, so no division by zero occurs.
                if (value.X.IsNotEqualToZero()){
                    Vector3D x = Axis(X);
                    if (!x.IsZeroLength) {
                        // The axis is rescaled so its length equals the factor; for example, an
                        // axis of length 2 with factor 6 is multiplied by 3.
                        x *= value.X/x.Length;
                        SetAxis(X, x);
                    }
                }

                if (value.Y.IsNotEqualToZero()){
                    Vector3D y = Axis(Y);
                    if (!y.IsZeroLength) {
                        y *= value.Y / y.Length;
                        SetAxis(Y, y);
                    }
                }

                if (value.Z.IsNotEqualToZero()){
                    Vector3D z = Axis(Z);
                    if (!z.IsZeroLength) {
                        z *= value.Z/z.Length;
                        SetAxis(Z, z);
                    }
                }

            }
        }

        /// <summary>
        /// Creates a scaled transformation matrix from a specified scale and at a specified location.
        /// </summary>
        /// <param name="scale">The value the transformation will scale by.</param>
        /// <param name="scalePoint">The particular point of origin of the scaling.</param>
        /// <returns>The scaled transformation matrix.</returns>
        public static Matrix3D Scale(double scale, Point3D scalePoint) {
            // The order matters: move the scale point to the origin, scale, then move back. Each
            // step is pre-multiplied, so it applies after the steps already in the matrix, and
            // scalePoint stays fixed.
            Matrix3D scaledMatrix = Matrix3D.Displacement(-scalePoint);
            Matrix3D scaleMatrix  = new Matrix3D();
            scaleMatrix.m_values[0 , 0] = scale;
            scaleMatrix.m_values[1 , 1] = scale;
            scaleMatrix.m_values[2 , 2] = scale;
            // For example, scale 2 about (1,0,0) sends (3,0,0) to (5,0,0), while (1,0,0) maps to
            // itself.
            scaledMatrix.PreMultiply(scaleMatrix);
            Matrix3D unscaledMatrix = Matrix3D.Displacement(scalePoint);
            scaledMatrix.PreMultiply(unscaledMatrix);
            return scaledMatrix;
        }


        /// <summary>
        /// Generates a new instance from two curent instances, combining their attributes.
        /// </summary>
        /// <param name="left">The left side (primary matrix).</param>
        /// <param name="right">The right side (incremental matrix).</param>
        /// <returns>A newly created matrix.</returns>
        /// <remarks>
        /// The resultant matrix is not a simple product of each component but rather each component
        /// value is calcualted by the multiplying different combinations of that components
        /// row-column vectors. In effect, the matrix is combining each other's rotation and
        /// translation attributes.
        /// </remarks>
        public static Matrix3D Multiply(Matrix3D left, Matrix3D right) {
            Matrix3D result = new Matrix3D();

            for (int r = 0; r < 4; r++) {
                for (int c = 0; c < 4; c++) {
                    // Standard row-by-column product, so left * right applies right to a column
                    // vector first and left second.
                    result.m_values[r, c] = left.m_values[r, 0] * right.m_values[0, c] +
                                            left.m_values[r, 1] * right.m_values[1, c] +
                                            left.m_values[r, 2] * right.m_values[2, c] +
                                            left.m_values[r, 3] * right.m_values[3, c];
                } // end c loop.
            } // end r loop.

            return result;
        }

        /// <summary>
        /// Generates a new instance from two curent instances, combining their attributes.
        /// </summary>
        /// <param name="left">The left side (primary matrix).</param>
        /// <param name="right">The right side (incremental matrix).</param>
        /// <returns>A newly created matrix.</returns>
        /// <remarks>
        /// The resultant matrix is not a simple product of each component but rather each component
        /// value is calcualted by the multiplying different combinations of that components
        /// row-column vectors. In effect, the matrix is combining each other's rotation and
        /// translation attributes.
        /// </remarks>
        public static Matrix3D operator *(Matrix3D left, Matrix3D right){
            return Multiply(left, right);
        }

        /// <summary>
        /// Post-multiplies the matrix values with those in the specified matrix.
        /// </summary>
        /// <param name="that">The matrix to take the right side incremental values from.</param>
        /// <returns>This instance.</returns>
        public Matrix3D PostMultiply(Matrix3D that) {
            // The product is built in a separate matrix and then copied back, because writing into
            // this matrix during the loop would corrupt entries that are still needed.
            Matrix3D xform = Multiply(this, that);
            this.CopyFrom(xform);
            return this;
        }

        /// <summary>
        /// Pre-multiplies the matrix values with those in the specified matrix.
        /// </summary>
        /// <param name="that">The matrix to take the left side primary values from.</param>
        /// <returns>This instance.</returns>
        public Matrix3D PreMultiply(Matrix3D that) {
            Matrix3D xform = Multiply(that, this);
            this.CopyFrom(xform);
            return this;
        }

        /// <summary>
        /// Gets the determiant of the 3x3 rotation part of this instance.
        /// </summary>
        /// <returns>The determinant.</returns>
        public double Determinant {
            get {
                // Cofactor expansion along the first row of the upper 3x3 part only; the
                // translation column and the bottom row take no part.
                double det2_12_01 = Ad_bc(m_values[1, 1], m_values[1, 2], m_values[2, 1], m_values[2, 2]);
                double det2_02_01 = Ad_bc(m_values[1, 0], m_values[1, 2], m_values[2, 0], m_values[2, 2]);
                double det2_02_11 = Ad_bc(m_values[1, 0], m_values[1, 1], m_values[2, 0], m_values[2, 1]);

                return m_values[0, 0] * det2_12_01 - m_values[0, 1] * det2_02_01 + m_values[0, 2] * det2_02_11;
            }
            
        }

        /// <summary>
        /// Returns ad-bc from the specified values.
        /// </summary>
        /// <param name="a">The value to multiply by d.</param>
        /// <param name="b">The value to multiply by c.</param>
        /// <param name="c">The value to multiply by b.</param>
        /// <param name="d">The value to multiply by a.</param>
        /// <returns>The value of ad-bc.</returns>
        private double Ad_bc(double a, double b, double c, double d) {
            return a * d - b * c;
        }

        /// <summary>
        /// Returns a new instance that is the inverse of this instance.
        /// </summary>
        /// <returns>The inverse matrix, or the identity matrix if this instance cannot be inverted.</returns>
        public Matrix3D Inverse() {
            Matrix3D inverseMatrix = new Matrix3D();
            Matrix3D inverseTranslation = new Matrix3D();

            // The inverse is built as R⁻¹ · T(-t): first undo the move, then undo the 3x3 part.
            inverseTranslation.m_values[0, 3] = -m_values[0, 3];
            inverseTranslation.m_values[1, 3] = -m_values[1, 3];
            inverseTranslation.m_values[2, 3] = -m_values[2, 3];

            // A singular 3x3 part makes this return the identity rather than fail, so callers
            // cannot tell a failed inversion from a matrix that was already the identity.
            if (Inverse3by3(inverseMatrix, this)) {
                return Multiply(inverseMatrix, inverseTranslation);
            }
            
            return new Matrix3D();
        }

        /// <summary>
        /// Divides the 3x3 rotation part of this instance by a scalar value.
        /// </summary>
        /// <param name="scale">The scaling value.</param>
        private void ScalarDivide(double scale) {
            // A zero divisor leaves the values unchanged; Inverse3by3 checks the determinant for
            // zero before calling this.
            if (scale.IsNotEqualToZero()) {
                for (int i = 0; i < 3; i++) {
                    for (int j = 0; j < 3; j++) {
                        m_values[i, j] /= scale;
                    }
                }
            }
        }

        /// <summary>
        /// Creates the inverse of the 3x3 rotation part of a matrix.
        /// </summary>
        /// <param name="result">The inverted matrix.</param>
        /// <param name="that">The matrix to be inverted.</param>
        /// <returns>True if the inversion was successful, false otherwise.</returns>
        private bool Inverse3by3(Matrix3D result, Matrix3D that) {
            double det = that.Determinant;
            if (det.IsEqualToZero()) {
                return false;
            }

            // Each entry gets the 2x2 minor that remains after removing row i and column j of the
            // source.
            result.m_values[0, 0] = Ad_bc(that.m_values[1, 1], that.m_values[1, 2], that.m_values[2, 1], that.m_values[2, 2]);
            result.m_values[0, 1] = Ad_bc(that.m_values[1, 0], that.m_values[1, 2], that.m_values[2, 0], that.m_values[2, 2]);
            result.m_values[0, 2] = Ad_bc(that.m_values[1, 0], that.m_values[1, 1], that.m_values[2, 0], that.m_values[2, 1]);
                                                           
            result.m_values[1, 0] = Ad_bc(that.m_values[0, 1], that.m_values[0, 2], that.m_values[2, 1], that.m_values[2, 2]);
            result.m_values[1, 1] = Ad_bc(that.m_values[0, 0], that.m_values[0, 2], that.m_values[2, 0], that.m_values[2, 2]);
            result.m_values[1, 2] = Ad_bc(that.m_values[0, 0], that.m_values[0, 1], that.m_values[2, 0], that.m_values[2, 1]);
                                                           
            result.m_values[2, 0] = Ad_bc(that.m_values[0, 1], that.m_values[0, 2], that.m_values[1, 1], that.m_values[1, 2]);
            result.m_values[2, 1] = Ad_bc(that.m_values[0, 0], that.m_values[0, 2], that.m_values[1, 0], that.m_values[1, 2]);
            result.m_values[2, 2] = Ad_bc(that.m_values[0, 0], that.m_values[0, 1], that.m_values[1, 0], that.m_values[1, 1]);

            // The three swaps transpose the minors into the adjugate layout.
            double temp = result.m_values[0, 1];
            result.m_values[0, 1] = result.m_values[1, 0];
            result.m_values[1, 0] = temp;

            temp = result.m_values[0, 2];
            result.m_values[0, 2] = result.m_values[2, 0];
            result.m_values[2, 0] = temp;

            temp = result.m_values[1, 2];
            result.m_values[1, 2] = result.m_values[2, 1];
            result.m_values[2, 1] = temp;

            // Sign pattern of the cofactors: the entries where i+j is odd are negated. The swaps
            // come before this, and since the set of odd positions is symmetric, the order between
            // swapping and negating does not change the result.
            result.m_values[0, 1] = -result.m_values[0, 1];
            result.m_values[1, 0] = -result.m_values[1, 0];
            result.m_values[1, 2] = -result.m_values[1, 2];
            result.m_values[2, 1] = -result.m_values[2, 1];

            // Dividing the adjugate by the determinant gives the inverse of the 3x3 part; the
            // other entries keep their identity values.
            result.ScalarDivide(det);
            return true;
        }

        /// <summary>
        /// Gets the transposition of the current instance without change the instance.
        /// </summary>
        /// <returns>The transpose matrix.</returns>
        public Matrix3D Transpose() {
            Matrix3D transposed = new Matrix3D();
            // Only the 3x3 part is transposed; the result starts as the identity, so translation
            // is dropped.
            for (int i = 0; i < 3; i++) {
                for (int j = 0; j < 3; j++)
                    transposed.m_values[i, j] = m_values[j, i];
            }
            return transposed;
        }

        /// <summary>
        /// Transposes the current instance and then returns the current (transposed) instance.
        /// </summary>
        /// <returns>The transposed matrix.</returns>
        public Matrix3D TransposeThis() {
            Matrix3D transposed = Transpose();
            CopyFrom(transposed);
            return this;
        }

        /// <summary>
        /// Creates an UCS-To-WCS or WCS-To-UCS transformation based on specified points on X and Y.
        /// </summary>
        /// <param name="origin">The point to use as the origin.</param>
        /// <param name="onXaxis">A point on the X-Axis.</param>
        /// <param name="onYaxis">A point on the Y-Axis.</param>
        /// <param name="toUcs">True indicates WCS-To-UCS, false indicates UCS-To-WCS.</param>
        /// <returns>A new transformation matrix.</returns>
        public static Matrix3D Ucs(Point3D origin, Point3D onXaxis, Point3D onYaxis, bool toUcs) {
            // Move to our origin and derive meaningful axes.
            Vector3D xAxis = onXaxis - origin;
            // The Y direction is used as given; the next overload computes Z from the cross
            // product of X and Y.
            Vector3D yAxis = onYaxis - origin;
            return Ucs(origin, xAxis, yAxis, toUcs);
        }

        /// <summary>
        /// Creates an UCS-To-WCS or WCS-To-UCS transformation based on specified vectors using the X-Axis and Y-Axis.
        /// </summary>
        /// <param name="origin">The point to use as the origin.</param>
        /// <param name="xAxis">The vector to use as the X-Axis.</param>
        /// <param name="yAxis">The vector to use as the Y-Axis.</param>
        /// <param name="toUcs">True indicates WCS-To-UCS, false indicates UCS-To-WCS.</param>
        /// <returns>A new transformation matrix.</returns>
        public static Matrix3D Ucs(Point3D origin, Vector3D xAxis, Vector3D yAxis, bool toUcs) {
            // Z is the cross product of X and Y, which keeps the frame right handed. If X and Y
            // are parallel, Z has zero length.
            Vector3D zAxis = xAxis.CrossProduct(yAxis);
            return Ucs(origin, xAxis, yAxis, zAxis, toUcs);
        }

        /// <summary>
        /// Creates an UCS-To-WCS or WCS-To-UCS transformation based on specified vectors.
        /// </summary>
        /// <param name="origin">The point to use as the origin.</param>
        /// <param name="xAxis">The vector to use as the X-Axis.</param>
        /// <param name="yAxis">The vector to use as the Y-Axis.</param>
        /// <param name="zAxis">The vector to use as the Z-Axis.</param>
        /// <param name="toUcs">True indicates WCS-To-UCS, false indicates UCS-To-WCS.</param>
        /// <returns>A new transformation matrix.</returns>
        public static Matrix3D Ucs(Point3D origin, Vector3D xAxis, Vector3D yAxis, Vector3D zAxis, bool toUcs) {
            Matrix3D xform = new Matrix3D();
            // Going to UCS shifts by -origin before rotating; going to WCS rotates and then shifts
            // by +origin.
            Matrix3D shiftToOrigin = new Matrix3D(toUcs ? -origin : origin);

            // All three axes are normalized but not made orthogonal, so the rotation part is only
            // a true rotation when the inputs are already perpendicular.
            Vector3D unitX = xAxis.GetNormal();
            Vector3D unitY = yAxis.GetNormal();
            Vector3D unitZ = zAxis.GetNormal();

            xform.SetAxis(X, unitX);
            xform.SetAxis(Y, unitY);
            xform.SetAxis(Z, unitZ);
            // With unit orthogonal rows the transpose is the inverse, so the UCS-to-WCS matrix is
            // Rᵀ followed by a move of +origin. For example, origin (5,0,0) with world axes maps
            // the local point (1,0,0) to (6,0,0).
            if (!toUcs) {
                xform.TransposeThis();
                xform.PreMultiply(shiftToOrigin);
            }
            else {
                // WCS-to-UCS is R · T(-origin): move first, then rotate.
                xform.PostMultiply(shiftToOrigin);
            }

            return xform;
        }

        /// <summary>
        /// Creates a new instance that transforms coordinates from the World Coordinate system (WCS) to the User Coordinate System (UCS). 
        /// </summary>
        /// <param name="origin">The point to use as the origin.</param>
        /// <param name="xAxis">The vector to use as the X-Axis.</param>
        /// <param name="yAxis">The vector to use as the Y-Axis.</param>
        /// <returns>A new transformation matrix.</returns>
        public static Matrix3D WcsToUcs(Point3D origin, Vector3D xAxis, Vector3D yAxis) {
            return Ucs(origin, xAxis, yAxis, true);
        }

        /// <summary>
        /// Creates a new instance that transforms coordinates from the World Coordinate system (WCS) to the User Coordinate System (UCS). 
        /// </summary>
        /// <param name="origin">The point to use as the origin.</param>
        /// <param name="xAxis">The vector to use as the X-Axis.</param>
        /// <param name="yAxis">The vector to use as the Y-Axis.</param>
        /// <param name="zAxis">The vector to use as the Z-Axis.</param>
        /// <returns>A new transformation matrix.</returns>
        public static Matrix3D WcsToUcs(Point3D origin, Vector3D xAxis, Vector3D yAxis, Vector3D zAxis) {
            return Ucs(origin, xAxis, yAxis, zAxis, true);
        }

        /// <summary>
        /// Creates a new instance that transforms coordinates from the User Coordinate System (UCS) to the World Coordinate system (WCS). 
        /// </summary>
        /// <param name="origin">The point to use as the origin.</param>
        /// <param name="xAxis">The vector to use as the X-Axis.</param>
        /// <param name="yAxis">The vector to use as the Y-Axis.</param>
        /// <returns>A new transformation matrix.</returns>
        public static Matrix3D UcsToWcs(Point3D origin, Vector3D xAxis, Vector3D yAxis) {
            return Ucs(origin, xAxis, yAxis, false);
        }

        /// <summary>
        /// Creates a new instance that transforms coordinates from the User Coordinate System (UCS) to the World Coordinate system (WCS). 
        /// </summary>
        /// <param name="origin">The point to use as the origin.</param>
        /// <param name="xAxis">The vector to use as the X-Axis.</param>
        /// <param name="yAxis">The vector to use as the Y-Axis.</param>
        /// <param name="zAxis">The vector to use as the Z-Axis.</param>
        /// <returns>A new transformation matrix.</returns>
        public static Matrix3D UcsToWcs(Point3D origin, Vector3D xAxis, Vector3D yAxis, Vector3D zAxis) {
            return Ucs(origin, xAxis, yAxis, zAxis, false);
        }

        /// <summary>
        /// Creates a new instance that transforms coordinates based on a Z-Axis.
        /// </summary>
        /// <param name="origin">The point to use as the origin.</param>
        /// <param name="zAxis">The vector to use as the Z-Axis.</param>
        /// <param name="toUcs">True indicates WCS-To-UCS, false indicates UCS-To-WCS.</param>
        /// <returns>A new transformation matrix.</returns>
        public static Matrix3D FromZaxis(Point3D origin, Vector3D zAxis, bool toUcs) {
            Vector3D xAxis, yAxis;
            // X and Y are chosen by ChooseXYaxis from the normal alone, so the in-plane
            // orientation of the resulting frame is fixed by that routine.
            zAxis.ChooseXYaxis(out xAxis, out yAxis);
            return Ucs(origin, xAxis, yAxis, toUcs);
        }

        /// <summary>
        /// Creates a new instance that transforms coordinates from the World Coordinate system (WCS) to a Plane Coordinate System (PCS). 
        /// </summary>
        /// <param name="normal">The vector to use as the Z-Axis for the Plane Coordinate System (PCS).</param>
        /// <returns>A new transformation matrix.</returns>
        public static Matrix3D WorldToPlane(Vector3D normal) {
            return FromZaxis(Point3D.Origin, normal, true);
        }

        /// <summary>
        /// Creates a new instance that transforms coordinates from the World Coordinate system (WCS) to a Plane Coordinate System (PCS). 
        /// </summary>
        /// <param name="origin">The point to use as the origin for the Plane Coordinate System (PCS).</param>
        /// <param name="normal">The vector to use as the Z-Axis for the Plane Coordinate System (PCS).</param>
        /// <returns>A new transformation matrix.</returns>
        public static Matrix3D WorldToPlane(Point3D origin, Vector3D normal) {
            return FromZaxis(origin, normal, true);
        }

        /// <summary>
        /// Creates a new instance that transforms coordinates from the Plane Coordinate System (PCS) to World Coordinate System (WCS). 
        /// </summary>
        /// <param name="normal">The vector to use as the Z-Axis for the Plane Coordinate System (PCS).</param>
        /// <returns>A new transformation matrix.</returns>
        public static Matrix3D PlaneToWorld(Vector3D normal) {
            return FromZaxis(Point3D.Origin, normal, false);
        }

        /// <summary>
        /// Creates a new instance that transforms coordinates from the Plane Coordinate System (PCS) to World Coordinate System (WCS). 
        /// </summary>
        /// <param name="origin">The point to use as the origin for the Plane Coordinate System (PCS).</param>
        /// <param name="normal">The vector to use as the Z-Axis for the Plane Coordinate System (PCS).</param>
        /// <returns>A new transformation matrix.</returns>
        public static Matrix3D PlaneToWorld(Point3D origin, Vector3D normal) {
            return FromZaxis(origin, normal, false);
        }

        /// <summary>
        /// Creates a new instance that transforms between two specified coordinate systems.
        /// </summary>
        /// <param name="fromOrigin">The original coordinate system point to use as the origin.</param>
        /// <param name="fromXAxis">The original coordinate system vector to use as the X-Axis.</param>
        /// <param name="fromYAxis">The original coordinate system vector to use as the Y-Axis.</param>
        /// <param name="fromZAxis">The original coordinate system vector to use as the Z-Axis.</param>
        /// <param name="toOrigin">The destination coordinate system point to use as the origin.</param>
        /// <param name="toXAxis">The destination coordinate system vector to use as the X-Axis.</param>
        /// <param name="toYAxis">The destination coordinate system vector to use as the Y-Axis.</param>
        /// <param name="toZAxis">The destination coordinate system vector to use as the Z-Axis.</param>
        /// <returns>A new transformation matrix.</returns>
        public static Matrix3D AlignCoordinateSystem(Point3D fromOrigin, Vector3D fromXAxis, Vector3D fromYAxis, Vector3D fromZAxis, Point3D toOrigin, Vector3D toXAxis, Vector3D toYAxis, Vector3D toZAxis) {
            Matrix3D fromTransform = Ucs(fromOrigin, fromXAxis, fromYAxis, fromZAxis, true);
            Matrix3D toTransform = Ucs(toOrigin, toXAxis, toYAxis, toZAxis, false);
            // fromTransform is applied first, taking world coordinates into the from frame's local
            // coordinates; toTransform then maps those local coordinates into the destination
            // frame.
            Matrix3D finalTransform = Multiply(toTransform, fromTransform);
            return finalTransform;
        }

        /// <summary>
        /// Creates a new instance that transforms between two coordinate systems using 
        /// a Coordinates3D instance representing each system.
        /// </summary>
        /// <param name="fromCoords">The coordinates of the original system.</param>
        /// <param name="toCoords">The coordinates of the destination system.</param>
        /// <returns>A new transformation matrix.</returns>
        public static Matrix3D AlignCoordinateSystem(Coordinates3D fromCoords, Coordinates3D toCoords) {
            return AlignCoordinateSystem(fromCoords.Origin, fromCoords.XAxis, fromCoords.YAxis, fromCoords.ZAxis,
                toCoords.Origin, toCoords.XAxis, toCoords.YAxis, toCoords.ZAxis);
        }

        /// <summary>
        /// Creates a new instance that rotates around one of the WCS axes (X, Y, Z) by the specified angle.
        /// </summary>
        /// <param name="angle">The angle (radians).</param>
        /// <param name="axis">The axis to rotate around: Matrix3D.X, Matrix3D.Y, or Matrix3D.Z.</param>
        /// <returns>A new transformation matrix.</returns>
        public static Matrix3D Rotate(double angle, int axis) {
            Matrix3D rotated = new Matrix3D();
            double sin = Math.Sin(angle);
            double cos = Math.Cos(angle);

            switch(axis) {
                case X:
                    // With a column vector, positive angles turn counterclockwise when looking
                    // down the axis toward the origin; for example, a quarter turn about Z sends
                    // (1,0,0) to (0,1,0).
                    rotated.m_values[1,1] = cos;
                    rotated.m_values[2,2] = cos;
                    rotated.m_values[1,2] = -sin;
                    rotated.m_values[2,1] = sin;
                    break;
                case Y:
                    rotated.m_values[0,0] = cos;
                    rotated.m_values[2,2] = cos;
                    rotated.m_values[0,2] = sin;
                    rotated.m_values[2,0] = -sin;
                    break;
                case Z:
                    rotated.m_values[0,0] = cos;
                    rotated.m_values[1,1] = cos;
                    rotated.m_values[1,0] = sin;
                    rotated.m_values[0,1] = -sin;
                    break;
            }
            return rotated;
        }

        /// <summary>
        /// Creates a new instance that rotates around one of the WCS axes (X, Y, Z) by the specified angle around the specified point acting as the origin.
        /// </summary>
        /// <param name="angle">The angle (radians).</param>
        /// <param name="axis">The axis to rotate around: Matrix3D.X, Matrix3D.Y, or Matrix3D.Z.</param>
        /// <param name="point">The point of the origin of rotation.</param>
        /// <returns>A new transformation matrix.</returns>
        public static Matrix3D Rotate(double angle, int axis, Point3D point) {
            // Move the point to the origin, rotate, then move back, so the given point stays
            // fixed.
            Matrix3D rotated = new Matrix3D(-point);
            Matrix3D initialRotated = Rotate(angle, axis);
            rotated.PreMultiply(initialRotated);
            Matrix3D final = new Matrix3D(point);
            rotated.PreMultiply(final);
            return rotated;
        }

        /// <summary>
        /// Creates a new instance that rotates around the specified vector using a specified point as the vertex.
        /// </summary>
        /// <param name="angle">The angle (radians).</param>
        /// <param name="vector">The vector to rotate around.</param>
        /// <param name="point">The point of the origin of rotation.</param>
        /// <returns>A new transformation matrix.</returns>
        public static Matrix3D Rotate(double angle, Vector3D vector, Point3D point) {
            Matrix3D worldToPcs = WorldToPlane(point, vector);
            // The frame's Z-Axis is the given vector, so a Z rotation in plane coordinates is a
            // rotation about that vector through the point.
            Matrix3D rotation = Rotate(angle, Z);
            Matrix3D pcsToWorld = PlaneToWorld(point, vector);

            // The order is worldToPcs, then the rotation, then pcsToWorld.
            Matrix3D concat = Multiply(rotation, worldToPcs);
            concat = Multiply(pcsToWorld, concat);

            return concat;
        }

        /// <summary>
        /// Creates a new instance that mirrors across the plane through ORIGIN spanned by the XAXIS and YAXIS vectors. 
        /// </summary>
        /// <param name="origin">The point placed on the plane.</param>
        /// <param name="xAxis">The XAXIS vector placed on the plane.</param>
        /// <param name="yAxis">The YAXIS vector placed on the plane.</param>
        /// <returns>A new transformation matrix.</returns>
        public static Matrix3D Mirror(Point3D origin, Vector3D xAxis, Vector3D yAxis) {
            Vector3D zAxis = xAxis.CrossProduct(yAxis);
            // Ucs does not make the axes perpendicular, so Y is taken again at right angles to X
            // within the same plane.
            yAxis = zAxis.CrossProduct(xAxis);
            Matrix3D worldToUcs = Matrix3D.WcsToUcs(origin, xAxis, yAxis, zAxis);
            Matrix3D ucsToWorld = Matrix3D.UcsToWcs(origin, xAxis, yAxis, zAxis);
            
            Matrix3D mirror = new Matrix3D();
            // Negating local Z reflects across the local XY plane, which is the mirror plane.
            mirror.m_values[2,2] = -1;
            
            Matrix3D concat = Multiply(mirror, worldToUcs);
            concat = Multiply(ucsToWorld, concat); 

            return concat;
        }

        /// <summary>
        /// Creates a new instance that mirrors across the plane through "origin" with the specified normal. 
        /// </summary>
        /// <param name="origin">The point placed on the plane.</param>
        /// <param name="normal">The normal vector of the plane.</param>
        /// <returns>A new transformation matrix.</returns>
        public static Matrix3D Mirror(Point3D origin, Vector3D normal) {
            Vector3D xAxis, yAxis;
            normal.ChooseXYaxis(out xAxis, out yAxis);
            return Mirror(origin, xAxis, yAxis);

        }

        /// <summary>
        /// Creates a new Translational matrix moved by a specified point.
        /// </summary>
        /// <param name="point">The point to move by.</param>
        /// <returns>The translation (displaced) matrix.</returns>
        public static Matrix3D Displacement(Point3D point) {
            return new Matrix3D(point);
        }

        /// <summary>
        /// Populates the supplied axis instances with the values contained in this instance.
        /// </summary>
        /// <param name="origin">The instance to populate with the Vector3D representing its origin.</param>
        /// <param name="xAxis">The instance to populate with the X-Axis Vector3D.</param>
        /// <param name="yAxis">The instance to populate with the Y-Axis Vector3D.</param>
        /// <param name="zAxis">The instance to populate with the Z-Axis Vector3D.</param>
        public void CoordinateSystem(out Point3D origin, out Vector3D xAxis, out Vector3D yAxis, out Vector3D zAxis) {
            // Transforming the world origin and unit axes reads the frame back out of the matrix;
            // these are the results of the transforms, so they include any scale or shear the
            // matrix holds.
            origin = Point3D.TransformBy(Point3D.Origin, this);
            xAxis = Vector3D.TransformBy(Vector3D.XAxis, this);
            yAxis = Vector3D.TransformBy(Vector3D.YAxis, this);
            zAxis = Vector3D.TransformBy(Vector3D.ZAxis, this);
        }

        /// <summary>
        /// Returns a string representing each row separated by a new line and each column separated by a comma.
        /// </summary>
        /// <returns>The concatenated string table.</returns>
        public override string ToString() {
            StringBuilder builder = new StringBuilder();
            for (int i = 0; i < 4; i++) {
                for (int j = 0; j < 4; j++) {
                    builder.Append(m_values[i, j]);
                    if (j < 3) builder.Append(',');
                }
                builder.Append(Environment.NewLine);
            }
            return builder.ToString();
        }
    }
} // End of namespace Dravidor.Business.Geometry
