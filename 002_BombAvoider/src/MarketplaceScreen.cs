/*
 * Screen that offers the full game to trial players. It draws a background, an animated title and
 * subtitle banner, a prompt and two gamepad buttons, and it reacts to pad input. Pressing A opens
 * the console marketplace for the signed-in player whose pad pressed it, or shows a message when
 * that player can't buy. B or Back raises the confirmed handlers and exits. While the screen is
 * unobscured, Update raises the cancelled handlers and exits once trial mode is no longer active.
 * Content loads on a worker thread that builds the banners and buttons before running the base
 * loading. Exiting as the only screen puts a new MainMenuScreen in its place.
 */
using System;
using System.Threading;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;

using FloodedRenderEngine;

/// <summary>
/// The marketplace screen offers the full game to a trial player and opens
/// the console marketplace for the player who confirms.
/// </summary>
sealed class MarketplaceScreen : ScreenHost
{
    /// <summary>
    /// Loaded on the load thread and dropped in UnloadContent. Draw reads its width and height to
    /// centre it.
    /// </summary>
    private Texture2D mMainBackground;
    /// <summary>
    /// Confirmed runs when the player leaves with B or Back; cancelled runs when the trial ends
    /// while this screen is unobscured. Both are raised only while the screen is not already
    /// exiting.
    /// </summary>
    private EventHandler<EventArgs> confirmed;
    private EventHandler<EventArgs> cancelled;
    private SelectableItemList mShowMenu;
    private FlickeringBeam mSubtitle;
    private RandomBlinkSprite mTitle;
    /// <summary>
    /// While true, HandleInput ignores all input.
    /// </summary>
    private bool mOutIsOpened;

    #region Constructor

    /// <summary>
    /// Constructor
    /// </summary>
    public MarketplaceScreen()
    {
        SetTransitionOnTime(0.5f);
        SetTransitionOffTime(0.5f);

        mShowMenu = new SelectableItemList();
        mOutIsOpened = false;
    }
    #endregion

    /// <summary>
    /// Subscribers attach here. The handlers run synchronously inside HandleInput or Update, just
    /// before ExitScreen.
    /// </summary>
    public void AddConfirmed(EventHandler<EventArgs> handler)
    {
        confirmed += handler;
    }

    public void RemoveConfirmed(EventHandler<EventArgs> handler)
    {
        confirmed -= handler;
    }

    public void AddCancelled(EventHandler<EventArgs> handler)
    {
        cancelled += handler;
    }

    public void RemoveCancelled(EventHandler<EventArgs> handler)
    {
        cancelled -= handler;
    }

    #region Load & Unload Content

    /// <summary>
    /// Loads the content; actually this gets executed asynchronously
    /// </summary>
    public override void LoadContent()
    {
        // LoadContent returns at once. The worker thread builds the assets first and then runs the
        // base loading.
        Thread thread = new Thread(new ThreadStart(loadContentThreadFunction));
        thread.Start();
    }

    public override void LayoutItems()
    {
        base.LayoutItems();
        PositionButtons();
    }

    /// <summary>
    /// Expects the two buttons added by loadContentThreadFunction: index 0 is the A button and
    /// index 1 the B button. Both sit 222 px below the screen centre, left of it by 447 and 120 px.
    /// </summary>
    private void PositionButtons()
    {
        mShowMenu[0].SetPosition(new Vector2(SaveableGameComponent.BaseResolution.X * 0.5f - 447f, SaveableGameComponent.BaseResolution.Y * 0.5f + 222f));
        mShowMenu[1].SetPosition(new Vector2(SaveableGameComponent.BaseResolution.X * 0.5f - 120f, SaveableGameComponent.BaseResolution.Y * 0.5f + 222f));
    }

    /// <summary>
    /// Unloads the content
    /// </summary>
    public override void UnloadContent()
    {
        mMainBackground = null;
        base.UnloadContent();
    }
    #endregion

    #region Game Logic

