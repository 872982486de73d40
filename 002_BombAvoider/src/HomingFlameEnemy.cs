/*
 * Makes a flame mine that steers straight at the player at a fixed speed once the Mine base has
 * updated it, trailing particles as it goes. When it explodes, it adds a particle burst, a
 * volume-scaled sound and screen shake, all falling off with distance from the player. Body
 * positions are in physics units and are multiplied by 16 to get pixels.
 */
using System;
using FloodedRenderEngine;
using FloodedRenderEngine.SceneManager;
using Microsoft.Xna.Framework;

#pragma warning disable 1591

/// <summary>
/// A mine that homes in on the player and trails flames.
/// </summary>
sealed class HomingFlameEnemy : Mine
{
    private PersonalParticleEmittor emittor;

    /// <summary>
    /// Initializes a new instance of the <see cref="HomingFlameEnemy"/> class.
    /// </summary>
    /// <param name="owner">The owner.</param>
    /// <param name="position">The position.</param>
    public HomingFlameEnemy(SpriteList owner, Vector2 position)
        : base(owner, position, BombKind.Flame, StringTable.a(68819839), StringTable.a(68819790))
    {
        // Sets both the arm delay and its countdown to 15.
        armDelay = 15.0f;
        armTimer = armDelay;

        emittor = new PersonalParticleEmittor(10.0f, ParticleEffectManager.GetParticleSystem(16), position, Vector2.Zero, false);

        drawLayer = 4;
    }

    /// <summary>
    /// Updates the specified elapsed time.
    /// </summary>
    /// <param name="elapsedTime">The elapsed time.</param>
    public override void Update(float elapsedTime)
    {
        base.Update(elapsedTime);

        // Stops here if the base update left the mine inactive, so a spent mine is neither steered
        // nor emits.
        if (!isActive)
        {
            return;
        }

        // The player's pixel position minus the body's position in pixels; after normalising, the
        // velocity is 10 physics units, or 160 pixels, per second.
        Vector2 direction = new Vector2(GameWorld.Player.GetPixelPosition().X - body.Position.X * 16.0f, GameWorld.Player.GetPixelPosition().Y - body.Position.Y * 16.0f);
        direction.Normalize();

        body.LinearVelocity = direction * 10.0f;

        emittor.Position = body.Position * 16.0f;
        emittor.Update(elapsedTime);
    }

    /// <summary>
    /// Plays the particles, sound and screen shake of the explosion.
    /// </summary>
    protected override void PlayExplosionEffects()
    {
        ParticleSystem particleSystem = ParticleEffectManager.GetParticleSystem(17);

        for (int i = 0; i < 30; i++)
        {
            particleSystem.AddParticle(new Vector3(body.Position * 16.0f, 0.0f), Vector3.Zero);
        }

        float distance = Vector2.Distance(GameWorld.Player.GetPixelPosition(), body.Position * 16.0f);

        if (distance < 1600.0f)
        {
            // Volume is the full 0.8 up to 100 pixels, then falls: at 600 pixels it is (1 - 0.33)
            // × 0.8 ≈ 0.54, and it reaches zero near 1615.
            float volume = Math.Min(1.0f, 1.0f - Math.Min(1.0f, (distance - 100.0f) * 0.00066f)) * 0.8f;

            if (volume > 0.0f)
            {
                // The persistent sound is created once and reused by later explosions of this
                // mine.
                if (proximitySound == null)
                {
                    proximitySound = SoundManager.PlayPersistent(SoundCue.Effects, StringTable.a(68817614), false, true);
                }

                if (proximitySound != null)
                {
                    proximitySound.SetVolumeScale(volume);
                    proximitySound.Start();
                }
            }

            if (distance < 800.0f)
            {
                // Within 800 pixels, shake is 1 at 100 pixels and about 0.77 at 800; it only ever
                // raises GameWorld.ScreenShake, never lowers it.
                float shake = Math.Min(1.0f, 1.0f - Math.Min(1.0f, (distance - 100.0f) * 0.00033f));

                if (GameWorld.ScreenShake < shake)
                {
                    GameWorld.ScreenShake = shake;
                }
            }
        }
    }
}
