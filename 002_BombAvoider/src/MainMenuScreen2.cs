using System;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

/// <summary>
/// Menu page of a single level entry. Its button starts the level
/// or opens the level options
/// </summary>
internal sealed class MainMenuScreen2 : MenuBase
{
    /// <summary>
    /// Menu entry this page belongs to
    /// </summary>
    private OptionsScreen.MenuItem item;

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="item">menu entry</param>
    /// <param name="menu">owning carousel menu</param>
    public MainMenuScreen2(OptionsScreen.MenuItem item, CarouselMenu menu)
        : base(item.Title, menu)
    {
        // The entry supplies the title for the base page and decides in the click handler which
        // screen follows.
        this.item      = item;
        columns        = 2;
    }

    /// <summary>
    /// Load graphics content
    /// </summary>
    public override void OnLoad(ContentManager contentManager)
    {
        // start new thread which does the heavy assets loading
        Thread thread = new Thread(new ThreadStart(delegate ()
        {
            // Runs on a worker thread, so the buttons appear only after the load completes; until
            // then the page shows what the base page had.
            LoadAssets(contentManager);
        }));
        thread.Start();
    }

    private void LoadAssets(ContentManager contentManager)
    {
        // set up buttons

        items.Clear();

        // start button
        Button startButton = new Button(StringTable.a(68828824),
                                        contentManager.Load<Texture2D>(StringTable.a(68828899)),
                                        MenuBase.SelectorTexture);

        // Only one button is added, so every click on this page goes through StartClicked.
        startButton.SubscribeClicked(new EventHandler<EventArgs>(StartClicked));
        items.Add(startButton);

        // Base loading runs after the start button is in items, so the base page sees the finished
        // button list.
        base.OnLoad(contentManager);
    }

    /// <summary>
    /// Start button clicked event handler
    /// </summary>
    private void StartClicked(object sender, EventArgs e)
    {
        // Clicks are ignored unless this menu is the only screen below the background.
        if (BombAvoiderGame.mainScene.GetScreenCount() == 1)
        {
            // During the trial a selectable entry opens the marketplace and no level screen.
            if (SaveableGameComponent.IsTrialModeActive && item.IsSelectable)
            {
                BombAvoiderGame.mainScene.ShowNextScene();
                return;
            }

            // A non-negative index is cast straight to Difficulty, so indices must stay within
            // that enum; a negative index opens the options screen instead.
            if (item.Index >= 0)
            {
                cursor.GetScreenManager().AddScreen(new LevelTransitionScreen(item, item.Value, GameMode.Campaign, (Difficulty)item.Index, -1, false));
            }
            else
            {
                cursor.GetScreenManager().AddScreen(new LevelOptionsScreen(item, item.Value, GameMode.Campaign));
            }

            // The carousel exits only after the next screen is pushed, whichever branch ran.
            cursor.ExitScreen();
        }
    }

    public override void Draw(SpriteBatch spriteBatch, Vector2 position, bool isSelected)
    {
        base.Draw(spriteBatch, position, isSelected);
    }
}