    /// <summary>
    /// Handle input on the MarketplaceScreen
    /// </summary>
    /// <param name="input">The input manager to use</param>
    public override void HandleInput(BasicEnemyShip input)
    {
        if (!IsExiting() && !mOutIsOpened)
        {
            // Falls back to the active player when the A press came from a pad with no signed-in
            // gamer. If several signed-in pads pressed A, the last one in the list wins.
            int index = SaveableGameComponent.ActivePlayerIndex;

            if (input.WasButtonPressedOnAnyPad(Buttons.A))
            {
                for (int s = 0; s < Gamer.SignedInGamers.Count; s++)
                {
                    if (input.WasPadButtonPressed(Buttons.A, (int)Gamer.SignedInGamers[s].PlayerIndex))
                    {
                        index = (int)Gamer.SignedInGamers[s].PlayerIndex;
                    }
                }

                OpenMarketplace(index);
                // Returning here ignores a B or Back press made in the same frame.
                return;
            }

            if (input.WasButtonPressedOnAnyPad(Buttons.B) || input.WasButtonPressedOnAnyPad(Buttons.Back))
            {
                if (confirmed != null && !IsExiting())
                {
                    confirmed(this, EventArgs.Empty);
                }

                ExitScreen();
            }
        }
    }

    /// <summary>
    /// Opens the marketplace for the given player or tells why it can't be opened
    /// </summary>
    /// <param name="playerIndex">The playerIndex - controlling the screen</param>
    private void OpenMarketplace(int playerIndex)
    {
        SignedInGamer gamer = Gamer.SignedInGamers[(PlayerIndex)playerIndex];

        // Not being signed in to Live is checked before the purchase privilege. Each case shows
        // its own message and returns without opening the marketplace.
        if (!gamer.IsSignedInToLive || !gamer.Privileges.AllowPurchaseContent)
        {
            if (!gamer.IsSignedInToLive)
            {
                OptionsScreen.Reset().ShowMessage(StringTable.Get(68827355), StringTable.Get(68827176));
                return;
            }

            OptionsScreen.Reset().ShowMessage(StringTable.Get(68827355), StringTable.Get(68827233));
            return;
        }

        // The marketplace is not opened while the Guide is already visible.
        if (!Guide.IsVisible)
        {
            Guide.ShowMarketplace((PlayerIndex)playerIndex);
        }
    }

    /// <summary>
    /// Returns to the main menu if this was the last screen
    /// </summary>
    public override void ExitScreen()
    {
        // Only an active, non-exiting screen that is the sole screen adds the main menu, so
        // leaving doesn't empty the screen manager.
        if (!IsExiting() && GetScreenState() == ScreenState.Active && GetScreenManager().GetScreenCount() == 1)
        {
            GetScreenManager().AddScreen(new MainMenuScreen());
        }

        base.ExitScreen();
    }

    /// <summary>
    /// Updates the MarketplaceScreen; leaves it once the trial has ended
    /// </summary>
    /// <param name="elapsedTime">The elapsed time</param>
    /// <param name="otherScreenObscured">Whether another screen is in focus</param>
    /// <param name="coveredByOtherScreen">Whether the screen is covered by another screen</param>
    public override void Update(float elapsedTime, bool otherScreenObscured, bool coveredByOtherScreen)
    {
        base.Update(elapsedTime, otherScreenObscured, coveredByOtherScreen);

        // The trial check and the banner animation run only while nothing obscures or covers this
        // screen.
        if (!otherScreenObscured && !coveredByOtherScreen)
        {
            if (!IsExiting() && GetScreenState() == ScreenState.Active && !SaveableGameComponent.IsTrialModeActive)
            {
                if (cancelled != null && !IsExiting())
                {
                    cancelled(this, EventArgs.Empty);
                }
                ExitScreen();
            }

            mSubtitle.Update(elapsedTime);
            mTitle.Update(elapsedTime);
        }
    }

    #endregion

    #region Draw Logic

