/*
 * Builds a vertical chain of sprite segments that sweeps up or down the map at 1000 pixels per
 * second and wraps to the far edge. It damages a PlayerVehicle through a sensor physics body. The
 * constructor loads the shared source rectangles once, places a head at the leading end and random
 * body pieces elsewhere, and sums their heights. It then creates a physics rectangle scaled by
 * 1/16 and two persistent sounds at zero volume. Update moves the chain, keeps the body centered
 * on it, fades each segment and sets the sound volumes from the player's distance. Draw renders
 * the segments joined by link sprites. Reset releases the body and the sounds.
 */
using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

class ScrollingHazard : GameObject
{
    /// <summary>
    /// Source rectangles in order from top to bottom. The same index is used in segmentOpacities.
    /// </summary>
    private List<Rectangle> segments;
    /// <summary>
    /// Opacity of each segment, kept between 0 and 1. Each starts at 0 and fades in during Update.
    /// </summary>
    private List<float> segmentOpacities;
    /// <summary>
    /// These rectangles are static, so they are shared by all hazards and filled by the first one
    /// built.
    /// </summary>
    private static Rectangle linkRect;
    private static Rectangle headRect;
    private static List<Rectangle> bodyRects;

    /// <summary>
    /// X is the horizontal center of the chain, and Y is the top edge of the chain, both in pixels.
    /// </summary>
    private Vector2 location;
    /// <summary>
    /// Sum of the segment heights in pixels. Draw computes it again from the segments on each
    /// frame.
    /// </summary>
    private float totalHeight;
    /// <summary>
    /// A value of 0 moves the chain up and a value of 1 moves it down. Any other value leaves it in
    /// place.
    /// </summary>
    private int direction;
    private float rotation;

    private FarseerPhysics.Dynamics.Body body;

    /// <summary>
    /// Tracks whether nearSound has been started, so Start and Pause are called only when that
    /// state changes.
    /// </summary>
    private bool isNearSoundPlaying;
    protected SoundManager.SoundHandle nearSound, farSound;


    public ScrollingHazard(int segmentCount, int direction, Vector2 location)
    {
        this.direction = direction;
        this.location = location;

        // A zero width marks a rectangle that hasn't been loaded yet. Later instances reuse the
        // loaded value.
        if (ScrollingHazard.linkRect.Width == 0)
        {
            ScrollingHazard.linkRect = OptionsScreen.ShallowMaterial.GetTileByName(StringTable.a(68812955)).SourceRectangle;
        }
        if (ScrollingHazard.headRect.Width == 0)
        {
            headRect = OptionsScreen.ShallowMaterial.GetTileByName(StringTable.a(68813040)).SourceRectangle;
        }
        if (ScrollingHazard.bodyRects == null)
        {
            bodyRects = new List<Rectangle>();
            // The two body variants are looked up by adding 1 and 2 to one base tile name.
            for (int i = 1; i <= 2; i++)
            {
                bodyRects.Add(OptionsScreen.ShallowMaterial.GetTileByName(StringTable.a(68812998) + i.ToString()).SourceRectangle);
            }
        }

        this.segmentOpacities = new List<float>();
        segments = new List<Rectangle>();

        this.totalHeight = 0f;
        for (int i = 0; i < segmentCount; i++)
        {
            // The head always sits at the leading end: first when moving up, last when moving
            // down.
            if ((direction == 0 && i == 0) || (direction == 1 && i == segmentCount - 1))
            {
                segments.Add(headRect);
                this.totalHeight += (float)headRect.Height;
            }
            else
            {
                // Next(0, 2) returns 0 or 1, which picks one of the two body variants.
                int index = RandomHelper.GetRandom().Next(0, 2);
                Rectangle bodyRect = bodyRects[index];

                this.segments.Add(bodyRect);
                this.totalHeight += (float)bodyRect.Height;
            }

            this.segmentOpacities.Add(0f);
        }

        if (this.direction == 0)
        {
            // Upward chains draw every segment turned by π around its center. Link sprites are not
            // turned.
            this.rotation = (float)Math.PI;
        }


        // Pixels are divided by 16 to get physics units. For example, a head 32 pixels wide in a
        // chain 256 pixels tall gives a 2 × 16 rectangle with density 1.
        this.body = FarseerPhysics.Factories.BodyFactory.CreateRectangle(BombAvoiderGame.physicsWorld, (float)ScrollingHazard.headRect.Width / 16f, this.totalHeight / 16f, 1f, Vector2.Zero);
        this.body.Position = new Vector2(location.X / 16f, location.Y / 16f);
        this.body.BodyType = FarseerPhysics.Dynamics.BodyType.Dynamic;
        // As a sensor the body reports contacts without pushing anything, and the other settings
        // keep it upright and free of gravity.
        this.body.IsSensor = true;
        this.body.FixedRotation = true;
        this.body.IgnoreGravity = true;
        this.body.OnCollision += new FarseerPhysics.Dynamics.OnCollisionEventHandler(this.OnHazardCollision);
        this.body.CollisionCategories = FarseerPhysics.Dynamics.Category.Cat2;

        // Both sounds start at volume 0. Update raises their volume only when the player comes
        // near.
        this.nearSound = SoundManager.PlayPersistent(SoundCue.c, StringTable.a(68820965), true, true);
        this.nearSound.SetVolumeScale(0f);

        this.farSound = SoundManager.PlayPersistent(SoundCue.c, StringTable.a(68820955), false, true);
        this.farSound.SetVolumeScale(0f);

        this.IsEnabled = true;
    }
    private bool OnHazardCollision(FarseerPhysics.Dynamics.Fixture fixtureA, FarseerPhysics.Dynamics.Fixture fixtureB, FarseerPhysics.Dynamics.Contacts.Contact contact)
    {
        // The check covers both fixtures because the player's body can be on either side of the
        // contact. Either way, the player takes 100 damage and a sound plays once.
        if (fixtureA.Body.UserData is PlayerVehicle)
        {
            ((PlayerVehicle)fixtureA.Body.UserData).ApplyDamage(100f);

            SoundManager.PlayOnce(SoundCue.c, StringTable.a(68816937));
        }
        else if (fixtureB.Body.UserData is PlayerVehicle)
        {
            ((PlayerVehicle)fixtureB.Body.UserData).ApplyDamage(100f);

            SoundManager.PlayOnce(SoundCue.c, StringTable.a(68816937));

        }

        return true;
    }

