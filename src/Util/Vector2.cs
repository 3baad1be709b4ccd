/*
 * Holds a 2D point or direction in double precision, giving Euclidean distance and length narrowed
 * to float, and rotating in place.
 */
using System;
namespace rF2ReplayOffice.Util
{
	public class Vector2
	{
        public double X { get; set; }
		
		public double Y { get; set; }

        public Vector2()
        {

        }
        public Vector2(double x, double y)
        {
            X = x;
            Y = y;
        }

        public static float Distance(Vector2 v1, Vector2 v2)
        {
            return (float)(Math.Sqrt(Math.Pow(v1.X - v2.X, 2) + Math.Pow(v1.Y - v2.Y, 2)));
        }

        public float Length()
        {
            return (float)Math.Sqrt(X * X + Y * Y);
        }
        //Rotates the vector by angle in radians
        public void Rotate(double angle)
        {
            double tempX;
            double COS = Math.Cos(angle);
            double SIN = Math.Sin(angle);
            // tempX keeps the old X for the Y formula; with angle π/2, (1, 0) becomes (0, -1), a
            // clockwise turn in standard axes.
            tempX = X; X = tempX * COS + Y * SIN; Y = -tempX * SIN + Y * COS;
        }
	}
}
