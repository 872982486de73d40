/*
 * A particle-kind hazard. The constructor takes its sprite and shadow tiles from the shared
 * material, centres each on its tile's midpoint, and sets a radius of 11 and damage of 80. On
 * explosion it calls the owner's Spawn at its position and bursts 30 particles when visible. It
 * then scales a reused sound and the screen shake by the player's distance.
 */
using System;
using Microsoft.Xna.Framework;
using FloodedRenderEngine;

internal sealed class ParticleHazard : HazardBase
{
	public ParticleHazard(SpriteList owner, Vector2 position, float delay)
		: base(owner, position, delay, ProjectileKind.Particle)
	{
		Tier = OptionsScreen.ShallowMaterial.GetTileByName(StringTable.a(68817566)).TileIndex;
		Rectangle source = OptionsScreen.ShallowMaterial.Tiles[Tier].SourceRectangle;
		this.Sprite.Offset = new Vector2(source.Width, source.Height) * 0.5f;
		this.Sprite.SourceRect = source;

		source = OptionsScreen.ShallowMaterial.GetTileByName(StringTable.a(68820388)).SourceRectangle;
		this.ShadowSprite.Offset = new Vector2(source.Width, source.Height) * 0.5f;
		this.ShadowSprite.SourceRect = source;

		this.Radius = 11f;
		this.Damage = 80f;
	}

	protected override void PlayExplosion()
	{
		this.Owner.Spawn(Position);

		// The visibility margin is Radius * 16, which is 176 units here.
		if (GameWorld.Camera.OnScreen(Position, this.Radius * 16f))
		{
			ParticleSystem particles = SceneManager.ParticleEffectManager.GetParticleSystem(18);
			for (int i = 0; i < 30; i++)
			{
				particles.AddParticle(new Vector3(Position, 0f), Vector3.Zero);
			}
		}

		float distance = Vector2.Distance(GameWorld.Player.GetPixelPosition(), Position);
		if (distance < 1600f)
		{
			// Volume falls linearly with distance and is capped at 0.8. At 100 units or closer it
			// is 0.8. At 1000 it is (1 - 900 * 0.00066) * 0.8 ≈ 0.325. Just inside 1600 it is
			// about 0.008.
			float volume = Math.Min(1f, 1f - Math.Min(1f, (distance - 100f) * 0.00066f)) * 0.8f;
			if (volume > 0f)
			{
				// The persistent sound is created on the first audible explosion of this hazard
				// and reused afterwards, with only its volume changed.
				if (this.Aura == null)
				{
					this.Aura = SoundManager.PlayPersistent(SoundCue.Hazard, StringTable.a(68817614), false, true);
				}
				this.Aura.SetVolumeScale(volume);
				this.Aura.Start();
			}

			if (distance < 800f)
			{
				// Shake falls from 1 at 100 units to about 0.77 at 800; it only raises
				// GameWorld.ScreenShake and never lowers a stronger shake.
				float shake = Math.Min(1f, 1f - Math.Min(1f, (distance - 100f) * 0.00033f));
				if (GameWorld.ScreenShake < shake)
				{
					GameWorld.ScreenShake = shake;
				}
			}
		}
	}
}
