/*
 * An enemy tank that drives to its Target point, lobs shells at where the player is predicted to
 * be, and then drives away. Initialize sets its facing and resets its attack counters. Update2
 * switches between retreating and engaging. While engaging it drives until within 25 units of
 * Target, turns its turret and fires after the volley pause, then advances one shell at a time
 * along a 0-to-1 progress value and spawns the impact on the Battlefield when the shell lands.
 * Draw reads the same shell state to show the target markers, an edge-of-screen arrow when the
 * target is off view, and the shell's arc. Deactivate returns Target to the spawner's formation
 * points.
 */
using System;
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using FloodedRenderEngine.SceneItems.TileGridClasses;

/// <summary>
/// A tank that drives into position and lobs shells at where the player is heading
/// </summary>
internal sealed class TankEnemy : Turret
{
    /// <summary>
    /// Receives the shell impact when a shot reaches the end of its flight.
    /// </summary>
    private Battlefield battlefield;
    private Vector2 spawnPoint;
    /// <summary>
    /// Facing set along the path in Initialize; the retreat heading and the aim heading are both
    /// worked out from it.
    /// </summary>
    private float driveAngle;
    /// <summary>
    /// Flight progress of the current shell, from 0 at launch to 1 on impact.
    /// </summary>
    private float shotProgress;
    private bool isFiring;
    /// <summary>
    /// Fixed at launch, so a shell still lands where the player was predicted to be even if the
    /// player turns.
    /// </summary>
    private Vector2 shotTarget;
    /// <summary>
    /// Apparent height of the shell, from 0 on the ground to about 1 at the top of the arc; it
    /// drives the shell's offset, fade and scale.
    /// </summary>
    private float shotHeight;
    private DrawRequest shellShadow;
    private DrawRequest shellSprite;
    private DrawRequest turretSprite;
    private DrawRequest targetOuterSprite;
    private DrawRequest targetInnerSprite;
    private DrawRequest offscreenArrowSprite;
    /// <summary>
    /// Opacity of the edge-of-screen arrow; reset to 0 whenever the target marker is visible.
    /// </summary>
    private float arrowAlpha;
    /// <summary>
    /// Opacity of the target markers; rises during a shot and falls after it.
    /// </summary>
    private float warningAlpha;
    private float turretAngle;
    /// <summary>
    /// How far ahead, in seconds of the player's velocity, the turret and shells aim.
    /// </summary>
    private float leadTime;
    private float shotSpeed;

