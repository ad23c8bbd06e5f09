/*
 * Extension methods that give doubles tolerance-based equality tests by forwarding each call to
 * GeometryHelper. The forms without a tolerance use POINT_TOLERANCE (1e-10), and every test is
 * inclusive, so two values exactly 1e-10 apart still compare equal. The Not forms return the
 * negation of the matching equal test.
 */
namespace Dravidor.Business
{
    public static class DoubleExtensions
    {
        public static bool IsEqualTo(this double thisValue, double value)
        {
            return GeometryHelper.IsEqualTo(thisValue, value);
        }

        public static bool IsNotEqualTo(this double thisValue, double value)
        {
            return !GeometryHelper.IsEqualTo(thisValue, value);
        }

        /// <summary>
        /// The tolerance is checked with &lt;= against the absolute difference, so with tolerance
        /// 0.5 the values 1.0 and 1.5 compare equal, and a negative tolerance makes every
        /// comparison false.
        /// </summary>
        public static bool IsEqualTo(this double thisValue, double value, double tolerance)
        {
            return GeometryHelper.IsEqualTo(thisValue, value, tolerance);
        }

        public static bool IsNotEqualTo(this double thisValue, double value, double tolerance)
        {
            return !GeometryHelper.IsEqualTo(thisValue, value, tolerance);
        }

        /// <summary>
        /// Within RADIAN_TOLERANCE as angles. Angles are wrapped, so 0 and 2π compare equal.
        /// </summary>
        public static bool IsEqualToRadians(this double value, double radians)
        {
            return GeometryHelper.IsEqualToRadians(value, radians);
        }

        public static bool IsEqualToZero(this double value)
        {
            return GeometryHelper.IsEqualTo(value, 0);
        }

        public static bool IsEqualToZero(this double value, double tolerance)
        {
            return GeometryHelper.IsEqualTo(value, 0, tolerance);
        }

        public static bool IsNotEqualToZero(this double value)
        {
            return !GeometryHelper.IsEqualTo(value, 0);
        }

        /// <summary>
        /// Compares against the plain number 90, not π/2, so it fits angles in degrees; RAD90
        /// (about 1.5708) returns false here.
        /// </summary>
        public static bool IsEqualToNinety(this double value)
        {
            return GeometryHelper.IsEqualTo(value, 90);
        }

        public static bool IsEqualToNinety(this double value, double tolerance)
        {
            return GeometryHelper.IsEqualTo(value, 90, tolerance);
        }

        public static bool IsNotEqualToNinety(this double value)
        {
            return !GeometryHelper.IsEqualTo(value, 90);
        }

    }
}
