using FloodedRenderEngine.SceneItems.TileGridClasses;
using Microsoft.Xna.Framework;
using BombAvoider;

/// <summary>
/// Helicopter that drops mines instead of bombs; it has no rotor and its body wobbles.
/// </summary>
sealed class SpaceHelicopter : HelicopterEnemy
{
    public SpaceHelicopter(Battlefield GameScene, Vector2 Position, Vector2 Waypoint)
        : base(Position, Waypoint, VehicleModel.HelicopterSpace)
    {
        this.entities = GameScene;

        bodyTile = Strings.Tiles.Planes.Helicopter4;
        shadowTile = StringTable.Get(68826720);
        overlayTile = StringTable.Get(68826691);
        hasRotor = false;
        isWobbling = true;

        IsSuppressed();

        ExplosionKind = MenuButton.ButtonKind.Normal;
        // SourceRect.Value throws if the source rect was never set, so this relies on
        // IsSuppressed or the base constructor filling it.
        BodySprite.Offset = new Vector2(BodySprite.SourceRect.Value.Width * 0.5f, BodySprite.SourceRect.Value.Height * 0.5f);
        ShadowSprite.Offset = new Vector2(ShadowSprite.SourceRect.Value.Width * 0.5f, ShadowSprite.SourceRect.Value.Height * 0.5f);
        EngageRange = 475f;
        BaseSpeed = 450f;
    }

    /// <summary>
    /// Mines are spawned along the current heading at the helicopter's own position.
    /// </summary>
    protected override void Fire()
    {
        entities.Spawn(this.Position, Heading, ProjectileKind.Mine);
    }
}
