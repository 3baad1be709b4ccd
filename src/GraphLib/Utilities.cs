/*
 * Rounds a value down in magnitude to a power of ten, keeping its sign.
 */
using System;

namespace GraphLib
{
    public class Utilities
    {

        public static float MostSignificantDigit(float Value)
        {
            float retval = 1;
            float fValue = Math.Abs(Value);
            float fSignDigit = 1f * Math.Sign(Value);

            // Values above 1 are cast to int: 345 gives 100, -345 gives -100, 0.05 gives 0.01 and
            // exactly 1 gives 1.
            if (fValue > 1)
            {
                while (retval <= fValue) retval *= 10;
                return (int)(fSignDigit * retval / 10);
            }
            else
            {
                while (retval > fValue) retval /= 10;
                return fSignDigit * retval;
            }
        }

    }
}
