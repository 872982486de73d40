using Microsoft.Xna.Framework;
using Xunit;

public class RandomHelperTests
{
    [Fact]
    public void ArcDirectionsMeasureDegreesFromStraightUp()
    {
        Vector2 up = RandomHelper.RandomDirectionInArc(0f, 0f);
        Vector2 right = RandomHelper.RandomDirectionInArc(90f, 90f);

        Assert.Equal(0f, up.X, 4);
        Assert.Equal(-1f, up.Y, 4);
        Assert.Equal(1f, right.X, 4);
        Assert.Equal(0f, right.Y, 4);
    }
}
