/*
 * A mutable value type carrying everything needed to draw one sprite or one string: the texture or
 * font and text, placement, rotation, origin, offset, tint, scale and several flags. There are two
 * constructors, one for each use. Each assigns every field, sets HasFont from whether a font was
 * passed, and starts Scale at one.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

public struct DrawRequest
{
    public bool IsVisible;

    public Texture2D Texture;

    public Vector2 Position;

    public Rectangle? SourceRect;

    public float Rotation;

    public Vector2 Origin;

    public Vector2 Offset;

    public bool IsLayered;

    public Color Tint;

    public bool IsAnimated;

    public bool IsFlagged;

    public SpriteFont Font;

    public bool HasFont;

    public string Text;

    public Vector2 Scale;

    /// <summary>
    /// Text form: Texture and SourceRect are null, Offset is zero, and the layered, animated and
    /// flagged switches are all off.
    /// </summary>
    public DrawRequest(SpriteFont font, string text, Vector2 position, bool isVisible, float rotation, Vector2 origin, Color tint)
    {
        this.Texture = null;
        this.Font = font;
        this.HasFont = font != null;
        this.Text = text;
        this.Position = position;
        this.SourceRect = null;
        this.Rotation = rotation;
        this.Origin = origin;
        this.Offset = Vector2.Zero;
        this.IsLayered = false;
        this.Tint = tint;
        this.IsAnimated = false;
        this.IsFlagged = false;
        this.IsVisible = isVisible;
        this.Scale = Vector2.One;
    }

    /// <summary>
    /// Texture form: Text is set to an empty string rather than null, and a font may still be
    /// supplied alongside the texture.
    /// </summary>
    public DrawRequest(Texture2D texture, Vector2 position, bool isVisible, Rectangle? sourceRect, float rotation, Vector2 origin, Vector2 offset, bool isLayered, Color tint, bool isAnimated, bool isFlagged, SpriteFont font)
    {
        this.Texture = texture;
        this.Font = font;
        this.HasFont = font != null;
        this.Text = string.Empty;
        this.Position = position;
        this.SourceRect = sourceRect;
        this.Rotation = rotation;
        this.Origin = origin;
        this.Offset = offset;
        this.IsLayered = isLayered;
        this.Tint = tint;
        this.IsAnimated = isAnimated;
        this.IsFlagged = isFlagged;
        this.IsVisible = isVisible;
        this.Scale = Vector2.One;
    }
}
