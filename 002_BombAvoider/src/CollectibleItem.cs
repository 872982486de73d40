/*
 * A collectible that raises a PlayerVehicle's Health by up to 50. The constructor builds a
 * gravity-free Farseer rectangle and the draw requests for the holder, fill, edge and off-screen
 * arrow sprites, then calls ResetPosition, which places the item and starts a fade-in with the
 * body disabled. Update counts the fade down and enables the body when it reaches zero. From then
 * on, a player contact in the collision handler spawns particles, plays a sound, adds health and
 * marks the item complete, and the next Update deactivates it. Draw renders the sprites while the
 * item is on screen and otherwise hands off to DrawOffscreenArrow; pixel and physics coordinates
 * differ by a factor of 16 throughout.
 */
using System;
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;

using FloodedRenderEngine;
using FloodedRenderEngine.SceneItems;
using FloodedRenderEngine.SceneItems.TileGridClasses;
using FloodedRenderEngine.Helpers;

using FarseerPhysics;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Dynamics.Contacts;
using FarseerPhysics.Dynamics.Joints;
using FarseerPhysics.Factories;
using FarseerPhysics.Collision;
using FarseerPhysics.Controllers;
using FarseerPhysics.Collision.Shapes;

internal sealed class CollectibleItem
{
    /// <summary>
    /// Cleared by Deactivate. While false, Update returns at once and the collision handler ignores
    /// every contact.
    /// </summary>
    public bool IsActive;

    private FarseerPhysics.Dynamics.Body body;

    /// <summary>
    /// Set by the first accepted player contact so the item pays out only once; Update deactivates
    /// the item when it sees this flag.
    /// </summary>
    private bool complete;

    /// <summary>
    /// Tile index of SpringFillTile, which Draw uses to re-read the fill source rectangle from the
    /// material on every frame.
    /// </summary>
    private int stage;

    private DrawRequest fillTile;

    private DrawRequest fillEdge;

    private DrawRequest holderBack;

    private DrawRequest holderFront;

    private DrawRequest arrow;

    /// <summary>
    /// Fade-in progress: 1 right after ResetPosition, counted down to 0 by Update. Collisions count
    /// only at exactly 0, and Draw uses the value to slide and scale the fill sprites in.
    /// </summary>
    private float fade;

    /// <summary>
    /// Opacity of the off-screen arrow. Draw zeroes it whenever the item is visible, and each
    /// off-screen call raises it by time up to 1, so the arrow fades in after the item leaves view.
    /// </summary>
    protected float highlightLevel;

