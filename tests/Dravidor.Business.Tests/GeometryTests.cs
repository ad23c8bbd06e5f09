/*
 * Tests the geometry types: angle and rounding helpers on doubles, vectors, points, 4x4 matrices,
 * planes and coordinate frames. AssertPoint compares a point by turning both sides into vectors
 * and calling IsEqualTo with a 1e-9 tolerance. Transform builds a point and runs it through the
 * static TransformBy. Streamable counts MarkDirty calls so the Load methods' dirty marking can be
 * checked. Expected values are worked results of rotations, mirrors and scalings, compared within
 * tolerances.
 */
using System;
using System.Collections.Generic;
using Dravidor.Business.Geometry;
using Xunit;

namespace Dravidor.Business.Tests
{
    public class GeometryTests
    {
        private const double PI = Math.PI;

        /// <summary>
        /// The tolerance absorbs rounding from trigonometric matrices; the message shows both
        /// points.
        /// </summary>
        private static void AssertPoint(double x, double y, double z, Point3D point)
        {
            Assert.True(new Vector3D(x, y, z).IsEqualTo(new Vector3D(point.X, point.Y, point.Z), 1e-9), "Expected " + x + ", " + y + ", " + z + " but was " + point);
        }

        /// <summary>
        /// The static TransformBy returns a new point.
        /// </summary>
        private static Point3D Transform(double x, double y, double z, Matrix3D xform)
        {
            return Point3D.TransformBy(new Point3D(x, y, z), xform);
        }

        /// <summary>
        /// Only MarkDirty does anything: it counts calls.
        /// </summary>
        private class Streamable : IStreamable
        {
            public int Dirty;
            public void MarkDirty() { Dirty++; }
            public void WriteFields(IStreamWriter writer) { }
            public object BeginReadValues() { return null; }
            public void LoadField(object readController, int fieldId, object value) { }
            public IStreamable GetChild(object readController, int childId) { return null; }
            public void EndReadValues(object readController) { }
        }

        #region Angles and rounding
        [Fact]
        public void ConvertsAnglesAndRounds()
        {
            Assert.Equal(PI, 180.0.DegreeToRadian(), 12);
            Assert.Equal(90.0, (PI / 2).RadianToDegree(), 12);
            // Negative degrees wrap into 0 to 360: -30 becomes 330.
            Assert.Equal(330.0, (-30.0).Angle360(), 12);
            // Radians2PI wraps into 0 to 2π: -π/2 becomes 3π/2; Radians1PI maps 3π/2 to -π/2.
            Assert.Equal(3 * PI / 2, (-PI / 2).Radians2PI(), 12);
            Assert.Equal(-PI / 2, (3 * PI / 2).Radians1PI(), 12);
            // Round takes a step and a mode: 638.473 rounded up to a multiple of 2 is 640.
            Assert.Equal(640.0, 638.473.Round(2, GeometryHelper.RoundMode.Up));
            Assert.Equal(3, 2.5.RoundToNearestInt());
            Assert.Equal(0.0, GeometryHelper.RadiansCompare(0.5, 0.5 + 2 * PI), 12);
            Assert.True(GeometryHelper.IsEqualToRadians(0, GeometryHelper.PIx2));
            // Bounds may come in either order, with a small tolerance.
            Assert.True(5.00000000005.IsInRange(5, 0));
            Assert.True(90.00000000001.IsEqualToNinety());
            Assert.True(1e-11.IsEqualToZero());
        }

        [Fact]
        public void AnglesWrapIntoTheirRanges()
        {
            Assert.Equal(5.0, 725.0.Angle360(), 12);
            // A tiny negative angle is expected back as its positive size, 1e-12, not as a value
            // just under a full turn.
            Assert.Equal(1e-12, (-1e-12).Angle360());
            Assert.Equal(1e-12, (-1e-12).Radians2PI());
            // π stays π, so that end of the range is kept.
            Assert.Equal(PI, PI.Radians1PI());
            // The difference is taken the short way across zero: 2π − 1e-12 less 1e-12 is −2e-12.
            Assert.Equal(-2e-12, GeometryHelper.RadiansCompare(2 * PI - 1e-12, 1e-12), 15);

            // Angles either side of the wrap, 0 and 2π, and −π and π all compare equal.
            Assert.True(GeometryHelper.IsEqualToRadians(2 * PI - 1e-12, 1e-12));
            Assert.True(0.0.IsEqualToRadians(2 * PI));
            Assert.True((-PI).IsEqualToRadians(PI));
            Assert.False(0.1.IsEqualToRadians(0.2));
        }

