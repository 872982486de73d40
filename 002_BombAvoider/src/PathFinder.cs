/*
 * Finds a tile path from the player's vehicle to a target tile with a search spread over frames:
 * each Advance call expands at most one node, and none until its timer reaches 0.6 seconds.
 * SetTarget stores the target and clears the search. Advance seeds the search from the vehicle's
 * current tile and expands through ExpandNext and TryPickNext. On success it turns BuildPath's
 * start-to-target tiles into tile-centre waypoints, dropping those already behind the vehicle.
 * phase tracks the running search and mode reports its outcome; HasArrived and IsNear compare the
 * vehicle with points using arrivalRadius.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FarseerPhysics;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Dynamics.Contacts;
using FarseerPhysics.Factories;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using FloodedRenderEngine;
using BombAvoiderData;

public sealed partial class PathFinder
{
    public enum SearchState { Idle, Searching, Found, Failed }
    public enum SearchStrategy { FirstOpen, GreedyBestFirst, AStar }
    /// <summary>
    /// Open or closed search entry. Heuristic is the step estimate to the target, and Depth is the
    /// number of steps taken from the seed tile.
    /// </summary>
    private struct SearchNode
    {
        public Point Tile;
        public int Heuristic;
        public int Depth;
        public SearchNode(Point tile, int heuristic, int depth)
        {
            Tile = tile;
            Heuristic = heuristic;
            Depth = depth;
        }
    }
    
    /// <summary>
    /// Chooses how TryPickNext ranks open nodes; the initial value is greedy best-first, which
    /// orders by heuristic alone.
    /// </summary>
    private PathFinder.SearchStrategy strategy = SearchStrategy.GreedyBestFirst;
    private List<PathFinder.SearchNode> openList;
    private List<PathFinder.SearchNode> closedList;
    private float arrivalRadius = 64f;
    private Point target;
    /// <summary>
    /// mode is the result seen by callers (Searching, Found, Failed, or Idle once cleared), while
    /// phase is the state of the search currently running.
    /// </summary>
    public PathFinder.SearchState mode;
    public PathFinder.SearchState phase;
    /// <summary>
    /// Parent of each discovered tile; BuildPath walks it back from the target.
    /// </summary>
    private Dictionary<Point, Point> cameFrom;
    private int expandedCount;
    public Queue<Point> pendingTiles;
    public Queue<Vector2> waypoints;
    public Vector2 targetPosition;
    private PlayerVehicle vehicle;
    public int retryCount;
    /// <summary>
    /// Seconds since the last successful search; starting at 0.6 lets the first Advance run at
    /// once.
    /// </summary>
    private float timer = 0.6f;
    private bool retrying;
    public PathFinder()
    {
        vehicle = GameWorld.Player;
        openList = new List<PathFinder.SearchNode>();
        closedList = new List<PathFinder.SearchNode>();
        cameFrom = new Dictionary<Point, Point>();
        waypoints = new Queue<Vector2>();
        pendingTiles = new Queue<Point>();
    }
    
    public Point GetTarget()
    {
        return target;
    }
    
    /// <summary>
    /// A new target, or the same target after more than 3 seconds have passed and no search is
    /// running, restarts the search from the start. Setting the timer to 10 lets the next Advance
    /// run without waiting for the 0.6 throttle.
    /// </summary>
    public void SetTarget(Point tile)
    {
        if (target != tile || (timer > 3f && phase != PathFinder.SearchState.Searching))
        {
            target = tile;
            // mode stays Found while an earlier path still has waypoints, which tells the next
            // successful search to drop tiles behind the moving vehicle.
            if (mode != PathFinder.SearchState.Found || waypoints.Count == 0)
            {
                mode = PathFinder.SearchState.Searching;
            }
            timer = 10f;
            Reset(false);
        }
    }
    
    /// <summary>
    /// Clears the open and closed lists, parents and expansion count, and returns phase to Idle.
    /// With clearTarget it also sets mode to Idle and the target to (−1, −1).
    /// </summary>
    public void Reset(bool clearTarget)
    {
        if (clearTarget)
        {
            mode = PathFinder.SearchState.Idle;
            target = new Point(-1, -1);
        }
        phase = PathFinder.SearchState.Idle;
        expandedCount = 0;
        openList.Clear();
        closedList.Clear();
        cameFrom.Clear();
    }
    
    public bool Advance(float elapsed)
    {
        timer = timer + elapsed;
        if (timer < 0.6f)
        {
            return false;
        }
        bool flag = false;
        if (phase == PathFinder.SearchState.Idle)
        {
            Reset(false);
            phase = PathFinder.SearchState.Searching;
            // Seeds the open list with the vehicle's tile at depth 0. Convert.ToInt32 rounds to
            // nearest, so subtracting half a tile first yields the containing tile. With 64-pixel
            // tiles, x = 100 gives (100 − 32) / 64 ≈ 1.06, which is column 1; a point exactly on a
            // boundary rounds to the even index.
            openList.Add(
              new PathFinder.SearchNode(
              new Point(
              System.Convert.ToInt32((vehicle.GetPixelPosition().X - (float)GameWorld.CurrentMap.TileSize.X * 0.5f) / (float)GameWorld.CurrentMap.TileSize.X),
              System.Convert.ToInt32((vehicle.GetPixelPosition().Y - (float)GameWorld.CurrentMap.TileSize.Y * 0.5f) / (float)GameWorld.CurrentMap.TileSize.Y)),
              BombAvoiderData.Map.StepDistance(
              new Point(
              System.Convert.ToInt32((vehicle.GetPixelPosition().X - (float)GameWorld.CurrentMap.TileSize.X * 0.5f) / (float)GameWorld.CurrentMap.TileSize.X),
              System.Convert.ToInt32((vehicle.GetPixelPosition().Y - (float)GameWorld.CurrentMap.TileSize.Y * 0.5f) / (float)GameWorld.CurrentMap.TileSize.Y)),
              target),
              0));
            arrivalRadius = 64f;
        }
        else
        {
            // A failed search only returns to Idle on this call; the following call reseeds and
            // searches again.
            if (phase == PathFinder.SearchState.Failed)
            {
                phase = PathFinder.SearchState.Idle;
            }
        }
        if (phase == PathFinder.SearchState.Searching)
        {
            bool flag2 = false;
            // The level handed to OpenMapTiles is retryCount, or 0 during the follow-up search;
            // the second argument stays false.
            int num = retryCount;
            if (retrying)
            {
                num = 0;
            }
            ExpandNext(num, flag2);
            // Counts come from TryPickNext, so the search gives up on the call that makes the
            // 901st expansion.
            if (expandedCount > 900)
            {
                phase = PathFinder.SearchState.Failed;
            }
            if (phase == PathFinder.SearchState.Found)
            {
                waypoints.Clear();
                LinkedList<Point> linkedList = BuildPath();
                int num2 = 0;
                // Re-planning while already following a path at a speed above 20: along the
                // dominant velocity axis, leading tiles whose centres lie behind the vehicle are
                // skipped, at least one. Example: moving right at x = 200 with 64-pixel tiles, a
                // path through columns 1, 2, 3, 4 (centres 96, 160, 224, 288) skips two and starts
                // at 224.
                if (mode == PathFinder.SearchState.Found && linkedList.Count > 1 && vehicle.GetPixelVelocity().Length() > 20f)
                {
                    num2 = 0;
                    if (System.Math.Abs(vehicle.GetPixelVelocity().X) > System.Math.Abs(vehicle.GetPixelVelocity().Y))
                    {
                        if (vehicle.GetPixelVelocity().X > 0f)
                        {
                            foreach (Point current in linkedList)
                            {
                                if ((float)(current.X * GameWorld.CurrentMap.TileSize.X) + (float)GameWorld.CurrentMap.TileSize.X * 0.5f >= vehicle.GetPixelPosition().X)
                                {
                                    break;
                                }
                                num2++;
                            }
                        }
                        else
                        {
                            foreach (Point current2 in linkedList)
                            {
                                if ((float)(current2.X * GameWorld.CurrentMap.TileSize.X) + (float)GameWorld.CurrentMap.TileSize.X * 0.5f <= vehicle.GetPixelPosition().X)
                                {
                                    break;
                                }
                                num2++;
                            }
                        }
                    }
                    else
                    {
                        if (vehicle.GetPixelVelocity().Y > 0f)
                        {
                            foreach (Point current3 in linkedList)
                            {
                                if ((float)(current3.Y * GameWorld.CurrentMap.TileSize.Y) + (float)GameWorld.CurrentMap.TileSize.Y * 0.5f >= vehicle.GetPixelPosition().Y)
                                {
                                    break;
                                }
                                num2++;
                            }
                        }
                        else
                        {
                            foreach (Point current4 in linkedList)
                            {
                                if ((float)(current4.Y * GameWorld.CurrentMap.TileSize.Y) + (float)GameWorld.CurrentMap.TileSize.Y * 0.5f <= vehicle.GetPixelPosition().Y)
                                {
                                    break;
                                }
                                num2++;
                            }
                        }
                    }
                    if (num2 == 0)
                    {
                        num2 = 1;
                    }
                }
                else
                {
                    // Otherwise the start tile is dropped only when the vehicle is within half a
                    // tile of its centre, for example 32 pixels with 64-pixel tiles; a one-tile
                    // path is kept whole.
                    if (linkedList.Count > 1)
                    {
                        Point point = Enumerable.ElementAt<Point>(linkedList, 0);
                        Vector2 b = new Vector2((float)(point.X * GameWorld.CurrentMap.TileSize.X) + (float)GameWorld.CurrentMap.TileSize.X * 0.5f, (float)(point.Y * GameWorld.CurrentMap.TileSize.Y) + (float)GameWorld.CurrentMap.TileSize.Y * 0.5f);
                        if (Vector2.Distance(b, vehicle.GetPixelPosition()) < (float)GameWorld.CurrentMap.TileSize.X * 0.5f)
                        {
                            num2++;
                        }
                    }
                }
                // Skipped tiles are consumed first; each remaining tile is queued as its pixel
                // centre.
                foreach (Point current5 in linkedList)
                {
                    if (num2 > 0)
                    {
                        num2--;
                    }
                    else
                    {
                        waypoints.Enqueue(new Vector2((float)(current5.X * GameWorld.CurrentMap.TileSize.X) + (float)GameWorld.CurrentMap.TileSize.X * 0.5f, (float)(current5.Y * GameWorld.CurrentMap.TileSize.Y) + (float)GameWorld.CurrentMap.TileSize.Y * 0.5f));
                    }
                }
                pendingTiles.Clear();
                arrivalRadius = 64f;
                // A success at a non-zero retryCount sets retrying, so the next search runs at
                // level 0; success of that follow-up search clears both fields.
                if (retrying)
                {
                    retrying = false;
                    retryCount = 0;
                }
                else if (retryCount != 0)
                {
                    retrying = true;
                }
                else
                {
                    retryCount = 0;
                }
                mode = PathFinder.SearchState.Found;
                flag = true;
                // Restarting the timer makes Advance idle again: for 0.24 s (starting from 0.36)
                // while retryCount is non-zero, otherwise for 0.6 s.
                if (retryCount != 0)
                {
                    timer = 0.36f;
                }
                else
                {
                    timer = 0f;
                }
            }
            else
            {
                if (phase == PathFinder.SearchState.Failed)
                {
                    mode = PathFinder.SearchState.Failed;
                }
            }
        }
        // Once no waypoints are left, whether dequeued elsewhere or all skipped above, the target
        // and mode are cleared.
        if (phase == PathFinder.SearchState.Found && waypoints.Count == 0)
        {
            Reset(true);
        }
        return flag;
    }
    
    /// <summary>
    /// Expands the best open node. Every neighbour from OpenMapTiles that is not already open or
    /// closed is added one step deeper, with a heuristic from StepDistanceToEnd; the first parent
    /// to reach a tile is kept.
    /// </summary>
    private void ExpandNext(int level, bool flag)
    {
        PathFinder.SearchNode node;
        bool found = TryPickNext(out node);
        if (found)
        {
            Point tile = node.Tile;
            foreach (Point current in GameWorld.CurrentMap.OpenMapTiles(tile, level, flag))
            {
                PathFinder.SearchNode item = new PathFinder.SearchNode(current, GameWorld.CurrentMap.StepDistanceToEnd(current, target), node.Depth + 1);
                if (!PathFinder.Contains(openList, current) && !PathFinder.Contains(closedList, current))
                {
                    openList.Add(item);
                    cameFrom[current] = node.Tile;
                }
            }
            // The goal test runs when the target is expanded, not when it is first added to the
            // open list.
            if (tile == target)
            {
                phase = PathFinder.SearchState.Found;
            }
            // The node leaves the open list only after its neighbours are checked. As a result the
            // seed never gets a cameFrom entry, and BuildPath's walk stops there.
            openList.Remove(node);
            closedList.Add(node);
            return;
        }
        // An empty open list means every reachable tile was expanded without reaching the target.
        phase = PathFinder.SearchState.Failed;
    }
    
    /// <summary>
    /// Linear scan by tile over every entry; depth and heuristic are ignored.
    /// </summary>
    private static bool Contains(List<PathFinder.SearchNode> nodes, Point tile)
    {
        bool result = false;
        foreach (PathFinder.SearchNode current in nodes)
        {
            if (current.Tile == tile)
            {
                result = true;
            }
        }
        return result;
    }
    
    /// <summary>
    /// Returns false only when the open list is empty; each successful pick counts towards
    /// expandedCount.
    /// </summary>
    private bool TryPickNext(out PathFinder.SearchNode best)
    {
        best = default(PathFinder.SearchNode);
        bool result = false;
        float num = float.PositiveInfinity;
        float num2 = 0f;
        if (openList.Count > 0)
        {
            switch (strategy)
            {
                // Taking index 0, the oldest entry, gives breadth-first order.
                case PathFinder.SearchStrategy.FirstOpen:
                {
                    expandedCount++;
                    best = openList[0];
                    result = true;
                    break;
                }
                // The lowest heuristic wins; on ties the earliest entry is kept.
                case PathFinder.SearchStrategy.GreedyBestFirst:
                {
                    expandedCount++;
                    foreach (PathFinder.SearchNode current in openList)
                    {
                        num2 = current.Heuristic;
                        if (num2 < num)
                        {
                            result = true;
                            best = current;
                            num = num2;
                        }
                    }
                    break;
                }
                // The lowest depth + heuristic wins; on ties the deeper node is preferred, so cost
                // 10 at depth 6 beats cost 10 at depth 4.
                case PathFinder.SearchStrategy.AStar:
                {
                    expandedCount++;
                    foreach (PathFinder.SearchNode current2 in openList)
                    {
                        num2 = PathFinder.Cost(current2);
                        if (num2 <= num)
                        {
                            if (num2 < num)
                            {
                                result = true;
                                best = current2;
                                num = num2;
                            }
                            else
                            {
                                if (num2 == num && current2.Depth > best.Depth)
                                {
                                    result = true;
                                    best = current2;
                                    num = num2;
                                }
                            }
                        }
                    }
                    break;
                }
            }
        }
        return result;
    }
    
    private static float Cost(PathFinder.SearchNode node)
    {
        return (float)(node.Depth + node.Heuristic);
    }
    
    /// <summary>
    /// Returns the path from the seed tile to the target inclusive, built by prepending parents; it
    /// is empty unless phase is Found.
    /// </summary>
    public LinkedList<Point> BuildPath()
    {
        LinkedList<Point> linkedList = new LinkedList<Point>();
        if (phase == PathFinder.SearchState.Found)
        {
            Point point = target;
            linkedList.AddFirst(point);
            while (cameFrom.ContainsKey(point))
            {
                point = cameFrom[point];
                linkedList.AddFirst(point);
            }
        }
        return linkedList;
    }
    
    public float DistanceToTarget()
    {
        return Vector2.Distance(vehicle.GetPixelPosition(), targetPosition);
    }
    
    /// <summary>
    /// At speeds of 400 or more the radius widens by half, from 64 to 96, so a fast vehicle counts
    /// as arrived sooner.
    /// </summary>
    public bool HasArrived()
    {
        if (vehicle.GetPixelVelocity().Length() < 400f)
        {
            return DistanceToTarget() < arrivalRadius;
        }
        return DistanceToTarget() < arrivalRadius * 1.5f;
    }
    
    public bool IsNear(Vector2 point)
    {
        return Vector2.Distance(vehicle.GetPixelPosition(), point) < arrivalRadius;
    }
}
