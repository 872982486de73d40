/*
 * Simulates one piece of glass debris flung from a point. Reset picks a random tile variant, spin
 * and velocity. Step slows the piece and settles its height toward the ground. Draw paints a
 * shadow that shifts and spreads with height, then the tinted piece on top.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Linq;

sealed class SparkleEffect
{
	private Vector2 position;
	private int tileIndex;
	private DrawRequest sprite;
	private float height;
	private float lifetime;
	private Vector3 velocity;
	private Color tint = Color.White;
	public bool IsActive;
	public SparkleEffect(Vector2 position, int variant)
	{
		this.sprite = default(DrawRequest);
		this.sprite.Texture = OptionsScreen.ShallowMaterial.Texture;
		// The tint depends on the player's difficulty: Hard and Normal each get a fixed colour,
		// and any other value keeps white.
		if (GameWorld.Player.GetKind() == Difficulty.Hard)
		{
			this.tint = new Color(135, 62, 41);
		}
		else
		{
			if (GameWorld.Player.GetKind() == Difficulty.Normal)
			{
                this.tint = new Color(78,89,114);
			}
		}
		this.sprite.Tint = this.tint;
		this.sprite.Origin = new Vector2(1f);
		this.Reset(position, variant);
	}

	public void Reset(Vector2 position, int variant)
	{
		// variant picks the tile by name, so a variant of 2 looks up "GlassDebris2".
		this.tileIndex = OptionsScreen.ShallowMaterial.GetTileByName("GlassDebris" + variant.ToString()).TileIndex;
		this.sprite.SourceRect = new Rectangle?(OptionsScreen.ShallowMaterial.Tiles[this.tileIndex].SourceRectangle);
		this.sprite.Offset = new Vector2((float)this.sprite.SourceRect.Value.Width * 0.5f, (float)this.sprite.SourceRect.Value.Height * 0.5f);
		this.velocity = new Vector3(RandomHelper.NextFloat(-1000f, 1000f), RandomHelper.NextFloat(-1000f, 1000f), RandomHelper.NextFloat(0f, 10f));
		this.position = position;
		this.sprite.Rotation = RandomHelper.NextFloat(0f, 3.1415927f);
		this.IsActive = true;
		this.height = 0f;
		// With a lifetime of float.MaxValue, Step does not deactivate the piece in practice, and
		// Draw's fade factor stays at 1.
		this.lifetime = 3.40282347E+38f;
	}
	public void Step(float elapsed)
	{
		if (!this.IsActive)
		{
			return;
		}

		// Height drops by 2 per second, then gains Z velocity times elapsed. With Z at 10 and
		// elapsed at 0.1, height stays 0, Z becomes 9, and height ends at 0.9.
		this.height = Math.Max(0f, this.height - elapsed * 2f);
		// Horizontal speed falls by 1000 per second toward zero without crossing it, so a speed of
		// 600 stops after 0.6 seconds.
		if (this.velocity.X > 0f)
		{
			this.velocity.X = Math.Max(0f, this.velocity.X - elapsed * 1000f);
		}
		else
		{
			if (this.velocity.X < 0f)
			{
				this.velocity.X = Math.Min(0f, this.velocity.X + elapsed * 1000f);
			}
		}
		if (this.velocity.Y > 0f)
		{
			this.velocity.Y = Math.Max(0f, this.velocity.Y - elapsed * 1000f);
		}
		else
		{
			if (this.velocity.Y < 0f)
			{
				this.velocity.Y = Math.Min(0f, this.velocity.Y + elapsed * 1000f);
			}
		}
		// Z falls by 10 per second to a floor of -5, which pulls height back down to 0.
		if (this.velocity.Z > -5f)
		{
			this.velocity.Z = Math.Max(-5f, this.velocity.Z - elapsed * 10f);
		}
		this.position.X += this.velocity.X * elapsed;
		this.position.Y += this.velocity.Y * elapsed;
		this.height = Math.Max(0f, this.height + this.velocity.Z * elapsed);
		this.lifetime -= elapsed;
		if (this.lifetime < 0f)
		{
			this.Deactivate();
		}

	}
	public void Draw(float elapsed, SpriteBatch spriteBatch)
	{
		float value = MathHelper.Clamp(this.lifetime, 0f, 1f);
		this.sprite.Tint = Color.Black * (1f - this.height) * 0.5f * value;
		// The shadow moves 50 pixels left and down per unit of height and grows with it. It dims
		// as the piece rises and is fully transparent at height 1.
		this.sprite.Position = this.position + new Vector2(-50f * this.height, 50f * this.height);
		this.sprite.Origin = new Vector2(1f + 0.5f * this.height);
		spriteBatch.Draw(this.sprite.Texture, this.sprite.Position, this.sprite.SourceRect, this.sprite.Tint, this.sprite.Rotation, this.sprite.Offset, this.sprite.Origin, SpriteEffects.None, 0f);
		this.sprite.Tint = this.tint * value;
		this.sprite.Position = this.position;
		this.sprite.Origin = new Vector2(1f + 0.5f * this.height);
		spriteBatch.Draw(this.sprite.Texture, this.sprite.Position, this.sprite.SourceRect, this.sprite.Tint, this.sprite.Rotation, this.sprite.Offset, this.sprite.Origin, SpriteEffects.None, 0f);
	}

	public void Deactivate()
	{
		this.IsActive = false;
	}

};