    public CollectibleItem(Microsoft.Xna.Framework.Vector2 position)
    {
        MaterialTile tile = OptionsScreen.ShallowMaterial.GetTileByName("SpringFillTile");
        this.stage = tile.TileIndex;
        // The body is 1.2 times the fill tile's size divided by 16 to turn pixels into physics
        // units, so a 32x32 tile gives a 2.4 by 2.4 rectangle.
        this.body = BodyFactory.CreateRectangle(BombAvoiderGame.physicsWorld, (float)tile.SourceRectangle.Width * 1.2f / 16f, (float)tile.SourceRectangle.Height * 1.2f / 16f, 1f, Microsoft.Xna.Framework.Vector2.Zero);
        this.body.BodyType = BodyType.Dynamic;
        this.body.Restitution = 0.3f;
        this.body.Friction = 0.1f;
        this.body.FixedRotation = true;
        this.body.IgnoreGravity = true;
        this.body.OnCollision += new OnCollisionEventHandler(this.Body_OnCollision);
        // Starts in category Cat2 and collides only with Cat6; the first Update widens
        // CollidesWith to all categories.
        this.body.CollidesWith = Category.Cat6;
        this.body.CollisionCategories = Category.Cat2;
        // UserData lets code holding only the body get back to this CollectibleItem.
        this.body.UserData = this;
        this.fillTile = default(DrawRequest);
        this.fillTile.Texture = OptionsScreen.ShallowMaterial.Texture;
        // Offset, half the tile size, is passed to SpriteBatch.Draw as the origin, so the sprite
        // is centred on its position; Origin is passed as the scale, 1 here.
        this.fillTile.Offset = new Microsoft.Xna.Framework.Vector2((float)tile.SourceRectangle.Width * 0.5f, (float)tile.SourceRectangle.Height * 0.5f);
        this.fillTile.IsLayered = false;
        this.fillTile.Tint = Microsoft.Xna.Framework.Color.White;
        this.fillTile.Origin = new Microsoft.Xna.Framework.Vector2(1f);
        this.fillTile.SourceRect = new Rectangle?(tile.SourceRectangle);
        tile = OptionsScreen.ShallowMaterial.GetTileByName("SpringFillTileEdge");
        this.fillEdge = default(DrawRequest);
        this.fillEdge.Texture = OptionsScreen.ShallowMaterial.Texture;
        this.fillEdge.Offset = new Microsoft.Xna.Framework.Vector2((float)tile.SourceRectangle.Width * 0.5f, (float)tile.SourceRectangle.Height * 0.5f);
        this.fillEdge.IsLayered = false;
        this.fillEdge.Tint = Microsoft.Xna.Framework.Color.White;
        this.fillEdge.Origin = new Microsoft.Xna.Framework.Vector2(1f);
        this.fillEdge.SourceRect = new Rectangle?(OptionsScreen.ShallowMaterial.GetTileByName("SpringFillTileEdge").SourceRectangle);
        tile = OptionsScreen.ShallowMaterial.GetTileByName("SpringHolderTile");
        this.holderBack = default(DrawRequest);
        this.holderBack.Texture = OptionsScreen.ShallowMaterial.Texture;
        this.holderBack.Offset = new Microsoft.Xna.Framework.Vector2((float)tile.SourceRectangle.Width * 0.5f, (float)tile.SourceRectangle.Height * 0.5f);
        this.holderBack.IsLayered = false;
        this.holderBack.Tint = Microsoft.Xna.Framework.Color.White;
        this.holderBack.Origin = new Microsoft.Xna.Framework.Vector2(1f);
        this.holderBack.SourceRect = new Rectangle?(tile.SourceRectangle);
        // Same tile as holderBack; Draw gives the two holders opposite rotations.
        tile = OptionsScreen.ShallowMaterial.GetTileByName("SpringHolderTile");
        this.holderFront = default(DrawRequest);
        this.holderFront.Texture = OptionsScreen.ShallowMaterial.Texture;
        this.holderFront.Offset = new Microsoft.Xna.Framework.Vector2((float)tile.SourceRectangle.Width * 0.5f, (float)tile.SourceRectangle.Height * 0.5f);
        this.holderFront.IsLayered = false;
        this.holderFront.Tint = Microsoft.Xna.Framework.Color.White;
        this.holderFront.Origin = new Microsoft.Xna.Framework.Vector2(1f);
        this.holderFront.SourceRect = new Rectangle?(tile.SourceRectangle);
        // The arrow reuses the SpringFillTileEdge tile.
        tile = OptionsScreen.ShallowMaterial.GetTileByName("SpringFillTileEdge");
        this.arrow = default(DrawRequest);
        this.arrow.Texture = OptionsScreen.ShallowMaterial.Texture;
        this.arrow.Offset = new Microsoft.Xna.Framework.Vector2((float)tile.SourceRectangle.Width * 0.5f, (float)tile.SourceRectangle.Height * 0.5f);
        this.arrow.IsLayered = false;
        this.arrow.Tint = Microsoft.Xna.Framework.Color.White;
        this.arrow.Origin = new Microsoft.Xna.Framework.Vector2(1f);
        this.arrow.SourceRect = new Rectangle?(tile.SourceRectangle);
        // Setup finishes through ResetPosition, so a new item starts disabled and fading in,
        // exactly like a recycled one.
        this.ResetPosition(position);
    }

    /// <summary>
    /// Reuses the item at a new pixel position. It reactivates the item, restarts the fade, keeps
    /// the body disabled until Update enables it, and clears velocities so no earlier motion
    /// carries over. Holder and fill positions are fixed here; only the edge sprite is repositioned
    /// in Draw.
    /// </summary>
    public void ResetPosition(Microsoft.Xna.Framework.Vector2 position)
    {
        this.IsActive = true;
        this.fade = 1f;
        this.complete = false;
        // Pixels to physics units: (320, 160) becomes (20, 10).
        Microsoft.Xna.Framework.Vector2 vector = position / 16f;
        this.body.Position = vector;
        this.body.Rotation = 0f;
        this.body.Enabled = false;
        this.body.ResetDynamics();
        Microsoft.Xna.Framework.Vector2 value = this.body.Position * 16f;
        this.holderBack.Position = value;
        this.holderFront.Position = value;
        this.fillTile.Position = value;
    }

