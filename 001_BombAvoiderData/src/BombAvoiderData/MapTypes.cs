namespace BombAvoiderData
{
    public enum MapTypes
    {
        /// <summary>
        /// Numeric values matter if stored in content; append new modes at the end to keep existing
        /// numbers.
        /// </summary>
        All = 0,
        CTF,
        RACE,
        LAPRACE,
        CHASE,
        FB, //fantasybowling
        FETCH, //pickup
        DM, //deathmatch
        CLAIM, //territory
        RECLAIM,
        CHECKPOINTFREE, //check points 1-n
        CLEAN, //garbage
        DEFENSE, //tower defense
        FLEE,
        BOSS,
        COLLECT,
        CHECKPOINTORDER, //check points 1-n with order
        c, //the map ends where the player touches its map-end trigger
        d, //laps: the exit must be open and each lap passes a player contact sensor
        o,
        Endless,
        Escape, //the player contact sensor counts only while the exit is open
        Random,
        Volcano,
    }
}
