/*
 * Checks two data helpers without a running game: the waypoint holder gives the point nearest a
 * position, and a team list picks its two least played teams, least played first.
 */
using BombAvoiderData;
using Microsoft.Xna.Framework;
using System.Collections.Generic;
using Xunit;

public class DataTests
{
    [Fact]
    public void TheClosestWaypointAndTheTwoLeastPlayedTeamsArePicked()
    {
        AIPoint here = new AIPoint { MapPosition = new Vector2(0, 0), Objective = -1, Roads = new int[0], Nr = new int[0] };
        AIPoint farther = new AIPoint { MapPosition = new Vector2(100, 0), Objective = -1, Roads = new int[0], Nr = new int[0] };
        // The query sits on here and 100 px from farther, so here is the nearest.
        Assert.Same(here, new AIPointsHolder(new List<AIPoint> { here, farther }).getClosestAIPoint(new Vector2(0, 0)));

        // The least played team comes first; the next least played one is the second.
        Team least = new Team(1, Color.Red) { PlayedMatches = 1 };
        Team next = new Team(2, Color.Blue) { PlayedMatches = 5 };
        Team most = new Team(3, Color.Green) { PlayedMatches = 9 };
        // most, with 9 played matches, is left out.
        Teams picked = new Teams { least, next, most }.GetActiveTeams();
        Assert.Equal(new[] { least, next }, picked);
        Assert.Equal(2, next.TeamIndex);
    }
}
