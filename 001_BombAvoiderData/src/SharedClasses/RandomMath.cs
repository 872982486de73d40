using System;
using Microsoft.Xna.Framework;

namespace SharedClasses
{
    /// <summary>
    /// A helper class with some usefull random methods.
    /// </summary>
    public static class RandomMath
    {
        /// <summary>
        /// Returns random float between the minimum and maximum floats.
        /// </summary>
        /// <param name="minimum">Minimum float.</param>
        /// <param name="maximum">Maximum float.</param>
        /// <returns>Random float.</returns>
        public static float RandomBetween(float minimum, float maximum)
        {
            // The result lies in [minimum, maximum), because NextDouble never returns 1. Swapped
            // bounds still work and give values in (maximum, minimum].
            return minimum + (float)random.NextDouble() * (maximum - minimum);
        }
        /// <summary>
        /// Random method used to get pseudo-random float.
        /// </summary>
        static Random random = new Random();
        /// <summary>
        /// Returns a random Vector2 where the length of the vector is 1.
        /// </summary>
        /// <returns>A normalized random Vector2.</returns>
        public static Vector2 RandomDirection()
        {
            float angle = RandomBetween(0, MathHelper.TwoPi);
            return new Vector2((float)Math.Cos(angle), (float)Math.Sin(angle));
        }
        /// <summary>
        /// Random method used to get pseudo-random numbers.
        /// </summary>
        public static Random Random { get { return random; } set { random = value; } }
        public static Vector2 RandomDirection(float minimumAngle, float maximumAngle)
        {
            // The angles are in degrees. Subtracting π/2 moves 0° to point along −Y, so 0° gives
            // (0, −1), which is up in screen coordinates.
            float angle = RandomBetween(MathHelper.ToRadians(minimumAngle), MathHelper.ToRadians(maximumAngle)) - MathHelper.PiOver2;
            return new Vector2((float)Math.Cos(angle), (float)Math.Sin(angle));
        }
    }
}
