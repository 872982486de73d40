using Microsoft.Xna.Framework;
using BombAvoider;

sealed class SnowDoubleBomber : Bomber
{
    #region Constructors

    /// <summary>
    /// Snow variant of the double bomber, slower than the desert one at 800.
    /// </summary>
    public SnowDoubleBomber(Battlefield Gamescene, Vector2 Position, Vector2 Destination)
        : base(Position, Destination, VehicleModel.DoubleBomberSnow)
    {
        battlefield = Gamescene;

        bodyTileName = StringTable.Get(68814262);
        shadowTileName = StringTable.Get(68813889);
        markerTileName = StringTable.Get(68813912);

        baseSpeed = 800f;
        // Must follow baseSpeed so the 800 speed is used.
        IsSuppressed();

        EngageRange = 220f;
        Acceleration = 750f;
        TurnRate = 1.05f;

        BurstSize = 2;
        BurstRemaining = BurstSize;
    }

    #endregion
}
