using System;


namespace Dravidor.Business
{
    public static class GeometryHelper
    {
        public enum Axis
        {
            X = 0,
            Y = 1,
            Z = 2
        }

        public enum RoundMode
        {
            Nearest = 0,
            Up = 1,
            Down = 2
        }

        /// <summary>
        /// Absolute tolerances used by every default comparison in this class.
        /// </summary>
        public const double POINT_TOLERANCE = 1e-10;
        public const double VECTOR_TOLERANCE = 1e-10;

        #region Angle Constants
        public const double RADIAN_TOLERANCE = 1e-10;
        public const double DEGREE_TOLERANCE = 1E-10;

        /// <summary>
        /// Radian to Degree Coversion Constant
        /// <remarks>57.29577951308232</remarks>
        /// </summary>
        public const double RADIAN = 180.0 / Math.PI;

        /// <summary>
        /// 2π Radians
        /// </summary>
        public const double PIx2 = Math.PI * 2;

        /// <summary>
        /// 0 Radians is 0 Degrees.
        /// </summary>
        public const double RAD0 = 0;

        /// <summary>
        /// 45 Degree (fortyfive degree angle) equivalent in Radians.
        /// </summary>
        public const double RAD45 = Math.PI / 4;

        /// <summary>
        /// 90 Degree (ninety degree angle) equivalent in Radians.
        /// </summary>
        public const double RAD90 = Math.PI / 2;

        /// <summary>
        /// 135 Degree (onehundredandthirtyfive degree angle) equivalent in Radians.
        /// </summary>
        public const double RAD135 = Math.PI * 3 / 4;

        /// <summary>
        /// 180 Degree (One hundred and eighty degree angle) equivalent in Radians.
        /// </summary>
        public const double RAD180 = Math.PI;

        /// <summary>
        /// 225 Degree (twohundredandtwentyfive degree angle) equivalent in Radians.
        /// </summary>
        public const double RAD225 = Math.PI * 5 / 4;

        /// <summary>
        /// 270 Degree (twohundredandseventy degree angle) equivalent in Radians.
        /// </summary>
        public const double RAD270 = Math.PI * 3 / 2;

        /// <summary>
        /// 315 Degree (thirtfifteen degree angle) equivalent in Radians.
        /// </summary>
        public const double RAD315 = Math.PI * 7 / 4;

        /// <summary>
        /// 360 Degree (three hundred and sixty degree angle) equivalent in Radians.
        /// </summary>
        public const double RAD360 = Math.PI * 2;
        #endregion

        #region DegreeToRadian / RadianToDegree	methods
        /// <summary>
        /// Returns an angle in radians from degrees angle of the lefthand operand (this)and 
        /// the <paramref name="degrees"/> angle of the righthand operand.
        /// </summary>
        /// <param name="degrees"></param>
        public static double DegreeToRadian(this double degrees)
        {
            // Example: 180 / 57.2957... gives π.
            return (degrees / RADIAN);

        }

        /// <summary>
        /// Returns an angle in degrees from radian angle of the lefthand operand (this)and 
        /// the <paramref name="radians"/> angle of the righthand operand.
        /// </summary>
        /// <param name="radians"></param>
        public static double RadianToDegree(this double radians)
        {
            return (radians * RADIAN);
        }

        #endregion

        /// <summary>
        /// Returns the angle in Degrees in the range 0 >= degrees > +360
        /// </summary>
        /// <param name="degrees"></param>
        /// <returns></returns>
        public static double Angle360(this double degrees)
        {

            // C# % keeps the dividend's sign. -30 % 360 is -30, which becomes 330 below; 725 gives
            // 5.
            double angle = degrees % 360;

            // Tiny negatives within tolerance are not wrapped. Math.Abs turns them into tiny
            // positives, so -1e-12 gives 1e-12 rather than nearly 360.
            if (angle < -RADIAN_TOLERANCE) 
                angle += 360;

            return Math.Abs(angle);
        }

        /// <summary>
        /// Returns the angle in radians in the range 0 >= angle > 2PI
        /// </summary>
        /// <param name="radians"></param>
        /// <returns></returns>
        public static double Radians2PI(this double radians)
        {
            // Same wrapping in radians: -π/2 gives 3π/2.
            double angle = radians % PIx2;

            if(angle < - RADIAN_TOLERANCE)
                angle += PIx2;

            return Math.Abs(angle);
        }

        /// <summary>
        /// Returns the angle in radians in the range -PI >= angle >= PI
        /// </summary>
        /// <param name="radians"></param>
        /// <returns></returns>
        public static double Radians1PI(this double radians)
        {
            double angle = Radians2PI(radians);

            // Values above π move to the negative side; exactly π stays π. Example: 3π/2 gives
            // -π/2.
            if (angle > RAD180) 
                angle -= PIx2;

            return angle;
        }
        
        
        
