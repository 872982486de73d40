/*
 * Implements the shared behaviour of an enemy that chases either a fixed point or the player,
 * fires bursts through the subclass's Fire, and leaves once its work or the wave is over.
 * Initialize resets per-use state and is also called from the constructor. Update2 runs each
 * frame: it sets the looping chase sound by distance, then takes either a leave branch or an
 * engaged branch with bursts, volleys and random veers. It ends by easing CurrentSpeed and
 * Velocity toward the heading. Draw renders the shadow, body and health bar. When the turret is
 * off-screen it draws an edge marker instead, using the static segment helpers to find where the
 * line to the turret crosses the camera bounds.
 */
using System;
using BombAvoider;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using FloodedRenderEngine;
using FloodedRenderEngine.SceneItems.TileGridClasses;
internal abstract partial class Turret
{
    /// <summary>
    /// Enemy is an alias with the same value as Badguy.
    /// </summary>
    public enum FactionKind { Dormant, Badguy, Enemy = Badguy }
    public VehicleModel Vehicle;
    public bool IsActive = false;
    public bool IsDone = false;
    public FactionKind Faction = FactionKind.Dormant;
    /// <summary>
    /// Seconds until the next shot. It is set to ShotInterval after each shot and counts down only
    /// while VolleyPause is negative.
    /// </summary>
    protected float FireCooldown;
    public int BurstRemaining;
    /// <summary>
    /// Bursts still allowed after the current one. A turret fires (VolleyCount + 1) × BurstSize
    /// shots in total, which is 10 with the defaults.
    /// </summary>
    public int VolleysRemaining;
    /// <summary>
    /// While this is positive, no new shots are fired.
    /// </summary>
    protected float VolleyPause;
    /// <summary>
    /// How many shots are fired in one burst.
    /// </summary>
    protected int BurstSize = 5;
    protected int VolleyCount = 1;
    protected float ShotInterval = 0.15f;
    /// <summary>
    /// Seconds copied into VolleyPause when a burst ends and another burst remains.
    /// </summary>
    protected float VolleyDelay = 3f;
    /// <summary>
    /// Cruise speed in px/s. It is also the rate, in px/s², at which CurrentSpeed moves toward its
    /// limit.
    /// </summary>
    protected float BaseSpeed;
    /// <summary>
    /// Per-axis rate in px/s² at which Velocity approaches the heading velocity. The constructor
    /// raises it to 600.
    /// </summary>
    protected float Acceleration = 300f;
    protected MenuButton.ButtonKind ExplosionKind = MenuButton.ButtonKind.Bad;
    /// <summary>
    /// Turn rate in rad/s used by normal steering and by veers.
    /// </summary>
    protected float TurnRate;
    protected float MaxHealth;
    /// <summary>
    /// Drains by 1 per second while engaged, so with MaxHealth 60 the turret finishes after 60 s.
    /// </summary>
    protected float Health;
    protected bool DirectAim;
    protected bool CanSeeTarget;
    protected int TileIndex;
    /// <summary>
    /// Each DrawRequest's Origin is passed to SpriteBatch.Draw as the scale and its Offset as the
    /// pivot.
    /// </summary>
    protected DrawRequest BodySprite;
    protected DrawRequest ShadowSprite;
    protected DrawRequest TargetMarker;
    protected DrawRequest HealthBarBack;
    protected DrawRequest HealthBarFill;
    protected int DrawOrder;
    protected Vector2 Velocity;
    /// <summary>
    /// In radians. Heading 0 moves along +Y because velocity is built from Heading + π/2.
    /// </summary>
    protected float Heading;
    protected Vector2 Position;
    /// <summary>
    /// When set, the turret stays engaged after the wave timer expires, awards no score and hides
    /// its health bar.
    /// </summary>
    protected bool Suppressed = false;
    protected bool ScoresOnKill;
    /// <summary>
    /// Shot range in px. Steering also turns faster within three times this distance.
    /// </summary>
    protected float EngageRange;
    /// <summary>
    /// Where do we head for? Zero means the player.
    /// </summary>
    protected Vector2 Target;
    private bool targetsPlayer;
    protected bool CompactLayout = false;
    /// <summary>
    /// A target more than AimTolerance off the heading and closer than this starts a veer.
    /// </summary>
    protected float RetreatDistance;
    /// <summary>
    /// A veer is abandoned once the aim point is farther than this.
    /// </summary>
    protected float ReengageDistance;
    /// <summary>
    /// Veer state. veerTarget is a heading picked within ±1.5 rad of the current one, and
    /// veerPassed latches once Heading crosses it.
    /// </summary>
    private bool isVeering;
    protected bool CanLeadTarget;
    protected SoundManager.SoundHandle ChaseSound;
    /// <summary>
    /// True when we've started the sound.
    /// </summary>
    private bool isSoundPlaying;
    /// <summary>
    /// Heading change applied each frame, in radians per frame rather than per second.
    /// </summary>
    protected float TurnVelocity;
    protected float CurrentSpeed;
    private float veerTarget;
    private bool veerPassed;
    /// <summary>
    /// Rises by 2 per second while engaged and falls by 2 per second when leaving. It sets the
    /// opacity of the off-screen marker.
    /// </summary>
    protected float AlertLevel;
    /// <summary>
    /// An aim point more than π/2 off the heading counts as behind.
    /// </summary>
    protected float AimTolerance = (float)Math.PI / 2f;
    protected abstract void Fire();
    public Turret(Vector2 position, Vector2 target, VehicleModel vehicle)
    {
        this.Vehicle = vehicle;
        this.BodySprite = new DrawRequest();
        this.BodySprite.Texture = OptionsScreen.ShallowMaterial.Texture;
        this.BodySprite.IsLayered = false;
        this.BodySprite.Origin = new Vector2(1);
        this.BodySprite.Rotation = 0f;
        this.BodySprite.Tint = Color.White;
        this.ShadowSprite = new DrawRequest();
        this.ShadowSprite.Texture = OptionsScreen.ShallowMaterial.Texture;
        this.ShadowSprite.IsLayered = false;
        this.ShadowSprite.Origin = new Vector2(1);
        this.ShadowSprite.Rotation = 0f;
        this.ShadowSprite.Tint = Color.White;
        MaterialTile markerTile = OptionsScreen.ShallowMaterial.GetTileByName(StringTable.a(68827705));
        this.TargetMarker = new DrawRequest();
        this.TargetMarker.Texture = OptionsScreen.ShallowMaterial.Texture;
        this.TargetMarker.IsLayered = false;
        this.TargetMarker.Origin = new Vector2(1);
        this.TargetMarker.Rotation = 0f;
        this.TargetMarker.Tint = Color.White;
        this.TargetMarker.Offset = new Vector2(markerTile.SourceRectangle.Width * 0.5f, markerTile.SourceRectangle.Height * 0.5f);
        this.TargetMarker.SourceRect = new Rectangle?(markerTile.SourceRectangle);
        Rectangle rectangle = OptionsScreen.ShallowMaterial.GetTileByName(StringTable.a(68820477)).SourceRectangle;
        this.HealthBarBack = new DrawRequest();
        this.HealthBarBack.Texture = OptionsScreen.ShallowMaterial.Texture;
        this.HealthBarBack.Tint = Color.Black * 0.7f;
        this.HealthBarBack.Origin = new Vector2(102f, 7f);
        this.HealthBarBack.SourceRect = new Rectangle?(rectangle);
        this.HealthBarFill = new DrawRequest();
        this.HealthBarFill.Texture = OptionsScreen.ShallowMaterial.Texture;
        this.HealthBarFill.Tint = Color.Black * 0.7f;
        this.HealthBarFill.Origin = new Vector2(102f, 7f);
        this.HealthBarFill.SourceRect = new Rectangle?(rectangle);
        // The looping sound is created once, muted, and reused. Initialize stops it, and Update2
        // starts or pauses it by distance.
        ChaseSound = SoundManager.PlayPersistent(SoundCue.Sound, StringTable.a(68820859), true, true);
        ChaseSound.SetVolumeScale(0f);
        isSoundPlaying = false;
        ScoresOnKill = true;
        CompactLayout = false;
        DrawOrder = 0x04;
        Suppressed = false;
        DirectAim = false;
        CanSeeTarget = false;
        EngageRange = 150f;
        Acceleration = 600f;
        TurnRate = 0.9f;
        RetreatDistance = BaseSpeed * 0.9f;
        ReengageDistance = BaseSpeed * 1.3f;
        // Called last so that construction and reuse share the same reset. An override in a
        // subclass runs here, before the subclass constructor body.
        Initialize(position, target);
    }
    public bool IsSuppressed()
    {
        return Suppressed;
    }
    public void SetSuppressed(bool suppressed)
    {
        this.Suppressed = suppressed;
    }
    public virtual void Initialize(Vector2 position, Vector2 target)
    {
        this.IsActive = true;
        this.IsDone = false;
        this.Position = position;
        this.Target = target;
        this.BurstRemaining = BurstSize;
        this.VolleysRemaining = VolleyCount;
        this.targetsPlayer = false;
        if (this.Target == Vector2.Zero)
        {
            this.targetsPlayer = true;
        }
        AlertLevel = 0f;
        VolleyPause = 0f;
        MaxHealth = 60f;
        Health = MaxHealth;
        isVeering = false;
        ChaseSound.Stop();
        ChaseSound.SetVolumeScale(0f);
        isSoundPlaying = false;
        Vector2 aim = this.targetsPlayer ? GameWorld.Player.GetPixelPosition() : this.Target;
        // Faces the aim point. A target directly to the right gives atan2 = 0 and heading −π/2,
        // and the move direction is then cos(0), sin(0) = (1, 0).
        Heading = (float)Math.Atan2((aim.Y - Position.Y), (aim.X - Position.X));
        Heading -= (float)(Math.PI / 2.0);
        CurrentSpeed = BaseSpeed;
    }
    public virtual void Update2(float elapsed)
    {
        float maxSpeed = BaseSpeed;
        float playerDistance = Vector2.Distance(GameWorld.Player.GetPixelPosition(), this.Position);
        if (playerDistance < 1600)
        {
            // Volume falls linearly beyond 100 px. It is 0.8 at 100 px or closer, 0.8·(1 −
            // 500·0.00066) ≈ 0.54 at 600 px, and near zero at 1600 px.
            float volume = Math.Min(1f, 1f - Math.Min(1f, (playerDistance - 100f) * 0.00066f)) * 0.8f;
            if (volume > 0f)
                ChaseSound.SetVolumeScale(volume);
            if (isSoundPlaying && volume <= 0f)
            {
                ChaseSound.Pause();
                isSoundPlaying = false;
            }
            else if (!isSoundPlaying && volume > 0f)
            {
                ChaseSound.Start();
                isSoundPlaying = true;
            }
        }
        else if (isSoundPlaying)
        {
            ChaseSound.Pause();
            isSoundPlaying = false;
        }
        // Outside an active veer, TurnVelocity decays toward zero. A positive value loses elapsed
        // × max(0.05, TurnVelocity) each frame.
        if (!isVeering || veerPassed || IsDone)
        {
            if (TurnVelocity > 0)
            {
                TurnVelocity = Math.Max(0, TurnVelocity - elapsed * Math.Max(0.05f, TurnVelocity));
            }
            else if (TurnVelocity < 0)
            {
                TurnVelocity = Math.Min(0, TurnVelocity + elapsed * Math.Max(0.05f, TurnVelocity));
            }
        }
        // Leave branch: the wave timer expired while not suppressed, the turret is already done,
        // or the player is inactive. The turret speeds up 1.5×, keeps its last turn, and
        // deactivates once farther from the player than the base resolution width.
        if ((!Suppressed && AttackWaveList.SpawnTimer < 0f) || IsDone | (!GameWorld.Player.IsActive))
        {
            maxSpeed = BaseSpeed * 1.5f;
            this.Heading += TurnVelocity;
            AlertLevel = Math.Max(0f, AlertLevel - elapsed * 2f);
            // Scores only once, on the frame the expired wave timer first marks the turret done.
            if (!Suppressed && ScoresOnKill && AttackWaveList.SpawnTimer < 0f && !IsDone)
            {
                IsDone = true;
                OptionsScreen.SetTarget(OptionsScreen.GetTarget() + 1);
            }
            if (Vector2.Distance(GameWorld.Player.GetPixelPosition(), this.Position) > SaveableGameComponent.BaseResolution.X)
            {
                Deactivate();
            }
        }
        else
        {
            AlertLevel = Math.Min(1f, AlertLevel + elapsed * 2f);
            Health -= elapsed;
            if (Health < 0)
            {
                // Posts a notification only if none is showing, so several expiring turrets don't
                // stack messages.
                if (GameWorld.Notifications.ActiveCount == 0)
                {
                    if (this.ExplosionKind == MenuButton.ButtonKind.Good)
                    {
                        GameWorld.Notifications.Add(new MenuButton(StringTable.a(68826813), 1.3f, this.ExplosionKind));
                    }
                    else
                    {
                        GameWorld.Notifications.Add(new MenuButton(StringTable.a(68826854), 1.3f, this.ExplosionKind));
                    }
                }
                IsDone = true;
            }
            // Initialize sets VolleyPause to 0, which is not negative. The first engaged frame
            // therefore goes to the pause branch, and firing logic starts on the next frame.
            if (VolleyPause < 0f)
            {
                Vector2 aimPoint = this.Target;
                float distance = playerDistance;
                float range = this.EngageRange;
                bool canFire = true;
                if (this.targetsPlayer)
                {
                    // Targeting the player, who is moving.
                    if (this.CanLeadTarget)
                    {
                        // Predict where the player is going to be.
                        float speed = Velocity.Length();
                        // At 300 px and 250 px/s the lead time is 1.45 s. At 400 px it is 1.85 s,
                        // and shooting is held.
                        float leadTime = playerDistance / speed + .25f; // Extra quarter sec for turning, just an approximate, naive aim solution
                        aimPoint = GameWorld.Player.GetPixelPosition() + GameWorld.Player.GetPixelVelocity() * leadTime;
                        distance = Vector2.Distance(aimPoint, this.Position);
                        if (leadTime > 1.5)
                        {
                            // We don't fire if this is the case.
                            canFire = false;
                        }
                    }
                    else
                    {
                        aimPoint = GameWorld.Player.GetPixelPosition();
                        // Without leading, range depends on the angle between the reverse of
                        // Heading and the player's direction of motion: angleOff/π × EngageRange,
                        // but at least a quarter of it. With EngageRange 150, an angleOff of π/2
                        // gives 75 and an angleOff of 0 gives 37.5.
                        float playerHeading = AngleMath.AngleOfVector(GameWorld.Player.GetPixelVelocity(), AngleMath.Heading.Up);
                        float angleOff = Math.Abs(AngleMath.AngleDifference(this.Heading + (float)Math.PI, playerHeading));
                        range = Math.Max(EngageRange * 0.25f, angleOff / (float)Math.PI * EngageRange);
                    }
                }
                else
                {
                    // A fixed target is measured by its own distance rather than the player's.
                    distance = Vector2.Distance(aimPoint, this.Position);
                }
                float aimAngle = (float)Math.Atan2((aimPoint.Y - this.Position.Y), (aimPoint.X - this.Position.X));
                aimAngle -= (float)(Math.PI / 2.0);
                // A shot needs an expired cooldown and shots left in the burst. A burst already
                // started continues whatever the range.
                if ((this.FireCooldown < 0f) && (this.BurstRemaining > 0))
                {
                    if ((this.BurstRemaining < this.BurstSize) || (distance < range && canFire))
                    {
                        if (!CanSeeTarget || !DirectAim || !(Math.Abs(aimAngle - Heading) < 0.1f))
                        {
                            if (CanSeeTarget && DirectAim)
                            {
                                aimAngle = this.Heading;
                            }
                            Fire();
                            this.BurstRemaining--;
                            this.FireCooldown = ShotInterval;
                            // At the end of a burst with no volleys left, the turret scores
                            // (unless suppressed or not scoring) and is done. Otherwise the burst
                            // refills and VolleyPause holds fire for VolleyDelay.
                            if (this.BurstRemaining == 0)
                            {
                                if (this.VolleysRemaining <= 0)
                                {
                                    if (!Suppressed && ScoresOnKill)
                                    {
                                        OptionsScreen.SetTarget(OptionsScreen.GetTarget() + 1);
                                    }
                                    IsDone = true;
                                }
                                else
                                {
                                    this.BurstRemaining = BurstSize;
                                    this.VolleysRemaining--;
                                    this.VolleyPause = VolleyDelay;
                                }
                            }
                        }
                    }
                }
                // Counts down every engaged frame outside a volley pause, so it can go far below
                // zero between bursts.
                FireCooldown -= elapsed;
                // Turn to moving at the target, albeit at our max speed.
                if (DirectAim)
                {
                    maxSpeed = BaseSpeed;
                    this.Heading = aimAngle;
                }
                else
                {
                    float delta = AngleMath.AngleDifference(aimAngle, this.Heading);
                    if (this.isVeering)
                    {
                        maxSpeed = BaseSpeed * 1.3f;
                        if (Math.Abs(delta) < this.AimTolerance || Vector2.Distance(aimPoint, this.Position) > ReengageDistance)
                        {
                            isVeering = false;
                        }
                        // Moving/rotating
                        float previous = this.Heading;
                        this.Heading += TurnVelocity;
                        // Until veerPassed is set, TurnVelocity changes by 0.05 per second toward
                        // veerTarget and is capped at TurnRate × elapsed per frame. After that,
                        // the decay at the top of Update2 brings it back to zero.
                        if (!veerPassed)
                        {
                            if (veerTarget > this.Heading)
                            {
                                TurnVelocity = Math.Min(TurnRate * elapsed, TurnVelocity + elapsed * 0.05f);
                            }
                            else
                            {
                                TurnVelocity = Math.Max(-TurnRate * elapsed, TurnVelocity - elapsed * 0.05f);
                            }
                            // Turned past the veer target?
                            if ((previous >= veerTarget && this.Heading <= veerTarget) || (previous <= veerTarget && this.Heading >= veerTarget))
                            {
                                veerPassed = true;
                            }
                        }
                    }
                    else
                    {
                        if (Math.Abs(delta) > this.AimTolerance && Vector2.Distance(aimPoint, this.Position) < RetreatDistance)
                        {
                            isVeering = true;
                            veerPassed = false;
                            veerTarget = (this.Heading + RandomHelper.NextFloat(-1.5f, 1.5f));
                        }
                        maxSpeed = BaseSpeed;
                        // If we're close to something, turn faster
                        if (distance < this.EngageRange * 3f)
                        {
                            TurnVelocity = elapsed * TurnRate * Math.Min(1.0f, Math.Max(0.1f, Math.Abs(delta * 10f)));
                        }
                        else
                        {
                            TurnVelocity = elapsed * TurnRate * Math.Min(1.0f, Math.Max(0.05f, Math.Abs(delta * 2f)));
                        }
                        if (delta < 0f)
                        {
                            TurnVelocity = -TurnVelocity;
                        }
                        if (Math.Abs(delta) < 1 * TurnVelocity)
                        {
                            this.Heading += MathHelper.Clamp(delta, -1 * TurnVelocity, 1 * TurnVelocity);
                        }
                        else
                        {
                            this.Heading += TurnVelocity;
                        }
                    }
                }
            }
            else
            {
                // During a volley pause the turret cruises at BaseSpeed and keeps turning at its
                // last TurnVelocity.
                this.VolleyPause -= elapsed;
                maxSpeed = BaseSpeed;
                this.Heading += TurnVelocity;
            }
        }
        // Acceleration/deceleration needs to be applied in funny ways w.r.t. maxSpeed. Rather
        // than having a fixed acceleration rate that changes as maxSpeed changes, we just
        // accelerate to and from maxSpeed.
        if (maxSpeed > CurrentSpeed)
        {
            CurrentSpeed = Math.Min(maxSpeed, CurrentSpeed + elapsed * BaseSpeed);
        }
        else if (maxSpeed < CurrentSpeed)
        {
            CurrentSpeed = Math.Max(maxSpeed, CurrentSpeed - elapsed * BaseSpeed);
        }
        Vector2 v = new Vector2((float)Math.Cos(this.Heading + (float)(Math.PI / 2.0)), (float)Math.Sin(this.Heading + (float)(Math.PI / 2.0)));
        v.Normalize();
        Vector2 vector2 = v * CurrentSpeed;
        // Each axis approaches the target velocity separately at Acceleration. Turning from 250
        // px/s along +X to +Y at 600 px/s², X falls to 0 and Y rises to 250 over about 0.42 s,
        // which gives a curved path.
        if (vector2.X < Velocity.X)
        {
            this.Velocity.X = Math.Max(vector2.X, this.Velocity.X - Acceleration * elapsed);
        }
        else if (vector2.X > Velocity.X)
        {
            this.Velocity.X = Math.Min(vector2.X, this.Velocity.X + Acceleration * elapsed);
        }
        if (vector2.Y < Velocity.Y)
        {
            this.Velocity.Y = Math.Max(vector2.Y, this.Velocity.Y - Acceleration * elapsed);
        }
        else if (vector2.Y > Velocity.Y)
        {
            this.Velocity.Y = Math.Min(vector2.Y, this.Velocity.Y + Acceleration * elapsed);
        }
        this.Position += this.Velocity * elapsed;
    }
    protected virtual void DrawOffscreenMarker(float elapsed, SpriteBatch spriteBatch)
    {
        // Marker at the screen edge, in the direction of the off-screen turret
        Vector2 marker;
        // Drawn only while AlertLevel > 0 and the line from the camera position to the turret
        // crosses the camera bounds.
        if (AlertLevel > 0f && Turret.TrySegmentHitsBounds(((SceneItem)GameWorld.Camera).Position, Position, out marker))
        {
            Rectangle rectangle = ((SceneItem)GameWorld.Camera).BoundingRect;
            // Keeps the marker fully inside the view by insetting the crossing point by half the
            // marker's size on each axis.
            if (marker.X < rectangle.X + TargetMarker.SourceRect.Value.Width * 0.5f)
            {
                marker.X = rectangle.X + TargetMarker.SourceRect.Value.Width * 0.5f;
            }
            else if (marker.X > rectangle.Right - TargetMarker.SourceRect.Value.Width * 0.5f)
            {
                marker.X = rectangle.Right - TargetMarker.SourceRect.Value.Width * 0.5f;
            }
            if (marker.Y < rectangle.Y + TargetMarker.SourceRect.Value.Height * 0.5f)
            {
                marker.Y = rectangle.Y + TargetMarker.SourceRect.Value.Height * 0.5f;
            }
            else if (marker.Y > rectangle.Bottom - TargetMarker.SourceRect.Value.Height * 0.5f)
            {
                marker.Y = rectangle.Bottom - TargetMarker.SourceRect.Value.Height * 0.5f;
            }
            float distance = Vector2.Distance(marker, Position);
            TargetMarker.Position = marker;
            TargetMarker.Rotation = Heading;
            TargetMarker.Tint = Color.White * AlertLevel;
            // Marker scale is 1.3 × clamp(1 − d/3000, 0.5, 1), where d is the distance from the
            // marker to the turret. That gives 1.3 at 0 px and 0.65 from 1500 px onward.
            TargetMarker.Origin = new Vector2(MathHelper.Clamp(1f - distance / 3000f, 0.5f, 1f) * 1.3f);
            spriteBatch.Draw(TargetMarker.Texture, TargetMarker.Position, TargetMarker.SourceRect, TargetMarker.Tint, TargetMarker.Rotation, TargetMarker.Offset, TargetMarker.Origin, SpriteEffects.None, 0);
        }
    }
    public virtual bool Draw(float elapsed, SpriteBatch spriteBatch)
    {
        Vector2 position = this.Position;
        // The on-screen margin is 0.6 × the body sprite height.
        if (!GameWorld.Camera.OnScreen(position, BodySprite.SourceRect.Value.Height * 0.6f))
        {
            DrawOffscreenMarker(elapsed, spriteBatch);
            return false;
        }
        // The shadow offset is fixed at (−5, 5) in compact layout. Otherwise it is (−50, 50) times
        // the shadow's scale.
        if (CompactLayout)
        {
            ShadowSprite.Position = position + new Vector2(-5f, 5f);
        }
        else
        {
            ShadowSprite.Position = position + new Vector2(-50f * ShadowSprite.Origin.X, 50f * ShadowSprite.Origin.X);
        }
        ShadowSprite.Rotation = Heading;
        spriteBatch.Draw(ShadowSprite.Texture, ShadowSprite.Position, ShadowSprite.SourceRect, ShadowSprite.Tint, ShadowSprite.Rotation, ShadowSprite.Offset, ShadowSprite.Origin, SpriteEffects.None, 0);
        BodySprite.Position = position;
        BodySprite.Rotation = Heading;
        spriteBatch.Draw(BodySprite.Texture, BodySprite.Position, BodySprite.SourceRect, BodySprite.Tint, BodySprite.Rotation, BodySprite.Offset, BodySprite.Origin, SpriteEffects.None, 0);
        if (!Suppressed)
        {
            DrawHealthBar(spriteBatch);
        }
        return true;
    }
    protected virtual void DrawHealthBar(SpriteBatch spriteBatch)
    {
        // Both bars pivot on the turret and lie along Heading + π/2. Their Origin is the scale
        // applied to the shared tile.
        HealthBarBack.Position = this.Position;
        HealthBarBack.Rotation = Heading + (float)(Math.PI / 2.0);
        HealthBarBack.Offset = new Vector2(.5f);
        HealthBarBack.Origin = new Vector2(22, 9);
        spriteBatch.Draw(HealthBarBack.Texture, HealthBarBack.Position, HealthBarBack.SourceRect, HealthBarBack.Tint, HealthBarBack.Rotation, HealthBarBack.Offset, HealthBarBack.Origin, SpriteEffects.None, 0);
        HealthBarFill.Position = this.Position;
        HealthBarFill.Rotation = Heading + (float)(Math.PI / 2.0);
        HealthBarFill.Offset = new Vector2(.5f);
        // The fill width scales with the health fraction. At 30 of 60 health it is 10 against the
        // back's 22, tinted halfway from red to green.
        HealthBarFill.Origin = new Vector2(20 * (Health / MaxHealth), 7);
        HealthBarFill.Tint = Color.Lerp(Color.Red, Color.Green, Health / MaxHealth * 1f);
        spriteBatch.Draw(HealthBarFill.Texture, HealthBarFill.Position, HealthBarFill.SourceRect, HealthBarFill.Tint, HealthBarFill.Rotation, HealthBarFill.Offset, HealthBarFill.Origin, SpriteEffects.None, 0);
    }
    /// <summary>
    /// <para>Returns the point where the segment from <paramref name="start"/> to <paramref name="end"/>
    /// crosses the edge of the visible area, in the variable <paramref name="hit"/>.</para>
    /// </summary>
    public static bool TrySegmentHitsBounds(Vector2 start, Vector2 end, out Vector2 hit)
    {
        // Only edges that the end point lies beyond are tested, in the order left, right, top,
        // bottom, and the first crossing is returned. hit is zero when the result is false.
        Rectangle rect = ((SceneItem)GameWorld.Camera).BoundingRect;
        hit = Vector2.Zero;
        if (end.X < rect.Left
            && Turret.SegmentsIntersect(new Vector2(rect.Left, rect.Top), new Vector2(rect.Left, rect.Bottom), start, end, out hit))
        {
            return true;
        }
        if (end.X > rect.Right
            && Turret.SegmentsIntersect(new Vector2(rect.Right, rect.Top), new Vector2(rect.Right, rect.Bottom), start, end, out hit))
        {
            return true;
        }
        if (end.Y < rect.Top
            && Turret.SegmentsIntersect(new Vector2(rect.Left, rect.Top), new Vector2(rect.Right, rect.Top), start, end, out hit))
        {
            return true;
        }
        if (end.Y > rect.Bottom
            && Turret.SegmentsIntersect(new Vector2(rect.Left, rect.Bottom), new Vector2(rect.Right, rect.Bottom), start, end, out hit))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// <para>Returns up to two points where the segment (<paramref name="start"/>, <paramref name="end"/>)
    /// crosses the edge of the visible area, in <paramref name="first"/> and <paramref name="second"/>.</para>
    /// <para>Returns <code>false</code> if we didn't find any edge point.</para>
    /// </summary>
    protected static bool ClipSegmentToBounds(Vector2 start, Vector2 end, out Vector2 first, out Vector2 second)
    {
        // An edge is tested when either end point lies beyond it. The first crossing goes to first
        // and the second to second, and the method returns as soon as it has two.
        Rectangle rect = ((SceneItem)GameWorld.Camera).BoundingRect;
        first = Vector2.Zero;
        second = Vector2.Zero;
        int found = 0;
        if (end.X < rect.Left || start.X < rect.Left)
        {
            // SegmentsIntersect always writes its out parameter, zero on a miss. The found checks
            // keep a later edge from overwriting a point already stored in first.
            if ((found == 0 && Turret.SegmentsIntersect(new Vector2(rect.Left, rect.Top), new Vector2(rect.Left, rect.Bottom), start, end, out first))
                || (found == 1 && Turret.SegmentsIntersect(new Vector2(rect.Left, rect.Top), new Vector2(rect.Left, rect.Bottom), start, end, out second)))
            {
                found++;
                if (found > 1)
                {
                    return true;
                }
            }
        }
        if (end.X > rect.Right || start.X > rect.Right)
        {
            if ((found == 0 && Turret.SegmentsIntersect(new Vector2(rect.Right, rect.Top), new Vector2(rect.Right, rect.Bottom), start, end, out first))
                || (found == 1 && Turret.SegmentsIntersect(new Vector2(rect.Right, rect.Top), new Vector2(rect.Right, rect.Bottom), start, end, out second)))
            {
                found++;
                if (found > 1)
                {
                    return true;
                }
            }
        }
        if (end.Y < rect.Top || start.Y < rect.Top)
        {
            if ((found == 0 && Turret.SegmentsIntersect(new Vector2(rect.Left, rect.Top), new Vector2(rect.Right, rect.Top), start, end, out first))
                || (found == 1 && Turret.SegmentsIntersect(new Vector2(rect.Left, rect.Top), new Vector2(rect.Right, rect.Top), start, end, out second)))
            {
                found++;
                if (found > 1)
                {
                    return true;
                }
            }
        }
        if (end.Y > rect.Bottom || start.Y > rect.Bottom)
        {
            if ((found == 0 && Turret.SegmentsIntersect(new Vector2(rect.Left, rect.Bottom), new Vector2(rect.Right, rect.Bottom), start, end, out first))
                || (found == 1 && Turret.SegmentsIntersect(new Vector2(rect.Left, rect.Bottom), new Vector2(rect.Right, rect.Bottom), start, end, out second)))
            {
                found++;
                if (found > 1)
                {
                    return true;
                }
            }
        }
        // A single crossing also returns true, with second left at zero.
        if (found > 0)
        {
            return true;
        }
        return false;
    }
    private static bool SegmentsIntersect(Vector2 p1, Vector2 p2, Vector2 q1, Vector2 q2, out Vector2 intersection)
    {
        // Solves p1 + f1·(p2 − p1) = q1 + f2·(q2 − q1) with cross products. f3 is the shared
        // denominator and is zero for parallel segments.
        float f1 = (q2.X - q1.X) * (p1.Y - q1.Y) - (q2.Y - q1.Y) * (p1.X - q1.X);
        float f2 = (p2.X - p1.X) * (p1.Y - q1.Y) - (p2.Y - p1.Y) * (p1.X - q1.X);
        float f3 = (q2.Y - q1.Y) * (p2.X - p1.X) - (q2.X - q1.X) * (p2.Y - p1.Y);

        bool isIntersecting = false;

        intersection = Vector2.Zero;
        if (Math.Abs(f3) <= 0.00001f)
        {
            // Parallel lines: only overlapping ones count.
            if (Math.Abs(f1) <= 0.00001f && Math.Abs(f2) <= 0.00001f)
            {
                isIntersecting = true;
                // Collinear segments within the tolerance report the midpoint of p1–p2.
                intersection = (p1 + p2) / 2;
            }
        }
        else
        {
            f1 /= f3;
            f2 /= f3;

            // Both parameters within 0–1 mean the crossing lies on both segments. For example, p
            // from (0,0) to (0,10) and q from (−5,5) to (5,5) give f1 = −50/−100 = 0.5 and f2 =
            // 0.5, so the point is (0,5).
            if (f1 >= 0.0 && f1 <= 1.0 && f2 >= 0.0 && f2 <= 1.0)
            {
                // The segments intersect
                isIntersecting = true;
                intersection.X = p1.X + f1 * (p2.X - p1.X);
                intersection.Y = p1.Y + f1 * (p2.Y - p1.Y);
            }
        }
        return isIntersecting;
    }
    public virtual void Deactivate()
    {
        // Initialize sets IsActive back to true when the instance is reused.
        this.IsActive = false;
        ChaseSound.SetVolumeScale(0f);
        ChaseSound.Stop();
    }
    public virtual void Dispose()
    {
        // Clears looping and calls Stop only when IsPlaying reports false, then drops the handle.
        // A second call skips the sound because of the null check.
        if (ChaseSound != null)
        {
            ChaseSound.isLooped = false;
            if (!ChaseSound.IsPlaying())
            {
                ChaseSound.Stop();
            }
        }
        ChaseSound = null;
    }
}