        /// <summary>
        /// Step 2: Nearest gives 638.473 → 638, and halves go away from zero, 3 → 4 and −3 → −4. Up
        /// takes −638.473 to −640, while 4.00000000001 stays 4 within tolerance. Down takes 639.9
        /// to 638, but 5.99999999999 counts as 6. Step 0 leaves the number unchanged.
        /// </summary>
        [Theory]
        [InlineData(638.473, 2, GeometryHelper.RoundMode.Nearest, 638)]
        [InlineData(3, 2, GeometryHelper.RoundMode.Nearest, 4)]
        [InlineData(-3, 2, GeometryHelper.RoundMode.Nearest, -4)]
        [InlineData(-638.473, 2, GeometryHelper.RoundMode.Up, -640)]
        [InlineData(4.00000000001, 2, GeometryHelper.RoundMode.Up, 4)]
        [InlineData(639.9, 2, GeometryHelper.RoundMode.Down, 638)]
        [InlineData(5.99999999999, 2, GeometryHelper.RoundMode.Down, 6)]
        [InlineData(1.234, 0, GeometryHelper.RoundMode.Up, 1.234)]
        public void RoundModes(double number, double div, GeometryHelper.RoundMode mode, double expected)
        {
            Assert.Equal(expected, number.Round(div, mode), 9);
        }

        [Fact]
        public void RoundingToIntegersAndRanges()
        {
            // Halves round away from zero, unlike Math.Round's default; a value one ulp below 3
            // gives 3.
            Assert.Equal(-3, (-2.5).RoundToNearestInt());
            Assert.Equal(3, 2.9999999999999996.RoundToNearestInt());
            // Both numbers round to step 0.2 first: 1.04 and 0.96 both become 1.0, so the
            // difference is 0.
            Assert.Equal(0.0, 1.04.RoundCompare(0.96, 0.2), 12);
            Assert.False(5.1.IsInRange(0, 5));
            Assert.False((-0.1).IsInRange(5, 0));
        }
        #endregion

        #region Vectors
        [Fact]
        public void CalculatesWithVectors()
        {
            Vector3D x = Vector3D.XAxis;
            Vector3D y = Vector3D.YAxis;
            Vector3D v = new Vector3D(3, 4, 0);

            Assert.Equal(0.0, x.DotProduct(y));
            // Vector equality compares values, so a computed cross product equals ZAxis.
            Assert.Equal(Vector3D.ZAxis, x.CrossProduct(y));
            Assert.Equal(5.0, v.Length);
            Assert.Equal(PI / 2, x.AngleTo(y), 12);
            Assert.Equal(PI / 2, x.AngleOnPlane(y, Vector3D.ZAxis), 12);
            Assert.Equal(new Vector3D(0.6, 0.8, 0), v.GetNormal());
            // Project gives the component along a direction whose sign does not matter: (3,4,0)
            // onto −X is (3,0,0).
            Assert.Equal(new Vector3D(3, 0, 0), v.Project(-x));
            Assert.Equal(Vector3D.VectorDirection.Opposite, x.VectorCompare(-x));
            Assert.Equal(y, Vector3D.RotateBy(x, PI / 2, Vector3D.ZAxis));
            // Transforming a vector ignores translation and the centre of rotation, so X still
            // turns to Y.
            Assert.Equal(y, x.GetTransformedCopy(Matrix3D.Rotate(PI / 2, Matrix3D.Z, new Point3D(5, 5, 5))));

            List<string> changed = new List<string>();
            v.PropertyChanged += (s, e) => changed.Add(e.PropertyName);
            // Normalising (3,4,0) changes X and Y; Z stays 0 and raises no event.
            v.Normalise();
            Assert.Equal(new[] { "X", "Y" }, changed);

            Streamable streamable = new Streamable();
            // LoadZ marks the streamable dirty once and raises no PropertyChanged.
            v.LoadZ(streamable, 2);
            Assert.Equal(2.0, v.Z);
            Assert.Equal(1, streamable.Dirty);
            Assert.Equal(new[] { "X", "Y" }, changed);
        }

