using BombAvoider;
using Microsoft.Xna.Framework;

/// <summary>
/// The space triple formation class
/// </summary>
internal sealed class TripleFormationSpaceVehicle : TripleFormationVehicle
{
    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="battlefield">battlefield the shots go to</param>
    /// <param name="position">position</param>
    /// <param name="velocity">velocity</param>
    public TripleFormationSpaceVehicle(Battlefield battlefield, Vector2 position, Vector2 velocity)
        : base(position, velocity, VehicleModel.TripleFormationSpace)
    {
        shooter = battlefield;
        // The tile names must be set here because the base constructor does not receive them.
        BodyTileName = StringTable.a(68822047);
        GlowTileName = StringTable.a(68822138);
        ShadowTileName = StringTable.a(68822108);

        IsSuppressed();

        ExplosionKind = default(MenuButton.ButtonKind);
        // BaseSpeed is set after Acceleration; both override what the base constructor set.
        Acceleration = 775f;
        BaseSpeed = 900f;
    }

    /// <summary>
    /// Fires a shot from each trail point
    /// </summary>
    protected override void Fire()
    {
        for (int i = 0; i < TrailPoints.Length; i++)
        {
            // One plasma shot per trail point, all along the same heading; an empty trail array
            // fires nothing.
            shooter.Spawn(TrailPoints[i], Heading, ProjectileKind.Plasma);
        }
    }
}