    public override void Update(float elapsed)
    {
        if (this.direction == 0)
        {
            this.location.Y -= elapsed * 1000f;
            // Wraps to the map's bottom edge (MapDimensions.Y × TileSize.Y) once the whole chain,
            // including its bottom edge, is above 0.
            if (this.location.Y + this.totalHeight < 0f)
            {
                this.location.Y = (float)GameWorld.CurrentMap.MapDimensions.Y * GameWorld.CurrentMap.TileSize.Y;
            }
        }
        else if (this.direction == 1)
        {
            this.location.Y += elapsed * 1000f;

            // For example, on a map 1280 pixels tall, a 256-pixel chain wraps when its top passes
            // 1408. It then restarts fully above the map at −256.
            if (this.location.Y - this.totalHeight * 0.5f > (float)GameWorld.CurrentMap.MapDimensions.Y * GameWorld.CurrentMap.TileSize.Y)
            {
                this.location.Y = 0f - this.totalHeight;
            }
        }

        // Keeps the sensor centered on the middle of the chain. The initial position set in the
        // constructor is replaced here on the first frame.
        this.body.Position = new Vector2(this.location.X / 16f, (this.location.Y + this.totalHeight * 0.5f) / 16f);


        Vector2 segmentCenter = this.location;

        // The walk starts at the middle of the first segment, using the head's height.
        segmentCenter.Y += (float)ScrollingHazard.headRect.Height * 0.5f;

        float headDistance = 0f;
        float nearestDistance = float.MaxValue;

        for (int i = 0; i < this.segments.Count; i++)
        {
            Rectangle segment = this.segments[i];
            float opacity = this.segmentOpacities[i];

            if (segmentCenter.X > 0f && segmentCenter.Y > 0f && segmentCenter.X < (float)GameWorld.CurrentMap.MapDimensions.X * GameWorld.CurrentMap.TileSize.X && segmentCenter.Y < (float)GameWorld.CurrentMap.MapDimensions.Y * GameWorld.CurrentMap.TileSize.Y)
            {
                // A segment fades in at 6 per second while its center is inside the map and fades
                // out otherwise, so a full fade takes about 0.17 seconds.
                opacity = Math.Min(1f, opacity + elapsed * 6f);
            }
            else
            {
                opacity = Math.Max(0f, opacity - elapsed * 6f);
            }

            this.segmentOpacities[i] = opacity;

            float distance = Vector2.Distance(GameWorld.Player.GetPixelPosition(), segmentCenter);
            if ((this.direction == 0 && i == 0) || (this.direction == 1 && i == this.segments.Count - 1))
            {
                headDistance = distance;
            }
            if (distance < nearestDistance)
            {
                nearestDistance = distance;
            }

            // Moves the walk down by the current segment's height to reach the next segment.
            segmentCenter.Y += (float)segment.Height;
        }

        if (headDistance < 400f)
        {
            // Within 400 pixels of the head the far sound plays at volume 0.8 × (1 − (d − 100) ×
            // 0.00264), capped at 0.8. For example, d = 250 gives about 0.48 and d = 400 gives
            // about 0.17.
            float farVolume = Math.Min(1f, 1f - Math.Min(1f, (headDistance - 100f) * 0.00264f)) * 0.8f;

            if (farVolume > 0f)
            {
                this.farSound.SetVolumeScale(farVolume);
            }

            if (GameWorld.Player != null && GameWorld.Player.IsActive)
            {
                // Start is called on every frame while the player is active and within range.
                this.farSound.Start();
            }
        }

        if (nearestDistance < 1600f)
        {
            // The near sound uses the closest segment and a gentler slope. For example, d = 850
            // gives 0.8 × (1 − 750 × 0.00066) ≈ 0.40.
            float nearVolume = Math.Min(1f, 1f - Math.Min(1f, (nearestDistance - 100f) * 0.00066f)) * 0.8f;
            if (nearVolume > 0f)
            {
                this.nearSound.SetVolumeScale(nearVolume);
            }

            if (this.isNearSoundPlaying && nearVolume <= 0f)
            {
                this.nearSound.Pause();
                this.isNearSoundPlaying = false;
            }
            else if (!this.isNearSoundPlaying && nearVolume > 0f)
            {
                this.nearSound.Start();
                this.isNearSoundPlaying = true;
            }
        }
        else
        {
            // Beyond 1600 pixels the near sound is paused, not stopped, so it can resume on the
            // handle it already has.
            if (this.isNearSoundPlaying)
            {
                this.nearSound.Pause();
                this.isNearSoundPlaying = false;
            }
        }
    }
    public override void Draw(float elapsed, SpriteBatch spriteBatch)
    {
        Vector2 segmentCenter = this.location;
        segmentCenter.Y += (float)ScrollingHazard.headRect.Height * 0.5f;

        this.totalHeight = 0f;

        for (int i = 0; i < this.segments.Count; i++)
        {
            Rectangle segment = this.segments[i];
            // Segments off the camera are skipped but still move the walk down, so the segments
            // after them stay in place.
            if (GameWorld.Camera.OnScreen(segmentCenter, (float)segment.Height))
            {
                float opacity = this.segmentOpacities[i];

                // Each segment after the first gets a link sprite centered on its top edge,
                // joining it to the segment above.
                if (i > 0)
                {
                    Rectangle link = ScrollingHazard.linkRect;
                    Vector2 linkPosition = segmentCenter;
                    linkPosition.Y = segmentCenter.Y - (float)segment.Height * 0.5f;
                    spriteBatch.Draw(OptionsScreen.ShallowMaterial.Texture, linkPosition, new Rectangle?(link), Color.White * opacity, 0f, new Vector2((float)link.Width * 0.5f, (float)link.Height * 0.5f), 1f, SpriteEffects.None, 0f);
                }

                spriteBatch.Draw(OptionsScreen.ShallowMaterial.Texture, segmentCenter, new Rectangle?(segment), Color.White * opacity, this.rotation, new Vector2((float)segment.Width * 0.5f, (float)segment.Height * 0.5f), 1f, SpriteEffects.None, 0f);
            }

            segmentCenter.Y += (float)segment.Height;
            this.totalHeight += (float)segment.Height;
        }
    }
    public override void Reset()
    {
        // Reset clears the segments and drops the body and sound references. It switches off
        // looping on each sound before dropping it.
        this.segments.Clear();

        if (this.body != null && this.body.FixtureList != null)
        {
            // The body is disabled only when it still has a fixture list.
            this.body.Enabled = false;
        }
        this.body = null;

        if (this.nearSound != null)
        {
            this.nearSound.isLooped = false;

            if (!this.nearSound.IsPlaying())
            {
                this.nearSound.Stop();
            }
        }
        this.nearSound = null;

        if (this.farSound != null)
        {
            this.farSound.isLooped = false;

            if (!this.farSound.IsPlaying())
            {
                this.farSound.Stop();
            }
        }
        this.farSound = null;
    }

}