        [Fact]
        public void VectorComparisonsAndLoadsUseTolerances()
        {
            Vector3D zero = new Vector3D();
            // A zero vector gives cosine 0 and Different rather than failing.
            Assert.Equal(0.0, zero.CosineTo(Vector3D.XAxis));
            Assert.Equal(Vector3D.VectorDirection.Different, zero.VectorCompare(Vector3D.XAxis));
            // Direction tests allow a small angle: a 1e-6 sideways offset still counts, 1e-4 does
            // not; opposite directions count as parallel.
            Assert.True(new Vector3D(2, 0, 0).IsCodirectionalTo(new Vector3D(1, 1e-6, 0)));
            Assert.True(new Vector3D(2, 0, 0).IsParallelTo(new Vector3D(-1, 0, 0)));
            Assert.False(new Vector3D(1, 0, 0).IsParallelTo(new Vector3D(1, 1e-4, 0)));
            // Equality allows tiny differences, and hashing agrees, so 0.1 + 0.2 is found in a set
            // holding 0.3.
            Assert.Equal(new Vector3D(1, 2, 3), new Vector3D(1 + 1e-11, 2, 3));
            Assert.Contains(new Vector3D(0.1 + 0.2, 0, 0), new HashSet<Vector3D> { new Vector3D(0.3, 0, 0) });
            Assert.Equal(PI / 4, new Vector3D(1, 0, 1).AngleToXYPlane(), 12);
            // XYangle ignores Z and measures in 0 to 2π, so pointing along −Y gives 3π/2.
            Assert.Equal(3 * PI / 2, new Vector3D(0, -1, 5).XYangle(), 12);
            zero.Normalise();
            Assert.Equal(new Vector3D(), zero);

            Vector3D v = new Vector3D(1, 2, 3);
            int changes = 0;
            v.PropertyChanged += (s, e) => changes++;
            Streamable streamable = new Streamable();
            // A load within tolerance of the current value neither marks dirty nor raises events,
            // nor does setting Y to itself; only the indexer write to Z raises a change.
            v.LoadX(streamable, 1 + 1e-12);
            v.Y = 2;
            v[2] = 4;
            Assert.Equal(0, streamable.Dirty);
            Assert.Equal(1, changes);
            // Indices run 0 to 2.
            Assert.Throws<IndexOutOfRangeException>(() => v[3]);
        }

        /// <summary>
        /// Axis-aligned, near-axis and skewed normals for the axis choosers.
        /// </summary>
        public static IEnumerable<object[]> Normals()
        {
            yield return new object[] { 0.0, 0.0, 1.0 };
            yield return new object[] { 0.01, -0.01, -1.0 };
            yield return new object[] { 1.0, 0.0, 0.0 };
            yield return new object[] { 1.0, 2.0, 3.0 };
            yield return new object[] { 0.0, 1.0, 0.0 };
        }

        [Theory]
        [MemberData(nameof(Normals))]
        public void AxisChoosersGiveUnitAxesAtRightAngles(double x, double y, double z)
        {
            Vector3D normal = new Vector3D(x, y, z);
            Vector3D xAxis, yAxis, zAxis;

            // ChooseXYaxis gives unit X and Y whose cross product is the unit normal, so the
            // normal acts as Z.
            normal.ChooseXYaxis(out xAxis, out yAxis);
            Assert.Equal(1.0, xAxis.Length, 12);
            Assert.Equal(1.0, yAxis.Length, 12);
            Assert.Equal(normal.GetNormal(), xAxis.CrossProduct(yAxis));

            // ChooseYZaxis treats the normal as X: unit normal crossed with Y gives Z.
            normal.ChooseYZaxis(out yAxis, out zAxis);
            Assert.Equal(1.0, yAxis.Length, 12);
            Assert.Equal(1.0, zAxis.Length, 12);
            Assert.Equal(zAxis, normal.GetNormal().CrossProduct(yAxis));
        }
        #endregion