    public TankEnemy(Battlefield Parent, Vector2 Location, Vector2 Velocity) : base(Location, Velocity, BombAvoider.VehicleModel.TankDesert)
    {
        this.battlefield = Parent;
        this.Faction = Turret.FactionKind.Enemy;

        MaterialTile bodyTile = OptionsScreen.ShallowMaterial.GetTileByName(StringTable.a(68828022));
        this.TileIndex = bodyTile.TileIndex;
        // Half the tile size as the draw origin makes the body rotate around its centre.
        this.BodySprite.Offset = new Vector2((float)bodyTile.SourceRectangle.Width, (float)bodyTile.SourceRectangle.Height) * 0.5f;
        this.BodySprite.SourceRect = bodyTile.SourceRectangle;

        MaterialTile shadowTile = OptionsScreen.ShallowMaterial.GetTileByName(StringTable.a(68827984));
        this.ShadowSprite.Offset = new Vector2((float)shadowTile.SourceRectangle.Width, (float)shadowTile.SourceRectangle.Height) * 0.5f;
        this.ShadowSprite.SourceRect = shadowTile.SourceRectangle;
        this.ShadowSprite.Tint = Color.White;

        MaterialTile tarTile = OptionsScreen.ShallowMaterial.GetTileByName(StringTable.a(68827306));
        this.TargetMarker.Offset = new Vector2(tarTile.SourceRectangle.Width * 0.5f, tarTile.SourceRectangle.Height * 0.5f);
        this.TargetMarker.SourceRect = tarTile.SourceRectangle;

        MaterialTile turretTile = OptionsScreen.ShallowMaterial.GetTileByName(StringTable.a(68827327));
        this.turretSprite = default(DrawRequest);
        this.turretSprite.Texture = OptionsScreen.ShallowMaterial.Texture;
        this.turretSprite.IsLayered = false;
        // Draw passes Offset as the rotation origin and Origin as the scale, so 1 draws the turret
        // at full size.
        this.turretSprite.Origin = new Vector2(1f);
        this.turretSprite.Rotation = 0f;
        this.turretSprite.Tint = Color.White;
        // The turret pivots 27% of the way down its tile instead of at its centre.
        this.turretSprite.Offset = new Vector2(turretTile.SourceRectangle.Width * 0.5f, turretTile.SourceRectangle.Height * 0.27f);
        this.turretSprite.SourceRect = turretTile.SourceRectangle;

        MaterialTile shellTile = OptionsScreen.ShallowMaterial.GetTileByName(StringTable.a(68820027));
        this.shellShadow = default(DrawRequest);
        this.shellShadow.Texture = OptionsScreen.ShallowMaterial.Texture;
        this.shellShadow.IsLayered = false;
        this.shellShadow.Origin = new Vector2(1f);
        this.shellShadow.Rotation = 0f;
        this.shellShadow.Tint = Color.White;
        this.shellShadow.Offset = new Vector2(shellTile.SourceRectangle.Width * 0.5f, shellTile.SourceRectangle.Height * 0.5f);
        this.shellShadow.SourceRect = shellTile.SourceRectangle;

        shellTile = OptionsScreen.ShallowMaterial.GetTileByName(StringTable.a(68819985));
        this.shellSprite = default(DrawRequest);
        this.shellSprite.Texture = OptionsScreen.ShallowMaterial.Texture;
        this.shellSprite.IsLayered = false;
        this.shellSprite.Origin = new Vector2(1f);
        this.shellSprite.Rotation = 0f;
        this.shellSprite.Tint = Color.White;
        this.shellSprite.Offset = new Vector2(shellTile.SourceRectangle.Width * 0.5f, shellTile.SourceRectangle.Height * 0.5f);
        this.shellSprite.SourceRect = shellTile.SourceRectangle;

        MaterialTile warnTile = OptionsScreen.ShallowMaterial.GetTileByName(StringTable.a(68827293));
        this.targetOuterSprite = default(DrawRequest);
        this.targetOuterSprite.Texture = OptionsScreen.ShallowMaterial.Texture;
        this.targetOuterSprite.Offset = new Vector2(warnTile.SourceRectangle.Width * 0.5f, warnTile.SourceRectangle.Height * 0.5f);
        this.targetOuterSprite.IsLayered = false;
        this.targetOuterSprite.Tint = Color.White;
        this.targetOuterSprite.Origin = new Vector2(1f);
        this.targetOuterSprite.SourceRect = warnTile.SourceRectangle;

        warnTile = OptionsScreen.ShallowMaterial.GetTileByName(StringTable.a(68826605));
        this.targetInnerSprite = default(DrawRequest);
        this.targetInnerSprite.Texture = OptionsScreen.ShallowMaterial.Texture;
        this.targetInnerSprite.Offset = new Vector2(warnTile.SourceRectangle.Width * 0.5f, warnTile.SourceRectangle.Height * 0.5f);
        this.targetInnerSprite.IsLayered = false;
        this.targetInnerSprite.Tint = Color.White;
        this.targetInnerSprite.Origin = new Vector2(1f);
        this.targetInnerSprite.SourceRect = warnTile.SourceRectangle;

        warnTile = OptionsScreen.ShallowMaterial.GetTileByName(StringTable.a(68820160));
        this.offscreenArrowSprite = default(DrawRequest);
        this.offscreenArrowSprite.Texture = OptionsScreen.ShallowMaterial.Texture;
        this.offscreenArrowSprite.Offset = new Vector2(warnTile.SourceRectangle.Width * 0.5f, warnTile.SourceRectangle.Height * 0.5f);
        this.offscreenArrowSprite.IsLayered = false;
        this.offscreenArrowSprite.Tint = Color.White;
        this.offscreenArrowSprite.Origin = new Vector2(1f);
        this.offscreenArrowSprite.SourceRect = warnTile.SourceRectangle;

        this.CompactLayout = true;
        this.DrawOrder = 5;

        #region attack params
        // One shell per volley.
        this.BurstSize = 1;
        this.VolleyCount = 5;
        this.ShotInterval = 0.5f;
        // Seconds between volleys after the first one; Initialize randomises only the first pause.
        this.VolleyDelay = 10f;
        this.BurstRemaining = this.BurstSize;
        this.VolleysRemaining = this.VolleyCount;

        this.leadTime = 1f;
        // The flight lasts 1 / shotSpeed seconds, which equals leadTime, so the shell lands when
        // the predicted player position is reached: with leadTime 1 the flight takes one second.
        this.shotSpeed = 1f / this.leadTime;
        this.shotHeight = 0f;
        #endregion

        this.EngageRange = 100f;
        this.BaseSpeed = 100f;
    }

