/*
 * Menu button that draws a prop's texture centred over the standard button frame, scaled by
 * OptionsScreen.ScaleFactor2. The texture is drawn white when there is an active player and the
 * HUD reports that prop's kind as unlocked, and black otherwise.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

/// <summary>
/// A menu button that shows the picture of a prop, lit when its achievement is unlocked.
/// </summary>
sealed class HighlightedMenuEntry : Button
{
    private PropDefinition prop;

    public HighlightedMenuEntry(PropDefinition prop)
        : base(prop.Name, null, MenuBase.BackgroundTexture)
    {
        this.prop = prop;
        Layout();
    }

    public override void Layout()
    {
        base.Layout();
        // The check skips the overlay setup while prop is still unset. The constructor calls
        // Layout again once prop is assigned.
        if (prop != null)
        {
            OverlayOrigin = new Vector2(prop.Texture.Width * 0.5f, prop.Texture.Height * 0.5f);
            OverlayOffset = new Vector2(Frame.Width * 0.5f, Frame.Height * 0.5f) * OptionsScreen.ScaleFactor2;
        }
    }

    public override void Draw(SpriteBatch spriteBatch, Vector2 position, float alpha, bool selected)
    {
        base.Draw(spriteBatch, position, alpha, selected);
        if (prop.Texture != null)
        {
            Color color = Color.Black;
            // A negative ActivePlayerIndex means no active player, so the picture stays black
            // whatever is unlocked.
            if (SaveableGameComponent.ActivePlayerIndex >= 0 && MainGame.Hud.IsUnlocked(prop.Kind))
            {
                color = Color.White;
            }
            spriteBatch.Draw(prop.Texture, position + OverlayOffset, null, color * alpha, 0f,
                OverlayOrigin, OptionsScreen.ScaleFactor2, SpriteEffects.None, 0f);
        }
    }
}
