using Microsoft.Xna.Framework;
using BombAvoider;

sealed class SnowDoubleBomber : Bomber
{
    #region Constructors

    /// <summary>
    /// Snow variant of the double bomber, lighter than the desert one at 800.
    /// </summary>
    public SnowDoubleBomber(Battlefield Gamescene, Vector2 Position, Vector2 Destination)
        : base(Position, Destination, VehicleModel.DoubleBomberSnow)
    {
        _Gamescene = Gamescene;

        PlaneTileName = StringTable.Get(68814262);
        LeftEngineTileName = StringTable.Get(68813889);
        RightEngineTileName = StringTable.Get(68813912);

        BasePlaneMass = 800f;
        // Must follow BasePlaneMass so the 800 mass is used.
        SetPhysicalProperties();

        EngageRange = 220f;
        TopSpeed = 750f;
        TurnRate = 1.05f;

        BurstSize = 2;
        BurstRemaining = BurstSize;
    }

    #endregion
}
