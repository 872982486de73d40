/*
 * Shows a row of level boxes that scrolls horizontally, with one box selected at a time. The
 * constructor records which mode the screen serves. LoadContent loads the shared menu assets if
 * they are missing and then starts a thread that loads the textures, builds mMenuEntries and
 * finally calls the base LoadContent. Left and right input moves the selected index, and Update
 * eases mOffset toward that index times the box width. Draw lays the boxes out from the screen
 * centre minus that offset and records their touch bounds. The static mLastIndex carries the
 * selection from one instance to the next.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Collections.Generic;
using System.Threading;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;

sealed class LevelSelectScreen : SceneHolder
{
    /// <summary>
    /// Index into mMenuEntries, clamped by HandleInput to the range from 0 to Count - 1.
    /// </summary>
    int mSelectedIndex;
    List<LevelSelectScreen.LevelItem> mMenuEntries;
    Texture2D mBlueBoxTexture;
    Texture2D mPinkBoxTexture;
    Texture2D mRocketTexture;
    Texture2D mButtonBlue;
    Texture2D mBlueButtonBackgroundTexture;
    Texture2D mIncomplete;
    Texture2D mStarFilled;
    Texture2D mButtonPink;
    /// <summary>
    /// Current horizontal scroll in pixels; the entry whose index times the box width equals this
    /// value is drawn at the screen centre.
    /// </summary>
    Vector2 mOffset = new Vector2(0, 0);
    /// <summary>
    /// Static, so a newly created screen can reopen on the entry that was selected when the
    /// previous screen exited.
    /// </summary>
    static int mLastIndex = 0;
    Vector2 mTargetOffset = new Vector2(0, 0);
    /// <summary>
    /// The mode selects which entry list is built, how stars are drawn and which screen a confirmed
    /// entry opens.
    /// </summary>
    GameMode mLevelScreenType;

    public LevelSelectScreen(GameMode level_screen_type) 
        : base()
    {
        this.SetTransitionOffTime(0.5f);
        this.SetTransitionOnTime(0.5f);

        mSelectedIndex = 0;
        showHighlight = true;
        mLevelScreenType = level_screen_type;
    }

    public override void LoadContent()
    {
        // The menu font and assets are shared, so they are loaded only while MenuBase.Font is
        // still null.
        if (MenuBase.Font == null)
        {
            float backgroundScale = 0.7f;
            MenuBase.LoadAssets(((ScreenManager)base.GetEntries()).GetContent(), BombAvoiderGame.mainScene.ExitAllScreens(), true, new Color(191, 211, 133) * 0.8f, new Color(177, 202, 116), new Color(177, 202, 116), backgroundScale, 1.2f, new Vector2(15, 10));
        }

        // Textures and entries are loaded off the calling thread; base.LoadContent runs only at
        // the end of that load, through loadDataHelper.
        new Thread(executeBackgroundLoad).Start();
    }

    public override void UnloadContent()
    {
        // The list is still null when content is unloaded before the background load has created
        // it.
        if (mMenuEntries != null)
        {
            mMenuEntries.Clear();
        }

        // All references are dropped so the next load has to rebuild both the entries and the
        // textures.
        mMenuEntries = null;

        mBlueButtonBackgroundTexture = null;
        mIncomplete = null;
        mStarFilled = null;
        mBlueBoxTexture = null;
        mPinkBoxTexture = null;
        mRocketTexture = null;
        mButtonBlue = null;
        mButtonPink = null;

        base.UnloadContent();
    }

    protected override void OnSelectionConfirmed()
    {
        // If we want to try to cancel we should make sure that we are not doing the transition to the next screen
        if (IsExiting())
            return;

        // Confirming the screen itself goes back to a fresh main menu. The IsExiting guard above
        // stops a second main menu from being pushed while the exit transition is still running.
        ExitScreen();
        MainMenuScreen screen = new MainMenuScreen();
        base.GetEntries().AddScreen(screen);

        base.OnSelectionConfirmed();
    }

    public override void ExitScreen()
    {
        // The index is saved before the base exit so that the next LevelSelectScreen can restore
        // it.
        mLastIndex = mSelectedIndex;
        base.ExitScreen();
    }

    // Responds to user input, changing the selected entry and accepting or cancelling.
    public override void HandleInput(BasicEnemyShip input)
    {
        if (input.IsConfirmPressedOnPad(SaveableGameComponent.ActivePlayerIndex))
        {
            executeMenuItem(mMenuEntries[mSelectedIndex]);
        }
        else if (input.IsRightPressedOnPad(SaveableGameComponent.ActivePlayerIndex))
        {
            // For example, with 5 entries and index 4, pressing right keeps the index at 4.
            mSelectedIndex = Math.Min(mMenuEntries.Count - 1, mSelectedIndex + 1);
        }
        else if (input.IsLeftPressedOnPad(SaveableGameComponent.ActivePlayerIndex))
        {
            mSelectedIndex = Math.Max(0, mSelectedIndex - 1);
        }
        base.HandleInput(input);
    }

    // Starts the level based on the menu entry pressed
    private void executeMenuItem(LevelSelectScreen.LevelItem menu_entry)
    {
        // No level file: go back to the main menu
        if (menu_entry.LevelFile == null)
        {
            // In pick mode the first entry is built without a LevelFile, so confirming it lands
            // here.
            ExitScreen();
            MainMenuScreen screen = new MainMenuScreen();
            base.GetEntries().AddScreen(screen);
            return;
        }

        // A locked entry in trial mode opens the next scene instead of the level, and this check
        // comes before the star checks.
        if (SaveableGameComponent.IsTrialModeActive && menu_entry.IsLocked)
        {
            base.GetEntries().ShowNextScene();
            return;
        }

        // A Stars value of 0 or more marks the entry as playable; -1 marks it as unavailable.
        if (menu_entry.Stars >= 0)
        {
            if (mLevelScreenType == GameMode.mPick1)
            {
                base.GetEntries().AddScreen(new TitleMenuScreen(menu_entry.Info));
            }
            else if (menu_entry.RequiredStars >= 0)
            {
                // Entries whose RequiredStars is 0 or more pass that number, cast to Difficulty,
                // straight into the transition screen.
                base.GetEntries().AddScreen(new LevelTransitionScreen(menu_entry.Info, menu_entry.Score, mLevelScreenType, (Difficulty)menu_entry.RequiredStars, -1, false));
            }
            else
            {
                // An entry with RequiredStars -1, which is the default, opens the options screen
                // first.
                base.GetEntries().AddScreen(new LevelOptionsScreen(menu_entry.Info, menu_entry.Score, mLevelScreenType));
            }

            // The exit comes after the next screen is added, and ExitScreen also stores the
            // current index in mLastIndex.
            ExitScreen();
        }
        else
        {
            // In pick mode an entry is unavailable when its achievement is not unlocked; in play
            // mode it is a level that has not been reached. Each mode shows its own message.
            if (mLevelScreenType == GameMode.mPlayMenu)
            {
                OptionsScreen.Reset().ShowMessage(StringTable.Get(68826369));
            }
            else if (mLevelScreenType == GameMode.mPick1)
            {
                OptionsScreen.Reset().ShowMessage(StringTable.Get(68825763));
            }
        }
    }

    // Updates the menu.
    public override void Update(float delta_time, bool other_screen_has_focus, bool covered_by_other_screen)
    {
        // Scrolling is skipped while another screen has focus or covers this one, so the offset
        // stays where it was.
        base.Update(delta_time, other_screen_has_focus, covered_by_other_screen);

        // Scroll towards the selected entry
        if (!other_screen_has_focus && !covered_by_other_screen)
        {
            // The box width comes from the loaded texture, so this requires the background load to
            // have finished.
            mTargetOffset = new Vector2(mSelectedIndex * mBlueBoxTexture.Width, 0);

            if (mOffset.X > mTargetOffset.X)
            {
                // The speed is 5 times the remaining distance, with a floor of 100 px/s, and it is
                // clamped so it cannot overshoot. For example, moving from 256 toward 128 with a
                // delta of 0.1 covers 64 px to reach 192, then 32 px to reach 160, and the floor
                // makes sure the last few pixels finish.
                mOffset.X = Math.Max(mTargetOffset.X, mOffset.X - (delta_time * Math.Max(100, 5 * Math.Abs(mTargetOffset.X - mOffset.X))));
            }
            else if (mOffset.X < mTargetOffset.X)
            {
                mOffset.X = Math.Min(mTargetOffset.X, mOffset.X + (delta_time * Math.Max(100, 5 * Math.Abs(mTargetOffset.X - mOffset.X))));
            }
        }
    }

    // Draws the menu.
    public override void Draw(float delta_time)
    {
        if (!IsActive())
        {
            base.DrawLoadingText(delta_time);
            return;
        }

        // With a 1280 width, box width 128 and index 2, mOffset settles at 256. Entry 0 is then
        // drawn at x 384 and entry 2 at the centre, x 640.
        Vector2 currOffset = new Vector2(SaveableGameComponent.BaseResolution.X * 0.5f - mOffset.X, SaveableGameComponent.BaseResolution.Y * 0.5f);
        // SmoothStep eases the transition position. At 0 the row sits at the screen centre; at 1
        // it is pushed down by 80% of the height, for example to y 936 on a 720-pixel screen.
        float currHeightOffset = MathHelper.SmoothStep(0, 1, GetTransitionPosition());
        float totalHeightOffset = SaveableGameComponent.BaseResolution.Y * 0.8f;
        currOffset.Y += currHeightOffset * totalHeightOffset;

        GetScreenManager().GetSpriteBatch().Begin();

        // Draw the background of the buttons
        GetScreenManager().GetSpriteBatch().Draw(mBlueButtonBackgroundTexture, new Vector2(SaveableGameComponent.BaseResolution.X * 0.5f, currOffset.Y + SaveableGameComponent.BaseResolution.Y * 0.3f), null, Color.White * GetTransitionAlpha(), 0, new Vector2(mBlueButtonBackgroundTexture.Width * 0.5f, mBlueButtonBackgroundTexture.Height * 0.5f), new Vector2(SaveableGameComponent.BaseResolution.X / (float)mBlueButtonBackgroundTexture.Width, 1.0f), SpriteEffects.None, 0f);

        // Draw each menu entry in turn.
        foreach (LevelSelectScreen.LevelItem menuEntry in mMenuEntries)
        {
            // The title scale and button alpha are fixed at 1; they feed the sizes used for the
            // title bounds below.
            float letterOneSize =  1;

            float buttonSize = 1;
            // The selected entry uses mButtonBlue instead of the empty box. Both are centred using
            // mBlueBoxTexture's size.
            if (mSelectedIndex == mMenuEntries.IndexOf(menuEntry))
            {
                GetScreenManager().GetSpriteBatch().Draw(mButtonBlue, currOffset, null, Color.White * buttonSize, 0,
                    new Vector2(mBlueBoxTexture.Width * 0.5f, mBlueBoxTexture.Height * 0.5f), 1.0f,
                    SpriteEffects.None, 0);
            }
            else
            {
                GetScreenManager().GetSpriteBatch().Draw(mBlueBoxTexture, currOffset, null, Color.White * buttonSize, 0,
                    new Vector2(mBlueBoxTexture.Width * 0.5f, mBlueBoxTexture.Height * 0.5f), 1.0f,
                    SpriteEffects.None, 0);
            }



            // Measure the size of the text for centre alignment
            Vector2 textSize = BombAvoiderGame.mainScene.ExitAllScreens().MeasureString(menuEntry.Title) / 2;

            // Build the text to display
            string letterOne = menuEntry.Title;
            // A score above 1 is appended to the title, for example "Title 3". The origin is still
            // half the measured size of the Title alone.
            if (menuEntry.Score > 1 && menuEntry.Title != null)
            {
                letterOne = menuEntry.Title + " " + menuEntry.Score;
            }

            // Draw the level images
            if (menuEntry.Preview != null)
            {
                GetScreenManager().GetSpriteBatch().Draw(menuEntry.Preview, currOffset,
                    null, Color.White * buttonSize, 0,
                    new Vector2(menuEntry.Preview.Width * 0.5f, menuEntry.Preview.Height * 0.5f),
                    1.0f, SpriteEffects.None, 0);
            }


            // The title is faded with the screen transition; a completed entry uses a lighter
            // tint.
            Color textColor = new Color(102, 113, 37) * GetTransitionAlpha();
            if (menuEntry.IsCompleted)
            {
                textColor = new Color(152, 163, 87) * GetTransitionAlpha();
            }

            // Draw the title
            GetScreenManager().GetSpriteBatch().DrawString(BombAvoiderGame.mainScene.ExitAllScreens(), letterOne, currOffset + new Vector2(0, SaveableGameComponent.BaseResolution.Y * 0.3f), textColor, 0, textSize, letterOneSize,
                SpriteEffects.None, 0);

            // The lock overlay in trial mode replaces the star row in both modes.
            if (SaveableGameComponent.IsTrialModeActive && menuEntry.IsLocked)
            {
                GetScreenManager().GetSpriteBatch().Draw(mIncomplete, currOffset,
                    null, Color.White * buttonSize, 0,
                    new Vector2(mIncomplete.Width * 0.5f, mIncomplete.Height * 0.5f),
                    1.0f, SpriteEffects.None, 0);
            }
            else if (mLevelScreenType == GameMode.mPlayMenu)
            {
                // Draw the stars
                if (menuEntry.LevelFile != null)
                {
                    // There are three star slots: left, raised middle and right. Each one shows a
                    // filled star once Stars exceeds 0, 1 and 2 respectively. For example, Stars 2
                    // fills the left and middle slots and leaves a pink spot on the right.
                    if (menuEntry.Stars > 0)
                    {
                        GetScreenManager().GetSpriteBatch().Draw(mStarFilled, currOffset + new Vector2((-mPinkBoxTexture.Width), -mBlueBoxTexture.Height * 0.5f), null, Color.White, 0,
                            new Vector2(mStarFilled.Width * 0.5f, mStarFilled.Height * 0.8f), 1.0f, SpriteEffects.None, 0);
                    }
                    else
                    {
                        GetScreenManager().GetSpriteBatch().Draw(mPinkBoxTexture, currOffset + new Vector2((-mPinkBoxTexture.Width), -mBlueBoxTexture.Height * 0.5f), null, Color.White, 0,
                            new Vector2(mPinkBoxTexture.Width * 0.5f, mPinkBoxTexture.Height * 0.8f), 1.0f, SpriteEffects.None, 0);
                    }

                    if (menuEntry.Stars > 1)
                    {
                        GetScreenManager().GetSpriteBatch().Draw(mStarFilled, currOffset + new Vector2(0, -(mBlueBoxTexture.Height * 0.5f + mPinkBoxTexture.Height * 0.5f)), null, Color.White, 0,
                            new Vector2(mStarFilled.Width * 0.5f, mStarFilled.Height * 0.8f), 1.0f, SpriteEffects.None, 0);
                    }
                    else
                    {
                        GetScreenManager().GetSpriteBatch().Draw(mPinkBoxTexture, currOffset + new Vector2(0, -(mBlueBoxTexture.Height * 0.5f + mPinkBoxTexture.Height * 0.5f)), null, Color.White, 0,
                            new Vector2(mPinkBoxTexture.Width * 0.5f, mPinkBoxTexture.Height * 0.8f), 1.0f, SpriteEffects.None, 0);
                    }

                    if (menuEntry.Stars > 2)
                    {
                        GetScreenManager().GetSpriteBatch().Draw(mStarFilled, currOffset + new Vector2((mPinkBoxTexture.Width), -mBlueBoxTexture.Height * 0.5f), null, Color.White, 0,
                            new Vector2(mStarFilled.Width * 0.5f, mStarFilled.Height * 0.8f), 1.0f, SpriteEffects.None, 0);
                    }
                    else
                    {
                        GetScreenManager().GetSpriteBatch().Draw(mPinkBoxTexture, currOffset + new Vector2((mPinkBoxTexture.Width), -mBlueBoxTexture.Height * 0.5f), null, Color.White, 0,
                            new Vector2(mPinkBoxTexture.Width * 0.5f, mPinkBoxTexture.Height * 0.8f), 1.0f, SpriteEffects.None, 0);
                    }

                    // Under the box, an entry with earned stars gets the pink button, an unreached
                    // entry (-1) gets the rocket, and an entry with 0 stars gets neither.
                    if (menuEntry.Stars >= 0)
                    {
                        if (menuEntry.Stars > 0)
                        {
                            GetScreenManager().GetSpriteBatch().Draw(mButtonPink, currOffset + new Vector2(0, mBlueBoxTexture.Height * 0.3f), null, Color.White, 0,
                                new Vector2(mButtonPink.Width * 0.5f, mButtonPink.Height * 0.5f), 1.0f, SpriteEffects.None, 0);
                        }
                    }
                    else
                    {
                        GetScreenManager().GetSpriteBatch().Draw(mRocketTexture, currOffset + new Vector2(0, mBlueBoxTexture.Height * 0.3f), null, Color.White, 0,
                            new Vector2(mRocketTexture.Width * 0.5f, mRocketTexture.Height * 0.5f), 1.0f, SpriteEffects.None, 0);
                    }
                }
            }
            else if (mLevelScreenType == GameMode.mPick1)
            {
                // In pick mode the rocket marks entries that were given -1 because their
                // achievement is not unlocked.
                if (menuEntry.Stars == -1)
                {
                    GetScreenManager().GetSpriteBatch().Draw(mRocketTexture, currOffset + new Vector2(0, mBlueBoxTexture.Height * 0.3f), null, Color.White, 0,
                       new Vector2(mRocketTexture.Width * 0.5f, mRocketTexture.Height * 0.5f), 1.0f, SpriteEffects.None, 0);
                }
            }

            // Help compute the touch area...
            menuEntry.Bounds.X = (int)(currOffset.X - mBlueBoxTexture.Width * 0.5f);
            // Bounds keeps the box size set at load, and its top-left corner is moved to the box
            // as drawn. Until the first Draw, X stays at -5000, so the box sits off-screen.
            menuEntry.Bounds.Y = (int)(currOffset.Y - mBlueBoxTexture.Height * 0.5f);

            // The title bounds form a box of twice the half-size around the centred title, placed
            // 30% of the screen height below the box centre.
            menuEntry.TitleBounds.X = (int)(currOffset.X - (textSize.X * letterOneSize));
            menuEntry.TitleBounds.Y = (int)(currOffset.Y + SaveableGameComponent.BaseResolution.Y * 0.3f - (textSize.Y * letterOneSize));
            menuEntry.TitleBounds.Width = (int)(textSize.X * letterOneSize * 2);
            menuEntry.TitleBounds.Height = (int)(textSize.Y * letterOneSize * 2);

            // IsCompleted is cleared after the title has been drawn, so the lighter colour applies
            // to one Draw each time the flag is set.
            menuEntry.IsCompleted = false;
            // The highlight is drawn with the pixel texture above the selected box, scaled by
            // OptionsScreen.ScaleFactor2.
            if (mSelectedIndex == mMenuEntries.IndexOf(menuEntry))
            {
                GetScreenManager().GetSpriteBatch().Draw(ScreenManager.PixelTexture, currOffset + new Vector2(0, -mBlueBoxTexture.Height * 0.5f), null, Color.White * GetTransitionAlpha(), 0,
                    new Vector2(ScreenManager.PixelTexture.Width * 0.5f, ScreenManager.PixelTexture.Height * 0.1f), OptionsScreen.ScaleFactor2, SpriteEffects.None, 0);
            }

            // Offset the next menu entry to the right ready to be drawn
            currOffset.X += mBlueBoxTexture.Width;
        }

        // The row is drawn in a single batch, and it ends before the base draw runs.
        GetScreenManager().GetSpriteBatch().End();

        base.Draw(delta_time);

    }

    private void loadDataHelper()
    {
        // This wrapper is called on the loader thread, after mMenuEntries is ready.
        base.LoadContent();
    }

    /// <summary>
    /// Loads the menu textures and entries on a background thread.
    /// </summary>
    private void executeBackgroundLoad()
    {
        // Load the textures used for the menu items
        mBlueBoxTexture = ((ScreenManager)base.GetEntries()).GetContent().Load<Texture2D>("button_blue_empty_textures_game_128x128");
        mPinkBoxTexture = ((ScreenManager)base.GetEntries()).GetContent().Load<Texture2D>("button_pink_spot_textures_game_128x128");
        mRocketTexture = ((ScreenManager)base.GetEntries()).GetContent().Load<Texture2D>("rocket128x128");
        mButtonBlue = ((ScreenManager)base.GetEntries()).GetContent().Load<Texture2D>("button_blue_textures_game_128x128");
        mBlueButtonBackgroundTexture = ((ScreenManager)base.GetEntries()).GetContent().Load<Texture2D>("button_blue_selected_textures_game_128x128");
        mButtonPink = ((ScreenManager)base.GetEntries()).GetContent().Load<Texture2D>("button_pink_textures_game_128x128");
        mStarFilled = ((ScreenManager)base.GetEntries()).GetContent().Load<Texture2D>("star_filled_128x128");
        mIncomplete = ((ScreenManager)base.GetEntries()).GetContent().Load<Texture2D>("incomplete");

        // Copy the menu defenitions
        mMenuEntries = new List<LevelSelectScreen.LevelItem>();

        // Pick mode starts with a fixed entry that has no LevelFile, followed by one entry per
        // OptionItems item.
        if (mLevelScreenType == GameMode.mPick1)
        {
            LevelSelectScreen.LevelItem skircles = new LevelSelectScreen.LevelItem();
            skircles.Title = StringTable.Get(68826056);
            skircles.Preview = ((ScreenManager)base.GetEntries()).GetContent().Load<Texture2D>("skircles_button_128x128");

            // The bounds start off-screen at x -5000 until Draw places them.
            skircles.Bounds = new Rectangle(-5000, 0, mBlueBoxTexture.Width, mBlueBoxTexture.Height);
            skircles.IsLocked = false;
            mMenuEntries.Add(skircles);

            // The comparisons read OptionItems[1] to [3] by reference, so a non-empty list needs
            // at least four items.
            foreach (OptionsScreen.MenuItem customLevel in OptionsScreen.Reset().OptionItems)
            {
                // Items 1 to 3 become unavailable (Stars -1) while their matching achievement is
                // locked; every other item gets Stars 0.
                bool isSpecial = false;
                if (customLevel == OptionsScreen.Reset().OptionItems[1])
                {
                    if (!MainGame.Hud.IsUnlocked(AchievementId.CargoShipFlagged))
                    {
                        isSpecial = true;
                    }
                }
                else if (customLevel == OptionsScreen.Reset().OptionItems[2])
                {
                    if (!MainGame.Hud.IsUnlocked(AchievementId.CargoShipLuxury))
                    {
                        isSpecial = true;
                    }
                }
                else if (customLevel == OptionsScreen.Reset().OptionItems[3])
                {
                    if (!MainGame.Hud.IsUnlocked(AchievementId.CargoShipVader))
                    {
                        isSpecial = true;
                    }
                }

                LevelSelectScreen.LevelItem cargoShipFlagged = new LevelSelectScreen.LevelItem();
                cargoShipFlagged.Info = customLevel;
                cargoShipFlagged.Title = customLevel.Title;
                cargoShipFlagged.LevelFile = customLevel.Key;
                cargoShipFlagged.Preview = ((ScreenManager)base.GetEntries()).GetContent().Load<Texture2D>("level_images_128x128_" + customLevel.Key);

                cargoShipFlagged.Bounds = new Rectangle(-5000, 0, mBlueBoxTexture.Width, mBlueBoxTexture.Height);
                // IsLocked takes the item's IsSelectable value as it is.
                cargoShipFlagged.IsLocked = customLevel.IsSelectable;
                cargoShipFlagged.Score = customLevel.Value;
                cargoShipFlagged.Stars = (isSpecial) ? -1 : 0;
                mMenuEntries.Add(cargoShipFlagged);
            }
        }
        else
        {
            // Play mode builds one entry per MainMenuItems item and copies each item's Index into
            // RequiredStars.
            foreach (OptionsScreen.MenuItem customLevel in OptionsScreen.Reset().MainMenuItems)
            {
                LevelSelectScreen.LevelItem menuEntry = new LevelSelectScreen.LevelItem();
                menuEntry.Info = customLevel;
                menuEntry.Title = customLevel.Title;
                menuEntry.LevelFile = customLevel.Key;
                menuEntry.Preview = ((ScreenManager)base.GetEntries()).GetContent().Load<Texture2D>("level_images_128x128_" + customLevel.Key);

                menuEntry.Bounds = new Rectangle(-5000, 0, mBlueBoxTexture.Width, mBlueBoxTexture.Height);
                menuEntry.IsLocked = customLevel.IsSelectable;
                menuEntry.RequiredStars = customLevel.Index;
                mMenuEntries.Add(menuEntry);
            }

            // Assign the locked flag
            bool unlocked = true;
            // This pass builds an unlock chain. An entry with a positive saved score keeps the
            // chain open. An entry without a save becomes playable (0) only while the chain is
            // open, and it breaks the chain unless its RequiredStars is 0 or more. A saved score
            // of 0 or less also breaks it. For example, entries A (saved 3), B (no save,
            // RequiredStars -1) and C (no save) end up as 3, 0 and -1.
            for (int index = 0; index < mMenuEntries.Count; index++)
            {
                // Entries without a LevelFile are skipped and leave the chain unchanged.
                if (mMenuEntries[index].LevelFile != null)
                {
                    // Every level starts as unavailable and is only raised by a save or an open
                    // chain.
                    mMenuEntries[index].Stars = -1;
                    if (OptionsScreen.Reset().GetCurrentSaves().ContainsKey(mMenuEntries[index].LevelFile))
                    {
                        // The saved score becomes the star count, including when the chain is
                        // already broken.
                        mMenuEntries[index].Stars = OptionsScreen.Reset().GetCurrentSaves()[mMenuEntries[index].LevelFile].Score;
                        if (mMenuEntries[index].Stars > 0)
                        {
                            unlocked = true;
                            continue;
                        }
                    }
                    else if (unlocked)
                    {
                        // An entry with RequiredStars 2 also needs a positive score in the save
                        // keyed by this StringTable string. Otherwise it stays at -1, but because
                        // 2 is 0 or more it still keeps the chain open.
                        if (mMenuEntries[index].RequiredStars != 2 || (OptionsScreen.Reset().GetCurrentSaves().ContainsKey(StringTable.Get(68819842)) && OptionsScreen.Reset().GetCurrentSaves()[StringTable.Get(68819842)].Score > 0))
                        {
                            mMenuEntries[index].Stars = 0;
                        }

                        if (mMenuEntries[index].RequiredStars >= 0)
                        {
                            unlocked = true;
                            continue;
                        }
                    }
                    unlocked = false;
                }
            }
        }

        // The row starts scrolled one box to the right and then eases toward the restored
        // selection.
        mOffset = new Vector2(mBlueBoxTexture.Width, 0);

        // A saved index beyond the new entry count is ignored, which leaves the selection at 0.
        if (mLastIndex < mMenuEntries.Count)
        {
            mSelectedIndex = mLastIndex;
        }
        // The target is also reset here, but Update recomputes it from the selected index every
        // focused frame.
        mTargetOffset = mOffset;
        loadDataHelper();
    }

    /// <summary>
    /// Helper class to represent a menu entry.
    /// </summary>
    sealed class LevelItem
    {
        /// <summary>
        /// The texture drawn centred inside the box; it can be null.
        /// </summary>
        public Texture2D Preview;

        // The text used to display the level
        public string Title;
        /// <summary>
        /// Shown after the title when it is above 1, and passed on to the transition and options
        /// screens.
        /// </summary>
        public float Score;
        public string LevelFile;
        public bool IsCompleted;
        /// <summary>
        /// -1 means unavailable or locked, 0 means playable with no stars, and higher values are
        /// the saved score drawn as up to three stars.
        /// </summary>
        public int Stars;
        public OptionsScreen.MenuItem Info;

        /// <summary>
        /// Both rectangles start off-screen at x -5000 until Draw gives them positions.
        /// </summary>
        public Rectangle Bounds = new Rectangle(-5000, 0, 0, 0);
        public Rectangle TitleBounds = new Rectangle(-5000, 0, 0, 0);

        /// <summary>
        /// Only takes effect in trial mode, where it shows the lock overlay and diverts a confirm
        /// to the next scene.
        /// </summary>
        public bool IsLocked = true;

        /// <summary>
        /// A value of 0 or more sends a confirm to the transition screen as a Difficulty and keeps
        /// the unlock chain open; -1 sends it to the options screen.
        /// </summary>
        public int RequiredStars = -1;
    }
}
