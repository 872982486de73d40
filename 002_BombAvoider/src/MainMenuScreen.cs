using System;
using System.Linq;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using FloodedRenderEngine;

/// <summary>
/// The main menu screen. It lists the game modes, remembers the last selected
/// entry and exits the game when cancel is pressed.
/// </summary>
sealed class MainMenuScreen : SceneHolder
{
    /// <summary>
    /// Static so the selection survives when the menu is recreated. It starts on the second entry.
    /// </summary>
    private static int lastSelectedIndex = 1;

    #region Constructor

    /// <summary>
    /// Constructor
    /// </summary>
    public MainMenuScreen()
    {
        items.Add(new RandomLevelSelectScreen(StringTable.Get(68826566), this));
        items.Add(new SplashScreen(StringTable.Get(68826579), this));
        items.Add(new LevelSelectScreen2(StringTable.Get(68826404), this));
        items.Add(new TitleScreen2(StringTable.Get(68826421), this));

        // Guards against an index left over from a longer list.
        if (lastSelectedIndex < items.Count)
        {
            SelectedIndex = lastSelectedIndex;
        }

        SetPopup(false);
        SetTransitionOnTime(0.5f);
        SetTransitionOffTime(0.5f);

        // The storage prompt is added only once and only while no save data is loaded.
        if (!SaveableGameComponent.IsDataLoaded && !StoragePromptScreen.IsShown)
        {
            BombAvoiderGame.mainScene.AddScreen(new StoragePromptScreen());
        }
    }
    #endregion

    #region Load & Unload Content

    /// <summary>
    /// Load the content on a separate thread...
    /// </summary>
    public override void LoadContent()
    {
        // Loading runs on a worker thread. base.LoadContent also runs there, after the menu
        // assets.
        Thread thread = new Thread(new ThreadStart(loadContentThreadStart));
        thread.Start();
    }

    /// <summary>
    /// Load the content and configures the menu assets and the colors
    /// </summary>
    /// <param name="content">The ContentManager of the parent ScreenManager</param>
    private void loadContentThreadFunction(ContentManager content)
    {
        // Menu assets are static and shared, so they load only on the first menu.
        if (MenuBase.Font == null)
        {
            float refinery = 0.7f;

            MenuBase.LoadAssets(GetEntries().GetContent(), BombAvoiderGame.mainScene.ExitAllScreens(), true,
                new Color(191, 211, 133) * 0.8f, new Color(177, 202, 116), new Color(177, 202, 116),
                refinery, 1.2f, new Vector2(15.0f, 10.0f));
        }

        base.LoadContent();
    }

    /// <summary>
    /// Unloads the content
    /// </summary>
    public override void UnloadContent()
    {
        base.UnloadContent();
    }

    /// <summary>
    /// Remembers the selected entry before the screen exits
    /// </summary>
    public override void ExitScreen()
    {
        // Saved here so the next MainMenuScreen opens on the same entry.
        lastSelectedIndex = SelectedIndex;
        base.ExitScreen();
    }
    #endregion

    #region Game Logic


    /// <summary>
    /// Handle input on the MainMenuScreen
    /// </summary>
    /// <param name="input">The input manager to use</param>
    public override void HandleInput(BasicEnemyShip input)
    {
        base.HandleInput(input);
        // Cancel on the active pad exits the game.
        if (input.IsCancelPressedOnPad(SaveableGameComponent.ActivePlayerIndex))
        {
            GetEntries().OnExit();
        }
    }

    #endregion

    #region Update Logic

    /// <summary>
    /// Updates the MainMenuScreen
    /// </summary>
    /// <param name="elapsedTime">The elapsed time</param>
    /// <param name="otherScreenObscured">Whether another screen is focused</param>
    /// <param name="coveredByOtherScreen">Whether it is covered by another screen</param>
    public override void Update(float elapsedTime, bool otherScreenObscured, bool coveredByOtherScreen)
    {
        base.Update(elapsedTime, otherScreenObscured, coveredByOtherScreen);
    }
    #endregion

    #region Draw Logic
    /// <summary>
    /// Draws the given drawables
    /// </summary>
    /// <param name="elapsedTime">The elapsed time</param>
    public override void Draw(float elapsedTime)
    {
        base.Draw(elapsedTime);
    }
    #endregion

    private void loadContentThreadStart()
    {
        loadContentThreadFunction(GetScreenManager().GetContent());
    }
}