    public override void Initialize(Vector2 Start, Vector2 Destination)
    {
        base.Initialize(Start, Destination);

        //face along the path from the starting position
        this.driveAngle = AngleMath.AngleBetween(Destination, Start) + MathHelper.PiOver2;
        this.Heading = this.driveAngle;

        this.spawnPoint = Start;
        this.shotProgress = 0f;
        this.isFiring = false;

        // The first volley waits between half and one and a half times VolleyDelay; with VolleyDelay at 10 that is 5
        // to 15 seconds.
        this.VolleyPause = RandomHelper.NextFloat(this.VolleyDelay * 0.5f, this.VolleyDelay * 1.5f);
        this.warningAlpha = 0f;

        // Refilled so that a reused tank starts with a full set of volleys.
        this.BurstRemaining = this.BurstSize;
        this.VolleysRemaining = this.VolleyCount;
    }

    public override void Update2(float elapsedSeconds)
    {
        // Zero unless a branch below chooses to drive this frame, so the tank stands still while
        // aiming and firing.
        this.CurrentSpeed = 0f;

        // Since && binds tighter than ||, the tank retreats when it is not suppressed and the
        // spawn timer has run out, or when it is done, or when the player is inactive.
        if (!this.Suppressed && AttackWaveList.SpawnTimer < 0f || (this.IsDone || !GameWorld.Player.IsActive))
        {
            //drive away
            float idealHeading = MathHelper.WrapAngle(this.driveAngle + MathHelper.Pi);
            if (this.Heading != idealHeading)
            {
                // Heading grows by elapsedSeconds, about one radian per second, up to
                // idealHeading, and a heading already above idealHeading jumps straight to it; the
                // tank only drives once the two match exactly.
                this.Heading = MathHelper.WrapAngle(Math.Min(idealHeading, this.Heading + elapsedSeconds));
            }
            else
            {
                this.CurrentSpeed = this.BaseSpeed;
            }

            // Alert falls at 2 per second, from 1 to 0 in half a second.
            this.AlertLevel = Math.Max(0f, this.AlertLevel - elapsedSeconds * 2f);

            // The IsDone check makes this run once, so the shared target count rises only once per
            // tank.
            if (!this.Suppressed && AttackWaveList.SpawnTimer < 0f && !this.IsDone)
            {
                this.isFiring = false;
                this.IsDone = true;
                OptionsScreen.SetTarget(OptionsScreen.GetTarget() + 1);
            }

            // Removed once it is further from the player than the base screen width.
            if (Vector2.Distance(GameWorld.Player.GetPixelPosition(), this.Position) > SaveableGameComponent.BaseResolution.X)
            {
                this.Deactivate();
            }
        }
        else
        {
            this.AlertLevel = Math.Min(1f, this.AlertLevel + elapsedSeconds * 2f);

            // Drives until within 25 units of Target; only then does it aim and fire.
            if (Vector2.Distance(this.Position, this.Target) > 25f)
            {
                this.CurrentSpeed = this.BaseSpeed;
            }
            else if (this.isFiring)
            {
                //shell in flight
                this.shotProgress = Math.Min(1f, this.shotProgress + elapsedSeconds * this.shotSpeed);
                // Height climbs over the first fifth of the flight, stays at its last climbing
                // value through the middle, and falls over the last fifth: progress 0.1 gives 0.5
                // and 0.9 gives 1 - 0.1 * 5 = 0.5.
                if (this.shotProgress < 0.2f)
                {
                    this.shotHeight = this.shotProgress * 5f;
                }
                else if (this.shotProgress > 0.8f)
                {
                    this.shotHeight = 1f - (this.shotProgress - 0.8f) * 5f;
                }

                if (this.shotProgress == 1f)
                {
                    // The impact is spawned at the fixed target point and not at the player's
                    // current position.
                    this.battlefield.Spawn(this.shotTarget, this.Heading, ProjectileKind.Shell);
                    this.isFiring = false;
                    this.shotProgress = 0f;

                    // Once the last shell of a burst lands, either the tank finishes or the next
                    // volley is scheduled after a pause of VolleyDelay seconds.
                    if (this.BurstRemaining == 0)
                    {
                        // With VolleyCount 5 and BurstSize 1, volleys end with 5, 4, 3, 2 and 1
                        // remaining, each rescheduling, and the sixth volley finishes the tank:
                        // six shells in all.
                        if (this.VolleysRemaining <= 0)
                        {
                            if (!this.Suppressed)
                            {
                                OptionsScreen.SetTarget(OptionsScreen.GetTarget() + 1);
                            }
                            // The notice is added only if no notification is showing.
                            if (GameWorld.Notifications.ActiveCount == 0)
                            {
                                GameWorld.Notifications.Add(new MenuButton(StringTable.a(68827381), 1.3f, MenuButton.ButtonKind.Notice));
                            }
                            this.IsDone = true;
                        }
                        else
                        {
                            this.BurstRemaining = this.BurstSize;
                            this.VolleysRemaining--;
                            this.VolleyPause = this.VolleyDelay;
                        }
                    }
                }
            }
            else
            {
                // While standing, the hull turns a quarter turn further from its drive angle,
                // using the same capped increase as the retreat turn.
                float aimHeading = this.driveAngle + MathHelper.PiOver2;
                if (this.Heading != aimHeading)
                {
                    this.Heading = Math.Min(aimHeading, this.Heading + elapsedSeconds);
                }

                //turn the turret towards where the player is heading
                float desiredAngle = AngleMath.AngleBetween(this.Position, GameWorld.Player.GetPixelPosition() + GameWorld.Player.GetPixelVelocity() * this.leadTime) - MathHelper.PiOver2;
                float difference = AngleMath.AngleDifference(desiredAngle, this.turretAngle);
                // Limits turret turning to 1.5 radians per second; at 60 frames per second that is
                // 0.025 a frame, and a smaller gap is closed in one step.
                float maxTurn = elapsedSeconds * 1.5f;
                if (Math.Abs(difference) < maxTurn)
                {
                    this.turretAngle += MathHelper.Clamp(difference, -1f * maxTurn, 1f * maxTurn);
                }
                else if (difference > 0f)
                {
                    this.turretAngle += maxTurn;
                }
                else if (difference < 0f)
                {
                    this.turretAngle += -maxTurn;
                }

                //delay until attack
                if (this.VolleyPause < 0f)
                {
                    // A new shell needs the cooldown expired and shells left in the burst.
                    if (this.FireCooldown < 0f && this.BurstRemaining > 0)
                    {
                        this.shotTarget = GameWorld.Player.GetPixelPosition() + GameWorld.Player.GetPixelVelocity() * this.leadTime;
                        this.targetOuterSprite.Position = this.shotTarget;
                        this.targetInnerSprite.Position = this.shotTarget;
                        this.isFiring = true;
                        this.shotProgress = 0f;
                        this.BurstRemaining--;
                        this.FireCooldown = this.ShotInterval;
                        // The shell sprite and its shadow both face along the line from the tank
                        // to the target.
                        this.shellShadow.Rotation = AngleMath.AngleBetween(this.Position, this.shotTarget) - MathHelper.PiOver2;
                        this.shellSprite.Rotation = this.shellShadow.Rotation;
                    }
                    // The cooldown only counts down after the volley pause has run out.
                    this.FireCooldown -= elapsedSeconds;
                }
                else
                {
                    this.VolleyPause -= elapsedSeconds;
                }
            }
        }

        #region move
        if (this.CurrentSpeed > 0f)
        {
            // Turns Heading back into a screen direction by adding the quarter turn removed when
            // the heading was stored.
            Vector2 direction = new Vector2((float)Math.Cos(this.Heading + MathHelper.PiOver2), (float)Math.Sin(this.Heading + MathHelper.PiOver2));
            direction.Normalize();
            this.Velocity = direction * this.CurrentSpeed;

            // Moves by velocity times the frame time.
            this.Position += this.Velocity * elapsedSeconds;
        }
        #endregion
    }