        #region Points
        [Fact]
        public void MovesPoints()
        {
            Point3D point = new Point3D(1, 2, 3);
            Point3D copy = new Point3D(point);
            copy.X = 9;
            Assert.Equal(1.0, point.X);

            AssertPoint(2, 2, 3, point + Vector3D.XAxis);
            // Point minus point is a Vector3D: (1,2,3) − (9,2,3) = (−8,0,0).
            Assert.Equal(new Vector3D(-8, 0, 0), point - copy);
            AssertPoint(-1, -2, -3, -point);

            // The static form leaves its argument unchanged; the instance form alters the point
            // itself. Rotating (1,2,3) by π/2 about Z gives (−2,1,3), then moving 10 along X gives
            // (8,1,3).
            Point3D moved = Point3D.TransformBy(point, Matrix3D.Rotate(PI / 2, Matrix3D.Z));
            moved.TransformBy(Matrix3D.Displacement(new Point3D(10, 0, 0)));
            AssertPoint(8, 1, 3, moved);
            AssertPoint(1, 2, 3, point);
            // ToString uses two decimals in the current culture, matched by formatting the
            // expectation alike.
            Assert.Equal(string.Format("{0:0.00}, {1:0.00}, {2:0.00}", 8.0, 1.0, 3.0), moved.ToString());
            // Origin returns a new point each read, so changing one cannot alter later reads.
            Assert.NotSame(Point3D.Origin, Point3D.Origin);
        }
        #endregion

        #region Matrices
        [Fact]
        public void CombinesMatrices()
        {
            Matrix3D rotate = Matrix3D.Rotate(PI / 3, Matrix3D.X, new Point3D(1, 2, 3));
            Matrix3D move = Matrix3D.Displacement(new Point3D(10, 0, 0));
            Matrix3D both = move * rotate;

            Assert.True((both * both.Inverse()).IsIdentity);
            Assert.True(rotate.Transpose().PostMultiply(Matrix3D.Rotate(PI / 3, Matrix3D.X)).IsIdentity);
            // Uniform scale 2 gives determinant 2³ = 8, wherever the centre lies.
            Assert.Equal(8.0, Matrix3D.Scale(2, new Point3D(1, 1, 1)).Determinant, 12);
            Assert.Equal(new Vector3D(10, 0, 0), move.Translation);
            // Mirroring in z = 4: z = 7 is 3 above, so it maps to 1.
            AssertPoint(1, 2, 1, Transform(1, 2, 7, Matrix3D.Mirror(new Point3D(0, 0, 4), Vector3D.ZAxis)));
            // Scaling by 2 about (1,0,0): 3 is 2 from the centre and becomes 4 from it, at 5.
            AssertPoint(5, 0, 0, Transform(3, 0, 0, Matrix3D.Scale(2, new Point3D(1, 0, 0))));

            Matrix3D toPlane = Matrix3D.WorldToPlane(new Point3D(0, 0, 5), Vector3D.ZAxis);
            // WorldToPlane sends points on the plane to z = 0, and PlaneToWorld is its inverse.
            Assert.Equal(0.0, Transform(3, 4, 5, toPlane).Z, 12);
            Assert.True(Matrix3D.Multiply(Matrix3D.PlaneToWorld(new Point3D(0, 0, 5), Vector3D.ZAxis), toPlane).IsIdentity);

            Matrix3D ucs = Matrix3D.UcsToWcs(new Point3D(1, 1, 1), Vector3D.YAxis, -Vector3D.XAxis);
            // The frame maps (1,0,0) to its origin plus world Y, (1,2,1).
            AssertPoint(1, 2, 1, Transform(1, 0, 0, ucs));
            Assert.Equal(new Vector3D(0, -1, 0), ucs.XAxis);
            Assert.Equal(Vector3D.ZAxis, ucs.ZAxis);

            Matrix3D scale = Matrix3D.Scale(2, Point3D.Origin);
            Assert.Equal(new Vector3D(2, 2, 2), scale.ScaleFactors);
            // A zero component leaves that axis's scale as it was: (6,0,0) on scale 2 gives
            // (6,2,2).
            scale.ScaleFactors = new Vector3D(6, 0, 0);
            Assert.Equal(new Vector3D(6, 2, 2), scale.ScaleFactors);
            Assert.Equal(new Vector3D(1, 1, 1), Matrix3D.Rotate(PI / 2, Matrix3D.Z).ScaleFactors);
        }

