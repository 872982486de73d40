/*
 * A beam sprite that flickers by scaling its height between zero and full. While lifetime remains,
 * Update raises intensity at 7 per second plus speedBonus up to 1, pauses up to 0.1 s, lowers it
 * to 0, pauses up to 0.2 s, and repeats. Once lifetime runs out, the beam finishes shrinking and
 * stays off. Draw scales the sprite vertically by intensity.
 */
using FloodedRenderEngine;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Linq;

internal sealed class FlickeringBeam : Renderable
{
	private float intensity;

	private float lifetime;

	private float pause;

	private float speedBonus;

	private bool growing;

	public FlickeringBeam(Rectangle sourceRect, Vector2 position, float duration)
	{
		base.Position = position;
		this.Params = default(DrawRequest);
		this.Params.Position = position;
		this.Params.SourceRect = new Rectangle?(sourceRect);
		this.Params.Texture = OptionsScreen.DeepMaterial.Texture;
		// The pivot sits at the top centre, so a shrinking height pulls the beam toward its
		// position.
		this.Params.Offset = new Vector2((float)sourceRect.Width * 0.5f, 0f);
		this.Params.IsVisible = true;
		this.Params.Tint = Color.White;
		this.Params.Origin = Vector2.One;
		this.speedBonus = 0f;
		this.lifetime = duration;
		this.intensity = 0f;
		this.growing = true;
	}

	public Vector2 GetPosition()
	{
		return this.Params.Position;
	}

	public void SetPosition(Vector2 position)
	{
		this.Params.Position = position;
	}

	public override void Update(float elapsedTime)
	{
		if (this.growing && this.lifetime > 0f)
		{
			if (this.pause > 0f)
			{
				this.pause -= elapsedTime;
			}
			else
			{
				// At rate 7, a full rise from 0 takes about 0.14 s.
				this.intensity = Math.Min(1f, this.intensity + elapsedTime * (7f + this.speedBonus));
				if (this.intensity == 1f)
				{
					this.growing = false;
					this.pause = RandomHelper.NextFloat(0f, 0.1f);
				}
			}
		}
		else if (this.intensity > 0f)
		{
			if (this.pause > 0f)
			{
				this.pause -= elapsedTime;
			}
			else
			{
				// This branch is reached both mid-cycle and after lifetime expires, so an expiring
				// beam fades to 0 instead of cutting off.
				this.intensity = Math.Max(0f, this.intensity - elapsedTime * (7f + this.speedBonus));
				if (this.intensity == 0f)
				{
					this.growing = true;
					this.pause = RandomHelper.NextFloat(0f, 0.2f);
				}
			}
		}
		if (this.lifetime > 0f)
		{
			this.lifetime -= elapsedTime;
		}
		base.Update(elapsedTime);
	}

	public override void Draw(float alpha, SpriteBatch spriteBatch)
	{
		if (this.intensity > 0f)
		{
			DrawRequest request = this.Params;
			request.Tint = Color.White * alpha;
			// Params.Origin is passed as the scale argument, so this sets the vertical scale to
			// intensity while the width stays at 1.
			request.Origin = new Vector2(1f, this.intensity);
			spriteBatch.Draw(request.Texture, request.Position, request.SourceRect, request.Tint, request.Rotation, request.Offset, request.Origin, SpriteEffects.None, 0f);
		}
	}
}
