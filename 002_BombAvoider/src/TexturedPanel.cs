/*
 * A Button that passes its text, texture and overlay to the base class unchanged.
 */
using System;

using Microsoft.Xna.Framework.Graphics;

internal sealed class TexturedPanel : Button
{
    public TexturedPanel(String text, Texture2D texture, Texture2D overlay) : base(text, texture, overlay)
    {
    }
}