    /// <summary>
    /// Farseer collision callback: returning true keeps the contact and false makes the physics
    /// ignore it. Before the fade ends, after completion, or against non-player bodies, the item
    /// therefore lets bodies pass. The player may own either fixture, so both are checked.
    /// </summary>
    private bool Body_OnCollision(Fixture fixtureA, Fixture fixtureB, FarseerPhysics.Dynamics.Contacts.Contact contact)
    {
        if (this.IsActive && fade == 0f && !this.complete)
        {
            if (fixtureA.Body.UserData is PlayerVehicle || fixtureB.Body.UserData is PlayerVehicle)
            {
                ParticleSystem particleSystem = SceneManager.ParticleEffectManager.GetParticleSystem(0);
                // A burst of 50 particles from particle system 0 at the item's pixel position
                // marks the pickup.
                for (int i = 0; i < 50; i++)
                {
                    particleSystem.AddParticle(new Microsoft.Xna.Framework.Vector3(this.body.Position * 16f, 0f), Microsoft.Xna.Framework.Vector3.Zero);
                }
                SoundManager.PlayOnce(SoundCue.ZapExplosion, "ghost");
                this.complete = true;

                // Health grows by 50 but never past 100, and only for an active vehicle; fixture A
                // is preferred if both are vehicles. A vehicle at 70 ends at 100. The item is
                // marked complete even when neither vehicle is active.
                if (fixtureA.Body.UserData is PlayerVehicle && ((PlayerVehicle)fixtureA.Body.UserData).IsActive)
                {
                    ((PlayerVehicle)fixtureA.Body.UserData).Health = Math.Min(100f, ((PlayerVehicle)fixtureA.Body.UserData).Health + 50f);
                }
                else if (fixtureB.Body.UserData is PlayerVehicle && ((PlayerVehicle)fixtureB.Body.UserData).IsActive)
                {
                    ((PlayerVehicle)fixtureB.Body.UserData).Health = Math.Min(100f, ((PlayerVehicle)fixtureB.Body.UserData).Health + 50f);
                }

                return true;
            }
        }
        return false;
    }

    public void Update(float time)
    {
        if (!this.IsActive)
        {
            return;
        }
        // While OptionsScreen.IsInvertedAxis is set, the item removes itself at once, with a
        // 10-particle burst from system 7 only when it is on screen.
        if (OptionsScreen.IsInvertedAxis)
        {
            if (GameWorld.Camera.OnScreen(this.body.Position * 16f, this.fillTile.SourceRect.Value.Width * 0.5f))
            {
                ParticleSystem particleSystem = SceneManager.ParticleEffectManager.GetParticleSystem(7);
                for (int i = 0; i < 10; i++)
                {
                    particleSystem.AddParticle(new Microsoft.Xna.Framework.Vector3(this.body.Position * 16f, 0f), Microsoft.Xna.Framework.Vector3.Zero);
                }
            }
            this.Deactivate();
            return;
        }
        // Fade drops by twice time on each call. For example, time 0.1 takes it from 1 to 0.8, and
        // five such calls bring it to 0. The clamp stops it below 0, which the exact-zero checks
        // here and in the collision handler depend on.
        this.fade = Math.Max(0f, this.fade - time * 2f);
        // A completed item is removed one Update after the pickup, not inside the collision
        // callback.
        if (this.complete)
        {
            this.Deactivate();
        }
        else if (this.fade == 0f && !this.body.Enabled)
        {
            this.body.Enabled = true;
        }
        // Assigned on every active Update, replacing the Cat6-only mask from the constructor.
        this.body.CollidesWith = Category.All;
    }

    /// <summary>
    /// Draws an arrow at the camera bounds pointing toward pos, given in pixels.
    /// Turret.TrySegmentHitsBounds receives the segment from the camera position to pos and
    /// supplies the point for the arrow. That point is pulled in by half the arrow's size on each
    /// axis so the whole sprite stays inside the bounds.
    /// </summary>
    protected void DrawOffscreenArrow(float time, Microsoft.Xna.Framework.Vector2 pos, SpriteBatch spriteBatch)
    {
        Microsoft.Xna.Framework.Vector2 value;
        // highlightLevel must already be above 0, so the first off-screen frame after being
        // visible draws nothing and only raises the level.
        if (this.highlightLevel > 0f && Turret.TrySegmentHitsBounds(((SceneItem)GameWorld.Camera).Position, pos, out value))
        {
            Rectangle boundingRect = ((SceneItem)GameWorld.Camera).BoundingRect;
            if (value.X < (float)boundingRect.X + (float)this.arrow.SourceRect.Value.Width * 0.5f)
            {
                value.X = (float)boundingRect.X + (float)this.arrow.SourceRect.Value.Width * 0.5f;
            }
            else if (value.X > (float)boundingRect.Right - (float)this.arrow.SourceRect.Value.Width * 0.5f)
            {
                value.X = (float)boundingRect.Right - (float)this.arrow.SourceRect.Value.Width * 0.5f;
            }
            if (value.Y < (float)boundingRect.Y + (float)this.arrow.SourceRect.Value.Height * 0.5f)
            {
                value.Y = (float)boundingRect.Y + (float)this.arrow.SourceRect.Value.Height * 0.5f;
            }
            else if (value.Y > (float)boundingRect.Bottom - (float)this.arrow.SourceRect.Value.Height * 0.5f)
            {
                value.Y = (float)boundingRect.Bottom - (float)this.arrow.SourceRect.Value.Height * 0.5f;
            }
            float num = Microsoft.Xna.Framework.Vector2.Distance(value, pos);
            this.arrow.Position = value;
            // Atan2 gives the angle toward the item. Subtracting a quarter turn makes this
            // rotation carry the sprite's +Y axis onto that direction.
            float num2 = (float)System.Math.Atan2((double)(pos.Y - value.Y), (double)(pos.X - value.X));
            num2 -= 1.57079637f;
            this.arrow.Rotation = num2;
            this.arrow.Tint = Microsoft.Xna.Framework.Color.White * this.highlightLevel;
            // Scale shrinks with distance: 1.3 at 0 px, 0.975 at 750 px, and 0.65 from 1500 px on,
            // where the clamp at 0.5 takes over.
            this.arrow.Origin = new Microsoft.Xna.Framework.Vector2(Microsoft.Xna.Framework.MathHelper.Clamp(1f - num / 3000f, 0.5f, 1f) * 1.3f);
            spriteBatch.Draw(this.arrow.Texture, this.arrow.Position, this.arrow.SourceRect, this.arrow.Tint, this.arrow.Rotation, this.arrow.Offset, this.arrow.Origin, SpriteEffects.None, 0f);
        }
        // Raised on every off-screen call, whether or not an arrow was drawn, and capped at 1.
        this.highlightLevel = System.Math.Min(1f, this.highlightLevel + time);
    }

