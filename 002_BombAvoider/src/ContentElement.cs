/*
 * A menu button and a small integer-to-text cache. Button measures its label, icon and frame once
 * at construction to fix its anchors and its grid size in menu cells. Each frame HandleClick
 * records whether the button has focus and raises the click event when the confirm button is
 * pressed. Draw then renders the optional backdrop, the frame, the icon and the label, tinting the
 * frame and icon black while the button has focus. IntFormatCache turns integers into strings and
 * keeps each result so later calls for the same value reuse it.
 */
using System;
using System.Collections.Generic;
using FloodedRenderEngine.SceneItems.TileGridClasses;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

internal class Button
{
    /// <summary>
    /// Optional text; when null, Layout and Draw skip every label step.
    /// </summary>
    protected String Label;
    protected Vector2 LabelOffset;
    protected Texture2D Overlay;
    protected Vector2 OverlayOrigin;
    protected Vector2 OverlayOffset;
    protected Texture2D Frame;
    public Point GridCell;

    public int ColumnCount = 1;
    public int RowCount = 1;

    /// <summary>
    /// Draw passes this as the text origin, so the text is placed relative to this point rather
    /// than its top-left corner.
    /// </summary>
    protected Vector2 LabelOrigin = new Vector2(0, 1);

    /// <summary>
    /// Set by HandleClick and cleared by Draw after it is read, so the highlight lasts only as long
    /// as HandleClick keeps setting it each frame.
    /// </summary>
    protected bool IsHighlighted;

    event EventHandler<EventArgs> OnTriggered;

    public Button(String strString, Texture2D imageIcon, Texture2D imageBackground)
    {
        this.Label = strString;
        this.Overlay = imageIcon;
        this.Frame = imageBackground;
        // Frame must be non-null here, since Layout reads its size without a check.
        this.Layout();
    }

    public void SubscribeClicked(EventHandler<EventArgs> eventToRegister)
    {
        OnTriggered += eventToRegister;
    }

    public void UnsubscribeClicked(EventHandler<EventArgs> eventToUnRegister)
    {
        OnTriggered -= eventToUnRegister;
    }

    public virtual void Layout()
    {
        if (Label != null)
        {
            // Only the height of the measured size is kept, so the text is anchored at its
            // bottom-left corner.
            this.LabelOrigin = MenuBase.Font.MeasureString(Label) * new Vector2(0, 1);
            // Puts the label's bottom-left Padding in from the frame's left and bottom edges, in
            // screen pixels after ScaleFactor2.
            this.LabelOffset = new Vector2(MenuBase.Padding.X, this.Frame.Height - MenuBase.Padding.Y) * OptionsScreen.ScaleFactor2;
        }

        if (Overlay != null)
        {
            // The icon pivots on its centre and is placed at the frame's centre.
            this.OverlayOrigin = new Vector2(this.Overlay.Width * 0.5f, this.Overlay.Height * 0.5f);
            this.OverlayOffset = new Vector2(this.Frame.Width * 0.5f, this.Frame.Height * 0.5f) * OptionsScreen.ScaleFactor2;
        }
        //default grid size
        ColumnCount = (int)(this.Frame.Width / MenuBase.ItemSize.X);
        // Integer truncation counts only whole cells: a 130-pixel-wide frame with an ItemSize.X of
        // 64 gives 2 columns.
        RowCount = (int)(this.Frame.Height / MenuBase.ItemSize.Y);
    }

    /// <summary>
    /// Called when the input handler may activate the button
    /// </summary>
    public virtual void HandleClick(BasicEnemyShip gestureHandler, Vector2 content, bool eventFlags)
    {
        // Called each frame: the focused button is drawn highlighted.
        this.IsHighlighted = eventFlags;
        // Nothing is raised unless the button has focus and the active player presses confirm in
        // the same frame.
        if (eventFlags && gestureHandler.IsConfirmPressedOnPad(SaveableGameComponent.ActivePlayerIndex))
        {
            if (this.OnTriggered != null)
            {
                this.OnTriggered(this, EventArgs.Empty);
            }
        }
    }
    /// <summary>
    /// Event called when the game handler dectects when the object should be drawn
    /// </summary>
    /// <param name="position">screeen position</param>
    public virtual void Draw(SpriteBatch spriteBatch, Vector2 position, float alpha, bool writeShadow)
    {
        Color useColor = Color.White * alpha;
        Color strColor = MenuBase.DisabledColor * alpha;
        if (this.IsHighlighted)
        {
            // Cleared after being read, so the button draws normally next frame unless HandleClick
            // highlights it again.
            this.IsHighlighted = false;
            useColor = Color.Black * alpha;
        }

        if (writeShadow)
        {
            // Covers every grid cell plus the margins between them, with 4 scaled pixels spare on
            // each side: 2 columns of 64 with an 8 margin give 64*2 + 8 + 8 = 144 before scaling.
            FloodedRenderEngine.Drawing.DrawingManager.DrawFilledRectangle(1, new Rectangle((int)(position.X - 4f * OptionsScreen.ScaleFactor2), (int)(position.Y - 4f * OptionsScreen.ScaleFactor2), (int)((ColumnCount * MenuBase.ItemSize.X + MenuBase.ItemMargin.X * (ColumnCount - 1) + 8f) * OptionsScreen.ScaleFactor2), (int)((RowCount * MenuBase.ItemSize.Y + MenuBase.ItemMargin.Y * (RowCount - 1) + 8f) * OptionsScreen.ScaleFactor2)), MenuBase.BackgroundColor, true, spriteBatch);
        }

        spriteBatch.Draw(this.Frame, position, null, useColor, 0.0f, Vector2.Zero, OptionsScreen.ScaleFactor2, SpriteEffects.None, 0.0f);

        if (this.Overlay != null)
        {
            spriteBatch.Draw(this.Overlay, position + this.OverlayOffset, null, useColor, 0.0f, this.OverlayOrigin, OptionsScreen.ScaleFactor2, SpriteEffects.None, 0.0f);
        }
        if (Label != null)
        {
            spriteBatch.DrawString(MenuBase.Font, Label, position + this.LabelOffset, strColor, 0.0f, this.LabelOrigin, OptionsScreen.ScaleFactor2 * MenuBase.ItemSpacing, SpriteEffects.None, 0.0f);
        }

        if (writeShadow)
        {
            // Draws PixelTexture centred on the middle of the frame's top edge, at 0.9 of the
            // button scale.
            spriteBatch.Draw(ScreenManager.PixelTexture, new Vector2(position.X + this.Frame.Width * 0.5f * OptionsScreen.ScaleFactor2, position.Y), null, useColor, 0.0f, new Vector2(ScreenManager.PixelTexture.Width * 0.5f, ScreenManager.PixelTexture.Height * 0.5f), OptionsScreen.ScaleFactor2 * 0.9f, SpriteEffects.None, 0.0f);
        }
    }
}

/// <summary>
/// Each distinct value stays in the cache for as long as the program runs.
/// </summary>
public static class IntFormatCache
{
    private static Dictionary<int, string> ConvertCache = new Dictionary<int, string>();

    /// <summary>
    /// Converts an Int32 to a string.  The result is cached for future use.
    /// </summary>
    /// <param name="value">The Int32 to convert</param>
    /// <returns>The string the Int32 was converted to</returns>
    public static string ToText(int value)
    {
        string convertedInt;

        // A missed value is converted once and stored, so later calls return the same string.
        if (!ConvertCache.TryGetValue(value, out convertedInt))
        {
            convertedInt = value.ToString();
            ConvertCache[value] = convertedInt;
        }

        return convertedInt;
    }
}
