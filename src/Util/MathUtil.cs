using System;

namespace rF2ReplayOffice.Util
{
    public class MathUtil
    {
        /// <summary>
        /// Angle (radians) at fraction of the way from a to b, turning the short way round.
        /// </summary>
        public static double interpolateAngle(double a, double b, double fraction)
        {
            double diff = Math.IEEERemainder(b - a, 2 * Math.PI);
            return a + diff * fraction;
        }

        /// <summary>
        /// Distance from point p to the line through a and b, or to the segment [a, b] when
        /// isSegment is true. Points are {x, y}.
        /// </summary>
        public static double LineToPointDistance2D(double[] a, double[] b, double[] p, bool isSegment)
        {
            double dx = b[0] - a[0];
            double dy = b[1] - a[1];
            double lengthSquared = dx * dx + dy * dy;
            if (lengthSquared == 0)
            {
                return Distance(a, p);
            }
            double t = ((p[0] - a[0]) * dx + (p[1] - a[1]) * dy) / lengthSquared;
            if (isSegment)
            {
                if (t < 0) return Distance(a, p);
                if (t > 1) return Distance(b, p);
            }
            return Math.Abs(dx * (a[1] - p[1]) - dy * (a[0] - p[0])) / Math.Sqrt(lengthSquared);
        }

        private static double Distance(double[] a, double[] b)
        {
            return Math.Sqrt((a[0] - b[0]) * (a[0] - b[0]) + (a[1] - b[1]) * (a[1] - b[1]));
        }
    }
}
