using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

/// <summary>
/// A collection of simple 2D shape intersection tests
/// </summary>
internal struct HitTester
{
    /// <summary>
    /// Returns TRUE if point is within bounds
    /// </summary>
    /// <param name="inPoint">The point to test</param>
    /// <param name="bounds">The bounds to test</param>
    /// <returns>TRUE if inPoint is within bounds else FALSE</returns>
    public static bool ContainsPoint(Vector2 inPoint, Rectangle bounds)
    {
        // Edges are inclusive. A 10-wide rectangle at X 0 accepts X from 0 to 10, one unit more
        // than Rectangle.Contains.
        if (inPoint.X >= bounds.X && inPoint.X <= bounds.X + bounds.Width &&
            inPoint.Y >= bounds.Y && inPoint.Y <= bounds.Y + bounds.Height)
        { return true; }
        return false;
    }

    /// <summary>
    /// Returns TRUE if point is within the bounds defined by the min, widht, and height parameters.
    /// </summary>
    public static bool ContainsPoint(Vector2 inPoint, Vector2 min, int width, int height)
    {
        if (inPoint.X >= min.X && inPoint.X <= min.X + width &&
            inPoint.Y >= min.Y && inPoint.Y <= min.Y + height)
        { return true; }
        return false;
    }
}
