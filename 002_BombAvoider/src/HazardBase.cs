/*
 * Base class for a delayed blast hazard. It is placed by the constructor or by a later Spawn,
 * shrinks in while its shadow slides underneath over half a second, counts down Delay seconds and
 * then detonates. Detonation asks the Farseer world for fixtures in a box around it, damages and
 * pushes each PlayerVehicle within Radius, collects Mines within Radius and explodes them once the
 * query ends. It then spawns particles and plays a distance-scaled sound and screen shake.
 * Subclasses can change any of these steps through the virtual methods.
 */
using FarseerPhysics.Collision;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Factories;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Collections.Generic;

internal abstract class HazardBase {
  public bool IsActive;
  protected Vector2 Position;
  protected int Tier;
  protected DrawRequest Sprite;
  protected DrawRequest ShadowSprite;
  /// <summary>
  /// fade is 1 at spawn and falls by 2 per second to 0. Render uses it for the shadow's offset,
  /// alpha and size, and Tick waits for it to reach 0 before counting Timer down.
  /// </summary>
  private float fade;
  protected SpriteList Owner;
  public ProjectileKind Kind;
  /// <summary>
  /// Radius is in physics units (pixels divided by 16). The default of 7 covers 112 pixels.
  /// </summary>
  protected float Radius;
  protected float Damage;
  protected float Delay;
  protected float Timer;
  protected SoundManager.SoundHandle Aura;

  public HazardBase(SpriteList a, Vector2 b, float c, ProjectileKind d) {
    this.Owner = a;
    this.Kind = d;
    // Kind None builds no sprites; Spawn checks the same condition before touching them.
    if (d != ProjectileKind.None) {
      this.Sprite = new DrawRequest();
      this.Sprite.Texture = OptionsScreen.ShallowMaterial.Texture;
      this.Sprite.IsLayered = false;
      this.Sprite.Tint = Color.White;
      this.Sprite.Origin = new Vector2(1f);
      this.ShadowSprite = new DrawRequest();
      this.ShadowSprite.Texture = OptionsScreen.ShallowMaterial.Texture;
      this.ShadowSprite.IsLayered = false;
      this.ShadowSprite.Tint = Color.White * 0.2f;
      this.ShadowSprite.Origin = new Vector2(1f);
    }
    this.Aura = (SoundManager.SoundHandle) null;
    this.Radius = 7f;
    this.Damage = 50f;
    this.Delay = 0.0f;
    // Spawn is virtual and called here, so an override runs before the subclass's own constructor
    // body.
    this.Spawn(b, c);
  }

  public virtual void Spawn(Vector2 a, float b) {
    // Resets the countdown, so a reused hazard waits the full Delay again.
    this.Timer = this.Delay;
    this.Position = a;
    if (this.Kind != ProjectileKind.None) {
      this.Sprite.Rotation = b;
      this.ShadowSprite.Rotation = b;
    }
    this.IsActive = true;
    this.fade = 1f;
  }

  public virtual void Tick(float a) {
    if (!this.IsActive)
      return;
    // With 0.1 s ticks, fade goes 1, 0.8, 0.6, 0.4, 0.2, 0, so it reaches 0 after 0.5 s. Only then
    // does Timer start to fall.
    this.fade = Math.Max(0.0f, this.fade - a * 2f);
    if ((double) this.fade == 0.0) {
      // With Delay 0, detonation happens on the same tick that fade reaches 0. Deactivate then
      // stops all further ticks until the next Spawn.
      if ((double) this.Timer > 0.0) {
        this.Timer -= a;
      } else {
        this.DamageNearby();
        this.Deactivate();
      }
    }
  }

  protected virtual void DrawOffscreen(float a, SpriteBatch b) {
  }

