/*
 * Flies a sprite to a target along a cubic Bézier curve. The curve parameter is the elapsed
 * fraction cubed, so the sprite starts slowly and speeds up. With a zero target it aims at
 * GameWorld.Ba and flies for 3 seconds. It also moves the camera, drives the motion blur and
 * screen shake, and calls GameWorld.Ba.Activate() on arrival. With a given target it flies for 1
 * second and ends in particles and a sound. Update computes position, scale, opacity and trail
 * each frame, and Draw renders the result.
 */
using System;
using System.Linq;
using FarseerPhysics;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Dynamics.Contacts;
using FarseerPhysics.Factories;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using FloodedRenderEngine;
using BombAvoiderData;

internal sealed class ArcingProjectile : GameObject
{
    private float duration = 3f;

    private DrawRequest sprite;
    private Vector2 startPosition;
    private Vector2 targetPosition;
    private Vector2 controlPoint1;
    private Vector2 controlPoint2;
    private Vector2 direction;
    private float angle;
    /// <summary>
    /// Scale factor in [0, 1]. It rises with progress while climbing, then falls at 1.6 per second
    /// near the target; Update maps it onto the draw scale.
    /// </summary>
    private float growth;
    private bool descending;
    private float opacity;
    private PersonalParticleEmittor trail;
    private int variant = 4;
    private bool hasExplicitTarget;
    private bool holdsBlur;
    private float progress;

    public ArcingProjectile(Vector2 start, float rotation, Vector2 target)
    {
        duration = 3f;
        hasExplicitTarget = false;
        variant = 4;
        // A zero target means none was given, so the flight aims at GameWorld.Ba's position as
        // read here and does not follow it if it moves later.
        if (target != Vector2.Zero)
        {
            targetPosition = target;
            hasExplicitTarget = true;
            variant = 5;
            duration = 1f;
        }
        else
        {
            targetPosition = ((GameObject)GameWorld.Ba).position;
        }
        position = start;
        startPosition = start;
        angle = rotation + 4.712389f;
        growth = 0f;
        direction = AngleMath.DirectionFromAngle(angle, AngleMath.Heading.Up);
        direction.Normalize();
        // The first control point lies 500 units along the launch direction, so the curve leaves
        // the start that way before bending round; the second control point coincides with the
        // target.
        controlPoint1 = start + direction * 500f;
        controlPoint2 = targetPosition + direction * 0f;
        Rectangle sourceRectangle = Rectangle.Empty;
        if (hasExplicitTarget)
        {
            sourceRectangle = OptionsScreen.ShallowMaterial.GetTileByName(StringTable.a(68817566)).SourceRectangle;
        }
        else
        {
            sourceRectangle = OptionsScreen.ShallowMaterial.GetTileByName(StringTable.a(68817651)).SourceRectangle;
        }
        sprite = default(DrawRequest);
        sprite.Texture = OptionsScreen.ShallowMaterial.Texture;
        sprite.SourceRect = sourceRectangle;
        sprite.Offset = new Vector2((float)sourceRectangle.Width * 0.5f, (float)sourceRectangle.Height * 0.5f);
        sprite.IsLayered = false;
        sprite.Position = start;
        sprite.Rotation = rotation;
        // Origin is passed to SpriteBatch.Draw as the scale. Untargeted flights on MapTypes.o maps
        // start fully visible at scale 1; all others start invisible at scale 0.2 and fade in.
        if (!hasExplicitTarget && GameWorld.CurrentMap.MapType == MapTypes.o)
        {
            sprite.Tint = Color.White * 1f;
            sprite.Origin = new Vector2(1f);
            opacity = 1f;
        }
        else
        {
            sprite.Tint = Color.White * 0f;
            sprite.Origin = new Vector2(0.2f);
            opacity = 0f;
        }
        trail = new PersonalParticleEmittor(350f, FloodedRenderEngine.SceneManager.ParticleEffectManager.GetParticleSystem(5), start, Vector2.Zero, false, true);
        if (!hasExplicitTarget && GameWorld.p == null)
        {
            GameWorld.p = (FloodedRenderEngine.Drawing.FloodedEffects.MotionBlurEffect)FloodedRenderEngine.Drawing.DrawingManager.EmbeddedFloodedEffects[2];
            GameWorld.p.Amount = 0f;
            holdsBlur = true;
        }
        IsEnabled = true;
    }