        [Fact]
        public void TranslationIsTheLastColumn()
        {
            Matrix3D move = Matrix3D.Displacement(new Point3D(1, 2, 3));
            Assert.Equal(new Vector3D(1, 2, 3), move.Translation);

            move.Translation = new Vector3D(4, 5, 6);
            AssertPoint(4, 5, 6, Point3D.TransformBy(Point3D.Origin, move));
            // The bottom row stays 0,0,0,1, so translation sits in the last column and vectors
            // ignore it.
            Assert.Equal(new[] { 0.0, 0.0, 0.0, 1.0 }, new[] { move.Values[3, 0], move.Values[3, 1], move.Values[3, 2], move.Values[3, 3] });
            Assert.Equal(Vector3D.XAxis, Vector3D.TransformBy(Vector3D.XAxis, move));
        }

        [Fact]
        public void InverseUndoesARotationWithAMove()
        {
            Matrix3D xform = Matrix3D.Rotate(0.7, new Vector3D(1, 2, 3), new Point3D(4, -5, 6));
            xform.PreMultiply(Matrix3D.Displacement(new Point3D(1, 1, 1)));

            // The round trip through Inverse returns the start point; a rotation with a move keeps
            // volume, so the determinant is 1.
            AssertPoint(7, 8, 9, Point3D.TransformBy(Transform(7, 8, 9, xform), xform.Inverse()));
            Assert.True(Matrix3D.Multiply(xform.Inverse(), xform).IsIdentity);
            Assert.Equal(1.0, xform.Determinant, 12);

            Matrix3D flat = new Matrix3D();
            flat.ScaleFactors = new Vector3D(1, 1, 1);
            // With a zero Z axis the matrix is singular, and the test expects Inverse to give the
            // identity instead of throwing.
            flat.SetAxis(Matrix3D.Z, new Vector3D());
            Assert.True(flat.Inverse().IsIdentity);
        }

        [Fact]
        public void MirrorsRotatesAndScalesAboutAPoint()
        {
            // Y and Z through (1,0,0) span the plane x = 1: (3,2,3) is 2 beyond it and lands at
            // −1, while points on it stay.
            Matrix3D mirror = Matrix3D.Mirror(new Point3D(1, 0, 0), Vector3D.YAxis, Vector3D.ZAxis);
            AssertPoint(-1, 2, 3, Transform(3, 2, 3, mirror));
            AssertPoint(1, 7, 7, Transform(1, 7, 7, mirror));
            Assert.Equal(-1.0, mirror.Determinant, 12);
            // X and (1,1,0) span the XY plane, so in-plane points stay and z flips sign.
            Matrix3D slanted = Matrix3D.Mirror(Point3D.Origin, Vector3D.XAxis, new Vector3D(1, 1, 0));
            AssertPoint(1, 1, 0, Transform(1, 1, 0, slanted));
            AssertPoint(0, 0, -3, Transform(0, 0, 3, slanted));

            // About Z through (1,1,0): offset (1,0,0) turns to (0,1,0), giving (1,2,0).
            AssertPoint(1, 2, 0, Transform(2, 1, 0, Matrix3D.Rotate(PI / 2, Matrix3D.Z, new Point3D(1, 1, 0))));
            AssertPoint(0, 1, 1, Transform(1, 0, 1, Matrix3D.Rotate(PI / 2, Vector3D.ZAxis, Point3D.Origin)));

            Matrix3D scale = Matrix3D.Scale(3, new Point3D(1, 1, 1));
            AssertPoint(1, 1, 1, Transform(1, 1, 1, scale));
            // Scale 3 about (1,1,1): offset (−1,1,0) becomes (−3,3,0), giving (−2,4,1).
            AssertPoint(-2, 4, 1, Transform(0, 2, 1, scale));
        }