    /// <summary>
    /// Draws the MarketplaceScreen
    /// </summary>
    /// <param name="elapsedTime">The elapsed time</param>
    public override void Draw(float elapsedTime)
    {
        // The transition position is squared before scaling: 0.5 gives 0.25 and a 5 px upward
        // shift, and 1 gives the full 20 px.
        float transitionPercent = (float)Math.Pow(GetTransitionPosition(), 2);
        float transitionOff = -transitionPercent * 20;

        GetScreenManager().GetSpriteBatch().Begin();

        // The menu background is painted here only when the shared background screen is hidden and
        // a texture is available.
        if (BombAvoider.BackgroundScreen.Hidden && GetEntries() != null && GetEntries().BackgroundTexture != null)
        {
            GetScreenManager().GetSpriteBatch().Draw(GetEntries().BackgroundTexture,
                new Rectangle(0, 0, SaveableGameComponent.BaseResolution.X, SaveableGameComponent.BaseResolution.Y),
                Color.White * GetTransitionAlpha());
        }

        GetScreenManager().GetSpriteBatch().Draw(mMainBackground,
            new Vector2((SaveableGameComponent.BaseResolution.X * 0.5f), (SaveableGameComponent.BaseResolution.Y * 0.5f) +
                transitionOff), null,
            Color.White * GetTransitionAlpha(), 0, new Vector2(mMainBackground.Width * 0.5f, mMainBackground.Height * 0.5f),
            1, SpriteEffects.None, 0);

        GetScreenManager().GetSpriteBatch().DrawString(GetEntries().GetFont(), StringTable.Get(68827231),
            new Vector2((SaveableGameComponent.BaseResolution.X * 0.5f) - 440, (SaveableGameComponent.BaseResolution.Y * 0.5f) + transitionOff - 160),
            Color.White * GetTransitionAlpha(), 0, Vector2.Zero, 0.8f, SpriteEffects.None, 0);
        // Each banner's stored position is shifted only for this draw and restored right after, so
        // the transition offset never accumulates across frames.
        Vector2 vec = mTitle.GetPosition();
        mTitle.SetPosition(vec + new Vector2(0, transitionOff));
        mTitle.Draw(GetTransitionAlpha(), GetScreenManager().GetSpriteBatch());
        mTitle.SetPosition(vec);
        vec = mSubtitle.GetPosition();
        mSubtitle.SetPosition(vec + new Vector2(0, transitionOff));
        mSubtitle.Draw(GetTransitionAlpha(), GetScreenManager().GetSpriteBatch());
        mSubtitle.SetPosition(vec);

        mShowMenu.DrawItems(GetTransitionAlpha(), GetScreenManager().GetSpriteBatch());

        GetScreenManager().GetSpriteBatch().End();
    }
    #endregion

    /// <summary>
    /// Runs the ScreenHost loading directly. Calling this class's LoadContent would start another
    /// loading thread.
    /// </summary>
    private void loadBaseContent()
    {
        base.LoadContent();
    }

    /// <summary>
    /// Loads the background, the banners and the buttons
    /// </summary>
    private void loadContentThreadFunction()
    {
        mMainBackground = GetEntries().GetContent().Load<Texture2D>(StringTable.Get(68822927));

        Material material;
        // DeepMaterial is shared through OptionsScreen and loaded only when no screen has loaded
        // it yet.
        if (OptionsScreen.DeepMaterial == null)
        {
            material = Material.LoadMaterial(GetEntries().GetContent(), Path.Combine(StringTable.Get(68812808), StringTable.Get(68812829)));
            OptionsScreen.DeepMaterial = material;
        }

        // Banner source rectangles come from named tiles in the shared material.
        Rectangle subtitleRect = OptionsScreen.DeepMaterial.GetTileByName(StringTable.Get(68814835)).SourceRectangle;
        Rectangle titleRect = OptionsScreen.DeepMaterial.GetTileByName(StringTable.Get(68814808)).SourceRectangle;
        float speed = 20f;

        mSubtitle = new FlickeringBeam(subtitleRect, new Vector2(SaveableGameComponent.BaseResolution.X * 0.5f - 359f, SaveableGameComponent.BaseResolution.Y * 0.5f - 212f), speed);
        mTitle = new RandomBlinkSprite(titleRect, new Vector2(SaveableGameComponent.BaseResolution.X * 0.5f - 360f, SaveableGameComponent.BaseResolution.Y * 0.5f - 238f));

        // Clearing first keeps a repeated load from adding a second pair of buttons.
        mShowMenu.Clear();
        // Border, fill and shadow are fully transparent, so those parts of both buttons draw
        // nothing.
        Color fillColor = new Color(0, 0, 0, 0);
        Color shadowColor = new Color(0, 0, 0, 0);
        Color borderColor = new Color(0, 0, 0, 0);
        mShowMenu.Add(new GamepadButton(StringTable.Get(68823021), Buttons.A, 310, 28, 3, borderColor, fillColor, shadowColor,
            new Color(242, 230, 164), new Color(255, 255, 200), GetEntries().ExitAllScreens()));
        mShowMenu.Add(new GamepadButton(StringTable.Get(68826719), Buttons.B, 210, 28, 3, borderColor, fillColor, shadowColor,
            new Color(28, 36, 10), new Color(68, 76, 50), GetEntries().ExitAllScreens()));

        // Positioning must follow the Add calls, since PositionButtons indexes both buttons. Base
        // loading runs last, after every asset is set up.
        PositionButtons();
        loadBaseContent();
    }
}
