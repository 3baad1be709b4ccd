/*
 * Formats a duration given in seconds as text of the form h:mm:ss.mmm. The short overloads pass on
 * their defaults: no gap sign, no zero padding, milliseconds shown. The full overload chooses a
 * sign, splits the absolute value into hours, minutes, seconds and milliseconds, and adds each
 * part in turn.
 */
using System;

namespace rF2ReplayOffice.Replay
{
    class TimingUtil
    {

        public static string timingToString(float seconds)
        {
            return timingToString(seconds, false);
        }

        /**
         * According to isGap it will generate a string with or without orientation (+,-)
         */
        public static string timingToString(float seconds, bool isGap)
        {
            return timingToString(seconds, isGap, false, true);
        }
        public static string timingToString(float seconds, bool isGap, bool allDigits, bool showMilli)
        {
            string gapPrefix;
            // A "+" appears only for positive gaps, while any negative value gets "-" and is made
            // positive, and zero gets no sign.
            if (isGap && seconds > 0)
            {
                gapPrefix = "+";
            }
            else if (seconds < 0f)
            {
                gapPrefix = "-";
                seconds = -seconds;
            }
            else
            {
                gapPrefix = "";
            }
            int minutes = (int)(seconds / 60f);
            int hours = minutes / 60;
            minutes %= 60;
            // Rounding the remaining seconds to three decimals first keeps float noise such as
            // 5.9999 from turning into 1000 ms. For example, 3725.5 gives 62 minutes, then 1 hour
            // and 2 minutes, leaving 5.5 s and 500 ms, which without allDigits prints
            // "1:2:05.500".
            seconds = (float)Math.Round(seconds - (hours * 60 + minutes) * 60, 3);
            int milliSeconds = (int)Math.Round((seconds - Math.Floor(seconds)) * 1000);
            // The value is truncated to whole seconds here, because the fraction is already held
            // in milliSeconds.
            seconds = (int)seconds;
            string time = gapPrefix;
            if (allDigits || hours > 0)
            {
                time += hours + ":";
            }
            if (minutes > 0)
            {
                if (allDigits && minutes < 10) time += "0";
                time += minutes + ":";
            }
            else if (allDigits)
            {
                time += "00:";
            }
            // Seconds are padded to two digits only when a minutes field comes before them.
            if ((allDigits || minutes > 0) && seconds < 10f)
            {
                time += "0";
            }
            time += seconds;
            if (showMilli)
            {
                // In padded mode, milliseconds always appear as three digits, even when they are
                // zero.
                if (allDigits)
                {
                    time += ".";
                    if (milliSeconds < 10)
                    {
                        time += "00";
                    }
                    else if (milliSeconds < 100)
                    {
                        time += "0";
                    }
                    time += milliSeconds;
                }
                else
                {
                    // In compact mode, the fraction is left out entirely when it is zero, so 5.0
                    // prints as "5".
                    if (milliSeconds > 0)
                    {
                        time += "." + milliSeconds.ToString("000");
                    }
                }
            }
            return time;
        }
    }
}
