/*
 * Proximity mine that, when it explodes, spawns through its owner list and bursts particles if
 * visible. It also plays a sound and shakes the screen, both scaled by the player's distance.
 */
using System;
using Microsoft.Xna.Framework;
using FloodedRenderEngine;
using FloodedRenderEngine.SceneManager;
using BombAvoider;

sealed class ProximityHazard : HazardBase
{
    public ProximityHazard(SpriteList owner, Vector2 position, float scale)
        : base(owner, position, scale, ProjectileKind.ProximityMine)
    {
        // Tile index and half-size offsets center the mine sprite and its shadow on its position.
        Tier = OptionsScreen.ShallowMaterial.GetTileByName(StringTable.Get(68817566)).TileIndex;
        Rectangle source = OptionsScreen.ShallowMaterial.Tiles[Tier].SourceRectangle;
        Sprite.Offset = new Vector2(source.Width, source.Height) * 0.5f;
        Sprite.SourceRect = source;

        source = OptionsScreen.ShallowMaterial.GetTileByName(StringTable.Get(68820388)).SourceRectangle;
        ShadowSprite.Offset = new Vector2(source.Width, source.Height) * 0.5f;
        ShadowSprite.SourceRect = source;
    }

    protected override void PlayExplosion()
    {
        Owner.Spawn(Position);

        // Particles are added only when the position is on screen within a margin of Radius × 16.
        if (GameWorld.Camera.OnScreen(Position, Radius * 16f))
        {
            ParticleSystem particles = ParticleEffectManager.GetParticleSystem(17);
            for (int i = 0; i < 30; i++)
            {
                particles.AddParticle(new Vector3(Position, 0f), Vector3.Zero);
            }
        }

        float distance = Vector2.Distance(GameWorld.Player.GetPixelPosition(), Position);
        if (distance < 1600f)
        {
            // Volume falls linearly from 0.8 at 100 pixels; at 600 it is (1 − 0.33) × 0.8 ≈ 0.54,
            // and closer than 100 it stays 0.8.
            float volume = Math.Min(1f, 1f - Math.Min(1f, (distance - 100f) * 0.00066f)) * 0.8f;
            if (volume > 0f)
            {
                // The sound instance is created on the first explosion and reused afterwards.
                if (Aura == null)
                    Aura = SoundManager.PlayPersistent(SoundCue.Explosion, StringTable.Get(68817614), false, true);

                Aura.SetVolumeScale(volume);
                Aura.Start();
            }

            if (distance < 800f)
            {
                // Falls at half the volume's rate: 1 at 100 pixels, about 0.8 at 700. It only
                // raises ScreenShake and never lowers it.
                float shake = Math.Min(1f, 1f - Math.Min(1f, (distance - 100f) * 0.00033f));
                if (GameWorld.ScreenShake < shake)
                    GameWorld.ScreenShake = shake;
            }
        }
    }
}
