/*
 * Proximity mine that fades in, turns on its physics sensor, and explodes shortly after a player
 * vehicle touches it, pushing and damaging vehicles in range. The constructor builds a Farseer
 * sensor body at 16 pixels per physics unit and two sprites from the shared material, then calls
 * ResetAt, which places the body disabled. Update runs the half-second fade and enables the body
 * once it ends. After ignition it counts down a short fuse with repeated fuse sounds before
 * Explode runs the blast query, the effects and Disable. Draw renders only while Update has found
 * the mine on screen.
 */
using System;
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Factories;
using FarseerPhysics.Collision;
using FloodedRenderEngine;
using FloodedRenderEngine.SceneItems.TileGridClasses;

/// <summary>
/// Base class for proximity mines.
/// </summary>
abstract class Mine
{
    #region Public properties
    /// <summary>
    /// Cleared by Disable. While false, Update does nothing and CollisionHandler ignores contacts.
    /// </summary>
    public bool isActive;
    public BombKind owner;
    #endregion

    #region Fields
    protected int drawLayer = 5;
    protected int tileIndex;
    protected DrawRequest normalSprite;
    protected DrawRequest highlightSprite;
    protected Vector2 pixelPosition;
    protected float halfWidth;

    /// <summary>
    /// Runs from 1 down to 0 after ResetAt. The mine can't be triggered until it is exactly 0.
    /// </summary>
    private float mFadeTimer;

    /// <summary>
    /// Set by player contact or by the arm timer. iIgnitionTimer holds the remaining fuse, and
    /// iDelayTimer holds the fuse value at the last fuse sound.
    /// </summary>
    private bool igniting;
    private float iIgnitionTimer;
    private float iDelayTimer;

    protected Body body;
    private SpriteList explosions;

    /// <summary>
    /// Measured in physics units: 7 units is 112 pixels at 16 px per unit.
    /// </summary>
    protected float blastRadius;
    protected float blastImpulse;
    /// <summary>
    /// An armDelay of zero turns timed ignition off, because Update only counts down a nonzero
    /// armTimer.
    /// </summary>
    protected float armDelay;
    protected float armTimer;
    protected bool isOnScreen;

    /// <summary>
    /// Created with PlayPersistent, so they stay registered in SoundManager after stopping and are
    /// restarted on later plays.
    /// </summary>
    protected SoundManager.SoundHandle proximitySound;
    protected SoundManager.SoundHandle fuseSound;
    #endregion

    #region Constructor
    /// <summary>
    /// Initializes a new instance of the <see cref="Mine"/> class.
    /// </summary>
    /// <param name="explosions">The explosion sprites.</param>
    /// <param name="position">The position.</param>
    /// <param name="owner">The kind of the mine.</param>
    /// <param name="normalTile">The mine texture tile.</param>
    /// <param name="highlightTile">The highlight texture tile.</param>
    public Mine(SpriteList explosions, Vector2 position, BombKind owner, string normalTile, string highlightTile)
    {
        this.explosions = explosions;
        this.owner = owner;

        MaterialTile tile = OptionsScreen.ShallowMaterial.GetTileByName(normalTile);
        tileIndex = tile.TileIndex;

        // Dividing the tile's pixel size by 16 converts it to physics units, the scale used for
        // positions in ResetAt and Update.
        body = BodyFactory.CreateRectangle(BombAvoiderGame.physicsWorld, tile.SourceRectangle.Width / 16.0f,
            tile.SourceRectangle.Height / 16.0f, 1.0f, Vector2.Zero);
        body.BodyType = BodyType.Dynamic;
        body.Restitution = 0.3f;
        body.Friction = 0.1f;
        body.FixedRotation = true;
        body.IgnoreGravity = true;

        body.OnCollision += CollisionHandler;

        // As a sensor in category 2, the body reports overlaps without any physical response.
        // UserData lets code holding a fixture reach this mine.
        body.CollidesWith = Category.All;
        body.CollisionCategories = Category.Cat2;

        body.UserData = this;
        body.IsSensor = true;

        proximitySound = null;
        fuseSound = null;

        normalSprite = new DrawRequest();
        normalSprite.Texture = OptionsScreen.ShallowMaterial.Texture;
        // Offset is the tile centre and is passed as the draw origin. Origin is passed as the draw
        // scale, which is 1 at rest.
        normalSprite.Offset = new Vector2(tile.SourceRectangle.Width * 0.5f, tile.SourceRectangle.Height * 0.5f);
        normalSprite.IsLayered = false;
        normalSprite.Tint = Color.White;
        normalSprite.Origin = new Vector2(1.0f);
        normalSprite.SourceRect = tile.SourceRectangle;

        tile = OptionsScreen.ShallowMaterial.GetTileByName(highlightTile);

        highlightSprite = new DrawRequest();
        highlightSprite.Texture = OptionsScreen.ShallowMaterial.Texture;
        highlightSprite.Offset = new Vector2(tile.SourceRectangle.Width * 0.5f, tile.SourceRectangle.Height * 0.5f);
        highlightSprite.IsLayered = false;
        highlightSprite.Tint = Color.White;
        highlightSprite.Origin = new Vector2(1.0f);
        highlightSprite.SourceRect = tile.SourceRectangle;

        // Used as the margin for the on-screen test in Update.
        halfWidth = normalSprite.SourceRect.Value.Width * 0.5f;

        //set gameplay and physics-related values;
        blastRadius = 7.0f;
        blastImpulse = 50.0f;

        armDelay = 0.0f;
        armTimer = armDelay;

        ResetAt(position);
    }
    #endregion

