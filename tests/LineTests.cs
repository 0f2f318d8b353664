/*
 * Checks Line.ConvertToAngle in the eight compass directions: the angle is measured
 * counterclockwise from straight up, so left is 90 and right is 270, each to three decimal places.
 */
using UnityEngine;
using Xunit;

public class LineTests
{
    [Fact]
    public void ConvertToAngleTurnsUpTowardTheVectorInEachQuadrant()
    {
        Assert.Equal(0, Line.ConvertToAngle(new Vector2(0, 1)), 3);
        Assert.Equal(45, Line.ConvertToAngle(new Vector2(-1, 1)), 3);
        Assert.Equal(90, Line.ConvertToAngle(new Vector2(-1, 0)), 3);
        Assert.Equal(135, Line.ConvertToAngle(new Vector2(-1, -1)), 3);
        Assert.Equal(180, Line.ConvertToAngle(new Vector2(0, -1)), 3);
        Assert.Equal(225, Line.ConvertToAngle(new Vector2(1, -1)), 3);
        Assert.Equal(270, Line.ConvertToAngle(new Vector2(1, 0)), 3);
        Assert.Equal(315, Line.ConvertToAngle(new Vector2(1, 1)), 3);
    }
}
