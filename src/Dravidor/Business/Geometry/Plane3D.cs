using System;

namespace Dravidor.Business.Geometry {
    /// <summary>
    /// A plane or "flat surface" with three dimensions.
    /// </summary>
    public class Plane3D {
        /// <summary>
        /// The normal of the plane.
        /// </summary>
        protected Vector3D m_normal;

        /// <summary>
        /// The constant term of the plane equation.
        /// </summary>
        protected double m_d;

        /// <summary>
        /// Initializes a new instance.
        /// </summary>
        public Plane3D() {
            m_normal = new Vector3D();
            m_d = 0;
        }

        /// <summary>
        /// Initializes a new instance using a point on plane and the desired normal.
        /// </summary>
        /// <param name="point">The point on plane.</param>
        /// <param name="normal">The normal vector.</param>
        public Plane3D(Point3D point, Vector3D normal) {
            Set(point, normal);
        }

        /// <summary>
        /// Initializes a new instance using 3 points on plane to construct the normal.
        /// </summary>
        /// <param name="point1">A point on the plane.</param>
        /// <param name="point2">Another point on the plane.</param>
        /// <param name="point3">The closing point on the plane.</param>
        public Plane3D(Point3D point1, Point3D point2, Point3D point3) {
            Set(point1, point2, point3);
        }

        /// <summary>
        /// Sets the plane using a point on plane and the desired normal. 
        /// </summary>
        /// <param name="point">A point on the plane with the normal laid on it.</param>
        /// <param name="normal">The normal vector.</param>
        public void Set(Point3D point, Vector3D normal) {
            m_normal = normal.GetNormal();
            // Stores d so that n·p + d = 0 with a unit normal; for example, the point (0,0,5) with
            // normal (0,0,2) gives the normal (0,0,1) and d = -5.
            m_d = -point.X * m_normal.X + -point.Y * m_normal.Y + -point.Z * m_normal.Z;
        }

        /// <summary>
        /// Sets the plane by using 3 points on plane to construct the normal.
        /// </summary>
        /// <param name="point1">The first point on the plane.</param>
        /// <param name="point2">Another point on the plane.</param>
        /// <param name="point3">The closing point on the plane.</param>
        public void Set(Point3D point1, Point3D point2, Point3D point3) {
            Vector3D v1 = point3 - point1;
            Vector3D v2 = point2 - point1;
            // The normal is (p3-p1)×(p2-p1), so its direction depends on the order of the points;
            // collinear points give a zero normal.
            Set(point1, v1.CrossProduct(v2));
        }

        /// <summary>
        /// Calculates the distance from a given point to the plane.
        /// </summary>
        /// <param name="point">The point to measure from.</param>
        /// <param name="distance">The distance between the plane and the point.</param>
        /// <returns>True if the Geometry.Normal is NOT zero.</returns>
        public bool DistanceTo(Point3D point, out double distance) {
            // The stored normal is normally unit length already; it is zero only when the plane
            // was default-constructed or built from a zero normal or collinear points, and then
            // the distance is reported as infinity with false.
            double n = Math.Sqrt(m_normal.X * m_normal.X + m_normal.Y * m_normal.Y + m_normal.Z * m_normal.Z);
            if (n.IsEqualToZero()) {
                distance = Double.PositiveInfinity;
                return false;
            }

            double p = m_normal.X * point.X + m_normal.Y * point.Y + m_normal.Z * point.Z + m_d;
            distance = Math.Abs(p) / n;
            return true;
        }

        /// <summary>
        /// Calculates the distance from this plane to a given plane.
        /// </summary>
        /// <param name="plane">The plane to measure from.</param>
        /// <param name="distance">The distance between the planes.</param>
        /// <returns>True if the Geometry.Normal is NOT zero.</returns>
        public bool DistanceTo(Plane3D plane, out double distance) {
            // Measures to one point of the other plane, so the result is the plane distance only
            // when the planes are parallel.
            return DistanceTo(plane.Point, out distance);
        }

