/*
 * Keeps a rectangular sensor body in the physics world that latches Triggered the first time it
 * touches a body whose UserData is a PlayerVehicle. Update then disables the sensor and its body
 * on the next frame, so it triggers once per life.
 */
using FarseerPhysics.Dynamics;
using FarseerPhysics.Factories;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
class ContactSensor : GameObject
{
    protected Body Body;
    public bool Triggered;
    public ContactSensor(Vector2 position, Vector2 size)
    {
        // Pixel size and position are divided by 16 for the physics world, so a 32x48 pixel sensor
        // becomes a 2x3 body.
        this.Body = BodyFactory.CreateRectangle(BombAvoiderGame.physicsWorld, size.X / 16f, size.Y / 16f, 1f, Vector2.Zero);
        this.Body.Position = new Vector2(position.X / 16f, position.Y / 16f);
        this.Body.BodyType = BodyType.Dynamic;
        this.Body.IsSensor = true;
        this.Body.FixedRotation = true;
        this.Body.IgnoreGravity = true;
        this.Body.OnCollision += new OnCollisionEventHandler(OnContact);
        this.Body.CollisionCategories = FarseerPhysics.Dynamics.Category.Cat2;
        Triggered = false;
        IsEnabled = true;
    }
    protected virtual bool OnContact(Fixture fixtureA, Fixture fixtureB, FarseerPhysics.Dynamics.Contacts.Contact contact)
    {
        if (IsEnabled && !this.Triggered)
        {
            // Returning true keeps the contact. Every other case returns false, which in Farseer
            // cancels the contact.
            if (fixtureA.Body.UserData is PlayerVehicle || fixtureB.Body.UserData is PlayerVehicle)
            {
                Triggered = true;
                return true;
            }
        }
        return false;
    }
    public override void Update(float elapsed)
    {
        if (Triggered)
        {
            IsEnabled = false;
            this.Body.Enabled = false;
        }
    }
    public override void Draw(float elapsed, SpriteBatch spriteBatch)
    {
    }
    public override void Reset()
    {
        // Only the body is disabled here; Triggered and IsEnabled keep their values.
        if (this.Body != null && this.Body.FixtureList != null)
        {
            this.Body.Enabled = false;
        }
    }
}