  public virtual void Render(float a, SpriteBatch b) {
    Vector2 a1 = this.Position;
    // The margin is half the source width. Hazards outside it call DrawOffscreen, which does
    // nothing in this base class.
    if (!GameWorld.Camera.OnScreen(a1, (float) ((double) this.Sprite.SourceRect.Value.Width * 0.5))) {
      this.DrawOffscreen(a, b);
    } else {
      this.ShadowSprite.Tint = Color.White * (1f - this.fade);
      // The shadow starts 50 px left and 50 px down and slides under the sprite as fade drops,
      // while its alpha rises from 0 to 1.
      this.ShadowSprite.Position = a1 + new Vector2(-50f * this.fade, 50f * this.fade);
      // Origin is passed in SpriteBatch.Draw's scale slot, so the drawn size goes from 1.0 at
      // spawn to 0.5 once fade is 0.
      this.ShadowSprite.Origin = new Vector2(0.5f + 0.5f * this.fade);
      b.Draw(this.ShadowSprite.Texture, this.ShadowSprite.Position, this.ShadowSprite.SourceRect, this.ShadowSprite.Tint, this.ShadowSprite.Rotation, this.ShadowSprite.Offset, this.ShadowSprite.Origin, SpriteEffects.None, 0.0f);
      this.Sprite.Position = a1;
      this.Sprite.Origin = new Vector2(0.5f + 0.5f * this.fade);
      b.Draw(this.Sprite.Texture, this.Sprite.Position, this.Sprite.SourceRect, this.Sprite.Tint, this.Sprite.Rotation, this.Sprite.Offset, this.Sprite.Origin, SpriteEffects.None, 0.0f);
    }
  }

  protected virtual void DamageNearby() {
    FarseerPhysics.Collision.AABB aabb;
    HazardBase.BlastQuery a = new HazardBase.BlastQuery();
    a.Source = this;
    // Dividing the pixel position by 16 gives physics units. The box spans Radius each way, and
    // FilterFixture then keeps only bodies inside the circle.
    a.Center = this.Position / 16f;
    Microsoft.Xna.Framework.Vector2 ig1 = a.Center;
    Microsoft.Xna.Framework.Vector2 vector2_1 = new Microsoft.Xna.Framework.Vector2(this.Radius);
    Microsoft.Xna.Framework.Vector2 a1 = ig1 - vector2_1;
    Microsoft.Xna.Framework.Vector2 ig2 = a.Center;
    Microsoft.Xna.Framework.Vector2 vector2_2 = new Microsoft.Xna.Framework.Vector2(this.Radius);
    Microsoft.Xna.Framework.Vector2 b = ig2 + vector2_2;
    aabb = new FarseerPhysics.Collision.AABB(ref a1, ref b);
    // Hits stays null unless a mine is found, so the list is only made when needed.
    a.Hits = (List<Mine>) null;
    // Mines are only collected during the query and exploded after it returns, not inside the
    // callback.
    BombAvoiderGame.physicsWorld.QueryAABB(new Func<Fixture, bool>(a.FilterFixture), ref aabb);
    if (a.Hits != null) {
      foreach (Mine mine in a.Hits)
        mine.Explode();
    }
    this.PlayExplosion();
  }