        [Fact]
        public void AlignsCoordinateSystems()
        {
            Coordinates3D from = new Coordinates3D();
            Coordinates3D to = new Coordinates3D(new Point3D(0, 0, 10), Vector3D.YAxis, -Vector3D.XAxis, Vector3D.ZAxis);
            // MakeMatrix maps the first frame onto the second: world X lands on the target's X,
            // world Y, from (0,0,10), giving (0,1,10).
            Matrix3D align = Coordinates3D.MakeMatrix(from, to);
            AssertPoint(0, 1, 10, Transform(1, 0, 0, align));

            Point3D origin;
            Vector3D xAxis, yAxis, zAxis;
            align.CoordinateSystem(out origin, out xAxis, out yAxis, out zAxis);
            AssertPoint(0, 0, 10, origin);
            Assert.Equal(Vector3D.YAxis, xAxis);
        }
        #endregion

        #region Planes
        [Fact]
        public void MeasuresAndIntersectsPlanes()
        {
            // The normal need not be unit length; distances still come out true.
            Plane3D plane = new Plane3D(new Point3D(0, 0, 5), new Vector3D(0, 0, 2));
            double distance;
            Assert.True(plane.DistanceTo(Point3D.Origin, out distance));
            Assert.Equal(5.0, distance, 12);
            AssertPoint(1, 2, 5, plane.Project(new Point3D(1, 2, 9)));

            Point3D hit;
            // With the last flag true only hits between the two points count.
            Assert.True(plane.Intersect(Point3D.Origin, new Point3D(0, 0, 10), out hit, true));
            AssertPoint(0, 0, 5, hit);

            Plane3D tilted = new Plane3D(new Point3D(0, 0, 0), new Point3D(0, 1, 0), new Point3D(1, 0, 1));
            // The plane through the Y axis and (1,0,1) leans 45° from horizontal, so the angle is
            // π/4.
            Assert.Equal(PI / 4, plane.AngleTo(tilted), 12);
            plane.Transform(Matrix3D.Displacement(new Point3D(0, 0, 1)));
            Assert.True(plane.DistanceTo(Point3D.Origin, out distance));
            // Moving the plane up 1 makes the distance 6.
            Assert.Equal(6.0, distance, 12);
        }

        [Fact]
        public void IntersectionInsideOutsideAndParallel()
        {
            Plane3D plane = new Plane3D(new Point3D(0, 0, 5), Vector3D.ZAxis);
            Point3D hit;

            // Without the flag the line is extended past the second point to meet z = 5.
            Assert.True(plane.Intersect(new Point3D(1, 1, 0), new Point3D(1, 1, 2), out hit));
            AssertPoint(1, 1, 5, hit);
            // The hit lies outside the segment, so the result is false, yet the hit point is still
            // set.
            Assert.False(plane.Intersect(new Point3D(1, 1, 0), new Point3D(1, 1, 2), out hit, true));
            AssertPoint(1, 1, 5, hit);
            // An end point on the plane counts as inside.
            Assert.True(plane.Intersect(new Point3D(0, 0, 10), new Point3D(0, 0, 5), out hit, true));
            Assert.False(plane.Intersect(Point3D.Origin, new Point3D(1, 0, 0), out hit));
        }

