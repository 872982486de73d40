/*
 * Shows a scrolling list with one row for each Hud definition: an icon, a name and a label, with
 * locked definitions drawn in a darker palette. Pad input sets a vertical scroll speed, Update
 * applies that speed to the offset with decay and clamps the offset, and Draw lays the rows out
 * from the negated offset. Scrolling only responds when there is more than one definition.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using FloodedRenderEngine.Drawing;

internal sealed class ScoreboardScreen : SceneHolder
{
    public ScoreboardScreen()
    {
        // Width matches the 700-wide panels drawn in Draw. The height of 103 is the distance from
        // one row to the next.
        this.rowSize = new Vector2(700f, 103f);
        this.scrollVelocity = Vector2.Zero;
        this.scrollOffset = Vector2.Zero;
        this.showHighlight = true;
        base.SetTransitionOnTime(0.5f);
        this.SetTransitionOffTime(0.5f);
    }

    private Vector2 scrollOffset;

    private Vector2 scrollVelocity;

    private Vector2 rowSize;

    /// <summary>
    /// Cleared on every input pass. While it is true, Update does not apply the scroll speed.
    /// </summary>
    private bool isDragging = false;

    protected override void OnSelectionConfirmed()
    {
        // The screen starts exiting before the base handler runs.
        base.ExitScreen();
        base.OnSelectionConfirmed();
    }

    public override void LoadContent()
    {
        // The starting offset is minus one row height, so the first row is drawn at y = 103.
        this.scrollOffset = new Vector2(0f, -this.rowSize.Y);
        base.LoadContent();
    }

    public override void HandleInput(BasicEnemyShip input)
    {
        base.HandleInput(input);
        if (MainGame.Hud.GetDefinitions().Values.Count > 1)
        {
            this.isDragging = false;
            if (input.IsPadButtonDown(Buttons.LeftThumbstickDown, SaveableGameComponent.ActivePlayerIndex) || input.IsPadButtonDown(Buttons.DPadDown, SaveableGameComponent.ActivePlayerIndex))
            {
                // Holding down or up resets the speed to ±10 on each input pass, and Update decays
                // it after release.
                this.scrollVelocity.Y = 10f;
            }
            else
            {
                if (input.IsPadButtonDown(Buttons.LeftThumbstickUp, SaveableGameComponent.ActivePlayerIndex) || input.IsPadButtonDown(Buttons.DPadUp, SaveableGameComponent.ActivePlayerIndex))
                {
                    this.scrollVelocity.Y = -10f;
                }
            }
        }
    }

    /// <summary>
    /// Each update adds the velocity to the offset, then removes a 2·elapsed share of the velocity.
    /// Example: at 10 with elapsed 0.016, the speed drops by 0.32 to 9.68. Once the speed is within
    /// ±1 it is zeroed and the offset is cut to whole pixels.
    /// </summary>
    public override void Update(float elapsed, bool otherScreenHasFocus, bool coveredByOtherScreen)
    {
        base.Update(elapsed, otherScreenHasFocus, coveredByOtherScreen);
        float y = this.scrollVelocity.Y;
        if (Math.Abs(y) > 0f)
        {
            if (!this.isDragging)
            {
                this.scrollOffset += this.scrollVelocity;
                float num = 1f;
                if (y > num || y < -num)
                {
                    this.scrollVelocity -= this.scrollVelocity * elapsed * 2f;
                }
                else
                {
                    this.scrollVelocity = Vector2.Zero;
                    this.scrollOffset = new Vector2((float)((int)this.scrollOffset.X), (float)((int)this.scrollOffset.Y));
                }
            }
            if (MainGame.Hud.GetDefinitions().Values.Count > 1)
            {
                // The offset is clamped between minus one row height and the total row height
                // minus half the screen height. With 10 rows at a height of 720, the upper limit
                // is 1030 − 360 = 670. Clamping only happens on updates where the speed was
                // nonzero.
                if (this.scrollOffset.Y > this.rowSize.Y * MainGame.Hud.GetDefinitions().Values.Count - SaveableGameComponent.BaseResolution.Y * 0.5f)
                {
                    this.scrollOffset.Y = this.rowSize.Y * MainGame.Hud.GetDefinitions().Values.Count - SaveableGameComponent.BaseResolution.Y * 0.5f;
                }
                else
                {
                    if (this.scrollOffset.Y < -this.rowSize.Y)
                    {
                        this.scrollOffset.Y = -this.rowSize.Y;
                    }
                }
            }
        }
    }

    public override void Draw(float elapsed)
    {
        if (!MainGame.Hud.IsHidden)
        {
            // The first three colours are border, panel and text for unlocked rows, and the last
            // three are the same roles for locked rows. All of them fade with the screen
            // transition.
            Color color = new Color(42, 54, 15) * this.GetTransitionAlpha();
            Color color2 = new Color(85, 109, 31) * this.GetTransitionAlpha();
            Color color3 = new Color(162, 186, 105) * this.GetTransitionAlpha();
            Color color4 = new Color(38, 43, 27) * this.GetTransitionAlpha();
            Color color5 = new Color(76, 86, 54) * this.GetTransitionAlpha();
            Color color6 = new Color(177, 188, 146) * this.GetTransitionAlpha();
            // The top-left corner of the current row, horizontally centred for a 700-wide row.
            Vector2 vector = new Vector2(SaveableGameComponent.BaseResolution.X * 0.5f - 350f, -this.scrollOffset.Y);
            GetScreenManager().GetSpriteBatch().Begin();
            foreach (PropDefinition definition in MainGame.Hud.GetDefinitions().Values)
            {
                Color color7 = Color.White * this.GetTransitionAlpha();
                Color print = color;
                Color task = color2;
                Color bomb = color3;
                // Locked definitions get an icon tinted black at 70% and the darker palette.
                if (!MainGame.Hud.IsUnlocked(definition.Kind))
                {
                    color7 = Color.Black * this.GetTransitionAlpha() * 0.7f;
                    print = color4;
                    task = color5;
                    bomb = color6;
                }
                // A border 3 pixels larger on every side, then the 700×78 panel, then a 616×29
                // title strip to the right of the 84-pixel icon column.
                DrawingManager.DrawFilledRectangle(1, new Rectangle((int)vector.X - 3, (int)vector.Y - 3, 706, 84), print, true, GetScreenManager().GetSpriteBatch());
                DrawingManager.DrawFilledRectangle(1, new Rectangle((int)vector.X, (int)vector.Y, 700, 78), task, true, GetScreenManager().GetSpriteBatch());
                DrawingManager.DrawFilledRectangle(1, new Rectangle((int)vector.X + 84, (int)vector.Y, 616, 29), print, true, GetScreenManager().GetSpriteBatch());
                // The icon's origin is at half its height, which centres it on y = 39, the middle
                // of the 78-pixel panel.
                GetScreenManager().GetSpriteBatch().Draw(definition.Texture, vector + new Vector2(10f, 39f), null, color7, 0f, new Vector2(0f, (float)definition.Texture.Height * 0.5f), 1f, SpriteEffects.None, 0f);
                // Measuring the string and taking half its height centres each line vertically at
                // 14.5 and at 50, drawn at scales 0.7 and 0.65.
                GetScreenManager().GetSpriteBatch().DrawString(BombAvoiderGame.mainScene.GetSmallFont(), definition.Name, vector + new Vector2(90f, 14.5f), bomb, 0f, BombAvoiderGame.mainScene.GetSmallFont().MeasureString(definition.Name) * new Vector2(0f, 0.5f), 0.7f, SpriteEffects.None, 0f);
                GetScreenManager().GetSpriteBatch().DrawString(BombAvoiderGame.mainScene.GetSmallFont(), definition.Label, vector + new Vector2(90f, 50f), bomb, 0f, BombAvoiderGame.mainScene.GetSmallFont().MeasureString(definition.Label) * new Vector2(0f, 0.5f), 0.65f, SpriteEffects.None, 0f);
                vector.Y += this.rowSize.Y;
            }
            GetScreenManager().GetSpriteBatch().End();
        }
        // The base draw runs even while the Hud is hidden.
        base.Draw(elapsed);
    }
}
