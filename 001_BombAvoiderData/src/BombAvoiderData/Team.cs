/*
 * Represents one team: a number and colour fixed at construction, mutable per-match and cumulative
 * stats, and flags that Teams reads when choosing who plays. New teams start active with score 0,
 * and they are hidden only when the second constructor says so.
 */
using System;
using Microsoft.Xna.Framework;

namespace BombAvoiderData
{
    public class Team
    {
        private int teamNr;
        private Color color = Color.White;
        /// <summary>
        /// Slot in the current match; Teams.GetActiveTeams sets it to 1 or 2.
        /// </summary>
        private int teamIndex;
        private int score;
        private TimeSpan time;
        private int totalScore;
        private int playedMatches;
        private bool active = true;
        private bool hidden;

        #region properties
        public int TeamNr
        {
            get { return teamNr; }
        }

        public int TeamIndex
        {
            get { return teamIndex; }
            set { teamIndex = value; }
        }

        public Color Color
        {
            get { return color; }
        }

        public int Score
        {
            get { return score; }
            set { score = value; }
        }

        public TimeSpan Time
        {
            get { return time; }
            set { time = value; }
        }

        public int TotalScore
        {
            get { return totalScore; }
            set { totalScore = value; }
        }

        public int PlayedMatches
        {
            get { return playedMatches; }
            set { playedMatches = value; }
        }

        public bool Active
        {
            get { return active; }
            set { active = value; }
        }
        public bool Hidden
        {
            get { return hidden; }
            set { hidden = value; }
        }
        #endregion

        public Team(int _teamNr, Color _color)
        {
            teamNr = _teamNr;
            color = _color;
            score = 0;
        }

        public Team(int _teamNr, Color _color, bool _hidden)
        {
            teamNr = _teamNr;
            color = _color;
            hidden = _hidden;
            score = 0;
        }
    }
}
