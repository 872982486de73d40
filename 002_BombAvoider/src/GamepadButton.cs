using System;
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Storage;

using FloodedRenderEngine;
using FloodedRenderEngine.Drawing;

sealed class GamepadButton
{
    /// <summary>Whether the button is drawn pressed; reset after every draw.</summary>
    public bool isPressed;

    /// <summary>The coordinates of the button.</summary>
    public Rectangle Bounds;

    private int thickness;

    /// <summary>The border colour of the button.</summary>
    private Color bgColor;

    /// <summary>The colour of the button.</summary>
    private Color normalColor;

    /// <summary>The colour of the pressed button.</summary>
    private Color selectedColor;

    /// <summary>The colour of the label.</summary>
    private Color textColor;

    /// <summary>The colour of the label of the pressed button.</summary>
    private Color selectedTextColor;

    /// <summary>The label of the button.</summary>
    private string menuEntryText;

    private Vector2 MenuEntryTextOrigin;

    private SpriteFont fMenuText;

    /// <summary>The position of this button.</summary>
    private Vector2 position;

    /// <summary>The size of this button.</summary>
    private Vector2 size;

    /// <summary>The scale of the label.</summary>
    private float textScale;

    private Texture2D texture;

    private Rectangle sourceRect;

    /// <summary>The button to display.</summary>
    public Buttons Button;

    /// <summary>The texture of the pad button icon.</summary>
    private Texture2D tButtonTexture;

    /// <summary>Constructor for a button drawn from a texture.</summary>
    public GamepadButton(string text, Buttons type, Texture2D texture, Rectangle sourceRect, Color textColor, Color selectedTextColor, SpriteFont font)
    {
        menuEntryText = text;
        // The label origin is measured once, so changing the text or font later would need it
        // measured again.
        MenuEntryTextOrigin = font.MeasureString(menuEntryText) * 0.5f;
        this.texture = texture;
        this.sourceRect = sourceRect;
        int width = sourceRect.Width;
        int height = sourceRect.Height;
        // -5000 keeps the button off screen until SetPosition places it.
        Bounds = new Rectangle(-5000, -5000, width, height);
        position = new Vector2(-5000f);
        size = new Vector2(width, height);
        this.textColor = textColor;
        this.selectedTextColor = selectedTextColor;
        SetButton(type);
        fMenuText = font;
        textScale = 0.8f;
    }

    /// <summary>Constructor for a button drawn as filled rectangles.</summary>
    public GamepadButton(string text, Buttons type, int width, int height, int thickness, Color bg, Color normal, Color selected, Color textColor, Color selectedTextColor, SpriteFont font)
    {
        menuEntryText = text;
        MenuEntryTextOrigin = font.MeasureString(menuEntryText) * 0.5f;
        Bounds = new Rectangle(-5000, -5000, width, height);
        position = new Vector2(-5000f);
        size = new Vector2(width, height);
        this.thickness = thickness;
        bgColor = bg;
        normalColor = normal;
        selectedColor = selected;
        this.textColor = textColor;
        this.selectedTextColor = selectedTextColor;
        SetButton(type);
        fMenuText = font;
        textScale = 0.8f;
    }

    /// <summary>Constructor for a button drawn as filled rectangles with a black label.</summary>
    public GamepadButton(string text, Buttons type, int width, int height, int thickness, Color bg, Color normal, Color selected, SpriteFont font)
    {
        menuEntryText = text;
        MenuEntryTextOrigin = font.MeasureString(menuEntryText) * 0.5f;
        Bounds = new Rectangle(-5000, -5000, width, height);
        position = new Vector2(-5000f);
        size = new Vector2(width, height);
        this.thickness = thickness;
        bgColor = bg;
        normalColor = normal;
        selectedColor = selected;
        textColor = Color.Black;
        selectedTextColor = Color.Black;
        SetButton(type);
        fMenuText = font;
        textScale = 0.8f;
    }

    /// <summary>Returns the screen position of this button.</summary>
    public Vector2 GetPosition()
    {
        return position;
    }

