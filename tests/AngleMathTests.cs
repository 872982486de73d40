using Xunit;

/// <summary>
/// The angle helper's conversions, which need no running game.
/// </summary>
public class AngleMathTests
{
    [Fact]
    public void EachHeadingReadsBackTheAngleItTurnedIntoADirection()
    {
        foreach (AngleMath.Heading heading in new[] { AngleMath.Heading.Up, AngleMath.Heading.Right, AngleMath.Heading.Down, AngleMath.Heading.Left })
        {
            foreach (float angle in new[] { 0f, 1f, -2f })
            {
                Assert.Equal(angle, AngleMath.AngleOfVector(AngleMath.DirectionFromAngle(angle, heading), heading), 4);
            }
        }
    }
}
