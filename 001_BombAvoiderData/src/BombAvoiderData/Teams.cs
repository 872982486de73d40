/*
 * Keeps the full roster of teams and finds teams, or steps between them, by list position, team
 * number or match slot. GetActiveTeams picks the two active teams that have played least and gives
 * them slots 1 and 2, which GetTeambyIndex and GetTeambyTeamIndexA later resolve. Methods ending
 * in A assume at least two teams and look only at the first two.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BombAvoiderData
{
    public class Teams : List<Team>
    {
        public Teams()
        {
        }

        public Team GetNextTeam(Team team)
        {
            return GetNextTeam(team, true);
        }

        public Team GetPreviusTeam(Team team)
        {
            return GetPreviusTeam(team, true);
        }

        /// <summary>
        /// Steps to the next list position. Past the end it wraps to the first team when Return is
        /// set, and otherwise stays on the last. A team not in the list gives IndexOf -1, so the
        /// first team is returned.
        /// </summary>
        public Team GetNextTeam(Team team, bool Return)
        {
            int teamIndex = IndexOf(team);
            teamIndex++;
            if (teamIndex >= this.Count)
            {
                if (Return)
                {
                    teamIndex = 0;
                }
                else
                {
                    teamIndex = Count - 1;
                }
            }

            return this[teamIndex];
        }

        /// <summary>
        /// Returns whichever of the first two teams is not team; any team other than the first gets
        /// the first.
        /// </summary>
        public Team GetNextTeamA(Team team)
        {
            if (this[0] == team)
            {
                return this[1];
            }
            else
            {
                return this[0];
            }
        }


        /// <summary>
        /// Mirror of GetNextTeam: before the start it wraps to the last team, or stays on the first
        /// when Return is false. A team not in the list (index -1) lands on the last team, or on
        /// the first when Return is false.
        /// </summary>
        public Team GetPreviusTeam(Team team, bool Return)
        {
            int teamIndex = IndexOf(team);
            teamIndex--;
            if (teamIndex < 0)
            {
                if (Return)
                {
                    teamIndex = Count - 1;
                }
                else
                {
                    teamIndex = 0;
                }
            }

            return this[teamIndex];
        }

        /// <summary>
        /// Picks two active teams with the fewest played matches and sets their TeamIndex to 1 and
        /// 2. If only one team has that minimum, the second comes from the group with the next
        /// lowest count. Throws when no active team has fewer than 100 matches.
        /// </summary>
        public Teams GetActiveTeams()
        {
            // activeList holds the active teams at the lowest match count seen so far; oldTeams
            // holds those at the next lowest count.
            Teams activeTeams = new Teams();
            List<Team> oldTeams = new List<Team>();
            List<Team> activeList = new List<Team>();
            int minplayedMatches = 100;
            foreach (Team team in this)
            {
                // Active teams with exactly 100 matches also qualify here, as long as no lower
                // count has been seen.
                if (team.Active && minplayedMatches == team.PlayedMatches)
                {
                    activeList.Add(team);
                }
                else if(team.Active && minplayedMatches > team.PlayedMatches)
                {
                    oldTeams.Clear();
                    oldTeams.AddRange(activeList.ToArray());

                    activeList.Clear();
                    activeList.Add(team);
                    minplayedMatches = team.PlayedMatches;
                }
                else if (team.Active && team.PlayedMatches <= 100 && (oldTeams.Count == 0 || oldTeams[0].PlayedMatches >= team.PlayedMatches))
                {
                    if (oldTeams.Count > 0 && oldTeams[0].PlayedMatches > team.PlayedMatches)
                    {
                        oldTeams.Clear();
                    }
                    oldTeams.Add(team);
                }
            }
            // Seeded from the current clock second, so calls within the same second over unchanged
            // lists make the same picks.
            Random random = new Random(DateTime.Now.Second);

            int newIndex = random.Next(activeList.Count);
            
            // Teams that are not picked keep their previous TeamIndex.
            activeList[newIndex].TeamIndex = 1;
            activeTeams.Add(activeList[newIndex]);
            activeList.RemoveAt(newIndex);

            if (activeList.Count > 0)
            {
                newIndex = random.Next(activeList.Count);
                activeList[newIndex].TeamIndex = 2;
                activeTeams.Add(activeList[newIndex]);
                activeList.Clear();
            }
            else if(oldTeams.Count > 0)
            {
                newIndex = random.Next(oldTeams.Count);
                oldTeams[newIndex].TeamIndex = 2;
                activeTeams.Add(oldTeams[newIndex]);
                oldTeams.Clear();
            }

            return activeTeams;
        }

        /// <summary>
        /// First team with this number, or null.
        /// </summary>
        public Team GetTeam(int teamNr)
        {
            for (int i = 0; i < this.Count; i++)
            {
                Team team = this[i];
                if (team.TeamNr == teamNr)
                {
                    return team;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the second team whenever the first does not match, without checking the second.
        /// </summary>
        public Team GetTeamA(int teamNr)
        {
            if (this[0].TeamNr == teamNr)
            {
                return this[0];
            }
            else
            {
                return this[1];
            }
        }

        public Team GetTeambyTeamIndexA(int teamIndex)
        {
            if (this[0].TeamIndex == teamIndex)
            {
                return this[0];
            }
            else
            {
                return this[1];
            }
        }

        /// <summary>
        /// First team holding this match slot, or null; slots left over from earlier GetActiveTeams
        /// calls also match.
        /// </summary>
        public Team GetTeambyIndex(int teamIndex)
        {
            for (int i = 0; i < this.Count; i++)
            {
                Team team = this[i];
                if (team.TeamIndex == teamIndex)
                {
                    return team;
                }
            }
            return null;
        }



    }
}