        [Fact]
        public void PlaneRulesForDegenerateAndOpposingNormals()
        {
            double distance;
            // A default plane has no normal: DistanceTo gives false and positive infinity, AngleTo
            // gives 0.
            Plane3D empty = new Plane3D();
            Assert.False(empty.DistanceTo(Point3D.Origin, out distance));
            Assert.Equal(double.PositiveInfinity, distance);
            Assert.Equal(0.0, empty.AngleTo(new Plane3D(Point3D.Origin, Vector3D.XAxis)));

            Plane3D up = new Plane3D(Point3D.Origin, Vector3D.ZAxis);
            Plane3D down = new Plane3D(new Point3D(0, 0, 3), -Vector3D.ZAxis);
            // Opposite normals give an angle of 0, not π; a plane against itself also gives 0
            // despite rounding.
            Assert.Equal(0.0, up.AngleTo(down), 12);
            Plane3D sloped = new Plane3D(Point3D.Origin, new Vector3D(1, 0, 2));
            Assert.Equal(0.0, sloped.AngleTo(sloped), 12);
            Assert.True(up.DistanceTo(down, out distance));
            Assert.Equal(3.0, distance, 12);
            // Normal direction follows point order: (1,0,0) then (0,1,0) from the origin gives −Z.
            Assert.Equal(-Vector3D.ZAxis, new Plane3D(Point3D.Origin, new Point3D(1, 0, 0), new Point3D(0, 1, 0)).Normal);
        }
        #endregion

        #region Coordinate systems
        [Fact]
        public void MapsBetweenCoordinateSystems()
        {
            Coordinates3D ucs = new Coordinates3D(new Point3D(5, 0, 0), Vector3D.XAxis, Vector3D.YAxis, Vector3D.ZAxis);
            // UcsToWcs adds the frame origin: (1,0,0) becomes (6,0,0); WcsToUcs undoes it.
            Point3D world = Point3D.TransformBy(new Point3D(1, 0, 0), ucs.UcsToWcs());
            AssertPoint(6, 0, 0, world);
            AssertPoint(1, 0, 0, Point3D.TransformBy(world, ucs.WcsToUcs()));

            // A frame from a matrix takes its origin from the translation.
            Coordinates3D fromMatrix = new Coordinates3D(Matrix3D.Displacement(new Point3D(1, 2, 3)));
            AssertPoint(1, 2, 3, fromMatrix.Origin);

            Coordinates3D plane = new Coordinates3D();
            // The origin goes to the point, and the unit axes are right-handed with Z along the
            // normal.
            plane.SetFromPlane(new Point3D(0, 0, 5), new Vector3D(0, 0, 3));
            AssertPoint(0, 0, 5, plane.Origin);
            Assert.Equal(plane.ZAxis.GetNormal(), plane.XAxis.CrossProduct(plane.YAxis));
            Assert.Equal("O 5.00, 0.00, 0.00, X 1.00, 0.00, 0.00, Y 0.00, 1.00, 0.00, Z 0.00, 0.00, 1.00", ucs.ToString());
        }

        [Fact]
        public void TransformingAFrameMovesOnlyThatFrame()
        {
            Coordinates3D first = new Coordinates3D();
            Coordinates3D second = new Coordinates3D();
            // The copy leaves the source frame alone; rotating about Z through (1,0,0) takes
            // offset (−1,0,0) to (0,−1,0), so the copy's origin is (1,−1,0) and its X turns to Y.
            Coordinates3D copy = first.GetTransformedCopy(Matrix3D.Rotate(PI / 2, Matrix3D.Z, new Point3D(1, 0, 0)));
            first.TransformBy(Matrix3D.Displacement(new Point3D(1, 2, 3)));

            AssertPoint(1, 2, 3, first.Origin);
            // Moving one default frame leaves another at the origin, so defaults share no origin
            // instance.
            AssertPoint(0, 0, 0, second.Origin);
            AssertPoint(1, -1, 0, copy.Origin);
            Assert.Equal(Vector3D.YAxis, copy.XAxis);

            // Clone copies the origin too, so changing the clone's origin leaves the source's.
            Coordinates3D clone = second.Clone();
            clone.Origin.X = 7;
            AssertPoint(0, 0, 0, second.Origin);
            // SetFromNormal makes the normal the Z axis.
            second.SetFromNormal(Vector3D.XAxis);
            Assert.Equal(Vector3D.XAxis, second.ZAxis);
        }
        #endregion
    }
}
