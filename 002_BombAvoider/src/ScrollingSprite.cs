/*
 * Draws one tile of the shared material as a sprite, with its source rectangle re-read from the
 * material every Update. The sprite either moves freely by Velocity or scrolls horizontally by
 * WrapVelocity. While scrolling, a second copy is drawn one tile-width behind it so the strip
 * appears continuous.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using FloodedRenderEngine;
using FloodedRenderEngine.Drawing;

internal sealed class ScrollingSprite
{
	protected int TileIndex;
	protected DrawRequest DrawState;
	protected int Layer;
	protected DrawingBlendingType BlendingMode;

	public Vector2 Velocity;
	/// <summary>
	/// Used only while Velocity is zero.
	/// </summary>
	public Vector2 WrapVelocity;

	public ScrollingSprite(String tileName, Vector2 start, int life, DrawingBlendingType blend)
		: this(tileName, start, new Vector2(0.5f), true, true, Vector2.Zero, life, blend)
	{
	}

	public ScrollingSprite(String tileName, Vector2 start, bool spin, int life, DrawingBlendingType blend)
		: this(tileName, start, new Vector2(0.5f), true, spin, Vector2.Zero, life, blend)
	{
	}

	public ScrollingSprite(String tileName, Vector2 start, Vector2 orig, bool ease, int life, DrawingBlendingType blend)
		: this(tileName, start, orig, ease, true, Vector2.Zero, life, blend)
	{
	}

	/// <summary>
	/// The other constructors forward here, defaulting orig to 0.5, ease and spin to true and rot
	/// to zero.
	/// </summary>
	public ScrollingSprite(String tileName, Vector2 start, Vector2 orig, bool ease, bool spin, Vector2 rot, int life, DrawingBlendingType blend)
	{
		Layer = life;
		BlendingMode = blend;
		WrapVelocity = rot;
		TileIndex = OptionsScreen.ShallowMaterial.GetTileByName(tileName).TileIndex;
		DrawState = new DrawRequest();
		DrawState.Texture = OptionsScreen.ShallowMaterial.Texture;
		DrawState.SourceRect = OptionsScreen.ShallowMaterial.Tiles[TileIndex].SourceRectangle;
		DrawState.Offset = orig;
		DrawState.IsLayered = ease;
		DrawState.Tint = Color.White;
		// Origin is passed to SpriteBatch.Draw as the scale, so 1 means natural size.
		DrawState.Origin = new Vector2(1f);
		DrawState.Rotation = 0f;
		DrawState.Position = start;
		DrawState.IsVisible = spin;
	}

	public Vector2 GetPosition()
	{
		return DrawState.Position;
	}

	public void SetPosition(Vector2 pos)
	{
		DrawState.Position = pos;
	}

	public Vector2 GetScale()
	{
		return DrawState.Origin;
	}

	public void SetScale(Vector2 scale)
	{
		DrawState.Origin = scale;
	}

	public bool IsVisible()
	{
		return DrawState.IsVisible;
	}

	public void SetVisible(bool alive)
	{
		DrawState.IsVisible = alive;
	}

	public Color GetTint()
	{
		return DrawState.Tint;
	}

	public void SetTint(Color c)
	{
		DrawState.Tint = c;
	}

	public float GetRotation()
	{
		return DrawState.Rotation;
	}

	public void SetRotation(float ang)
	{
		DrawState.Rotation = ang;
	}

	public void Update(float elapsed)
	{
		DrawState.SourceRect = OptionsScreen.ShallowMaterial.Tiles[TileIndex].SourceRectangle;
		// Velocity takes precedence; WrapVelocity applies only when Velocity is zero.
		if(Velocity.Length() > 0)
		{
			DrawState.Position += Velocity * elapsed;
		}
		else if(WrapVelocity.Length() > 0)
		{
			DrawState.Position = DrawState.Position + WrapVelocity * elapsed;
			// Example: with width 256, WrapVelocity.X 40 and X at 250, an elapsed time of 0.2
			// gives 258, which is reset to 0. Y never wraps.
			if(WrapVelocity.X > 0 && DrawState.Position.X >= DrawState.SourceRect.Value.Width)
			{
				DrawState.Position.X = 0;
			} 
			else if(WrapVelocity.X < 0 && DrawState.Position.X <= -1 * DrawState.SourceRect.Value.Width)
			{
				DrawState.Position.X = 0;
			}
		}
	}

	public void Draw(float elapsed, SpriteBatch sprites)
	{
		sprites.Draw(DrawState.Texture,
				 DrawState.Position,
				 DrawState.SourceRect,
				 DrawState.Tint,
				 DrawState.Rotation,
				 DrawState.Offset,
				 DrawState.Origin,
				 SpriteEffects.None,
				 0.0f);

		// The copy sits one width opposite the motion. Moving right at X 100 with width 256, the
		// copy is drawn at -156.
		if(WrapVelocity.X != 0f)
		{
			Vector2 originalPos = DrawState.Position;

			if(WrapVelocity.X > 0f)
			{
				DrawState.Position = new Vector2(DrawState.Position.X - DrawState.SourceRect.Value.Width, DrawState.Position.Y);
			}
			else if(WrapVelocity.X < 0f)
			{
				DrawState.Position = new Vector2(DrawState.Position.X + DrawState.SourceRect.Value.Width, DrawState.Position.Y);
			}

			sprites.Draw(DrawState.Texture,
					 DrawState.Position,
					 DrawState.SourceRect,
					 DrawState.Tint,
					 DrawState.Rotation,
					 DrawState.Offset,
					 DrawState.Origin,
					 SpriteEffects.None,
					 0.0f);
			// The real position is restored so the copy's offset does not build up.
			DrawState.Position = originalPos;
		}
	}
}
