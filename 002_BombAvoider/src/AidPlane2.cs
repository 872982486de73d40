/*
 * Sets up a Turret as a fast aid plane that hands work to an ActorPool instead of shooting. Its
 * body and shadow come from tiles in the shared material, and two exhaust emitters travel with it.
 * Initialize resets the emitters and aims at the map centre when no target was given. Update2 must
 * run every frame for the exhaust to follow the plane. Fire passes Target to the pool given at
 * construction.
 */
using BombAvoider;
using FloodedRenderEngine;
using FloodedRenderEngine.SceneItems.TileGridClasses;
using FloodedRenderEngine.SceneManager;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
sealed class AidPlane2 : Turret
{

    /// <summary>
    /// Each Fire calls Spawn on this pool, passing the plane's Target.
    /// </summary>
    private ActorPool pool;
    private PersonalParticleEmittor leftExhaust;
    private PersonalParticleEmittor rightExhaust;
    public AidPlane2(ActorPool pool, Vector2 start, Vector2 target) : base(start, target, VehicleModel.AidPlane)
    {
        this.pool = pool;
        var Tile = OptionsScreen.ShallowMaterial.GetTileByName("DecoyGreen");
        this.TileIndex = Tile.TileIndex;
        // The offset is half the tile size, so the sprite turns and draws around its centre. A 64
        // by 48 tile gives (32, 24).
        this.BodySprite.Offset = new Vector2((float)Tile.SourceRectangle.Width, (float)Tile.SourceRectangle.Height) * 0.5f;
        this.BodySprite.SourceRect = new Rectangle?(Tile.SourceRectangle);
        Tile = OptionsScreen.ShallowMaterial.GetTileByName("DecoyShadow");
        this.ShadowSprite.Offset = new Vector2((float)Tile.SourceRectangle.Width, (float)Tile.SourceRectangle.Height) * 0.5f;
        this.ShadowSprite.SourceRect = new Rectangle?(Tile.SourceRectangle);
        this.ShadowSprite.Tint = Color.White * 0.2f;

        this.leftExhaust = new PersonalParticleEmittor(60f, ParticleEffectManager.GetParticleSystem(2), start, Vector2.Zero, false);
        this.rightExhaust = new PersonalParticleEmittor(60f, ParticleEffectManager.GetParticleSystem(2), start, Vector2.Zero, false);
        this.Suppressed = true;
        VolleyCount = 0;
        this.VolleysRemaining = VolleyCount;
        BurstSize = 1;
        this.BurstRemaining = BurstSize;
        ShotInterval = 0.15f;
        this.BaseSpeed = 500f;
        this.EngageRange = 100f;
        this.DirectAim = true;
        this.CanSeeTarget = true;
    }
    public override void Initialize(Vector2 start, Vector2 target)
    {
        base.Initialize(start, target);
        // The emitters are created in the constructor, and this reset is skipped while they are
        // still null.
        if (this.leftExhaust != null)
        {
            this.leftExhaust.Reset(start);
            this.rightExhaust.Reset(start);
        }
        // A zero Target means no target was given. The map centre is the size in tiles times the
        // tile size, halved: a 40 by 30 map of 32-pixel tiles gives (640, 480).
        if (this.Target == Vector2.Zero)
        {
            this.Target = new Vector2((float)GameWorld.CurrentMap.MapDimensions.X * GameWorld.CurrentMap.TileSize.X * 0.5f, (float)GameWorld.CurrentMap.MapDimensions.Y * GameWorld.CurrentMap.TileSize.Y * 0.5f);
        }

        this.BurstRemaining = BurstSize;
    }
    public override void Update2(float elapsed)
    {
        base.Update2(elapsed);
        Vector2 BottomLeft, topRight;
        //Move the two engine exhaust emitters along with the plane.
        Vector2 Top = new Vector2(1.0f, 0);
        // Rotating (1, 0) by Heading gives the unit vector the plane faces. The emitters sit 30
        // pixels ahead and 30 behind along it, so a Heading of 0 puts them at +30 and -30 on X.
        Matrix RotationMatrix = Matrix.CreateRotationZ(this.Heading);

        Vector2 newCenter = Vector2.Transform(Top, RotationMatrix);

        BottomLeft = new Vector2(newCenter.X * 30.0f, newCenter.Y * 30.0f);
        topRight = new Vector2(newCenter.X * -30.0f, newCenter.Y * -30.0f);

        this.leftExhaust.Position = this.Position + BottomLeft;
        this.leftExhaust.Update(elapsed);
        this.rightExhaust.Position = this.Position + topRight;
        this.rightExhaust.Update(elapsed);

    }
    protected override void Fire()
    {
        this.pool.Spawn(this.Target);
    }

    /// <summary>
    /// Left empty, so no marker is drawn when the plane is off screen.
    /// </summary>
    protected override void DrawOffscreenMarker(float elapsed, SpriteBatch spriteBatch)
    {
    }
}