    public override void Update(float elapsed)
    {
        ParticleSystem particleSystem;
        int num;
        if (descending)
        {
            // Landing: in the last 20% of progress, or within 50 units of the target, the sprite
            // shrinks. It impacts once progress reaches 1 or the distance drops below 20.
            if (progress > 0.8f || Vector2.Distance(position, targetPosition) < 50f)
            {
                growth = Math.Max(0f, growth - elapsed * 1.6f);
                if (progress == 1f || Vector2.Distance(position, targetPosition) < 20f)
                {
                    if (hasExplicitTarget)
                    {
                        particleSystem = FloodedRenderEngine.SceneManager.ParticleEffectManager.GetParticleSystem(18);
                        for (num = 0; num < 30; num++)
                        {
                            particleSystem.AddParticle(new Vector3(position, 0f), Vector3.Zero);
                        }
                        SoundManager.PlayOnce(SoundCue.Effects, StringTable.a(68817614));
                    }
                    else
                    {
                        GameWorld.Ba.Activate();
                    }
                    GameWorld.ScreenShake = 2f;
                    GameWorld.Aa = false;
                    Deactivate();
                }
            }
        }
        else
        {
            // Climbing: growth follows progress × 1.3, using progress from before this frame's
            // advance, and reaches 1 near progress 0.77; the next frame then sets descending.
            if (growth < 1f)
            {
                growth = Math.Min(1f, progress * 1.3f);
            }
            else
            {
                descending = true;
            }
        }
        progress = Math.Min(1f, progress + elapsed / duration);
        // Cubing makes the curve lag early: progress 0.5 gives t = 0.125, and progress 0.9 gives t
        // = 0.729.
        float num2 = (float)Math.Pow(progress, 3.0);
        // Cubic Bézier (1−t)³P0 + 3(1−t)²tP1 + 3(1−t)t²P2 + t³P3 through the start, both control
        // points and the target.
        Vector2 vector2 = (1f - num2) * (1f - num2) * (1f - num2) * startPosition + 3f * (1f - num2) * (1f - num2) * num2 * controlPoint1 + 3f * (1f - num2) * num2 * num2 * controlPoint2 + num2 * num2 * num2 * targetPosition;
        // The heading is taken from the previous position to the new point, so it must be computed
        // before position is overwritten.
        angle = AngleMath.AngleBetween(position, vector2);
        if (!hasExplicitTarget && GameWorld.p != null)
        {
            GameWorld.q = true;
            // Blur amount is 4t capped at 0.6. For example, t = 0.125 gives 0.5, and the cap is
            // reached at t = 0.15 (progress ≈ 0.53).
            GameWorld.p.Amount = Math.Min(0.6f, num2 * 4f);
        }
        Vector2 vector3 = vector2 - position;
        position = vector2;
        // Fades in at 2 per second, so a flight that starts invisible is fully opaque after 0.5 s.
        opacity = Math.Min(1f, opacity + elapsed * 2f);
        Vector2 shake;
        // Only untargeted flights move the camera, jittering it by up to ±2 × ScreenShake on each
        // axis while ScreenShake counts down by elapsed.
        if (!hasExplicitTarget)
        {
            if (GameWorld.ScreenShake > 0f)
            {
                shake = new Vector2(RandomHelper.NextFloat(-2f, 2f) * GameWorld.ScreenShake, RandomHelper.NextFloat(-2f, 2f) * GameWorld.ScreenShake);
                GameWorld.ScreenShake -= elapsed;
                ((SceneItem)GameWorld.Camera).Position = position + shake;
            }
            else
            {
                ((SceneItem)GameWorld.Camera).Position = position;
            }
        }
        sprite.Position = position;
        sprite.Rotation = angle - 1.5707964f;
        if (!hasExplicitTarget && GameWorld.CurrentMap.MapType == MapTypes.o)
        {
            sprite.Origin = new Vector2(1f + growth * 0.2f);
        }
        else
        {
            sprite.Origin = new Vector2(0.2f + growth * 0.8f);
        }
        sprite.Tint = Color.White * opacity;
        Vector2 vector4;
        Vector2 value = new Vector2(1f, 0f);
        Matrix rotation = Matrix.CreateRotationZ(angle);
        // Rotating the unit X vector by angle gives the unit heading; multiplying by −30 places
        // the trail emitter 30 units behind the sprite.
        Vector2 vector5 = Vector2.Transform(value, rotation);
        vector4 = new Vector2(vector5.X * -30f, vector5.Y * -30f);
        trail.Position = position + vector4;
        // The trail emits only above 80% opacity. Its rate is frame displacement × elapsed × 1600
        // per second, clamped to 1–400; moving 10 units in 1/60 s gives about 267.
        if (opacity > 0.8f)
        {
            float particlesPerSecond = MathHelper.Clamp(vector3.Length() * elapsed * 1600f, 1f, 400f);
            trail.ParticlesPerSecond = particlesPerSecond;
            trail.Update(elapsed);
        }
    }
    
    /// <summary>
    /// Draws a black shadow at 20% of the current opacity, shifted left and down by 10 or 50 units
    /// per unit of scale (−50, +50 at scale 1 in the second branch). It then restores tint and
    /// position and draws the sprite over the shadow.
    /// </summary>
    public override void Draw(float elapsed, SpriteBatch spriteBatch)
    {
        Color tint = sprite.Tint;
        Vector2 drawPosition = sprite.Position;
        sprite.Tint = Color.Black * 0.2f * opacity;
        if (!hasExplicitTarget && GameWorld.CurrentMap.MapType == MapTypes.o)
        {
            sprite.Position = drawPosition + new Vector2(-10f * sprite.Origin.X, 10f * sprite.Origin.X);
        }
        else
        {
            sprite.Position = drawPosition + new Vector2(-50f * sprite.Origin.X, 50f * sprite.Origin.X);
        }
        spriteBatch.Draw(sprite.Texture, sprite.Position, sprite.SourceRect, sprite.Tint, sprite.Rotation, sprite.Offset, sprite.Origin, SpriteEffects.None, 0f);
        sprite.Position = drawPosition;
        sprite.Tint = tint;
        spriteBatch.Draw(sprite.Texture, sprite.Position, sprite.SourceRect, sprite.Tint, sprite.Rotation, sprite.Offset, sprite.Origin, SpriteEffects.None, 0f);
    }
    
    public override void Reset()
    {
    }
    
    /// <summary>
    /// Only the object flight that took the motion blur gives it back and clears its flag; a
    /// targeted flight never held them.
    /// </summary>
    public void Deactivate()
    {
        IsEnabled = false;
        if (hasExplicitTarget)
        {
            return;
        }
        if (holdsBlur && GameWorld.p != null)
        {
            GameWorld.q = false;
            GameWorld.p = null;
        }
    }
}