    public void DrawAimLaser(float ElapsedTime, SpriteBatch renderer)
    {
        Vector2 edgePoint;
        // The arrow is drawn only if arrowAlpha is above 0 and the line from the camera position
        // to the target crosses the view edge; each call also fades the arrow in, so after a reset
        // it appears from the next frame on.
        if (this.arrowAlpha > 0f && Turret.TrySegmentHitsBounds(((FloodedRenderEngine.SceneItem)GameWorld.Camera).Position, this.shotTarget, out edgePoint))
        {
            Rectangle bounds = ((FloodedRenderEngine.SceneItem)GameWorld.Camera).BoundingRect;
            // Pulls the crossing point in by half the arrow's size so the whole arrow stays inside
            // the view.
            if (edgePoint.X < bounds.X + this.offscreenArrowSprite.SourceRect.Value.Width * 0.5f)
            {
                edgePoint.X = bounds.X + this.offscreenArrowSprite.SourceRect.Value.Width * 0.5f;
            }
            else if (edgePoint.X > bounds.Right - this.offscreenArrowSprite.SourceRect.Value.Width * 0.5f)
            {
                edgePoint.X = bounds.Right - this.offscreenArrowSprite.SourceRect.Value.Width * 0.5f;
            }
            if (edgePoint.Y < bounds.Y + this.offscreenArrowSprite.SourceRect.Value.Height * 0.5f)
            {
                edgePoint.Y = bounds.Y + this.offscreenArrowSprite.SourceRect.Value.Height * 0.5f;
            }
            else if (edgePoint.Y > bounds.Bottom - this.offscreenArrowSprite.SourceRect.Value.Height * 0.5f)
            {
                edgePoint.Y = bounds.Bottom - this.offscreenArrowSprite.SourceRect.Value.Height * 0.5f;
            }

            this.offscreenArrowSprite.Position = edgePoint;
            float arrowAngle = (float)Math.Atan2(this.shotTarget.Y - edgePoint.Y, this.shotTarget.X - edgePoint.X);
            // Subtracts the same quarter turn used for headings, so the sprite points from the
            // edge toward the target.
            arrowAngle -= MathHelper.PiOver2;
            this.offscreenArrowSprite.Rotation = arrowAngle;
            this.offscreenArrowSprite.Tint = Color.White * this.arrowAlpha;
            renderer.Draw(this.offscreenArrowSprite.Texture, this.offscreenArrowSprite.Position, this.offscreenArrowSprite.SourceRect, this.offscreenArrowSprite.Tint, this.offscreenArrowSprite.Rotation, this.offscreenArrowSprite.Offset, this.offscreenArrowSprite.Origin, SpriteEffects.None, 0f);
        }
        // Fades the arrow in at 3 per second, fully opaque after a third of a second.
        this.arrowAlpha = Math.Min(1f, this.arrowAlpha + ElapsedTime * 3f);
    }

