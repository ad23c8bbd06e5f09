/*
 * Converts between nullable and plain values for Boolean, Byte, Double, Int32 and String, treating
 * null and the type's zero or empty value as interchangeable. The To... methods turn null into
 * false, 0, 0.0 or String.Empty, and the ToNullable... methods turn those values back into null.
 * Doubles count as zero within an absolute tolerance through the private IsEqualTo helpers.
 */
using System;

namespace Dravidor.Business.Dal
{
    public static class DalHelper
    {
        #region Bool ...

        public static Boolean ToBool(this Boolean? value)
        {
            if (value.HasValue) return value.Value; else return false;
        }

        public static Boolean? ToNullableBool(this Boolean value)
        {
            // False maps to null and true stays true, so ToNullableBool followed by ToBool gives
            // back the original value.
            if (!value) return null; else return value;
        }

        #endregion // Bool ...

        #region Byte ...

        public static Byte ToByte(this Byte? value)
        {
            if (value.HasValue) return value.Value; else return 0;
        }

        public static Byte? ToNullableByte(this Byte value)
        {
            if (value == 0) return null; else return value;
        }

        #endregion // Byte ...

        #region Double ...

        /// <summary>
        /// Absolute tolerance for double comparison: ToNullableDouble turns 1e-11 into null but
        /// keeps 1e-9.
        /// </summary>
        private const Double TOLERANCE = 0.0000000001;

        public static Double ToDouble(this Double? value)
        {
            if (value.HasValue) return value.Value; else return 0.0;
        }

        public static Double? ToNullableDouble(this Double value)
        {
            if (IsEqualToZero(value)) return null; else return value;
        }

        #endregion // Double ...

        #region Integer ...

        public static Int32 ToInteger(this Int32? value)
        {
            if (value.HasValue) return value.Value; else return 0;
        }

        public static Int32? ToNullableInteger(this Int32 value)
        {
            if (value == 0) return null; else return value;
        }

        #endregion // Integer ...

        #region String ...

        public static String ToStringEmpty(this String value)
        {
            if (value != null) return value; else return string.Empty;
        }

        /// <summary>
        /// Replaces a null variable in place with String.Empty and leaves any other value
        /// untouched.
        /// </summary>
        public static void ToStringEmpty(ref String value)
        {
            if (value == null) value = string.Empty;
        }

        public static String ToNullableString(this String value)
        {
            // Only exactly empty strings become null; " " is returned unchanged and null stays
            // null.
            if (value == string.Empty) return null; else return value;
        }

        #endregion // String ...

        #region IsEqualTo - To compare with tolerance

        private static Boolean IsEqualTo(Double num1, Double num2, Double tolerance)
        {
            // The bound is inclusive, so a difference exactly equal to the tolerance still counts
            // as equal.
            return Math.Abs(num1 - num2) <= tolerance;
        }

        private static Boolean IsEqualTo(Double num1, Double num2)
        {
            return IsEqualTo(num1, num2, TOLERANCE);
        }

        private static Boolean IsEqualToZero(Double num1)
        {
            return IsEqualTo(num1, 0);
        }

        #endregion // IsEqualTo - To compare with tolerance
    }
}