    /// <summary>
    /// Refreshes the fill source rectangle from stage. It then either draws the off-screen arrow or
    /// draws the back holder, front holder, edge and fill in that order, so later sprites cover
    /// earlier ones.
    /// </summary>
    public void Draw(float time, SpriteBatch spriteBatch)
    {
        this.fillTile.SourceRect = new Rectangle?(OptionsScreen.ShallowMaterial.Tiles[this.stage].SourceRectangle);
        Microsoft.Xna.Framework.Vector2 pixelPos = this.body.Position * 16f;
        // Visibility uses half the holder width as the on-screen margin.
        if (!GameWorld.Camera.OnScreen(pixelPos, this.holderBack.SourceRect.Value.Width * 0.5f))
        {
            this.DrawOffscreenArrow(time, pixelPos, spriteBatch);
            return;
        }
        // Zeroing here restarts the arrow fade-in the next time the item leaves view.
        this.highlightLevel = 0f;
        // The holders turn in opposite directions by the shared OptionsScreen.Offset angle.
        this.holderBack.Rotation = -OptionsScreen.Offset;
        spriteBatch.Draw(this.holderBack.Texture, this.holderBack.Position, this.holderBack.SourceRect, this.holderBack.Tint, this.holderBack.Rotation, this.holderBack.Offset, this.holderBack.Origin, SpriteEffects.None, 0f);
        this.holderFront.Rotation = OptionsScreen.Offset;
        spriteBatch.Draw(this.holderFront.Texture, this.holderFront.Position, this.holderFront.SourceRect, this.holderFront.Tint, this.holderFront.Rotation, this.holderFront.Offset, this.holderFront.Origin, SpriteEffects.None, 0f);
        // At fade 1 the edge is invisible, offset 50 px in -X and +Y, and drawn at scale 1.5. At
        // fade 0.5 it is half opaque, 25 px off and at 1.25. At 0 it sits on the item at full
        // size.
        this.fillEdge.Tint = Microsoft.Xna.Framework.Color.White * (1f - this.fade);
        this.fillEdge.Position = pixelPos + new Microsoft.Xna.Framework.Vector2(-50f * this.fade, 50f * this.fade);
        this.fillEdge.Origin = new Microsoft.Xna.Framework.Vector2(1f + 0.5f * this.fade);
        spriteBatch.Draw(this.fillEdge.Texture, this.fillEdge.Position, this.fillEdge.SourceRect, this.fillEdge.Tint, this.fillEdge.Rotation, this.fillEdge.Offset, this.fillEdge.Origin, SpriteEffects.None, 0f);
        // The fill keeps its fixed position and full opacity and only scales, from 1.5 down to 1
        // as the fade runs out.
        this.fillTile.Origin = new Microsoft.Xna.Framework.Vector2(1f + 0.5f * this.fade);
        spriteBatch.Draw(this.fillTile.Texture, this.fillTile.Position, this.fillTile.SourceRect, this.fillTile.Tint, this.fillTile.Rotation, this.fillTile.Offset, this.fillTile.Origin, SpriteEffects.None, 0f);
    }

    /// <summary>
    /// Stops Update and collision handling and disables the body; ResetPosition brings the item
    /// back. Draw does not check IsActive, so callers decide whether to keep drawing.
    /// </summary>
    public void Deactivate()
    {
        this.IsActive = false;
        this.body.Enabled = false;
    }
}