        /// <summary>
        /// Rounds a number to a multiple of the divisor.
        /// </summary>
        /// <param name="number">Number to Round</param>
        /// <param name="div">Round Divisor</param>
        /// <param name="mode">Round Mode</param>
        /// <returns>The Rounded number based on the div and mode passed
        /// <example>Rouding of 638.473 For div  = 2 :<code><br/>
        /// y = Round(X,        2.0,   Nearest); Res:638.0 <br/>
        /// y = Round (638.473, 2.0,   Down);    Res:638.0<br/>
        /// y = Round (638.473, 2.0,   Up);      Res:640.0
        /// y = Round (638.473, 2.0,   Nearest); Res:638.0
        /// </code>
        ///  </example>
        /// </returns>
        public static double Round(this double number, double div, RoundMode mode)
        {
            double rem = 0;
            bool isNeg;

            // Rounding works on the magnitude and the sign is restored at the end. Up and Down
            // therefore round away from and toward zero: Round(-638.473, 2, Up) is -640.
            if (isNeg = number < 0)
                number = -number;

            div = Math.Abs(div);

            // A div of 0 leaves rem at 0, and every mode then returns the number unchanged.
            if (div != 0)
                rem = number % div;

            switch (mode)
            {
                case RoundMode.Nearest:

                    number -= rem;
                    // Halves round away from zero: Round(3, 2) is 4, and Round(-3, 2) is -4.
                    if (rem >= div / 2)
                        number += div;
                    break;

                case RoundMode.Up:

                    // A remainder within POINT_TOLERANCE counts as exact. 4.00000000001 with div 2
                    // stays 4 rather than becoming 6.
                    if (Math.Abs(rem) > GeometryHelper.POINT_TOLERANCE)
                    {
                        number -= rem;
                        number += div;
                    }
                    else
                        number -= rem;

                    break;

                case RoundMode.Down:

                    // A remainder within tolerance of div rounds up instead of down. 5.99999999999
                    // with div 2 gives 6.
                    if (Math.Abs(rem) < div - GeometryHelper.POINT_TOLERANCE)
                        number -= rem;
                    else
                        number += div - rem;

                    break;
            }

            if (isNeg)
                number = -number;

            return number;
        }

        /// <param name="number"></param>
        /// <param name="div"></param>
        public static double Round(this double number, double div)
        {
            return Round(number, div, RoundMode.Nearest);
        }

        public static int RoundToNearestInt(this double number)
        {
            // The rounded value can land just below a whole number, e.g. 2.9999999999999996.
            // Nudging it 0.1 away from zero stops the truncating cast from giving 2.
            double result = Round(number, 1, RoundMode.Nearest);
            result += result < 0 ? -0.1 : 0.1;
            return (int)result;
        }

        /// <param name="num1"></param>
        /// <param name="num2"></param>
        /// <param name="div"></param>
        public static double RoundCompare(this double num1, double num2, double div)
        {
            // Difference of the two rounded values. 0 means equal at div resolution.
            return Round(num1, div) - Round(num2, div);
        }
        
        /// <param name="num1"></param>
        /// <param name="num2"></param>
        public static double RoundCompare(this double num1, double num2)
        {
            return RoundCompare(num1, num2, POINT_TOLERANCE);
        }
              
        public static bool IsEqualTo(double num1, double num2, double tolerance)
        {
            // Inclusive: a difference exactly equal to the tolerance counts as equal. NaN never
            // compares equal.
            return Math.Abs(num1 - num2) <= tolerance;
        }

        public static bool IsEqualTo(double num1, double num2)
        {
            return IsEqualTo(num1, num2, POINT_TOLERANCE);
        }

        /// <param name="radians1"></param>
        /// <param name="radians2"></param>
        public static double RadiansCompare(double radians1, double radians2)
        {
            return RadiansCompare(radians1, radians2, RADIAN_TOLERANCE);
        }

        /// <param name="radians1"></param>
        /// <param name="radians2"></param>
        /// <param name="tolerance"></param>
        public static double RadiansCompare(
            this double radians1, double radians2, double tolerance)
        {
            // Both angles are wrapped into [0, 2π) before subtracting.
            double num1 = Radians2PI(radians1);
            double num2= Radians2PI(radians2);
            double nearFullTurn = PIx2 - tolerance;

            // Handles the seam where one angle is near 0 and the other near 2π. The one near 2π is
            // shifted down by 2π, so 2π - 1e-12 and 1e-12 differ by about -2e-12, not about 2π.
            if ((num1 <= tolerance || num2 <= tolerance)
                && (num1 >= nearFullTurn || num2 >= nearFullTurn))
            {
                if (num1 >= nearFullTurn)
                    num1 -= PIx2;

                if (num2 >= nearFullTurn)
                    num2 -= PIx2;
            }
            return num1 - num2;
        }

        /// <param name="radians1"></param>
        /// <param name="radians2"></param>
        public static bool IsEqualToRadians(double radians1, double radians2)
        {

            return IsEqualToRadians(radians1, radians2, GeometryHelper.RADIAN_TOLERANCE);
        }

        /// <param name="radians1"></param>
        /// <param name="radians2"></param>
        /// <param name="tolerance"></param>
        public static bool IsEqualToRadians(double radians1, double radians2, double tolerance)
        {

            // The angles are wrapped, so 0 and 2π compare equal.
            return Math.Abs(RadiansCompare(radians1, radians2, tolerance)) <= tolerance;
        }

        public static void Swap(ref double value1, ref double value2)
        {
            double temp = value1;
            value1 = value2;
            value2 = temp;
        }

        public static void Swap(ref bool value1, ref bool value2)
        {
            bool temp = value1;
            value1 = value2;
            value2 = temp;
        }

        /// <summary>
        /// Bounds may be given in either order, and the tolerance widens both ends.
        /// IsInRange(5.00000000005, 0, 5) is true.
        /// </summary>
        public static bool IsInRange(this double number, double first, double second, double tolerance = POINT_TOLERANCE)
        {
            // first and second are value parameters, so swapping them does not touch the caller's
            // variables.
            if (first > second)
                Swap(ref first, ref second);

            if (number + tolerance < first)
                return false;
            if (number - tolerance > second)
                return false;
            return true;
        }


    }
}
