/*
 * Shows a list of text lines that scrolls upward at 100 × ScaleHd pixels per second, with rows 40
 * × ScaleHd apart, and fades the rows near the top and bottom of the view. LoadContent builds the
 * lines. Update moves a static offset shared by every instance and wraps it to the bottom edge
 * once the whole block has passed the top. Draw lays the rows out from that offset on each frame.
 * Confirming a selection exits the screen, and exiting adds a MainMenuScreen when the manager then
 * reports exactly one screen.
 */
using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;


class CreditsScreen : SceneHolder
{
    private List<String> lines;

    /// <summary>
    /// Y position in pixels of the first row. Because the field is static, all instances share it,
    /// and each constructor restarts it.
    /// </summary>
    private static float scrollOffset = SaveableGameComponent.BaseResolution.Y;



    public CreditsScreen()
    {
        this.SetPopup(false);
        this.SetTransitionOffTime(0.5f);
        this.SetTransitionOnTime(0.5f);
        this.showHighlight = true;

        // For example, when BaseResolution.Y is 720, each new screen starts its scroll at 612.
        CreditsScreen.scrollOffset = SaveableGameComponent.BaseResolution.Y * 0.85f;
    }

    protected override void OnSelectionConfirmed()
    {
        this.ExitScreen();

        base.OnSelectionConfirmed();
    }

    public override void LoadContent()
    {
        // The list holds 30 entries. The empty entries are spacer rows: Draw paints nothing for
        // them but still moves down one row.
        this.lines = new List<String>();
        this.lines.Add(StringTable.a(68819108));
        this.lines.Add(String.Empty);
        this.lines.Add(StringTable.a(68819075));
        this.lines.Add(StringTable.a(68819089));
        this.lines.Add(String.Empty);
        this.lines.Add(StringTable.a(68819180));
        this.lines.Add(StringTable.a(68819191));
        this.lines.Add(String.Empty);
        this.lines.Add(StringTable.a(68819151));
        this.lines.Add(StringTable.a(68819164));
        this.lines.Add(StringTable.a(68818995));
        this.lines.Add(StringTable.a(68819040));
        this.lines.Add(StringTable.a(68819333));
        this.lines.Add(String.Empty);
        this.lines.Add(StringTable.a(68819414));
        this.lines.Add(StringTable.a(68819251));
        this.lines.Add(String.Empty);
        this.lines.Add(StringTable.a(68819209));
        this.lines.Add(StringTable.a(68819224));
        this.lines.Add(StringTable.a(68819312));
        this.lines.Add(StringTable.a(68819271));
        this.lines.Add(StringTable.a(68814500));
        this.lines.Add(StringTable.a(68814526));
        this.lines.Add(StringTable.a(68814491));
        this.lines.Add(StringTable.a(68814575));
        this.lines.Add(StringTable.a(68814535));
        this.lines.Add(StringTable.a(68814555));
        this.lines.Add(String.Empty);
        this.lines.Add(StringTable.a(68814385));
        this.lines.Add(StringTable.a(68814398));
        base.LoadContent();
    }

    public override void UnloadContent()
    {
        base.UnloadContent();
    }

    public override void HandleInput(BasicEnemyShip input)
    {
        base.HandleInput(input);
    }

    public override void Update(float elapsed, bool otherScreenHasFocus, bool coveredByOtherScreen)
    {
        base.Update(elapsed, otherScreenHasFocus, coveredByOtherScreen);

        // At ScaleHd 1 the offset drops 100 pixels per second, so with the 612 start it takes (612
        // + 30 × 40) / 100 ≈ 18 seconds to wrap.
        CreditsScreen.scrollOffset -= elapsed * (100f * SaveableGameComponent.ScaleHd);

        int lineCount = this.lines.Count;

        // The limit grows with the line count, so the wrap happens only after the last row has
        // left the top.
        if (CreditsScreen.scrollOffset < -(lineCount * (40f * SaveableGameComponent.ScaleHd)))
        {
            CreditsScreen.scrollOffset = SaveableGameComponent.BaseResolution.Y;
        }
    }

    public override void ExitScreen()
    {
        base.ExitScreen();

        // With other screens still present, no menu screen is added.
        if (this.screenManager.GetScreenCount() == 1)
        {
            this.screenManager.AddScreen(new MainMenuScreen());
        }
    }

    public override void Draw(float elapsed)
    {
        base.Draw(elapsed);


        this.screenManager.GetSpriteBatch().Begin();

        // The background texture is drawn only on random maps, faded by the transition alpha.
        if (GameWorld.CurrentMap != null && GameWorld.CurrentMap.MapType == BombAvoiderData.MapTypes.Random)
        {
            this.screenManager.GetSpriteBatch().Draw(this.GetEntries().BackgroundTexture, new Rectangle(0, 0, SaveableGameComponent.BaseResolution.X, SaveableGameComponent.BaseResolution.Y), Color.White * this.GetTransitionAlpha());
        }

        Vector2 origin = Vector2.Zero;
        float scale = 0.65f * SaveableGameComponent.ScaleFactor;

        // The value of origin is zero, so each row's Y is the scroll offset plus its row spacing.
        Vector2 linePosition = new Vector2(300f * SaveableGameComponent.ScaleFactor + origin.X, CreditsScreen.scrollOffset + origin.Y);

        for (int i = 0; i < this.lines.Count; i++)
        {
            // Rows outside the view still move the cursor down, so the rows after them keep their
            // spacing.
            if (linePosition.Y < -40f * SaveableGameComponent.ScaleHd || linePosition.Y > SaveableGameComponent.BaseResolution.Y)
            {
                linePosition.Y += 40f * SaveableGameComponent.ScaleHd;
            }
            else
            {
                float alpha;

                // Rows above 15% of the height fade in over fadeLength, and rows below 75% fade
                // out over fadeLength. With a height of 720 and fadeLength 40, a row at Y 88 gets
                // (88 − 68) / 40 = 0.5.
                float fadeTop = SaveableGameComponent.BaseResolution.Y * 0.15f;
                float fadeBottom = SaveableGameComponent.BaseResolution.Y - SaveableGameComponent.BaseResolution.Y * 0.25f;
                float fadeLength = 40f * SaveableGameComponent.ScaleX;

                if (linePosition.Y - origin.Y < fadeTop)
                {
                    float distanceIn = linePosition.Y - origin.Y - (fadeTop - fadeLength);
                    alpha = (float)Math.Max(0.0, (double)(distanceIn / fadeLength));
                }
                else if (linePosition.Y - origin.Y > fadeBottom)
                {
                    // For example, with fadeBottom 540, a row at 560 gets (540 + 40 − 560) / 40 =
                    // 0.5. Rows beyond 580 are clamped to 0.
                    float distanceOut = fadeBottom + fadeLength - (linePosition.Y - origin.Y);
                    alpha = (float)Math.Max(0.0, (double)(distanceOut / fadeLength));
                }
                else
                {
                    alpha = 1f;
                }

                string text = this.lines[i];
                if (text != String.Empty)
                {
                    // The row fade is multiplied by the screen's transition alpha, so the text
                    // also fades during screen transitions.
                    this.screenManager.GetSpriteBatch().DrawString(this.GetEntries().ExitAllScreens(), this.lines[i], linePosition, new Color(1f, 1f, 1f) * alpha * this.GetTransitionAlpha(), 0f, Vector2.Zero, scale, SpriteEffects.None, 0f);
                }

                linePosition.Y += 40f * SaveableGameComponent.ScaleHd;
            }
        }
        this.screenManager.GetSpriteBatch().End();
    }
}
