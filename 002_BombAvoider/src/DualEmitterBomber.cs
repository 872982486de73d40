/*
 * Builds a bomber that takes its sprites from the shared material, follows the Turret base
 * behaviour, and drags two particle emitters placed on either side of it along its heading.
 * Update2 runs the base update first and then moves and updates both emitters, so they follow the
 * bomber's new position. Fire drops a bomb through the battlefield given at construction.
 */
using Microsoft.Xna.Framework;
using FloodedRenderEngine;
using FloodedRenderEngine.SceneManager;
using FloodedRenderEngine.SceneItems.TileGridClasses;
using BombAvoider;

#pragma warning disable 1591

/// <summary>
/// A bomber with two exhaust emitters.
/// </summary>
sealed class DualEmitterBomber : Turret
{
    /// <summary>
    /// Kept so Fire can spawn bombs into it.
    /// </summary>
    private Battlefield battlefield;

    private PersonalParticleEmittor emittorComet;

    private PersonalParticleEmittor emittorSpark;

    /// <summary>
    /// Initializes a new instance of the <see cref="DualEmitterBomber"/> class.
    /// </summary>
    /// <param name="battlefield">The battlefield.</param>
    /// <param name="position">The position.</param>
    /// <param name="velocity">The velocity.</param>
    public DualEmitterBomber(Battlefield battlefield, Vector2 position, Vector2 velocity)
        : base(position, velocity, VehicleModel.SingleBomberOwn)
    {
        this.battlefield = battlefield;

        MaterialTile tail_top = OptionsScreen.ShallowMaterial.GetTileByName(StringTable.a(68827685));

        TileIndex = tail_top.TileIndex;
        BodySprite.Offset = new Vector2((float)tail_top.SourceRectangle.Width, (float)tail_top.SourceRectangle.Height) * 0.5f;
        BodySprite.SourceRect = tail_top.SourceRectangle;

        MaterialTile updown = OptionsScreen.ShallowMaterial.GetTileByName(StringTable.a(68817543));

        ShadowSprite.Offset = new Vector2((float)updown.SourceRectangle.Width, (float)updown.SourceRectangle.Height) * 0.5f;
        ShadowSprite.SourceRect = updown.SourceRectangle;
        ShadowSprite.Tint = Color.White * 0.2f;



        MaterialTile shine = OptionsScreen.ShallowMaterial.GetTileByName(StringTable.a(68827705));

        TargetMarker.Offset = new Vector2(shine.SourceRectangle.Width * 0.5f, shine.SourceRectangle.Height * 0.5f);
        TargetMarker.SourceRect = shine.SourceRectangle;

        // Both emitters use particle system 2 with the same settings and differ only in where
        // Update2 places them.
        emittorComet = new PersonalParticleEmittor(60.0f, ParticleEffectManager.GetParticleSystem(2), position, Vector2.Zero, false);
        emittorSpark = new PersonalParticleEmittor(60.0f, ParticleEffectManager.GetParticleSystem(2), position, Vector2.Zero, false);

        // One shot per burst and no volleys; Initialize copies these into the remaining counts.
        BurstSize = 1;
        VolleyCount = 0;
        ShotInterval = 0.15f;
        BurstRemaining = BurstSize;
        VolleysRemaining = VolleyCount;

        EngageRange = 100.0f;
        BaseSpeed = 600.0f;
    }

    /// <summary>
    /// Resets the bomber at a new position.
    /// </summary>
    /// <param name="position">The position.</param>
    /// <param name="velocity">The velocity.</param>
    public override void Initialize(Vector2 position, Vector2 velocity)
    {
        // After the base reset, the burst and volley counts are refilled so a reused bomber
        // attacks afresh.
        base.Initialize(position, velocity);
        this.BurstRemaining = BurstSize;
        this.VolleysRemaining = VolleyCount;
    }

    /// <summary>
    /// Updates the specified elapsed time.
    /// </summary>
    /// <param name="elapsedTime"></param>
    public override void Update2(float elapsedTime)
    {
        base.Update2(elapsedTime);

        Vector2 direction = new Vector2(1.0f, 0.0f);

        Matrix rotation = Matrix.CreateRotationZ(Heading);

        // Rotating (1, 0) by Heading gives (cos Heading, sin Heading), the unit vector along the
        // heading.
        Vector2 rotatedDirection = Vector2.Transform(direction, rotation);

        // The emitters sit 30 pixels ahead and 30 behind along that axis: at heading 0 they are at
        // (+30, 0) and (-30, 0), and at a quarter turn at (0, +30) and (0, -30).
        Vector2 emitterOffsetOne = new Vector2(rotatedDirection.X * 30.0f, rotatedDirection.Y * 30.0f);
        Vector2 emitterOffsetTwo = new Vector2(rotatedDirection.X * -30.0f, rotatedDirection.Y * -30.0f);

        emittorComet.Position = Position + emitterOffsetOne;
        emittorComet.Update(elapsedTime);

        emittorSpark.Position = Position + emitterOffsetTwo;
        emittorSpark.Update(elapsedTime);
    }

    /// <summary>
    /// Drops a projectile at the bomber's position.
    /// </summary>
    protected override void Fire()
    {
        // The bomb starts at the bomber's centre and takes its heading.
        battlefield.Spawn(Position, Heading, ProjectileKind.Bomb);
    }
}
