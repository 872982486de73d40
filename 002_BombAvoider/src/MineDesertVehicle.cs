using BombAvoider;
using Microsoft.Xna.Framework;

/// <summary>
/// The desert mine plane class
/// </summary>
internal sealed class MineDesertVehicle : MinePlaneEntity
{
    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="launcher">projectile list for the mines</param>
    /// <param name="position">position</param>
    /// <param name="velocity">velocity</param>
    public MineDesertVehicle(ProjectileList launcher, Vector2 position, Vector2 velocity)
        : base(position, velocity, VehicleModel.MineDesertPlane)
    {
        // The base Fire override drops its mines through this launcher, so it must be set before
        // the plane fires.
        this.launcher = launcher;
        bodyTileName = StringTable.a(68825238);

        IsSuppressed();
    }

    /// <summary>
    /// Drops a desert mine at the target
    /// </summary>
    protected override void Fire()
    {
        // Every shot is a desert bomb at the current target.
        launcher.Spawn(Target, BombKind.Desert);
    }
}
