using Microsoft.Xna.Framework;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Dynamics.Contacts;

/// <summary>
/// A sensor that fires once when the player's vehicle touches it.
/// </summary>
internal sealed class TouchTrigger : ContactSensor
{
    public TouchTrigger(Vector2 position, Vector2 size) : base(position, size)
    {
    }

    protected override bool OnContact(Fixture fixtureA, Fixture fixtureB, Contact contact)
    {
        // The shared GameWorld.IsExitOpen flag stops every trigger once any one has fired, and Triggered
        // stops this one from firing again.
        if (this.IsEnabled && !this.Triggered && !GameWorld.IsExitOpen)
        {
            if (fixtureA.Body.UserData is PlayerVehicle || fixtureB.Body.UserData is PlayerVehicle)
            {
                GameWorld.IsExitOpen = true;
                OptionsScreen.SetSelectedIndex(0);
                this.Triggered = true;
            }
        }
        // Returning false tells Farseer to disable the contact, so the player passes through the
        // sensor without a collision response.
        return false;
    }
}
