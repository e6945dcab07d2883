/*
 * Static helpers share one Random for integer, double and colour draws, and convert angles with
 * zero pointing up the screen (negative Y) and growing clockwise.
 */
using System;
using Microsoft.Xna.Framework;

namespace Miracle_Of_Life
{
    static class MyMath
    {
        static Random randomize = new Random();

        public static float GetAngle(Vector2 Vector)
        {
            return (float)Math.Atan2(Vector.X, -Vector.Y);
        }

        public static Vector2 GetVector(float Angle)
        {
            return new Vector2((float)Math.Sin(Angle), -(float)Math.Cos(Angle));
        }

        public static Vector2 PointTo(Vector2 Source, Vector2 Target)
        {
            Target = Target - Source;
            Target = Vector2.Normalize(Target);
            return Target;
        }

        public static int GetRandomInteger(int Min, int Max)
        {
            // Random.Next excludes its upper bound, so Max + 1 lets the result equal Max.
            return randomize.Next(Min, Max + 1);
        }

        public static Double GetRandomDouble()
        {
            return randomize.NextDouble();
        }

        public static float Lerp(float a, float b)
        {
            return MathHelper.Lerp(a, b, (float)randomize.NextDouble());
        }

        public static float WrapAngle360(float angle)
        {
            // Corrects by only one turn, so input must lie in [-360, 720); for example, -30
            // becomes 330.
            if (angle < 0f)
                angle += 360f;
            if (angle >= 360f)
                angle -= 360f;
            return angle;
        }

        public static float Turn(float currentAngle, float desiredAngle, float turnSpeed)
        {
            // Works in radians; wrapping takes the shorter way round, so current 3.0 and desired
            // -3.0 give about 0.28, not -6.0.
            float difference = MathHelper.WrapAngle(desiredAngle - currentAngle);
            difference = MathHelper.Clamp(difference, -turnSpeed, turnSpeed);
            return MathHelper.WrapAngle(currentAngle + difference);
        }

        public static Color Color_Pastel()
        {
            // Channels run from 128 to 255, so colours are light.
            return new Color(randomize.Next(128, 256), randomize.Next(128, 256), randomize.Next(128, 256));
        }

        public static Color Color_All()
        {
            return new Color(randomize.Next(0, 256), randomize.Next(0, 256), randomize.Next(0, 256));
        }
    }
}
