/*
 * A game object that draws a sprite which switches between an off tile and an on tile from the
 * shared material. Activate swaps in the on tile, fires particle bursts, plays sounds, queues
 * map-dependent notifications and starts a one-unit camera shake. Update then moves the camera
 * every frame until the local EffectPool has no active particles. Draw renders the sprite and then
 * the pool.
 */
using FarseerPhysics.Collision;
using FarseerPhysics.Common;
using FarseerPhysics.Controllers;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Dynamics.Contacts;
using FarseerPhysics.Factories;
using FarseerPhysics.Collision.Shapes;

using FloodedRenderEngine;
using FloodedRenderEngine.Drawing;
using FloodedRenderEngine.SceneManager;

using BombAvoiderData;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Storage;

sealed class ExplosionEffect : GameObject
{
    /// <summary>
    /// Draw state for the sprite. Only its SourceRect changes after construction, switched between
    /// the off and on rectangles.
    /// </summary>
    DrawRequest SI;

    Rectangle SourceRect;

    Rectangle OnSourceRect;

    EffectPool Particle;

    float ParticleTime;
    bool ParticleShow;
    bool On;

    public ExplosionEffect(Vector2 pos, string offTexture, string onTexture)
    {
        // Both tile rectangles are looked up once here. Activate and Deactivate only choose which
        // one SI uses.
        SourceRect = OptionsScreen.ShallowMaterial.GetTileByName(offTexture).SourceRectangle;
        OnSourceRect = OptionsScreen.ShallowMaterial.GetTileByName(onTexture).SourceRectangle;

        SI = new DrawRequest();
        SI.Texture = OptionsScreen.ShallowMaterial.Texture;
        SI.SourceRect = SourceRect;
        // Half the tile size is passed as the draw origin, so the sprite is centred on pos.
        SI.Offset = new Vector2(SourceRect.Width * 0.5f, SourceRect.Height * 0.5f);
        SI.IsLayered = false;
        SI.Position = pos;
        SI.Tint = Color.White;
        // Draw passes Origin in the scale argument, so Vector2(1) draws the tile at its natural
        // size.
        SI.Origin = new Vector2(1);

        Particle = new EffectPool();

        position = pos;

        // With ParticleShow false, Update does nothing until Activate runs.
        ParticleTime = 0;
        ParticleShow = false;
        IsEnabled = true;
    }

    public override void Update(float time)
    {
        if (ParticleShow)
        {
            // While the shake timer is positive, the camera is offset from the object at random,
            // by up to 6 times GameWorld.ScreenShake horizontally and 2 times vertically. Once the
            // timer runs out, the camera is pinned to the object's position until the particles
            // finish.
            if (ParticleTime > 0)
            {
                ParticleTime -= time;

                Vector2 parentPos = new Vector2(RandomHelper.NextFloat(-6f, 6f) * GameWorld.ScreenShake, RandomHelper.NextFloat(-2f, 2f) * GameWorld.ScreenShake);

                ((SceneItem)GameWorld.Camera).Position = position + parentPos;
            }
            else
            {
                ((SceneItem)GameWorld.Camera).Position = position;
            }

            Particle.UpdateAll(time);

            // Clearing ParticleShow stops Update from setting the camera position.
            if (Particle.ActiveCount == 0)
            {
                ParticleShow = false;
            }
        }
    }

    /// <summary>
    /// Only the tile is restored. Particles and camera control that are already running continue.
    /// </summary>
    public void Deactivate()
    {
        On = false;
        SI.SourceRect = SourceRect;
    }