    public override bool Draw(float ElapsedTime, SpriteBatch renderer)
    {
        bool onScreen = true;
        Vector2 chassisPosition = this.Position;
        // The body counts as on screen while within 0.6 of its height of the view; otherwise base
        // Draw runs, and the body and turret are skipped.
        if (!GameWorld.Camera.OnScreen(chassisPosition, this.BodySprite.SourceRect.Value.Height * 0.6f))
        {
            base.Draw(ElapsedTime, renderer);
            onScreen = false;
        }

        #region Draw body
        if (onScreen)
        {
            // The shadow sits 5 units left and 5 down from the hull.
            this.ShadowSprite.Position = chassisPosition + new Vector2(-5f, 5f);
            this.ShadowSprite.Rotation = this.Heading;
            renderer.Draw(this.ShadowSprite.Texture, this.ShadowSprite.Position, this.ShadowSprite.SourceRect, this.ShadowSprite.Tint, this.ShadowSprite.Rotation, this.ShadowSprite.Offset, this.ShadowSprite.Origin, SpriteEffects.None, 0f);

            this.BodySprite.Position = chassisPosition;
            this.BodySprite.Rotation = this.Heading;
            renderer.Draw(this.BodySprite.Texture, this.BodySprite.Position, this.BodySprite.SourceRect, this.BodySprite.Tint, this.BodySprite.Rotation, this.BodySprite.Offset, this.BodySprite.Origin, SpriteEffects.None, 0f);
        }
        #endregion

        #region Draw target markers and shell
        if (this.isFiring)
        {
            // Ground position of the shell, moving in a straight line from the tank to the target
            // as progress goes from 0 to 1.
            Vector2 shellPosition = Vector2.Lerp(this.Position, this.shotTarget, this.shotProgress);
            // Markers fade in at 2 per second, fully visible half a second into the shot.
            this.warningAlpha = Math.Min(1f, this.warningAlpha + ElapsedTime * 2f);

            if (GameWorld.Camera.OnScreen(this.shotTarget, this.targetOuterSprite.SourceRect.Value.Height * 0.5f))
            {
                this.targetOuterSprite.Rotation = -OptionsScreen.Offset;
                this.targetOuterSprite.Tint = Color.Red * this.warningAlpha;
                renderer.Draw(this.targetOuterSprite.Texture, this.targetOuterSprite.Position, this.targetOuterSprite.SourceRect, this.targetOuterSprite.Tint, this.targetOuterSprite.Rotation, this.targetOuterSprite.Offset, this.targetOuterSprite.Origin, SpriteEffects.None, 0f);

                this.targetInnerSprite.Rotation = OptionsScreen.Offset;
                this.targetInnerSprite.Tint = this.targetOuterSprite.Tint;
                renderer.Draw(this.targetInnerSprite.Texture, this.targetInnerSprite.Position, this.targetInnerSprite.SourceRect, this.targetInnerSprite.Tint, this.targetInnerSprite.Rotation, this.targetInnerSprite.Offset, this.targetInnerSprite.Origin, SpriteEffects.None, 0f);

                // Reset while the target is visible, so the arrow fades in afresh when the target
                // leaves view.
                this.arrowAlpha = 0f;
            }
            else
            {
                this.DrawAimLaser(ElapsedTime, renderer);
            }

            if (GameWorld.Camera.OnScreen(shellPosition, this.BodySprite.SourceRect.Value.Height * 0.5f))
            {
                // As the shell rises it grows fainter and is drawn up to 50 units left and 50 down
                // from its ground point.
                this.shellSprite.Tint = Color.White * (1f - this.shotHeight);
                this.shellSprite.Position = shellPosition + new Vector2(-50f * this.shotHeight, 50f * this.shotHeight);
                // Scale runs from 0.25 on the ground to 0.5 at the top of the arc.
                this.shellSprite.Origin = new Vector2(0.25f + 0.25f * this.shotHeight);
                renderer.Draw(this.shellSprite.Texture, this.shellSprite.Position, this.shellSprite.SourceRect, this.shellSprite.Tint, this.shellSprite.Rotation, this.shellSprite.Offset, this.shellSprite.Origin, SpriteEffects.None, 0f);

                // The shadow follows the ground path, so the gap between shadow and shell shows
                // the shell's height.
                this.shellShadow.Position = shellPosition;
                this.shellShadow.Origin = new Vector2(0.25f + 0.25f * this.shotHeight);
                renderer.Draw(this.shellShadow.Texture, this.shellShadow.Position, this.shellShadow.SourceRect, this.shellShadow.Tint, this.shellShadow.Rotation, this.shellShadow.Offset, this.shellShadow.Origin, SpriteEffects.None, 0f);
            }
        }
        else if (this.warningAlpha > 0f)
        {
            // After a shot the markers fade out at 2 per second and the arrow fades with them.
            this.warningAlpha = Math.Max(0f, this.warningAlpha - ElapsedTime * 2f);
            this.arrowAlpha = this.warningAlpha;
        }
        #endregion

        #region Draw turret
        if (onScreen)
        {
            this.turretSprite.Position = this.Position;
            this.turretSprite.Rotation = this.turretAngle;
            renderer.Draw(this.turretSprite.Texture, this.turretSprite.Position, this.turretSprite.SourceRect, this.turretSprite.Tint, this.turretSprite.Rotation, this.turretSprite.Offset, this.turretSprite.Origin, SpriteEffects.None, 0f);
        }
        #endregion

        // Callers get false when the hull was off screen and only the markers or shell could have
        // been drawn.
        return onScreen;
    }

    /// <summary>
    /// This override has an empty body; shells are launched from Update2 instead.
    /// </summary>
    protected override void Fire()
    {
    }

    public override void Deactivate()
    {
        // Adds this tank's Target back to VehicleSpawner.FormationPoints before the base
        // deactivation runs.
        VehicleSpawner.FormationPoints.Add(this.Target);
        base.Deactivate();
    }
}