    /// <summary>Sets the position of this button.</summary>
    public void SetPosition(Vector2 pos)
    {
        if (pos != position)
        {
            position = pos;
            // Bounds takes a truncated copy of the float position, and the button is drawn from
            // Bounds.
            Bounds.X = (int)position.X;
            Bounds.Y = (int)position.Y;
        }
    }

    public Vector2 GetSize()
    {
        return size;
    }

    public void SetTextScale(float x)
    {
        textScale = x;
    }

    private void SetButton(Buttons type)
    {
        Button = type;
        // Only A, B, X and Y get an icon. Other buttons leave tButtonTexture null and are drawn
        // without one.
        switch (type)
        {
            case Buttons.A:
                tButtonTexture = ScreenManager.PixelTexture;
                return;
            case Buttons.B:
                tButtonTexture = ScreenManager.PanelTexture;
                return;
            case Buttons.X:
                tButtonTexture = ScreenManager.ButtonTexture;
                return;
            case Buttons.Y:
                tButtonTexture = ScreenManager.ShadowTexture;
                return;
        }
    }

    /// <summary>Draws the button with the given alpha.</summary>
    public void Draw(float alpha, SpriteBatch sb)
    {
        // A positive source width selects texture mode. Rectangle-mode buttons have an empty
        // sourceRect.
        if (sourceRect.Width > 0)
        {
            sb.Draw(texture, Bounds, sourceRect, Color.White * alpha);
        }
        else
        {
            // Layers with zero alpha are not drawn.
            if (bgColor.A != 0)
            {
                DrawingManager.DrawFilledRectangle(1, new Rectangle(Bounds.X - thickness, Bounds.Y - thickness,
                Bounds.Width + thickness * 2, Bounds.Height + thickness * 2), bgColor * alpha, true, sb);
            }
            if (isPressed && selectedColor.A != 0 || !isPressed && normalColor.A != 0)
            {
                DrawingManager.DrawFilledRectangle(1, Bounds, isPressed ?
                    selectedColor * alpha : normalColor * alpha, true, sb);
            }
            if (bgColor.A != 0)
            {
                DrawingManager.DrawFilledRectangle(1, new Rectangle(Bounds.X - thickness, Bounds.Y - thickness,
                Bounds.Width + thickness * 2, Bounds.Height + thickness * 2), bgColor * alpha, true, sb);
            }
            if (isPressed && selectedColor.A != 0 || !isPressed && normalColor.A != 0)
            {
                DrawingManager.DrawFilledRectangle(1, Bounds, isPressed ?
                    selectedColor * alpha : normalColor * alpha, true, sb);
            }
        }

        sb.DrawString(fMenuText, menuEntryText,
            new Vector2(Bounds.X + Bounds.Width * 0.5f, Bounds.Y + Bounds.Height * 0.5f),
            isPressed ? selectedTextColor * alpha : textColor * alpha, 0.0f,
            MenuEntryTextOrigin,
            textScale, SpriteEffects.None, 0);

        if (tButtonTexture != null && sourceRect.Width > 0)
        {
            // The icon scale and origin come from PixelTexture's size whatever icon is drawn. In
            // texture mode the scale is capped at 0.9.
            sb.Draw(tButtonTexture, new Vector2(Bounds.X + Bounds.Width * 0.14f, Bounds.Y + Bounds.Height * 0.5f), null, Color.White * alpha, 0.0f,
                new Vector2(ScreenManager.PixelTexture.Width * 0.5f, ScreenManager.PixelTexture.Height * 0.5f), Math.Min(0.9f, ((float)Bounds.Height / (float)ScreenManager.PixelTexture.Height) * 0.9f), SpriteEffects.None, 0);
        }
        else if (tButtonTexture != null)
        {
            sb.Draw(tButtonTexture, new Vector2(Bounds.X + Bounds.Width * 0.1f, Bounds.Y + Bounds.Height * 0.5f), null, Color.White * alpha, 0.0f,
                new Vector2(ScreenManager.PixelTexture.Width * 0.5f, ScreenManager.PixelTexture.Height * 0.5f), ((float)Bounds.Height / (float)ScreenManager.PixelTexture.Height) * 0.9f, SpriteEffects.None, 0);
        }
        // isPressed lasts only one frame and must be set again before each draw to show the
        // pressed state.
        isPressed = false;
    }
}
