/*
 * Lists every vehicle kind the game can spawn. VehicleSpawner uses a member both to choose which
 * class to construct and to find an idle vehicle of the same kind to reuse, so two vehicles count
 * as the same kind only when their members are equal.
 */
namespace BombAvoider
{
    /// <summary>
    /// Vehicle model types
    /// </summary>
    public enum VehicleModel
    {
        /// <summary>
        /// The values are numbered from 0 to 39 with no gaps. VehicleSpawner has a switch case for
        /// each of them, so an int cast to this enum outside that range creates no vehicle.
        /// </summary>
        SingleBomber = 0,
        SingleBomberSnow = 1,
        SingleBomberDesert = 2,
        SingleBomberSpace = 3,
        DoubleBomberSnow = 4,
        DoubleBomberDesert = 5,
        TripleBomber = 6,
        TripleBomberSnow = 7,
        TripleBomberDesert = 8,
        TripleBomberSpace = 9,
        QuadBomberDesert = 10,
        QuadBomberSpace = 11,
        MultiBomber = 12,
        MultiBomberSnow = 13,
        MultiBomberDesert = 14,
        MultiBomberSpace = 15,
        HeavyBomberSpace = 16,
        Helicopter = 17,
        HelicopterDesert = 18,
        HelicopterSnow = 19,
        HelicopterSpace = 20,
        SpeedBomberDesert = 21,
        SpeedBomberSpace = 22,
        TripleFormation = 23,
        TripleFormationSnow = 24,
        TripleFormationDesert = 25,
        TripleFormationSpace = 26,
        HoverJetDesert = 27,
        TankDesert = 28,
        AidPlane = 29,
        MinePlane = 30,
        MineSnowPlane = 31,
        MineDesertPlane = 32,
        MineSpacePlane = 33,
        DropOffPlane = 34,
        DropOffSpacePlane = 35,
        CanonInstallHelicopter = 36,
        SingleBomberOwn = 37,
        BossUFO = 38,
        Scout = 39
    }
}