    /// <summary>
    /// Rearms the mine at pixel position p for reuse. It restarts the fade and the 0.16 s fuse,
    /// clears ignition, and leaves the body disabled until Update finishes the fade.
    /// </summary>
    public void ResetAt(Vector2 p)
    {
        isActive = true;
        mFadeTimer = 1.0f;

        igniting = false;
        iIgnitionTimer = 0.16f;
        iDelayTimer = 0.0f;
        armTimer = armDelay;

        Vector2 pos = p / 16.0f;
        body.Position = pos;
        body.Rotation = 0.0f;
        body.Enabled = false;
        // Clears any velocity left over from the mine's previous use.
        body.ResetDynamics();
    }

    /// <summary>
    /// Only a player vehicle touching a fully faded-in, idle mine starts ignition. Returning false
    /// in every other case makes Farseer drop the contact.
    /// </summary>
    private bool CollisionHandler(Fixture fixtureA, Fixture fixtureB, FarseerPhysics.Dynamics.Contacts.Contact contact)
    {
        if (isActive && (mFadeTimer == 0.0f) && !igniting)
        {
            if (fixtureA.Body.UserData is PlayerVehicle || fixtureB.Body.UserData is PlayerVehicle)
            {
                igniting = true;
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// The query box is a square of side 2×blastRadius around the mine, and BlastQueryHandler
    /// narrows it to a circle. Disable runs after the query so Update skips this mine from then on.
    /// </summary>
    public void Explode()
    {
        Vector2 min = new Vector2();
        Vector2 max = new Vector2();
        AABB aabb;

        BlastQueryHandler cs = new BlastQueryHandler();
        cs.mine = this;
        cs.center = body.Position;

        min = cs.center - new Vector2(blastRadius);
        max = cs.center + new Vector2(blastRadius);
        aabb = new AABB(ref min, ref max);

        BombAvoiderGame.physicsWorld.QueryAABB(new Func<Fixture, bool>(cs.ApplyBlast), ref aabb);
        PlayExplosionEffects();

        Disable();
    }

    protected virtual void PlayExplosionEffects()
    {
        explosions.Spawn(body.Position * 16.0f);

        ParticleSystem particleys = SceneManager.ParticleEffectManager.GetParticleSystem(6);
        for (int i = 0; i < 70; i++)
        {
            particleys.AddParticle(new Vector3(body.Position * 16.0f, 0), Vector3.Zero);
        }

        particleys = SceneManager.ParticleEffectManager.GetParticleSystem(7);

        for (int i = 0; i < 20; i++)
        {
            particleys.AddParticle(new Vector3(body.Position * 16.0f, 0), Vector3.Zero);
        }

        // Distance to the player in pixels. Beyond 1600 px there is no sound and no shake.
        float point = Vector2.Distance(GameWorld.Player.GetPixelPosition(), body.Position * 16.0f);

        if (point < 1600.0f)
        {
            // Volume is 0.8 within 100 px and falls linearly. At 600 px, 500×0.00066=0.33 gives
            // 0.67×0.8≈0.54; at 1500 px it is about 0.06.
            float vol = Math.Min(1.0f, 1.0f - Math.Min(1.0f, (point - 100.0f) * 0.00066f)) * 0.8f;

            if (vol > 0.0f)
            {
                // The handle is created once and restarted on later explosions.
                if (proximitySound == null)
                {
                    proximitySound = SoundManager.PlayPersistent(SoundCue.Effects, StringTable.Get(68816937), false, true);
                }
                if (proximitySound != null)
                {
                    proximitySound.SetVolumeScale(vol);
                    proximitySound.Start();
                }
            }

            if (point < 800.0f)
            {
                // Shake falls off at half the rate: 1 at 100 px and about 0.77 at 800 px. It only
                // ever raises the current shake.
                float vol2 = Math.Min(1.0f, 1.0f - Math.Min(1.0f, (point - 100.0f) * 0.00033f));

                if (GameWorld.ScreenShake < vol2)
                {
                    GameWorld.ScreenShake = vol2;
                }
            }
        }
    }

    public virtual void Update(float elapsedTime)
    {
        if (!isActive)
            return;

        // Body position is in physics units; multiplying by 16 gives the pixels used for the
        // camera test and drawing.
        pixelPosition = body.Position * 16.0f;

        if (GameWorld.Camera.OnScreen(pixelPosition, halfWidth))
        {
            isOnScreen = true;
        }
        else
        {
            isOnScreen = false;
        }

        // While OptionsScreen.IsInvertedAxis is set, every active mine disables itself on its next
        // update and puffs 10 particles if it is visible.
        if (OptionsScreen.IsInvertedAxis)
        {
            if (isOnScreen)
            {
                ParticleSystem ps = SceneManager.ParticleEffectManager.GetParticleSystem(7);

                for (int i = 0; i < 10; i++)
                {
                    ps.AddParticle(new Vector3(body.Position * 16.0f, 0), Vector3.Zero);
                }
            }
            Disable();
            return;
        }

        // The fade runs at double speed, so the starting value of 1.0 reaches 0 after 0.5 s.
        this.mFadeTimer = Math.Max(0.0f, this.mFadeTimer - (elapsedTime * 2));

        if (igniting)
        {
            // The fuse sound replays each time the fuse has dropped more than 0.053 s since the
            // last play. With the 0.16 s fuse it plays at the start, then about 0.107 s and 0.054
            // s before the end, depending on frame length.
            if ((iDelayTimer == 0.0f) || (iDelayTimer - iIgnitionTimer > 0.053f))
            {
                iDelayTimer = iIgnitionTimer;
                float point = Vector2.Distance(GameWorld.Player.GetPixelPosition(), body.Position * 16.0f);

                if (point < 1600.0f)
                {
                    float vol = Math.Min(1.0f, 1.0f - Math.Min(1.0f, (point - 100.0f) * 0.00066f)) * 0.8f;

                    if (vol > 0.0f)
                    {
                        if (fuseSound == null)
                        {
                            fuseSound = SoundManager.PlayPersistent(SoundCue.Effects, StringTable.Get(68820672), false, true);
                        }
                        if (fuseSound != null)
                        {
                            fuseSound.SetVolumeScale(vol);
                            fuseSound.Start();
                        }
                    }
                }
            }

            iIgnitionTimer -= elapsedTime;

            if (iIgnitionTimer < 0.0f)
            {
                // Return right away, since the mine is now disabled.
                Explode();
                return;
            }
        }
        else
        {
            // A nonzero armTimer counts down and starts ignition once it reaches zero or less,
            // with no contact needed.
            if (armTimer != 0.0f)
            {
                armTimer -= elapsedTime;

                if (armTimer <= 0.0f)
                {
                    igniting = true;
                }
            }

            // The sensor body is switched on only after the fade ends, matching the fade check in
            // CollisionHandler.
            if (mFadeTimer == 0 && !body.Enabled)
            {
                body.Enabled = true;
            }

        }
    }


    public virtual void Draw(float elapsedTime, SpriteBatch spriteBatch)
    {
        if (!isOnScreen)
            return;

        // During the fade, the highlight slides in from 50 px left and below, scaled by the timer,
        // while its opacity rises from 0 to 1 and its scale drops from 1.5 to 1. At a timer of 0.5
        // it sits at (-25,+25) with alpha 0.5 and scale 1.25.
        if (mFadeTimer > 0.0f)
        {
            highlightSprite.Tint = Color.White * (1.0f - mFadeTimer);
            highlightSprite.Position = pixelPosition + new Vector2(-50.0f * mFadeTimer, 50.0f * mFadeTimer);
            highlightSprite.Origin = new Vector2(1.0f + 0.5f * mFadeTimer);

            spriteBatch.Draw(highlightSprite.Texture, highlightSprite.Position, highlightSprite.SourceRect,
                highlightSprite.Tint, highlightSprite.Rotation, highlightSprite.Offset,
                highlightSprite.Origin, SpriteEffects.None, 0);
        }

        normalSprite.Position = pixelPosition;

        normalSprite.Origin = new Vector2(1.0f + 0.5f * mFadeTimer);

        // A red tint marks a mine whose fuse is burning.
        if (igniting)
        {
            normalSprite.Tint = Color.Red;
        }
        else
        {
            normalSprite.Tint = Color.White;
        }

        spriteBatch.Draw(normalSprite.Texture, normalSprite.Position, normalSprite.SourceRect,
            normalSprite.Tint, normalSprite.Rotation, normalSprite.Offset,
            normalSprite.Origin, SpriteEffects.None, 0);
    }

    public void Disable()
    {
        isActive = false;
        body.Enabled = false;
    }

    /// <summary>
    /// Clearing isLooped after Stop lets SoundManager.UpdateSounds dispose the stopped instances
    /// and drop them. Nulling the fields makes the next play create fresh handles.
    /// </summary>
    public virtual void ReleaseSounds()
    {
        if (proximitySound != null)
        {
            proximitySound.Stop();
            proximitySound.isLooped = false;
        }
        proximitySound = null;

        if (fuseSound != null)
        {
            fuseSound.Stop();
            fuseSound.isLooped = false;
        }
        fuseSound = null;
    }

    /// <summary>
    /// Holds the state for one Explode query: the blast centre in physics units and the mine that
    /// supplies radius and impulse.
    /// </summary>
    private sealed class BlastQueryHandler
    {
        public Vector2 center;
        public Mine mine;

        public bool ApplyBlast(Fixture fixture)
        {
            if (fixture.Body.UserData is PlayerVehicle)
            {
                float dist = Vector2.Distance(fixture.Body.Position, center);

                if (dist < mine.blastRadius)
                {
                    // Falloff runs from 1 at the centre to 0 at the radius. At half the radius
                    // (3.5 of 7), amount is 0.5, giving 25+12.5=37.5 damage and an impulse of
                    // 150+75=225 with blastImpulse 50.
                    float amount = dist == 0 ? 1 : (1.0f - (dist / mine.blastRadius));

                    ((PlayerVehicle)fixture.Body.UserData).ApplyDamage((mine.blastImpulse * 0.5f) + ((amount) * (mine.blastImpulse * 0.5f)));

                    Vector2 dir = (fixture.Body.Position - center);
                    // A vehicle exactly at the centre would give a zero vector that can't be
                    // normalized, so it is pushed along a fixed diagonal.
                    if (dist == 0)
                    {
                        dir = new Vector2(0.01f, 0.01f);
                    }

                    dir.Normalize();
                    dir *= (mine.blastImpulse * 3.0f) + (amount * (mine.blastImpulse * 3.0f));

                    fixture.Body.ApplyLinearImpulse(ref dir);
                }
            }

            // Returning true keeps the query visiting the remaining fixtures.
            return true;
        }
    }
}
