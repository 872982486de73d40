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
    }
}
