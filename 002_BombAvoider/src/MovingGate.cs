/*
 * Breakable gate made of a static Farseer rectangle and a sprite, lying flat or turned a quarter
 * turn. A player vehicle that hits it faster than 600 pixels per second triggers it. Trigger plays
 * a sound and spawns seven effects along the gate. Update then disables the body on its next call,
 * runs the effects until none are active, and finally clears IsEnabled. Slower contacts collide
 * normally with restitution 0.7.
 */
using FarseerPhysics.Collision;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Dynamics.Contacts;
using FarseerPhysics.Factories;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

internal sealed class MovingGate : GameObject {
  private Body body;
  private float rotation;
  private Vector2 position;
  private Vector2 origin;
  private Texture2D texture;
  private Rectangle sourceRect;
  private EffectPool effects;
  /// <summary>
  /// Trigger sets it to exactly 1; the body is disabled only while it still equals 1, which is the
  /// first Update after triggering.
  /// </summary>
  private float fadeTimer;
  private bool isExploding;
  private bool isRotated;
  /// <summary>
  /// Set once by Trigger and never cleared; from then on the collision callback ignores all
  /// contacts.
  /// </summary>
  private bool isTriggered;

  public MovingGate(Vector2 a, bool b) {
    this.IsEnabled = true;
    this.isRotated = b;
    this.sourceRect = OptionsScreen.ShallowMaterial.GetTileByName(StringTable.a(68815339)).SourceRectangle;
    // Centring the origin makes the sprite rotate about its middle.
    this.origin = new Vector2((float) ((double) (int) this.sourceRect.Width * 0.5), (float) ((double) (int) this.sourceRect.Height * 0.5));
    this.position = a;
    if (b) {
      // In the turned case width and height are swapped and pixels are divided by 16. The box is
      // half the tile's width long and shifted a quarter width off the sprite centre. For a
      // 64-pixel tile that is a box 2 units long moved 16 px.
      this.body = (Body) BodyFactory.CreateRectangle(BombAvoiderGame.physicsWorld, (float) ((double) (int) this.sourceRect.Height / 16.0), (float) ((double) (int) this.sourceRect.Width / 16.0 / 2.0), 1f, Microsoft.Xna.Framework.Vector2.Zero);
      this.body.Position = new Vector2(a.X / 16f, (float) (((double) a.Y + (double) (int) this.sourceRect.Width * 0.25) / 16.0));
      // -π/2 turns the sprite to line up with the swapped box.
      this.rotation = -1.5707964f;
    } else {
      this.body = (Body) BodyFactory.CreateRectangle(BombAvoiderGame.physicsWorld, (float) ((double) (int) this.sourceRect.Width / 16.0 / 2.0), (float) ((double) (int) this.sourceRect.Height / 16.0), 1f, Microsoft.Xna.Framework.Vector2.Zero);
      this.body.Position = new Vector2((float) (((double) a.X + (double) (int) this.sourceRect.Width * 0.25) / 16.0), a.Y / 16f);
    }
    this.body.BodyType = BodyType.Static;
    this.body.CollisionCategories = Category.Cat30;
    this.body.Restitution = 0.7f;
    // Returning false from OnCollision cancels that contact, so a triggering vehicle passes
    // through instead of bouncing.
    this.body.OnCollision += new OnCollisionEventHandler(this.OnGateCollision);
    this.texture = OptionsScreen.ShallowMaterial.Texture;
    this.effects = new EffectPool();
  }

  private bool OnGateCollision(Fixture a, Fixture b, Contact c) {
    if (this.isTriggered)
      return false;
    if (a.Body.UserData is PlayerVehicle) {
      // Either fixture may belong to the vehicle, so both are checked; speed is in pixels per
      // second.
      if ((double) ((PlayerVehicle) a.Body.UserData).GetPixelVelocity().Length() > 600.0) {
        this.Trigger();
        return false;
      }
    } else if (b.Body.UserData is PlayerVehicle && (double) ((PlayerVehicle) b.Body.UserData).GetPixelVelocity().Length() > 600.0) {
      this.Trigger();
      return false;
    }
    return true;
  }

  public void Trigger() {
    this.isTriggered = true;
    SoundManager.PlayOnce(SoundCue.QuadBomber, StringTable.a(68816937));
    // Offsets run from half a width before the centre in steps of 0.17 width. Index 1 sits at -0.5
    // width and index 7 at +0.52, so the effects span the whole gate.
    for (int index = 1; index <= 7; ++index) {
      if (!this.isRotated) {
        this.effects.Spawn(new Microsoft.Xna.Framework.Vector2(this.position.X - (float) ((double) (int) this.sourceRect.Width * 0.5 - (double) this.sourceRect.Width * 0.170000001788139 * (double) (index - 1)), this.position.Y), index, StringTable.a(68815359));
      } else {
        this.effects.Spawn(new Microsoft.Xna.Framework.Vector2(this.position.X, (float) ((double) this.position.Y - (double) (int) this.sourceRect.Width * 0.5 + (double) this.sourceRect.Width * 0.170000001788139 * (double) (index - 1))), index, StringTable.a(68815359));
      }
    }
    this.fadeTimer = 1f;
    this.isExploding = true;
  }

  public override void Update(float a) {
    if (this.isExploding) {
      // Exact equality holds only on the first Update, because the decrement comes after this
      // check.
      if ((double) this.fadeTimer == 1.0)
        this.body.Enabled = false;
      if ((double) this.fadeTimer > 0.0)
        this.fadeTimer -= a;
      this.effects.UpdateAll(a);
      // Once every effect has finished, isExploding is cleared and the lines below disable the
      // gate.
      if (this.effects.ActiveCount == 0)
        this.isExploding = false;
    }
    if (!this.isTriggered || this.isExploding)
      return;
    this.IsEnabled = false;
  }

  public override void Draw(float a, SpriteBatch b) {
    if (this.isExploding) {
      // While the gate is exploding only the effects are drawn, not the gate sprite.
      this.effects.DrawAll(a, b);
    } else {
      b.Draw(this.texture, this.position, new Microsoft.Xna.Framework.Rectangle?(this.sourceRect), Color.White, this.rotation, this.origin, 1f, SpriteEffects.None, 0.0f);
    }
  }

  public override void Reset() {
    // Skips a body that has no fixtures.
    if (this.body == null || this.body.FixtureList == null)
      return;
    this.body.Enabled = false;
  }
}
