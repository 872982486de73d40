/*
 * Shock-wave hazard built on HazardBase. The constructor sets its sprite, its shadow and an
 * edge-pointer sprite, and starts Timer at Delay. ApplyBlast starts a countdown on any
 * PlayerVehicle body passed to it. PlayExplosion adds the wave effect, particles and sounds.
 * DrawOffscreen draws an arrow at the camera edge pointing toward the blast, fading it in over
 * time.
 */
using System;
using FarseerPhysics.Common;
using FarseerPhysics.Dynamics;
using FloodedRenderEngine;
using FloodedRenderEngine.Drawing;
using FloodedRenderEngine.Drawing.FloodedEffects;
using FloodedRenderEngine.SceneItems.TileGridClasses;
using FloodedRenderEngine.SceneManager;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

internal sealed class ShockWaveBlast : HazardBase
{
	private DrawRequest pointer;
	private float pointerAlpha;

	public ShockWaveBlast(SpriteList owner, Vector2 position, float angle) : base(owner, position, angle, ProjectileKind.ShockWave)
	{
		// Tier holds the tile index, which the next line uses to read the same tile's rectangle
		// back from Tiles.
		this.Tier = OptionsScreen.ShallowMaterial.GetTileByName(StringTable.a(68820125)).TileIndex;
		Rectangle sourceRectangle = OptionsScreen.ShallowMaterial.Tiles[this.Tier].SourceRectangle;
		// Using half the tile size as the offset makes the sprite rotate and sit about its centre.
		this.Sprite.Offset = new Vector2((float)sourceRectangle.Width, (float)sourceRectangle.Height) * 0.5f;
		this.Sprite.SourceRect = new Rectangle?(sourceRectangle);
		sourceRectangle = OptionsScreen.ShallowMaterial.GetTileByName(StringTable.a(68820203)).SourceRectangle;
		this.ShadowSprite.Offset = new Vector2((float)sourceRectangle.Width, (float)sourceRectangle.Height) * 0.5f;
		this.ShadowSprite.SourceRect = new Rectangle?(sourceRectangle);

		MaterialTile materialTile = OptionsScreen.ShallowMaterial.GetTileByName(StringTable.a(68820160));
		this.pointer = default(DrawRequest);
		this.pointer.Texture = OptionsScreen.ShallowMaterial.Texture;
		this.pointer.Offset = new Vector2((float)materialTile.SourceRectangle.Width, (float)materialTile.SourceRectangle.Height) * 0.5f;
		this.pointer.IsLayered = false;
		this.pointer.Tint = Color.White;
		this.pointer.Origin = new Vector2(1f);
		this.pointer.SourceRect = new Rectangle?(materialTile.SourceRectangle);
		// Radius and delay are handed to HazardBase, and Timer starts equal to Delay.
		this.Radius = 20.3125f;
		this.Delay = 0.5f;
		this.Timer = this.Delay;
	}


	protected override void ApplyBlast(float elapsed, Body body, Vector2 center)
	{
		// Only bodies whose UserData is a PlayerVehicle react; any other body is ignored.
		if (body.UserData is PlayerVehicle)
		{
			PlayerVehicle player = (PlayerVehicle)body.UserData;
			player.BeginCountdown();
		}
	}


	protected override void PlayExplosion()
	{
		GameWorld.Effects.ShockWaves.Add(new AShockWave(0f, this.Position));
		ParticleSystem particleSystem = ParticleEffectManager.GetParticleSystem(14);
		// Emits 30 particles from particle system 14 at the blast position, all with zero
		// velocity.
		for (int i = 0; i < 30; i++)
		{
			particleSystem.AddParticle(new Vector3(this.Position, 0f), Vector3.Zero);
		}
		SoundManager.PlayOnce(SoundCue.Effects, StringTable.a(68817443));
		SoundManager.PlayOnce(SoundCue.Effects, StringTable.a(68820534));
	}


	protected override void DrawOffscreen(float elapsed, SpriteBatch spriteBatch)
	{
		base.DrawOffscreen(elapsed, spriteBatch);
		Vector2 edgePoint;
		// pointerAlpha starts at 0, so the first call draws no arrow. After that, the arrow
		// appears only when the segment from the camera position to the blast crosses the camera
		// bounds and returns that crossing point.
		if (this.pointerAlpha > 0f && Turret.TrySegmentHitsBounds(GameWorld.Camera.Position, this.Position, out edgePoint))
		{
			Rectangle boundingRect = GameWorld.Camera.BoundingRect;
			// Clamps the point inward by half the pointer size so the whole arrow stays on screen.
			// For example, with bounds X 0 and a 32-px-wide pointer, an edge X of 5 becomes 16.
			if (edgePoint.X < (float)boundingRect.X + (float)this.pointer.SourceRect.Value.Width * 0.5f)
			{
				edgePoint.X = (float)boundingRect.X + (float)this.pointer.SourceRect.Value.Width * 0.5f;
			}
			else if (edgePoint.X > (float)boundingRect.Right - (float)this.pointer.SourceRect.Value.Width * 0.5f)
			{
				edgePoint.X = (float)boundingRect.Right - (float)this.pointer.SourceRect.Value.Width * 0.5f;
			}
			if (edgePoint.Y < (float)boundingRect.Y + (float)this.pointer.SourceRect.Value.Height * 0.5f)
			{
				edgePoint.Y = (float)boundingRect.Y + (float)this.pointer.SourceRect.Value.Height * 0.5f;
			}
			else if (edgePoint.Y > (float)boundingRect.Bottom - (float)this.pointer.SourceRect.Value.Height * 0.5f)
			{
				edgePoint.Y = (float)boundingRect.Bottom - (float)this.pointer.SourceRect.Value.Height * 0.5f;
			}
			this.pointer.Position = edgePoint;
			float angle = (float)Math.Atan2((double)(this.Position.Y - edgePoint.Y), (double)(this.Position.X - edgePoint.X));
			// Subtracting π/2 turns the direction angle into a sprite rotation, matching a pointer
			// that faces +Y at rotation 0.
			angle -= 1.57079637f;
			this.pointer.Rotation = angle;
			this.pointer.Tint = Color.White * this.pointerAlpha;
			spriteBatch.Draw(this.pointer.Texture, this.pointer.Position, this.pointer.SourceRect, this.pointer.Tint, this.pointer.Rotation, this.pointer.Offset, this.pointer.Origin, SpriteEffects.None, 0f);
		}
		// Fades in at 3 per second up to 1, whether or not the arrow was drawn; after 0.1 s it is
		// 0.3.
		this.pointerAlpha = Math.Min(1f, this.pointerAlpha + elapsed * 3f);
	}
}