    public void Activate()
    {
        On = true;
        SI.SourceRect = OnSourceRect;

        ParticleSystem basePlayer;

        // Endless maps get larger bursts and their own sounds and title command instead of the
        // per-map notifications.
        if (GameWorld.CurrentMap.MapType == MapTypes.Endless)
        {
            basePlayer = ParticleEffectManager.GetParticleSystem(18);
            // There are 320 particles. The X offset (2i) % 160 runs 0, 2, …, 158 and wraps every
            // 80 particles, while the Y offset i / 2 climbs from 0 to 159. The points therefore
            // fill a 160-wide square that starts 80 left of and 80 above the position.
            for (int i = 0; i < 40 * 8; i++)
            {
                basePlayer.AddParticle(new Vector3(position.X - 40 * 2 + ((i * 2) % (40 * 4)),
                    position.Y - 40 * 2 + (i / 2), 0), Vector3.Zero);
            }
            basePlayer = ParticleEffectManager.GetParticleSystem(7);
            // There are 80 particles. The X offset (8i) % 160 wraps every 20, and the Y offset 2i
            // runs from 0 to 158 over the same square.
            for (int i = 0; i < 10 * 8; i++)
            {
                basePlayer.AddParticle(new Vector3(position.X - 40 * 2 + ((8 * i) % (40 * 4)),
                    position.Y - 40 * 2 + (i * 2), 0), Vector3.Zero);
            }
            SoundManager.PlayOnce(SoundCue.Effect, "EndlessSound1");
            SoundManager.PlayOnce(SoundCue.Effect, "EndlessSound2");

            GameWorld.Notifications.Add(new TimedCommand("ENDLESS_TITLE"));
        }
        else
        {
            // Random.Next(0, 0) returns 0, so execution goes to case 0.
            int textureSize = RandomHelper.GetRandom().Next(0, 0);
            switch (textureSize)
            {
                case 0:
                    // Map names are compared in order. A map matching none of them gets a single
                    // OTHER_BONUS popup.
                    if (GameWorld.CurrentMap.Name == "Mountain")
                    {
                        GameWorld.Notifications.Add(new MenuPanel(
                            "Score:Avoided Bombs", 7f, MenuPanel.InfoStyle.Counter));
                    }
                    else if (GameWorld.CurrentMap.Name == "Cola")
                    {
                        // Cola queues two popups with delays 6 and 10, followed by the
                        // ENDLESS_TITLE command.
                        Animator popText = new MenuButton("Popup:Cola", 4f, MenuButton.ButtonKind.Popup);
                        popText.delay = 6;
                        GameWorld.Notifications.Add(popText);
                        popText = new MenuButton("WIN", 4f, MenuButton.ButtonKind.Popup);
                        popText.delay = 10;
                        GameWorld.Notifications.Add(popText);
                        GameWorld.Notifications.Add(new TimedCommand("ENDLESS_TITLE"));
                    }
                    else if (GameWorld.CurrentMap.Name == "Episode")
                    {
                        Animator countText = new MenuPanel("Popup:Episode", 8f, MenuPanel.InfoStyle.Counter);
                        countText.delay = 6;
                        GameWorld.Notifications.Add(countText);
                        GameWorld.Notifications.Add(new WaveSpawner());
                        countText = new MenuButton("Point", 4f, MenuButton.ButtonKind.Popup);
                        countText.delay = 5;
                        GameWorld.Notifications.Add(countText);
                    }
                    else
                    {
                        GameWorld.Notifications.Add(new MenuButton(
                            "OTHER_BONUS", 2f, MenuButton.ButtonKind.Popup));
                    }
                    break;
            }

            basePlayer = ParticleEffectManager.GetParticleSystem(6);
            // This burst has half the Endless size: 160 particles spread over an 80-wide square
            // starting 40 left of and 40 above the position.
            for (int i = 0; i < 20 * 8; i++)
            {
                basePlayer.AddParticle(new Vector3(position.X - 20 * 2 + ((i * 2) % (20 * 4)),
                    position.Y - 20 * 2 + (i / 2), 0), Vector3.Zero);
            }
            basePlayer = ParticleEffectManager.GetParticleSystem(7);
            for (int i = 0; i < 5 * 8; i++)
            {
                basePlayer.AddParticle(new Vector3(position.X - 20 * 2 + ((8 * i) % (20 * 4)),
                    position.Y - 20 * 2 + (i * 2), 0), Vector3.Zero);
            }
        }

        // MenuChoose plays on both the Endless and the other path.
        SoundManager.PlayOnce(SoundCue.Effect, "MenuChoose");

        // Ten pool particles spawn at the position, with indices 1 to 10.
        for (int i = 1; i < 11; i++)
        {
            Particle.Spawn(position, i);
        }

        // The shake lasts until Update has subtracted a total of 1 from ParticleTime.
        ParticleTime = 1;
        ParticleShow = true;
    }

    public override void Draw(float time, SpriteBatch batch)
    {
        batch.Draw(SI.Texture, SI.Position, SI.SourceRect, SI.Tint, SI.Rotation,
                   SI.Offset, SI.Origin,
                   SpriteEffects.None, 0f);//don't mirror

        Particle.DrawAll(time, batch);
    }

    public override void Reset()
    {
    }
}
