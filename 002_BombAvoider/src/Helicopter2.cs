/*
 * Drives a helicopter enemy built on Turret. It fires nothing, since Fire is empty. It flies
 * toward the player, holds still on top of them, turns to match the player's rotation, then plays
 * a timed scale animation before finishing. Update2 replaces the base steering and firing logic
 * entirely. It shares Heading, CurrentSpeed, BodySprite and ShadowSprite with Turret and writes a
 * scale into the sprites' Origin, which Draw reads back. Draw adds a spinning rotor and rotor
 * shadow on top of Turret.Draw, plus two extra shapes while GameWorld.Da is unset.
 */
using System;
using BombAvoider;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using FloodedRenderEngine.SceneItems.TileGridClasses;
internal sealed class Helicopter2 : Turret
{
    /// <summary>
    /// Rotor drawn over the body. As with every DrawRequest here, Origin is passed to
    /// SpriteBatch.Draw as the scale and Offset as the pivot.
    /// </summary>
    private DrawRequest rotorSprite;
    private DrawRequest rotorShadow;
    /// <summary>
    /// Rotor rotation in radians, advanced by 60 per second in Update2.
    /// </summary>
    private float rotorAngle;
    /// <summary>
    /// Counts down from 1.5 s once the heading matches the player's rotation. It drives the scale
    /// pulse and finishes the helicopter when it drops below zero.
    /// </summary>
    private float liftTimer;
    public Helicopter2(Vector2 position, Vector2 target) : base(position, target, VehicleModel.CanonInstallHelicopter)
    {
        MaterialTile tile = OptionsScreen.ShallowMaterial.GetTileByName(StringTable.a(68820446));
        this.TileIndex = tile.TileIndex;
        // The body pivots at half the tile width and two thirds of its height.
        this.BodySprite.Offset = new Vector2(tile.SourceRectangle.Width * 0.5f, tile.SourceRectangle.Height * 0.66f);
        this.BodySprite.SourceRect = new Rectangle?(tile.SourceRectangle);
        tile = OptionsScreen.ShallowMaterial.GetTileByName(StringTable.a(68820280));
        this.ShadowSprite.Offset = new Vector2(tile.SourceRectangle.Width * 0.5f, tile.SourceRectangle.Height * 0.66f);
        this.ShadowSprite.SourceRect = new Rectangle?(tile.SourceRectangle);
        this.ShadowSprite.Tint = Color.White * 0.2f;
        tile = OptionsScreen.ShallowMaterial.GetTileByName(StringTable.a(68820245));
        this.rotorSprite = new DrawRequest();
        this.rotorSprite.Texture = OptionsScreen.ShallowMaterial.Texture;
        this.rotorSprite.IsLayered = false;
        // Origin starts at 1, meaning unscaled, because it is used as the draw scale.
        this.rotorSprite.Origin = new Vector2(1);
        this.rotorSprite.Rotation = 0f;
        this.rotorSprite.Tint = Color.White;
        this.rotorSprite.Offset = new Vector2(tile.SourceRectangle.Width, tile.SourceRectangle.Height) * 0.5f;
        this.rotorSprite.SourceRect = new Rectangle?(tile.SourceRectangle);
        tile = OptionsScreen.ShallowMaterial.GetTileByName(StringTable.a(68820336));
        this.rotorShadow = new DrawRequest();
        this.rotorShadow.Texture = OptionsScreen.ShallowMaterial.Texture;
        this.rotorShadow.IsLayered = false;
        this.rotorShadow.Origin = new Vector2(1);
        this.rotorShadow.Rotation = 0f;
        this.rotorShadow.Offset = new Vector2(tile.SourceRectangle.Width, tile.SourceRectangle.Height) * 0.5f;
        this.rotorShadow.SourceRect = new Rectangle?(tile.SourceRectangle);
        this.rotorShadow.Tint = Color.White * 0.2f;
        BurstSize = 1;
        VolleyCount = 1;
        ShotInterval = 0.15f;
        // Turret's constructor already called the virtual Initialize while BurstSize still held
        // the base value of 5, so the counters are re-seeded here with this class's values.
        this.BurstRemaining = BurstSize;
        this.VolleysRemaining = VolleyCount;
        this.EngageRange = 150f;
        BaseSpeed = 250f;
    }
    public override void Initialize(Vector2 position, Vector2 target)
    {
        base.Initialize(position, target);
        this.BurstRemaining = BurstSize;
        this.VolleysRemaining = VolleyCount;
        // Restarts the 1.5 s timer on each reuse. This override also runs from the base
        // constructor.
        this.liftTimer = 1.5f;
    }
    public override void Update2(float elapsed)
    {
        float maxSpeed = BaseSpeed;
        // Leave mode uses the same condition as Turret.Update2: the wave timer expired while not
        // suppressed, the helicopter is already done, or the player is inactive.
        if ((!Suppressed && AttackWaveList.SpawnTimer < 0f) || IsDone | (!GameWorld.Player.IsActive))
        {
            // Speeds up by half and lowers AlertLevel by 2 per second. It deactivates once farther
            // from the player than the base resolution width.
            maxSpeed = BaseSpeed * 1.5f;
            AlertLevel = Math.Max(0f, AlertLevel - elapsed * 2f);
            if (!Suppressed && AttackWaveList.SpawnTimer < 0f && !IsDone)
            {
                IsDone = true;
            }
            if (Vector2.Distance(GameWorld.Player.GetPixelPosition(), this.Position) > SaveableGameComponent.BaseResolution.X)
            {
                Deactivate();
            }
        }
        else
        {
            // Unless GameWorld.G is set, the player's velocity is zeroed every frame during the
            // approach.
            if (!GameWorld.G)
            {
                GameWorld.Player.SetPixelVelocity(Vector2.Zero);
            }
            // While the player moves faster than 10 px/s the helicopter stops in place (maxSpeed
            // 0) and AlertLevel does not rise.
            if ((GameWorld.Player.GetPixelVelocity().Length() > 10f))
            {
                maxSpeed = 0f;
            }
            else
            {
                AlertLevel = Math.Max(0f, AlertLevel + elapsed * 2f);
                Vector2 playerPosition = GameWorld.Player.GetPixelPosition();
                // Heading 0 moves along +Y because velocity is built from Heading + π/2, so π/2 is
                // subtracted from the atan2 angle. A player straight below gives atan2 = π/2 and
                // heading 0.
                float angle = (float)Math.Atan2((playerPosition.Y - Position.Y), (playerPosition.X - Position.X));
                angle -= (float)(Math.PI / 2.0);
                float delta = AngleMath.AngleDifference(angle, this.Heading);
                maxSpeed = BaseSpeed;
                float turn = elapsed * 1.2f;
                if (Vector2.Distance(GameWorld.Player.GetPixelPosition(), Position) <= EngageRange)
                {
                    // Speed falls linearly inside EngageRange. At 75 px with range 150 and
                    // BaseSpeed 250, maxSpeed is 125.
                    maxSpeed = BaseSpeed * (Vector2.Distance(GameWorld.Player.GetPixelPosition(), Position) / EngageRange);
                }
                // Within 2 px it counts as on top of the player. It holds still and rotates toward
                // the player's rotation at 1 rad/s.
                if (Vector2.Distance(GameWorld.Player.GetPixelPosition(), Position) <= 2)
                {
                    float headingDelta = AngleMath.AngleDifference(GameWorld.Player.GetRotation(), Heading);
                    if (headingDelta > 0.05)
                    {
                        this.Heading += elapsed;
                    }
                    else if (headingDelta < -0.05)
                    {
                        this.Heading -= elapsed;
                    }
                    else
                    {
                        // Within 0.05 rad it snaps to the player's rotation and runs the timer.
                        this.Heading = GameWorld.Player.GetRotation();
                        this.liftTimer -= elapsed;
                        // Traced from liftTimer: 1.5 gives 0.925 + 0.75·0.1 = 1.0, 0.75 gives
                        // 0.925, and 0 gives 1.0 again. The sprites therefore shrink, then regrow,
                        // over 1.5 s.
                        float scale = 1f;
                        if (this.liftTimer > 0.75)
                        {
                            scale = 0.925f + (this.liftTimer - 0.75f) * 0.1f;
                        }
                        else
                        {
                            scale = 0.925f + (0.75f - this.liftTimer) * 0.1f;
                        }
                        // Past zero it sets GameWorld.Da and posts a notification for two specific
                        // map names. It then marks itself done, so the next frame takes the leave
                        // branch.
                        if (this.liftTimer < 0)
                        {
                            scale = 1f;
                            GameWorld.Da = true;
                            if (GameWorld.CurrentMap.Name == StringTable.a(68820306))
                            {
                                GameWorld.Notifications.Add(new MenuPanel(StringTable.a(68820317), 8f, MenuPanel.InfoStyle.Good));
                            }
                            else if (GameWorld.CurrentMap.Name == StringTable.a(68819568))
                            {
                                GameWorld.Notifications.Add(new MenuButton(StringTable.a(68819580), 4.5f, MenuButton.ButtonKind.Warning));
                            }
                            IsDone = true;
                        }
                        // All four sprites share this scale through Origin, and Draw reads it back
                        // from rotorSprite.Origin.X.
                        rotorSprite.Origin = new Vector2(scale);
                        rotorShadow.Origin = new Vector2(scale);
                        ShadowSprite.Origin = new Vector2(scale);
                        BodySprite.Origin = new Vector2(scale);
                    }
                    maxSpeed = 0f;
                }
                else
                {
                    // Turns toward the player at up to 1.2 rad/s, clamped to the remaining delta
                    // when that is smaller than one step.
                    if (Math.Abs(delta) < 1 * turn)
                    {
                        this.Heading += MathHelper.Clamp(delta, -1 * turn, 1 * turn);
                    }
                    else if (delta > 0)
                    {
                        this.Heading += turn;
                    }
                    else if (delta < 0)
                    {
                        this.Heading -= turn;
                    }
                }
                this.FireCooldown -= elapsed;
            }
        }
        // With GameWorld.Da set, speed ramps toward maxSpeed at BaseSpeed px/s². Otherwise it
        // jumps straight to maxSpeed.
        if (GameWorld.Da)
        {
            if (maxSpeed > this.CurrentSpeed)
            {
                this.CurrentSpeed = Math.Min(maxSpeed, this.CurrentSpeed + elapsed * BaseSpeed);
            }
            else if (maxSpeed < this.CurrentSpeed)
            {
                this.CurrentSpeed = Math.Max(maxSpeed, this.CurrentSpeed - elapsed * BaseSpeed);
            }
        }
        else
        {
            this.CurrentSpeed = maxSpeed;
        }
        Vector2 v = new Vector2((float)Math.Cos(this.Heading + (float)(Math.PI / 2.0)), (float)Math.Sin(this.Heading + (float)(Math.PI / 2.0)));
        v.Normalize();
        // Velocity is set directly, without the per-axis Acceleration easing that Turret.Update2
        // applies.
        this.Velocity = v * this.CurrentSpeed;
        this.Position += this.Velocity * elapsed;
        this.rotorAngle += elapsed * 60f;
    }
    protected override void Fire()
    {
    }
    protected override void DrawOffscreenMarker(float elapsed, SpriteBatch spriteBatch)
    {
    }
    public override bool Draw(float elapsed, SpriteBatch spriteBatch)
    {
        Vector2 position = this.Position;
        float lift, scale;

        // Off-screen it returns false early, skipping base.Draw and its off-screen marker.
        if (GameWorld.Camera.OnScreen(position, BodySprite.SourceRect.Value.Height * .6f))
        {
            // While liftTimer > 0.75, lift is Origin.X − 0.925 (0 to 0.075) and scale is Origin.X
            // × 1.08. At Origin 1.0 that gives 0.075 and 1.08.
            lift = liftTimer > 0.75 ? this.rotorSprite.Origin.X - 0.925f : 0f;
            scale = liftTimer > 0.75 ? this.rotorSprite.Origin.X * 1.08f : 1f;
            // While GameWorld.Da is unset, the GameWorld.Fa region is drawn twice. The first is a
            // black copy at 40% times the player's opacity, offset (−3 − 5·lift, 5 + 5·lift). The
            // second is a tinted copy 2 px to the right.
            if (!GameWorld.Da)
            {
                spriteBatch.Draw(this.rotorSprite.Texture, Position + new Vector2(-(5 + (5 * lift)) + 2, (5 + (5 * lift))), GameWorld.Fa, Color.Black * .4f * GameWorld.Player.GetOpacity(), Heading + (float)Math.PI, new Vector2(GameWorld.Fa.Width * 0.5f, GameWorld.Fa.Height * 0.5f), scale, SpriteEffects.None, 0);
                spriteBatch.Draw(this.rotorSprite.Texture, Position + new Vector2(2, 0), GameWorld.Fa, this.rotorSprite.Tint, Heading + (float)Math.PI, new Vector2(GameWorld.Fa.Width * 0.5f, GameWorld.Fa.Height * 0.5f), scale, SpriteEffects.None, 0);
            }
        }
        else
        {
            return false;
        }
        // base.Draw repeats the on-screen test and draws the shadow, body and health bar. The
        // rotors are drawn only when it returns true.
        bool visible = base.Draw(elapsed, spriteBatch);
        if (visible)
        {
            // The rotor shadow sits (−50, 50) px away at scale 1 and moves outward with the scale,
            // following the same rule as Turret's body shadow.
            this.rotorShadow.Position = this.Position + new Vector2(-50f * this.rotorShadow.Origin.X, 50f * this.rotorShadow.Origin.X);
            this.rotorShadow.Rotation = this.rotorAngle;
            spriteBatch.Draw(this.rotorShadow.Texture, this.rotorShadow.Position, this.rotorShadow.SourceRect, this.rotorShadow.Tint, this.rotorShadow.Rotation, this.rotorShadow.Offset, this.rotorShadow.Origin, SpriteEffects.None, 0);
            this.rotorSprite.Position = this.Position;
            this.rotorSprite.Rotation = this.rotorAngle;
            spriteBatch.Draw(this.rotorSprite.Texture, this.rotorSprite.Position, this.rotorSprite.SourceRect, this.rotorSprite.Tint, this.rotorSprite.Rotation, this.rotorSprite.Offset, this.rotorSprite.Origin, SpriteEffects.None, 0);
        }
        return visible;
    }
}