        /// <summary>
        /// Calculates the angle between this plane and another.
        /// </summary>
        /// <param name="plane">The plane to measure by.</param>
        /// <returns>The angle (radians).</returns>
        public double AngleTo(Plane3D plane) {
            double np1 = m_normal.X * m_normal.X + m_normal.Y * m_normal.Y + m_normal.Z * m_normal.Z;
            double np2 = plane.m_normal.X * plane.m_normal.X + plane.m_normal.Y * plane.m_normal.Y + plane.m_normal.Z * plane.m_normal.Z;

            double n = Math.Sqrt(np1) * Math.Sqrt(np2);
            if (n.IsEqualToZero()) {
                // Returns 0 when either normal is zero, so a degenerate plane reads the same as a
                // parallel one.
                return 0;
            }

            double p = m_normal.X * plane.m_normal.X + m_normal.Y * plane.m_normal.Y + m_normal.Z * plane.m_normal.Z;
            
            // The absolute value folds the angle into 0 to π/2, so opposite normals count as
            // parallel. Rounding can put the ratio just above 1, so it is capped there.
            return Math.Acos(Math.Min(1, Math.Abs(p)/n));
        }

        /// <summary>
        /// Calculates the projection of a point on a plane.
        /// </summary>
        /// <param name="point">The point to project.</param>
        /// <returns>The point projection onto the plane.</returns>
        public Point3D Project(Point3D point) {
            // A line along the normal through the point hits the plane at the foot of the
            // perpendicular.
            Point3D p = point + m_normal;
            Point3D intersection;
            // If the normal is zero the intersection fails and the result is world zero.
            Intersect(point, p, out intersection);
            return intersection;
        }

        /// <summary>
        /// Calculates the intersection point between the plane and a line constructed by two points.
        /// </summary>
        /// <param name="point1">The first (beginning) point on the line.</param>
        /// <param name="point2">The second (ending) point on the line.</param>
        /// <param name="intersection">The target point instance to populate.</param>
        /// <param name="touches">Whether the line should touch the plane</param>
        /// <param name="tolerance">A small number used to prevent dividing by a number near from zero.</param>
        /// <returns>False if the intersection point cannot be determined. Usually indicates a "parllel" event.</returns>
        public bool Intersect(Point3D point1, Point3D point2, out Point3D intersection, bool touches = false, double tolerance = 1e-10) {
            Vector3D v1 = Point - point1;
            Vector3D v2 = point2 - point1;
            double vp = v2.DotProduct(m_normal);
            intersection = new Point3D();

            if (Math.Abs(vp) < tolerance) return false;

            // k is the line parameter of the hit: point1 + k(point2 - point1). For example, the
            // plane z=5 and the line from (0,0,0) to (0,0,2) give k = 2.5, which lies outside the
            // segment.
            double k = v1.DotProduct(m_normal) / vp;
            intersection.X = point1.X + k * v2.X;
            intersection.Y = point1.Y + k * v2.Y;
            intersection.Z = point1.Z + k * v2.Z;

            // The intersection point is filled in even when the segment check fails, so on this
            // false return the point is still the hit on the infinite line.
            if (touches && (k < -tolerance || k > 1 + tolerance)) return false;
            
            return true;
        }

        /// <summary>
        /// Gets the normal of this plane (read-only).
        /// </summary>
        public Vector3D Normal {
            get {
                return new Vector3D(m_normal);
            }
        }

        /// <summary>
        /// Gets a point on this plane.
        /// </summary>
        /// <returns>The point.</returns>
        public Point3D Point {
            get {
                Point3D pointOnPlane = new Point3D(0, 0, 0);
                // Puts the point on the first nonzero coordinate axis; for example, normal (0,0,1)
                // with d = -5 gives (0,0,5). A zero normal gives world zero.
                if (m_normal.X != 0.0)
                    pointOnPlane.X = -m_d / m_normal.X;
                else if (m_normal.Y != 0.0)
                    pointOnPlane.Y = -m_d / m_normal.Y;
                else if (m_normal.Z != 0.0)
                    pointOnPlane.Z = -m_d / m_normal.Z;
            
                return pointOnPlane;
            }
        }

        /// <summary>
        /// Transforms this plane by the specified matrix.
        /// </summary>
        /// <param name="xform">The transform to derive points from.</param>
        public void Transform(Matrix3D xform) {
            // Normal returns a copy, so the in-place transforms below leave m_normal unchanged
            // until Set stores the new values.
            Vector3D normal = this.Normal;
            Point3D pointOnPlane = this.Point;

            // The normal goes through the same matrix as the points, which keeps it perpendicular
            // to the plane only when the matrix has no non-uniform scale or shear.
            normal.TransformBy(xform);
            pointOnPlane.TransformBy(xform);
            Set(pointOnPlane, normal);
        }
    }
} // end of namespace Dravidor.Business.Geometry
