/*
 * When a body whose user data is a PlayerVehicle touches this sensor while it is enabled and not
 * yet triggered, the trigger fires once. It then scans the enabled game objects for WaveSpawner2
 * instances whose WaveCount equals the number parsed from the constructor text. With open set,
 * each match gets Open().
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Storage;

using FloodedRenderEngine;
using FloodedRenderEngine.Drawing;

internal sealed class ContactTrigger : ContactSensor
{
    int targetWaveCount = 0;
    bool open = false;
    public ContactTrigger(Vector2 position, Vector2 size, bool open, string text)
        : base(position, size)
    {
        // If the text does not parse, TryParse leaves targetWaveCount at 0, so the trigger then
        // matches spawners whose WaveCount is 0.
        int.TryParse(text, out targetWaveCount);
        this.open = open;
    }

    protected override bool OnContact(FarseerPhysics.Dynamics.Fixture A, FarseerPhysics.Dynamics.Fixture B, FarseerPhysics.Dynamics.Contacts.Contact contact)
    {
        if (IsEnabled && Triggered == false)
        {
            if ((A.Body.UserData is PlayerVehicle) || (B.Body.UserData is PlayerVehicle))
            {
                // Triggered is set before the scan, so any later contact is ignored even while the
                // player is still touching the sensor.
                Triggered = true;
                for (int i = 0; i < GameWorld.GameObjects.Count; i++)
                {
                    GameObject obj = GameWorld.GameObjects[i];
                    if (obj.IsEnabled)
                    {
                        if (obj is WaveSpawner2)
                        {
                            if (((WaveSpawner2)obj).WaveCount == targetWaveCount)
                            {
                                if (open)
                                {
                                    ((WaveSpawner2)obj).Open();
                                }
                                else
                                {
                                    ((AnimatedBarrier)obj).Close();
                                }
                            }
                        }
                    }
                }
            }
        }

        // Returns false whether or not the trigger fired.
        return false;
    }
}
