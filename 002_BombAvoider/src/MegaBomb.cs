/*
 * A hazard with the same tiles and damage as the heavy bomb but extra explosion effects.
 * PlayExplosion spawns through the owner list and bursts 30 particles when on screen. It also
 * scales a persistent sound and the screen shake by the player's distance from the blast.
 */
using FloodedRenderEngine;
using Microsoft.Xna.Framework;
using System;
using System.Linq;

internal sealed class MegaBomb : HazardBase
{
	public MegaBomb(SpriteList owner, Vector2 position, float delay) : base(owner, position, delay, ProjectileKind.Mega)
	{
		this.Tier = OptionsScreen.ShallowMaterial.GetTileByName(StringTable.Get(68820071)).TileIndex;
		Rectangle sourceRectangle = OptionsScreen.ShallowMaterial.Tiles[this.Tier].SourceRectangle;
		this.Sprite.Offset = new Vector2((float)sourceRectangle.Width, (float)sourceRectangle.Height) * 0.5f;
		this.Sprite.SourceRect = new Rectangle?(sourceRectangle);
		sourceRectangle = OptionsScreen.ShallowMaterial.GetTileByName(StringTable.Get(68820034)).SourceRectangle;
		this.ShadowSprite.Offset = new Vector2((float)sourceRectangle.Width, (float)sourceRectangle.Height) * 0.5f;
		this.ShadowSprite.SourceRect = new Rectangle?(sourceRectangle);
		this.Damage = 40f;
	}

	protected override void PlayExplosion()
	{
		this.Owner.Spawn(this.Position);
		if (GameWorld.Camera.OnScreen(this.Position, this.Radius * 16f))
		{
			ParticleSystem particleSystem = SceneManager.ParticleEffectManager.GetParticleSystem(17);
			for (int i = 0; i < 30; i++)
			{
				particleSystem.AddParticle(new Vector3(this.Position, 0f), Vector3.Zero);
			}
		}
		float num = Vector2.Distance(GameWorld.Player.GetPixelPosition(), this.Position);
		if (num < 1600f)
		{
			// Volume is 0.8 within 100 units and falls linearly toward 0. For example, at 600: 1 −
			// 500 × 0.00066 = 0.67, times 0.8 ≈ 0.54. Below the 1600 cutoff it always stays above
			// 0.
			float num2 = Math.Min(1f, 1f - Math.Min(1f, (num - 100f) * 0.00066f)) * 0.8f;
			if (num2 > 0f)
			{
				if (this.Aura == null)
				{
					this.Aura = SoundManager.PlayPersistent(SoundCue.Effects, StringTable.Get(68817614), false, true);
				}
				this.Aura.SetVolumeScale(num2);
				this.Aura.Start();
			}
			if (num < 800f)
			{
				// Shake falls at half that slope: 1 within 100 units and 0.835 at 600. It only
				// ever raises the current shake, never lowers it.
				float num3 = Math.Min(1f, 1f - Math.Min(1f, (num - 100f) * 0.00033f));
				if (GameWorld.ScreenShake < num3)
				{
					GameWorld.ScreenShake = num3;
					return;
				}
			}
		}
	}
}
