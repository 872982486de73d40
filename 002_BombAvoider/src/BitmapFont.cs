/*
 * Draws digit strings from one row of twelve equal-width glyph cells, starting at the
 * "LetterIndex" tile of the shared material. Each character is one SpriteBatch.Draw, and text is
 * measured by character count.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using FloodedRenderEngine.SceneItems.TileGridClasses;

public sealed class BitmapFont{
	
	public int GlyphSpacing;
	public int GlyphHeight;
	private int padding;
	private DrawRequest glyph;
	private Rectangle[] glyphRects;
	public BitmapFont(int glyphWidth, int glyphHeight)
	{
		this.GlyphSpacing = glyphWidth;
		this.GlyphHeight = glyphHeight;
		this.padding = 0;
		Rectangle rectangle = OptionsScreen.ShallowMaterial.GetTileByName("LetterIndex").SourceRectangle;
		Rectangle[] array = new Rectangle[12];
		for (int i = 0; i < array.Length; i++)
		{
			array[i] = new Rectangle(rectangle.X + glyphWidth * i, rectangle.Y, glyphWidth, glyphHeight);
		}
		// The twelfth cell goes first, so the index is the character code minus 47. '/' takes the
		// last cell, and '0' through ':' take cells one to eleven in order.
		this.glyphRects = new Rectangle[12];
		this.glyphRects[0] = array[11];
		for (int i = 0; i < 11; i++)
		{
			this.glyphRects[i + 1] = array[i];
		}
		this.glyph = default(DrawRequest);
		this.glyph.Origin = Vector2.One;
		this.glyph.IsLayered = false;
		this.glyph.Tint = Color.White;
		this.glyph.IsVisible = true;
		this.glyph.Texture = OptionsScreen.ShallowMaterial.Texture;
	}
	public Vector2 MeasureText(string text)
	{
		// The width ignores scale: five characters at a spacing of 16 measure 80 wide.
		return new Vector2((float)((this.GlyphSpacing + this.padding) * text.Length), (float)this.GlyphHeight);
	}
	public void DrawText(string text, Vector2 position, Vector2 origin, Color color, float scale, int layer, SpriteBatch spriteBatch)
	{
		Vector2 vector = position;
		string chars = text;
		Color z = color;
		for (int i = 0; i < chars.Length; i++)
		{
			char c2 = chars[i];
			int num = (int)c2;
			// Text may hold only the characters '/' through ':'. For '3', 51 - 47 = 4, which
			// selects the strip's fourth cell.
			Rectangle value = this.glyphRects[num - 47];
			this.glyph.Position = vector;
			// Origin is passed as SpriteBatch's scale argument, and Offset is passed as its
			// origin.
			this.glyph.Origin = new Vector2(scale);
			this.glyph.Tint = z;
			this.glyph.Offset = origin;
			this.glyph.SourceRect = new Rectangle?(value);
			spriteBatch.Draw(this.glyph.Texture, this.glyph.Position, this.glyph.SourceRect, this.glyph.Tint, this.glyph.Rotation, this.glyph.Offset, this.glyph.Origin, SpriteEffects.None, 0f);
			vector.X += (float)(this.GlyphSpacing + this.padding) * scale;
		}

	}
};
