/*
 * Indexes a flat list of navigation points by road and by objective, then answers path queries
 * over them. The constructor files each point under every road it lies on, pairing Roads[i] with
 * Nr[i] into an AIPointHolder, and sorts each road's holders by that number. Points whose
 * Objective is not -1 are also grouped per objective. Objective lookups return the nearest, a
 * random, or a road-sharing member of a group, and getNextAIPoint steps one point along a road the
 * two given points share. CleanUp empties every index, including the list handed to the
 * constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;

namespace BombAvoiderData
{
    /// <summary>
    /// Keys are road numbers; each value holds that road's points, ordered by their number along
    /// the road.
    /// </summary>
    public class AIPointsHolder : Dictionary<int, AIPoints>
    {
        /// <summary>
        /// After construction this is the caller's list itself, not a copy.
        /// </summary>
        List<AIPoint> orgAIPoints = new List<AIPoint>();
        /// <summary>
        /// Objective id to its points, in input order. A list is created only when a point is added
        /// to it, so every list present has at least one entry.
        /// </summary>
        Dictionary<int, List<AIPoint>> objectivePoints = new Dictionary<int, List<AIPoint>>();

        /// <summary>
        /// Used only by getNextAIPoint; the other random picks go through SharedClasses.RandomMath.
        /// </summary>
        static Random random = new Random();

        /// <summary>
        /// Scratch state for getNextAIPoint, rebuilt on each call and shared across calls, so
        /// concurrent calls to getNextAIPoint would interfere.
        /// </summary>
        List<int[]> alternateRoads = new List<int[]>();
        /// <summary>
        /// Reused buffer; getNextAIPoint copies it into a fresh array before storing, because
        /// storing this array directly would make every stored entry equal the last match.
        /// </summary>
        int[] alternateRoad = new int[3];
        
        public AIPointsHolder(List<AIPoint> _aipoints)
        {
            foreach (AIPoints aip in this.Values)
            {
                aip.aiPointsDictionary.Clear();
                aip.Clear();
            }

            this.Clear();
            orgAIPoints.Clear();
            
            foreach (List<AIPoint> lap in objectivePoints.Values)
            {
                lap.Clear();
            }
            objectivePoints.Clear();

            // Stores the reference, so a later CleanUp also empties the caller's list.
            orgAIPoints = _aipoints;

            foreach (AIPoint aip in orgAIPoints)
            {
                int[] roads = aip.Roads;
                int[] nrs = aip.Nr;

                // -1 marks a point that belongs to no objective.
                if (aip.Objective != -1)
                {
                    if (!this.objectivePoints.ContainsKey(aip.Objective))
                    {
                        this.objectivePoints.Add(aip.Objective, new List<AIPoint>());
                    }
                    this.objectivePoints[aip.Objective].Add(aip);
                }

                    // Roads and Nr are parallel: Nr[i] is the point's number on Roads[i], so Nr
                    // must be at least as long as Roads.
                    for (int i = 0; i < roads.Length; i++)
                    {
                        int road = roads[i];
                        int nr = nrs[i];

                        if (!this.ContainsKey(road))
                        {
                            this.Add(road, new AIPoints(road));
                        }
                        AIPoints aipoints = this[road];
                        AIPointHolder aipoint = new AIPointHolder(nr, road, aip);


                        aipoints.Add(aipoint);
                        // If two points have the same number on one road, both stay in the list
                        // but the dictionary keeps only the first.
                        if (!aipoints.aiPointsDictionary.ContainsKey(nr))
                        {
                            aipoints.aiPointsDictionary.Add(nr, aipoint);
                        }
                    }
            }

            // Sorting after all points are added orders each road's holders by ascending number
            // via AIPointComparer.
            foreach (AIPoints aips in this.Values)
            {
                aips.Sort(new AIPointComparer());
            }
        }

        public void CleanUp()
        {
            foreach (AIPoints aip in this.Values)
            {
                aip.aiPointsDictionary.Clear();
                aip.Clear();
            }

            this.Clear();
            orgAIPoints.Clear();

            foreach (List<AIPoint> lap in objectivePoints.Values)
            {
                lap.Clear();
            }
            objectivePoints.Clear();
        }

        /// <summary>
        /// Linear scan over the objective's group. An unknown objective throws KeyNotFoundException
        /// from the dictionary indexer, and on equal distances the earlier point wins.
        /// </summary>
        public AIPoint getClosestAIPointbyObjective(int _objective, Vector2 _position)
        {
            int AIPointIndex = -1;
            float closestdistance = 0;

            for (int i = 0; i < objectivePoints[_objective].Count; i++)
            {
                float distance = Vector2.Distance(objectivePoints[_objective][i].MapPosition, _position);

                if (AIPointIndex == -1 || distance < closestdistance)
                {
                    AIPointIndex = i;
                    closestdistance = distance;
                }
            }

            return objectivePoints[_objective][AIPointIndex];
        }

        /// <summary>
        /// Returns a random member of the objective's group.
        /// </summary>
        public AIPoint getAIPointbyObjective(int _objective)
        {
            int i = 0;

            if (objectivePoints[_objective].Count > 0)
            {
                i = (int)SharedClasses.RandomMath.Random.Next(0, objectivePoints[_objective].Count);
            }

            return objectivePoints[_objective][i];
        }

        /// <summary>
        /// Returns the first group member, in input order, that shares a road with roads according
        /// to AIPoints.FindCommonInt; otherwise it falls back to a random member.
        /// </summary>
        public AIPoint getAIPointbyObjective(int _objective, int[] roads)
        {
            foreach (AIPoint aipoint in objectivePoints[_objective])
            {
                if (AIPoints.FindCommonInt(roads, aipoint.Roads) > -1)
                {
                    return aipoint;
                }
            }
            int i = 0;

            if (objectivePoints[_objective].Count > 0)
            {
                i = SharedClasses.RandomMath.Random.Next(0, objectivePoints[_objective].Count);
            }

            return objectivePoints[_objective][i];
        }

        /// <summary>
        /// Same nearest-point search as getClosestAIPointbyObjective, using -1 as the not-yet-set
        /// distance; on equal distances the earlier point is kept.
        /// </summary>
        public AIPoint getAIPointbyObjective(int _objective, Vector2 closeToPosition)
        {
            List<AIPoint> objectives = objectivePoints[_objective];
            
            int aipoint = 0;
            float distance = -1;
            
            for (int i = 0; i < objectives.Count; i++)
            {
                AIPoint op = objectives[i];
                float newdistance = Vector2.Distance(op.MapPosition, closeToPosition);
                if (distance == -1 || newdistance < distance)
                {
                    distance = newdistance;
                    aipoint = i;
                }
            }

            return objectivePoints[_objective][aipoint];
        }

        /// <summary>
        /// Random pick over every loaded point, including points that have no objective.
        /// </summary>
        public AIPoint getRandomAIPoint()
        {
            return orgAIPoints[SharedClasses.RandomMath.Random.Next(0, orgAIPoints.Count)];
        }

        /// <summary>
        /// Collects the roads the two points share, picks one at random, and returns lastPoint's
        /// neighbour on that road, stepping toward targetPoint's number. Example: on shared road 4,
        /// lastPoint at 2 and target at 7 gives the point after 2; a target at 2 or lower gives the
        /// point before it.
        /// </summary>
        public AIPoint getNextAIPoint(AIPoint lastPoint, AIPoint targetPoint, bool isSmall)
        {
            
            // A target without numbers is replaced by lastPoint. The shared roads are then
            // lastPoint's own, and matching entries have equal numbers, so they take the backward
            // branch.
            if (targetPoint.Nr == null)
            {
                targetPoint = lastPoint;
            }

            int[] roadsA = lastPoint.Roads;
            int[] roadsB = targetPoint.Roads;
            int[] nrA = lastPoint.Nr;
            int[] nrB = targetPoint.Nr;

            int road = 0;
            int bestNr = 0;
            int targetNr = 0;

            this.alternateRoads.Clear();

            // Every (i, j) pair with equal road numbers adds one entry [road, lastPoint's number,
            // target's number]. Callers must pass points that share at least one road; otherwise
            // the list stays empty and indexing it below throws ArgumentOutOfRangeException.
            for (int i = 0; i < roadsA.Length; i++)
            {
                int roadA = roadsA[i];

                for (int j = 0; j < roadsB.Length; j++)
                {
                    int roadB = roadsB[j];

                    if (roadA == roadB)
                    {
                        this.alternateRoad[0] = roadA;
                        this.alternateRoad[1] = nrA[i];
                        this.alternateRoad[2] = nrB[j];
                        this.alternateRoads.Add(new int[] { this.alternateRoad[0], this.alternateRoad[1], this.alternateRoad[2] });
                    }
                }
            }

            int randomAlternative = 0;
            if (this.alternateRoads.Count > 1)
            {
                randomAlternative = random.Next(0, this.alternateRoads.Count);
            }

            int[] selectedAlternativeRoad = this.alternateRoads[randomAlternative];

            road = selectedAlternativeRoad[0];
            bestNr = selectedAlternativeRoad[1];
            targetNr = selectedAlternativeRoad[2];

            // Equal numbers fall through to the backward step.
            if (bestNr < targetNr)
            {
                return this[road].getNextAIPoint(this[road].findbyNr(bestNr));
            }
            else
            {
                return this[road].getPreviousAIPoint(this[road].findbyNr(bestNr));
            }

        }

        public AIPoint getNavigatorDirection(AIPoint currentAIPoint, AIPoint targetAIPoint)
        {
            int[] roadsA = currentAIPoint.Roads;
            int[] roadsB = targetAIPoint.Roads;
            int[] nrA = currentAIPoint.Nr;
            int[] nrB = targetAIPoint.Nr;

            List<int[]> allBestAIPointsA = new List<int[]>();

            for (int i = 0; i < roadsA.Length; i++)
            {
                int roadA = roadsA[i];

                for (int j = 0; j < roadsB.Length; j++)
                {
                    int roadB = roadsB[j];
                    foreach (AIPointHolder aipointholder in this[roadA])
                    {
                        foreach (int road in aipointholder.AIPoint.Roads)
                        {
                            if (road == roadB)
                            {
                                allBestAIPointsA.Add(new int[] { roadA, nrA[i], nrB[j] });
                            }
                        }
                    }
                }
            }
            return new AIPoint();
        }

        /// <summary>
        /// Nearest point over the whole list; on equal distances the earlier point is kept.
        /// </summary>
        public AIPoint getClosestAIPoint(Vector2 currentPosition)
        {
            float distance = 0;
            AIPoint bestAIPoint = null;
            foreach (AIPoint aip in this.orgAIPoints)
            {
                float newDistance = Vector2.Distance(aip.MapPosition, currentPosition);
                // The result is null only when the list is empty.
                if (bestAIPoint == null || newDistance < distance)
                {
                    distance = newDistance;
                    bestAIPoint = aip;
                }
            }
            return bestAIPoint;
        }
    }

    /// <summary>
    /// Orders holders by ascending Nr, with nulls first. List.Sort is not stable, so holders with
    /// equal Nr can end up in any order.
    /// </summary>
    public class AIPointComparer : IComparer<AIPointHolder>
    {
        public AIPointComparer()
        {

        }

        public int Compare(AIPointHolder x, AIPointHolder y)
        {
            
            if (x == null)
            {
                if(y == null)
                {
                    return 0;
                }
                else
                {
                    return -1;
                }
            }
            else
            {
                if (y == null)
                {
                    return 1;
                }
                else
                {
                    if (x.Nr != y.Nr)
                    {
                        return x.Nr > y.Nr ? 1 : -1;
                    }
                    else
                    {
                        return 0;
                    }
                }
            }
        }
    }
}
