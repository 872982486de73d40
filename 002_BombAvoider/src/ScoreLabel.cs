/*
 * A menu button that also shows how many items the HUD has unlocked out of its total definitions.
 * The button's normal drawing runs first, and the count text is then drawn in the frame's
 * bottom-right corner.
 */
using System;

using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using FloodedRenderEngine.SceneItems.TileGridClasses;
using FloodedRenderEngine.Drawing;
using FloodedRenderEngine.SceneItems;

internal sealed class ScoreLabel : Button
{
    String displayString;
    int storedItems = -1;

    public ScoreLabel()
        : base(StringTable.a(68825345), ((ScreenManager)BombAvoiderGame.mainScene).GetContent().Load<Texture2D>(StringTable.a(68825358)), MenuBase.SelectorTexture)
    {
        this.displayString = null;
    }

    public override void Draw(SpriteBatch spriteBatch, Vector2 position, float alpha, bool writeShadow)
    {
        base.Draw(spriteBatch, position, alpha, writeShadow);

        Color strColor = MenuBase.DisabledColor * alpha;

        // The formatted text is built again only when the unlocked count changes, so a steady
        // count costs no formatting per frame.
        if (this.displayString == null || MainGame.Hud.UnlockedCount != this.storedItems)
        {
            this.storedItems = MainGame.Hud.UnlockedCount;
            this.displayString = string.Format(StringTable.a(68814911), MainGame.Hud.UnlockedCount, MainGame.Hud.GetDefinitions().Count);
        }

        // Passing the full measured size as the origin right-aligns the text, putting its
        // bottom-right corner Padding in from the frame's bottom-right corner.
        spriteBatch.DrawString(MenuBase.Font, this.displayString, position + new Vector2((this.Frame.Width - MenuBase.Padding.X) * OptionsScreen.ScaleFactor2, (this.Frame.Height - MenuBase.Padding.Y) * OptionsScreen.ScaleFactor2), strColor, 0.0f, MenuBase.Font.MeasureString(this.displayString), OptionsScreen.ScaleFactor2 * MenuBase.ItemSpacing, SpriteEffects.None, 0.0f);
    }
}
