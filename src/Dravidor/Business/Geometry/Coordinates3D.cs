namespace Dravidor.Business.Geometry {
    /// <summary>
    /// A coordinate system with independently orthogonal axis vectors. The class
    /// encapsulates a orientation from the World Coordinate System (WCS) and
    /// a right handed XYZ axis at a point.
    /// </summary>
    public class Coordinates3D {
        /// <summary>
        /// The ORIGIN represents the Cartesian point of this instantation.
        /// </summary>
        private Point3D m_origin;

        /// <summary>
        /// Unit X-Axis of this instantiation.
        /// </summary>
        private Vector3D m_xAxis;

        /// <summary>
        /// Unit Y-Axis of this instantiation.
        /// </summary>
        private Vector3D m_yAxis;

        /// <summary>
        /// Unit Z-Axis of this instantiation.
        /// </summary>
        private Vector3D m_zAxis;

        /// <summary>
        /// Initializes a new instance.
        /// </summary>
        public Coordinates3D() {
            // The default frame is the world frame: origin at world zero and the three world unit
            // axes.
            SetToWcs();
        }

        /// <summary>
        /// Initializes a new instance with the specified origin and axis vectors.
        /// </summary>
        /// <param name="origin">The point to set as the origin.</param>
        /// <param name="xAxis">The vector to set as the X-Axis.</param>
        /// <param name="yAxis">The vector to set as the Y-Axis.</param>
        /// <param name="zAxis">The vector to set as the Z-Axis.</param>
        public Coordinates3D(Point3D origin, Vector3D xAxis, Vector3D yAxis, Vector3D zAxis) {
            // Each value goes through the property setters, which store a copy, so later changes
            // to the caller's point or vectors do not alter this frame.
            Origin = new Point3D(origin);
            XAxis = new Vector3D(xAxis);
            YAxis = new Vector3D(yAxis);
            ZAxis = new Vector3D(zAxis);
        }

        /// <summary>
        /// Initializes a new instance based on a specified transformation.
        /// </summary>
        /// <param name="xform">A transformation matrix.</param>
        public Coordinates3D(Matrix3D xform) {
            // The frame is read back from the matrix by transforming the world origin and the
            // three world axes, so the axes carry any scale the matrix holds.
            xform.CoordinateSystem(out m_origin, out m_xAxis, out m_yAxis, out m_zAxis);
        }

        /// <summary>
        /// Initializes a new instance by copying an existing instance.
        /// </summary>
        /// <param name="rhs">The coordinates that contain the data to be copied to the new instance.</param>
        public Coordinates3D(Coordinates3D rhs) {
            // SetFrom copies through the setters, so the new instance shares no point or vector
            // objects with rhs.
            SetFrom(rhs);
        }

        /// <summary>
        /// Creates a new instance of the Coordinates3D class with values copied from this instance.
        /// </summary>
        /// <returns>A copy of this instance.</returns>
        public Coordinates3D Clone(){
            return new Coordinates3D(this);
        }

        /// <summary>
        /// Gets or sets the origin.
        /// </summary>
        /// <value>The origin.</value>
        public Point3D Origin {
            get {
                return m_origin;
            }
            set {
                // Stores a copy of the value, while the getter hands out the stored object itself,
                // so changing the returned point in place moves this origin.
                m_origin = new Point3D(value);
            }
        }

        /// <summary>
        /// Gets or sets the X-Axis.
        /// </summary>
        /// <value>The X-Axis.</value>
        public Vector3D XAxis {
            get {
                return m_xAxis;
            }
            set {
                // The setters of the three axes copy their value but do not normalize it or check
                // it against the other axes; keeping them unit length and orthogonal is left to
                // the caller.
                m_xAxis = new Vector3D(value);
            }
        }

        /// <summary>
        /// Gets or sets the Y-Axis.
        /// </summary>
        /// <value>The Y-Axis.</value>
        public Vector3D YAxis {
            get {
                return m_yAxis;
            }
            set {
                m_yAxis = new Vector3D(value);
            }
        }

        /// <summary>
        /// Gets or sets the Z-Axis.
        /// </summary>
        /// <value>The Z-Axis.</value>
        public Vector3D ZAxis {
            get {
                return m_zAxis;
            }
            set {
                m_zAxis = new Vector3D(value);
            }
        }

        /// <summary>
        /// Sets the current instance to the World Coordinate System (WCS).
        /// </summary>
        public void SetToWcs() {
            // These are assigned directly, not through the setters, so the fields hold whatever
            // objects Point3D.Origin and the Vector3D axis members return.
            m_origin = Point3D.Origin;
            m_xAxis = Vector3D.XAxis;
            m_yAxis = Vector3D.YAxis;
            m_zAxis = Vector3D.ZAxis;
        }

        /// <summary>
        /// Sets the current instance to the data contained in the specified coordinates.
        /// </summary>
        /// <param name="rhs">The coordinates.</param>
        public void SetFrom(Coordinates3D rhs) {
            Origin = rhs.Origin;
            XAxis = rhs.XAxis;
            YAxis = rhs.YAxis;
            ZAxis = rhs.ZAxis;
        }

        /// <summary>
        /// Sets the current instance to world origin with the specified laying unit Z-Axis.
        /// </summary>
        /// <param name="normal">The normal.</param>
        public void SetFromNormal(Vector3D normal) {
            // Equivalent to SetFromPlane with the origin at world zero.
            SetFromPlane(Point3D.Origin, normal);
        }

        /// <summary>
        /// Sets the current instance with the specifed origin on a given laying Z-Axis.
        /// </summary>
        /// <param name="pointOnPlane">A point on plane.</param>
        /// <param name="normal">The normal.</param>
        public void SetFromPlane(Point3D pointOnPlane, Vector3D normal) {
            Origin = pointOnPlane;
            // The Z-Axis is set before the other two because X and Y are derived from it; the out
            // arguments write the fields directly, with no copy through the setters.
            ZAxis = normal;
            ZAxis.ChooseXYaxis(out m_xAxis, out m_yAxis);
        }

        /// <summary>
        /// Transforms this instance by a specified matrix.
        /// </summary>
        /// <param name="xform">The matrix.</param>
        public void TransformBy(Matrix3D xform) {
            // Each part is changed in place through the property getters, which return the stored
            // objects, so this modifies the frame itself rather than a copy.
            Origin.TransformBy(xform);
            XAxis.TransformBy(xform);
            YAxis.TransformBy(xform);
            ZAxis.TransformBy(xform);
        }

        /// <summary>
        /// Gets a copy of this instance that is transformed by a specified matrix.
        /// </summary>
        /// <param name="xform">The matrix the coordinates are transformed by.</param>
        /// <returns>A new instance transformed by the specified matrix.</returns>
        public Coordinates3D GetTransformedCopy(Matrix3D xform) {
            // Copy first so that the in-place TransformBy leaves this instance unchanged.
            Coordinates3D transformed = new Coordinates3D(this);

            transformed.TransformBy(xform);
            return transformed;
        }

        /// <summary>
        /// Creates a transformation matrix for the current instance of this structure.
        /// </summary>
        /// <returns>A new matrix.</returns>
        public Matrix3D UcsToWcs() {
            // Uses all three stored axes as given; Z is not rebuilt from X and Y here.
            return Matrix3D.UcsToWcs(Origin, XAxis, YAxis, ZAxis);
        }

        /// <summary>
        /// Creates an inverted transformation matrix for the current instance of this structure.
        /// </summary>
        /// <returns>A new inverted transformation matrix.</returns>
        public Matrix3D WcsToUcs() {
            return Matrix3D.WcsToUcs(Origin, XAxis, YAxis, ZAxis);
        }

        /// <summary>
        /// Creates a transform that can be used to move entities from one coordinate system
        /// to another coordinate system represented by this structure.
        /// </summary>
        /// <param name="from">Coordinates that represent the current coordinate system.</param>
        /// <param name="to">Coordinates that represent the coordinate system the entity will be moved to.</param>
        /// <returns>The transform.</returns>
        public static Matrix3D MakeMatrix(Coordinates3D from, Coordinates3D to) {
            // The resulting matrix first maps world points into the from frame's local
            // coordinates, then maps those local coordinates out through the to frame.
            return Matrix3D.AlignCoordinateSystem(from, to);
        }

        /// <summary>
        /// Gets the string representation of this instance.
        /// <para>Format: O [Origin Point], X [XAxis Vector], Y [YAxis Vector], Z [ZAxis Vector]</para>
        /// </summary>
        /// <returns>The string respresentation.</returns>
        public override string ToString() {
            return string.Format("O {0}, X {1}, Y {2}, Z {3}", Origin, XAxis, YAxis, ZAxis);
        }
    }
} // end of namespace Dravidor.Business.Geometry
