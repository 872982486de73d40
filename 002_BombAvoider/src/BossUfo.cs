/*
 * Drives a boss enemy that does one of three things: glides into a given spot with an eased move,
 * chases the player and zaps them with a short-range beam, or flies off and removes itself. MoveTo
 * starts a glide, and Update2 plays it out by setting the position directly. When not gliding,
 * Update2 steers at the player and ramps CurrentSpeed toward a target speed. Within EngageRange it
 * fires a zap every ShotInterval, which damages the player if a physics point test at the spark
 * finds the player's body. Update2 sets charging and sparkPosition each frame, and Draw reads them
 * to animate the beam. The boss leaves once it is unsuppressed and AttackWaveList.SpawnTimer is
 * negative, or once it is done, or once the player is inactive.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using FloodedRenderEngine;
using FloodedRenderEngine.SceneManager;
using FloodedRenderEngine.SceneItems.TileGridClasses;
using FarseerPhysics.Dynamics;
using BombAvoider;

#pragma warning disable 1591

/// <summary>
/// The boss saucer that docks in and zaps the player with a beam.
/// </summary>
sealed class BossUfo : Turret
{
    /// <summary>
    /// Static, so one flag is shared by every boss instance; Initialize clears it, and Draw sets it
    /// the first time the boss is seen while GameWorld.Da holds.
    /// </summary>
    public static bool hasShownIntro;

    /// <summary>
    /// Tile names looked up in the shared material by InitializeTiles; the body tile also supplies
    /// TileIndex.
    /// </summary>
    protected string bodyTileName = StringTable.a(68820352);
    protected string eyeTileName = StringTable.a(68820379);

    /// <summary>
    /// True while a MoveTo glide runs; Update2 then sets the position directly and skips its
    /// steering and speed step.
    /// </summary>
    private bool isDocking;
    /// <summary>
    /// Glide progress from 0 to 1, while transitionTarget is the glide's length in seconds.
    /// </summary>
    private float transition;
    private float transitionTarget;
    /// <summary>
    /// Angle toward the player captured by MoveTo, already less a quarter turn; the leave branch of
    /// Update2 flies along it.
    /// </summary>
    private float targetAngle;
    private Vector2 startPosition;
    private Vector2 endPosition;

    /// <summary>
    /// Set only in frames where the player is within EngageRange; Draw shows the beam only then,
    /// aimed at sparkPosition, the player's position at the last zap.
    /// </summary>
    private bool charging;
    private Vector2 sparkPosition;

    /// <summary>
    /// Beam sprite that Draw places five times along the beam.
    /// </summary>
    private DrawRequest directionIndicator;

    /// <summary>
    /// Initializes a new instance of the <see cref="BossUfo"/> class.
    /// </summary>
    /// <param name="position"></param>
    /// <param name="velocity"></param>
    /// <param name="vehicleModel"></param>
    public BossUfo(Vector2 position, Vector2 velocity, VehicleModel vehicleModel)
        : base(position, velocity, vehicleModel)
    {
    }

    /// <summary>
    /// Unlike the three-argument constructor, this one also loads the sprites and attack settings
    /// through InitializeTiles.
    /// </summary>
    public BossUfo(Battlefield battlefield, Vector2 position, Vector2 velocity) : base(position, velocity, VehicleModel.BossUFO)
    {
        InitializeTiles();
    }

    public void SetSpeed(float speed)
    {
        this.BaseSpeed = speed;
    }

    public float IsSuppressed()
    {
        return BaseSpeed;
    }

    public Vector2 GetPosition()
    {
        return Position;
    }

    /// <summary>
    /// Sets up the sprites, the beam indicator and the attack settings.
    /// </summary>
    protected void InitializeTiles()
    {
        // Tiles come from OptionsScreen.ShallowMaterial, which must already be loaded when a boss
        // is built; each sprite is centred by an offset of half its source size.
        MaterialTile tileFront = OptionsScreen.ShallowMaterial.GetTileByName(bodyTileName);

        TileIndex = tileFront.TileIndex;
        BodySprite.Offset = new Vector2(tileFront.SourceRectangle.Width * 0.5f, tileFront.SourceRectangle.Height * 0.5f);
        BodySprite.SourceRect = tileFront.SourceRectangle;

        tileFront = OptionsScreen.ShallowMaterial.GetTileByName(eyeTileName);
        ShadowSprite.Offset = new Vector2(tileFront.SourceRectangle.Width * 0.5f, tileFront.SourceRectangle.Height * 0.5f);
        ShadowSprite.SourceRect = tileFront.SourceRectangle;
        // The eye sprite is drawn faint, at a fifth of full white.
        ShadowSprite.Tint = Color.White * 0.2f;
        ShadowSprite.Origin = new Vector2(2.0f);

        tileFront = OptionsScreen.ShallowMaterial.GetTileByName(StringTable.a(68820477));

        // Draw passes Offset as the rotation origin, here the tile's centre, and Origin as the
        // scale, so each beam piece is stretched 3 times wide and 15 times tall.
        directionIndicator = new DrawRequest()
        {
            Texture = OptionsScreen.ShallowMaterial.Texture,
            IsLayered = false,
            Origin = new Vector2(3.0f, 15.0f),
            Rotation = 0,
            Offset = new Vector2(tileFront.SourceRectangle.Width, tileFront.SourceRectangle.Height) * 0.5f,
            SourceRect = tileFront.SourceRectangle,
            Tint = Color.YellowGreen



        };

        // The target marker uses a further tile, centred the same way.
        tileFront = OptionsScreen.ShallowMaterial.GetTileByName(StringTable.a(68820425));
        TargetMarker.Offset = new Vector2(tileFront.SourceRectangle.Width * 0.5f, tileFront.SourceRectangle.Height * 0.5f);
        TargetMarker.SourceRect = tileFront.SourceRectangle;

        // ShotInterval is used as the wait between beam zaps: 0.15 seconds.
        BurstSize = 1;
        // One volley of one shot; Initialize restores the remaining counts from these values.
        VolleyCount = 1;
        ShotInterval = 0.15f;
        BurstRemaining = BurstSize;
        VolleysRemaining = VolleyCount;

        // Starting suppressed keeps the first leave condition in Update2 false, so while
        // Suppressed stays true the boss leaves only when done or when the player is inactive.
        Suppressed = true;
        // BaseSpeed is both the chase speed and, in Update2, the rate in pixels per second per
        // second at which CurrentSpeed approaches its target.
        EngageRange = 350.0f;
        BaseSpeed = 160.0f;
        TurnRate = 1.2f;
    }

    /// <summary>
    /// Resets the boss at a new position.
    /// </summary>
    /// <param name="position">The position.</param>
    /// <param name="velocity">The velocity.</param>
    public override void Initialize(Vector2 position, Vector2 velocity)
    {
        base.Initialize(position, velocity);

        // Refills the attack counters and cancels any glide, so a reused boss starts fresh;
        // clearing the static intro flag affects every boss.
        BurstRemaining = BurstSize;
        VolleysRemaining = VolleyCount;

        BossUfo.hasShownIntro = false;
        transition = 0.0f;
        isDocking = false;
    }

    /// <summary>
    /// Moves the boss to the target position over the given time.
    /// </summary>
    /// <param name="targetPosition"></param>
    /// <param name="transitionTime"></param>
    public void MoveTo(Vector2 targetPosition, float transitionTime)
    {
        // When the boss is off screen, with a margin of 0.6 of its body height, it first jumps to
        // the player's height, left of the player by the camera's ScreenCenter.X plus that margin,
        // so the glide starts from there rather than from far away.
        if (!GameWorld.Camera.OnScreen(Position, BodySprite.SourceRect.Value.Height * 0.6f))
        {
            Position = GameWorld.Player.GetPixelPosition() + new Vector2(-(GameWorld.Camera.ScreenCenter.X + BodySprite.SourceRect.Value.Height * 0.6f), 0.0f);
        }

        // Each call resets progress, so a second MoveTo restarts the glide from the current
        // position.
        isDocking = true;
        this.startPosition = Position;

        this.endPosition = targetPosition;

        transitionTarget = transitionTime;
        transition = 0.0f;

        Vector2 playerPosition = GameWorld.Player.GetPixelPosition();
        float angle = (float)Math.Atan2(playerPosition.Y - Position.Y, playerPosition.X - Position.X);

        // A quarter turn is taken off because Update2 adds it back when building the direction, so
        // flying along targetAngle heads toward where the player was at this call.
        angle -= MathHelper.PiOver2;

        this.targetAngle = angle;
    }

    /// <summary>
    /// Updates the movement and the beam attack.
    /// </summary>
    /// <param name="elapsedTime"></param>
    public override void Update2(float elapsedTime)
    {
        charging = false;
        float distance;
        float _angle = 0.0f;

        // && binds tighter than ||, so this reads: (unsuppressed and SpawnTimer below zero) or
        // done or player inactive. In that case the boss leaves: BaseSpeed and the target speed
        // jump to 2000 and it flies along targetAngle.
        if (!Suppressed && AttackWaveList.SpawnTimer < 0.0f || (IsDone || !GameWorld.Player.IsActive))
        {
            distance = 2000.0f;
            BaseSpeed = 2000.0f;

            _angle = targetAngle;
            isDocking = false;

            // Alert falls at 2 per second, from 1 to 0 in half a second; the other branch raises
            // it at the same rate.
            AlertLevel = Math.Max(0.0f, AlertLevel - elapsedTime * 2.0f);

            // Only the first frame meeting the timer condition sets IsDone and raises the
            // OptionsScreen target by one; IsDone then keeps it from counting again.
            if (!Suppressed && AttackWaveList.SpawnTimer < 0.0f && !IsDone)
            {
                IsDone = true;
                OptionsScreen.SetTarget(OptionsScreen.GetTarget() + 1);
            }

            // Once farther from the player than the base screen width, the boss deactivates
            // itself.
            if (Vector2.Distance(GameWorld.Player.GetPixelPosition(), Position) > SaveableGameComponent.BaseResolution.X)
            {
                Deactivate();
            }
        }
        else
        {
            AlertLevel = Math.Min(1.0f, AlertLevel + elapsedTime * 2.0f);

            if (isDocking)
            {
                // Progress grows by elapsed time over the glide length: with transitionTarget 2
                // and a 0.5 second step, transition rises by 0.25, capped at 1.
                transition = Math.Min(1.0f, transition + elapsedTime / transitionTarget);

                // Cubic ease-in: at transition 0.5, t is 0.125, so an eighth of the way is covered
                // and the boss speeds up near the end; at 1 it sits exactly on endPosition.
                float t = (float)Math.Pow(transition, 3.0);

                Vector2 _position = Vector2.Lerp(startPosition, endPosition, t);

                Position = _position;
                // CurrentSpeed takes the 0 to 1 ease value here; the speed step below is skipped
                // while docking, so it does not move the boss.
                distance = t;
                CurrentSpeed = t;
            }
            else
            {
                Vector2 playerPosition = GameWorld.Player.GetPixelPosition();
                float angle = (float)Math.Atan2(playerPosition.Y - Position.Y, playerPosition.X - Position.X);

                // Paired with the quarter turn added back below, this makes the boss head straight
                // at the player.
                angle -= MathHelper.PiOver2;

                _angle = angle;
                distance = BaseSpeed;

                // Inside EngageRange the boss charges, and its target speed becomes 0 below, so it
                // slows to a halt while zapping.
                if (Vector2.Distance(GameWorld.Player.GetPixelPosition(), Position) <= EngageRange)
                {
                    charging = true;

                    // FireCooldown runs down on every non-docking frame; when it drops below zero
                    // a zap fires and it resets to 0.15, so zaps come about every 0.15 seconds.
                    if (FireCooldown < 0.0f)
                    {
                        FireCooldown = ShotInterval;
                        sparkPosition = playerPosition;

                        ParticleSystem particleSystem = ParticleEffectManager.GetParticleSystem(7);

                        for (int i = 0; i < 3; i++)
                        {
                            particleSystem.AddParticle(new Vector3(sparkPosition, 0.0f), Vector3.Zero);
                        }

                        // A hit needs the player within half its sprite height of the spark and a
                        // physics point test there that finds a fixture whose body carries a
                        // PlayerVehicle; dividing by 16 turns pixels into physics units.
                        if (Vector2.Distance(GameWorld.Player.GetPixelPosition(), sparkPosition) < GameWorld.Player.GetSpriteHeight() * 0.5f)
                        {
                            Fixture f = BombAvoiderGame.physicsWorld.TestPoint(sparkPosition / 16.0f);

                            if (f != null && f.Body != null && f.Body.UserData is PlayerVehicle)
                            {
                                // Each zap that lands deals 10 damage.
                                GameWorld.Player.ApplyDamage(10.0f);
                            }

                        }





                        // The zap sound plays on every zap, hit or miss.
                        SoundManager.PlayOnce(SoundCue.Effects, StringTable.a(68820534));
                    }

                    distance = 0.0f;
                }

                FireCooldown -= elapsedTime;
            }
        }

        // The boss spins at 2 radians per second in every state.
        Heading += elapsedTime * 2.0f;

        if (!isDocking)
        {
            // CurrentSpeed moves toward distance by at most BaseSpeed times elapsed time per
            // frame: with BaseSpeed 160, CurrentSpeed 0 and a target of 160, a 0.5 second step
            // gives 80. In the leave branch BaseSpeed is 2000, so it reaches 2000 within one
            // second.
            if (distance > this.CurrentSpeed)
            {
                this.CurrentSpeed = Math.Min(distance, this.CurrentSpeed + elapsedTime * BaseSpeed);
            }

            else if (distance < this.CurrentSpeed)
            {
                this.CurrentSpeed = Math.Max(distance, CurrentSpeed - elapsedTime * BaseSpeed);
            }

            // Adding back the quarter turn taken off earlier gives the unit vector along the
            // chosen angle.
            Vector2 direction = new Vector2((float)Math.Cos(_angle + MathHelper.PiOver2), (float)Math.Sin(_angle + MathHelper.PiOver2));

            direction.Normalize();

            Velocity = direction * CurrentSpeed;

            Position += Velocity * elapsedTime;
        }
    }

    /// <summary>
    /// The boss fires no projectiles.
    /// </summary>
    protected override void Fire()
    {

    }

    /// <summary>
    /// Draws the boss and, while charging, the beam.
    /// </summary>
    /// <param name="elapsedTime"></param>
    /// <param name="spriteBatch"></param>
    public override bool Draw(float elapsedTime, SpriteBatch spriteBatch)
    {
        // The intro flag and beam are handled only when the base draw reports the boss as seen.
        bool isSeen = base.Draw(elapsedTime, spriteBatch);

        if (isSeen)
        {
            if (!hasShownIntro && GameWorld.Da)
            {
                hasShownIntro = true;
            }

            if (charging)
            {
                directionIndicator.Rotation = AngleMath.AngleBetween(Position, sparkPosition) + MathHelper.PiOver2;

                // Five copies travel from the boss to the spark, each with a small end offset and
                // progress (OptionsScreen.Offset × 2.5 + k × 0.2) mod 1, so they sit a fifth of
                // the beam apart. For example, a base of 0.9 gives 0.9, 0.1, 0.3, 0.5 and 0.7; the
                // second has wrapped back to the boss.
                directionIndicator.Position = Vector2.Lerp(Position, sparkPosition + new Vector2(10.0f, 10.0f), OptionsScreen.Offset * 2.5f % 1.0f);
                spriteBatch.Draw(directionIndicator.Texture, directionIndicator.Position, directionIndicator.SourceRect, directionIndicator.Tint, directionIndicator.Rotation, directionIndicator.Offset, directionIndicator.Origin, SpriteEffects.None, 0.0f);

                directionIndicator.Position = Vector2.Lerp(Position, sparkPosition + new Vector2(-10.0f, -10.0f), (OptionsScreen.Offset * 2.5f + 0.2f) % 1.0f);
                spriteBatch.Draw(directionIndicator.Texture, directionIndicator.Position, directionIndicator.SourceRect, directionIndicator.Tint, directionIndicator.Rotation, directionIndicator.Offset, directionIndicator.Origin, SpriteEffects.None, 0.0f);

                directionIndicator.Position = Vector2.Lerp(Position, sparkPosition + new Vector2(10.0f, -10.0f), (OptionsScreen.Offset * 2.5f + 0.4f) % 1.0f);
                spriteBatch.Draw(directionIndicator.Texture, directionIndicator.Position, directionIndicator.SourceRect, directionIndicator.Tint, directionIndicator.Rotation, directionIndicator.Offset, directionIndicator.Origin, SpriteEffects.None, 0.0f);

                directionIndicator.Position = Vector2.Lerp(Position, sparkPosition + new Vector2(0.0f, -10.0f), (OptionsScreen.Offset * 2.5f + 0.6f) % 1.0f);
                spriteBatch.Draw(directionIndicator.Texture, directionIndicator.Position, directionIndicator.SourceRect, directionIndicator.Tint, directionIndicator.Rotation, directionIndicator.Offset, directionIndicator.Origin, SpriteEffects.None, 0.0f);

                directionIndicator.Position = Vector2.Lerp(Position, sparkPosition, (OptionsScreen.Offset * 2.5f + 0.8f) % 1.0f);
                spriteBatch.Draw(directionIndicator.Texture, directionIndicator.Position, directionIndicator.SourceRect, directionIndicator.Tint, directionIndicator.Rotation, directionIndicator.Offset, directionIndicator.Origin, SpriteEffects.None, 0.0f);
            }
        }

        return isSeen;
    }
}