  protected virtual void PlayExplosion() {
    this.Owner.Spawn(this.Position);
    // Particles are only spawned when the blast, widened by Radius in pixels, is near the screen.
    if (GameWorld.Camera.OnScreen(this.Position, this.Radius * 16f)) {
      FloodedRenderEngine.ParticleSystem particleSystem1 = FloodedRenderEngine.SceneManager.ParticleEffectManager.GetParticleSystem(6);
      int num1 = 0;
      do {
        particleSystem1.AddParticle(new Microsoft.Xna.Framework.Vector3(this.Position, 0.0f), Microsoft.Xna.Framework.Vector3.Zero);
      }
      while (++num1 < 70);
      FloodedRenderEngine.ParticleSystem particleSystem2 = FloodedRenderEngine.SceneManager.ParticleEffectManager.GetParticleSystem(7);
      int num2 = 0;
      do {
        particleSystem2.AddParticle(new Microsoft.Xna.Framework.Vector3(this.Position, 0.0f), Microsoft.Xna.Framework.Vector3.Zero);
      }
      while (++num2 < 20);
    }
    float num = Microsoft.Xna.Framework.Vector2.Distance(GameWorld.Player.GetPixelPosition(), this.Position);
    if ((double) num < 1600.0) {
      // Volume is 0.8 × (1 - (d - 100) × 0.00066), clamped. At d = 600 it is 0.8 × 0.67 ≈ 0.54. At
      // 100 px or closer it is the full 0.8, and at 1600 px it is still about 0.008.
      float num3 = Math.Min(1f, 1f - Math.Min(1f, (float) (((double) num - 100.0) * 0.000659999970905483))) * 0.8f;
      if ((double) num3 > 0.0) {
        // The persistent handle is made once and kept in Aura. Later blasts of this hazard reuse
        // it until Reset.
        if (this.Aura == null)
          this.Aura = SoundManager.PlayPersistent(SoundCue.QuadBomber, StringTable.a(68816937), false, true);
        if (this.Aura != null) {
          this.Aura.SetVolumeScale(num3);
          this.Aura.Start();
        }
      }
      if ((double) num < 800.0) {
        // Shake is 1 - (d - 100) × 0.00033, so d = 800 gives about 0.77. It only ever raises
        // GameWorld.ScreenShake, so the strongest nearby blast wins.
        float num4 = Math.Min(1f, 1f - Math.Min(1f, (float) (((double) num - 100.0) * 0.000330000016513467)));
        if ((double) GameWorld.ScreenShake < (double) num4)
          GameWorld.ScreenShake = num4;
      }
    }
  }

  protected virtual void ApplyBlast(float a, Body b, Vector2 c) {
    // a is the distance from the centre and is below Radius here, so num1 falls from 1 at the
    // centre towards 0 at the edge. Half of Damage is always dealt and half scales with num1: with
    // Damage 50 and a at half Radius, that is 25 + 12.5 = 37.5.
    float num1 = (double) a == 0.0 ? 1f : 1f - a / this.Radius;
    ((PlayerVehicle) b.UserData).ApplyDamage((float) ((double) this.Damage * 0.5 + (double) num1 * ((double) this.Damage * 0.5)));
    Microsoft.Xna.Framework.Vector2 vector2 = b.Position - c;
    // At zero distance the direction is undefined, so a fixed diagonal is normalised instead. The
    // impulse size is 3 × Damage × (1 + num1), which is 150 to 300 for Damage 50.
    if ((double) a == 0.0)
      vector2 = new Microsoft.Xna.Framework.Vector2(0.01f, 0.01f);
    vector2.Normalize();
    float num2 = this.Damage * 3f;
    Microsoft.Xna.Framework.Vector2 force = vector2 * (num2 + num1 * num2);
    b.ApplyLinearImpulse(ref force);
  }

  public void Deactivate() {
    this.IsActive = false;
  }

  /// <summary>
  /// Stops the looping sound and drops the handle, so the next blast creates a fresh one.
  /// </summary>
  public virtual void Reset() {
    if (this.Aura != null) {
      this.Aura.Stop();
      this.Aura.isLooped = false;
    }
    this.Aura = (SoundManager.SoundHandle) null;
  }

  private sealed class BlastQuery {
    public Vector2 Center;
    public List<Mine> Hits;
    public HazardBase Source;

    public BlastQuery() {
    }

    /// <summary>
    /// Always returns true, so the query visits every fixture in the box.
    /// </summary>
    public bool FilterFixture(Fixture a) {
      if (a.Body.UserData is PlayerVehicle) {
        // Both positions are in physics units, the same units as Radius.
        float num = Microsoft.Xna.Framework.Vector2.Distance(a.Body.Position, this.Center);
        if ((double) num < (double) this.Source.Radius)
          this.Source.ApplyBlast(num, a.Body, this.Center);
      } else if (a.Body.UserData is Mine) {
        float num = Microsoft.Xna.Framework.Vector2.Distance(a.Body.Position, this.Center);
        if ((double) num < (double) this.Source.Radius) {
          if (this.Hits == null)
            this.Hits = new List<Mine>();
          this.Hits.Add((Mine) a.Body.UserData);
        }
      }
      return true;
    }
  }
}
