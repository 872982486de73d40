/*
 * Shows a queue of messages one at a time in a banner that slides up from the bottom edge. Each
 * message fades in over half a second, stays fully visible for 3.5 seconds, fades out over half a
 * second and is then removed so the next one starts. Enqueue is static and the queue is shared,
 * but each constructor replaces it with a new empty list. A banner must therefore exist before
 * anything is queued, and building another drops pending messages.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using FloodedRenderEngine.Drawing;

#pragma warning disable 1591

/// <summary>
/// Shows queued messages one after another in a banner at the bottom of the screen.
/// </summary>
public class MessageBanner
{

    protected struct Message
    {
        public string Text;
    }

    /// <summary>
    /// Protected so subclasses can recolour the fill and border.
    /// </summary>
    protected Color fillColor = new Color(85, 109, 31);
    protected Color borderColor = new Color(85, 109, 31);

    private float alpha;

    private bool isFadingIn;

    private float timeAlive;

    private SpriteFont font;

    private static List<Message> listEntries;

    /// <summary>
    /// Initializes a new instance of the <see cref="MessageBanner"/> class.
    /// </summary>
    /// <param name="content">The content.</param>
    /// <param name="font">The font.</param>
    public MessageBanner(ContentManager content, SpriteFont font)
    {
        alpha = 0.0f;
        isFadingIn = true;

        // Seconds the front message stays fully visible; reset to the same value when its fade-out
        // starts.
        this.timeAlive = 3.5f;

        listEntries = new List<Message>();

        this.font = font;

    }

    /// <summary>
    /// Queues a message.
    /// </summary>
    /// <param name="text">The text.</param>
    public static void Enqueue(string text)
    {
        listEntries.Add(new Message() { Text = text });
    }

    /// <summary>
    /// Updates the specified time.
    /// </summary>
    /// <param name="time">The time.</param>
    public void Update(float time)
    {
        if (listEntries.Count > 0)
        {
            if (isFadingIn)
            {
                // Alpha moves 2 per second, so each fade takes half a second; the hold time runs
                // down only once alpha is exactly 1, which the clamp guarantees.
                alpha = Math.Min(1.0f, alpha + time * 2.0f);

                if (alpha == 1.0f)
                {
                    timeAlive -= time;

                    if (timeAlive <= 0.0f)
                    {
                        isFadingIn = false;
                        timeAlive = 3.5f;
                    }
                }
            }
            else
            {
                alpha = Math.Max(0.0f, alpha - time * 2.0f);

                if (alpha == 0.0f)
                {
                    // The front message is removed only after it has fully faded out.
                    listEntries.RemoveAt(0);
                    isFadingIn = true;
                }
            }
        }
    }

    /// <summary>
    /// Draws the specified sprite batch.
    /// </summary>
    /// <param name="spriteBatch">The sprite batch.</param>
    public void Draw(SpriteBatch spriteBatch)
    {

        if (listEntries.Count > 0)
        {
            Message line = listEntries[0];

            Color drawingColor = fillColor * alpha;
            Color drawingOutlineColor = borderColor * alpha;

            // A 350 by 72 box, centred across the base resolution, whose top rises from the bottom
            // edge as alpha grows: at alpha 0.5 it is 36 pixels up.
            Rectangle drawingRectangle = new Rectangle((SaveableGameComponent.BaseResolution.X - 350) / 2, (int)(SaveableGameComponent.BaseResolution.Y - (72.0f * alpha)), 350, 72);

            Vector2 textSize = font.MeasureString(line.Text);

            // The text is scaled to fill the box width less 4 pixels each side: text 342 pixels
            // wide draws at scale 1, 692 at 0.5 and 167 at 2.
            float textScale = (float)drawingRectangle.Width / (textSize.X + 4.0f + 4.0f);

            // Draw opens and closes its own batch, so it must not be called inside another Begin.
            spriteBatch.Begin();

            // The border is a box 3 pixels larger on every side, drawn first so the fill covers
            // its middle.
            DrawingManager.DrawFilledRectangle(1, new Rectangle(drawingRectangle.X - 3, drawingRectangle.Y - 3, drawingRectangle.Width + 6, drawingRectangle.Height + 6), drawingOutlineColor, true, spriteBatch);
            DrawingManager.DrawFilledRectangle(1, drawingRectangle, drawingColor, true, spriteBatch);

            spriteBatch.DrawString(font, line.Text, new Vector2((float)(drawingRectangle.X + 4), (float)(drawingRectangle.Y + drawingRectangle.Height * 0.5f)), Color.Black * alpha, 0.0f, new Vector2(0.0f, textSize.Y * 0.5f), textScale, SpriteEffects.None, 0.0f);

            spriteBatch.End();
        }
    }
}
