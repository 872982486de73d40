using System;
using System.Threading;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

/// <summary>
/// Title menu page with play, store, credits and exit buttons
/// </summary>
internal sealed class TitleScreen2 : MenuBase
{
    /// <summary>
    /// Was the store button added?
    /// </summary>
    private bool hasStoreButton;


    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="title">title of page</param>
    /// <param name="menu">owning carousel menu</param>
    public TitleScreen2(string title, CarouselMenu menu)
        : base(title, menu)
    {
        columns = 2;
    }

    /// <summary>
    /// Load graphics content
    /// </summary>
    public override void OnLoad(ContentManager contentManager)
    {
        // start new thread which does the heavy assets loading
        Thread thread = new Thread(new ThreadStart(delegate ()
        {
            // The buttons are built on a worker thread, so items stays empty until this finishes.
            LoadAssets(contentManager);
        }));
        thread.Start();
    }

    private void LoadAssets(ContentManager contentManager)
    {
        // set up buttons

        Button button = null;

        // play button
        button = new Button(StringTable.a(68828868),
                            contentManager.Load<Texture2D>(StringTable.a(68828883)),
                            MenuBase.BackgroundTexture);

        button.SubscribeClicked(new EventHandler<EventArgs>(PlayButtonClicked));
        items.Add(button);

        // Reset before the trial check so the flag matches the list built by this load.
        hasStoreButton = false;

        // The store button is the only TexturedPanel added here, which is what Update relies on to
        // find it again.
        if (SaveableGameComponent.IsTrialModeActive)
        {
            // store button
            button = new TexturedPanel(StringTable.a(68828728),
                                       null,
                                       MenuBase.BackgroundTexture);

            // The store entry is a TexturedPanel with no texture, unlike the Button entries around
            // it.
            button.SubscribeClicked(new EventHandler<EventArgs>(StoreButtonClicked));
            items.Add(button);

            hasStoreButton = true;
        }

        // credits button
        button = new Button(StringTable.a(68828679),
                            contentManager.Load<Texture2D>(StringTable.a(68828693)),
                            MenuBase.BackgroundTexture);

        button.SubscribeClicked(new EventHandler<EventArgs>(CreditsButtonClicked));
        items.Add(button);

        // exit button
        button = new Button(StringTable.a(68828793),
                            contentManager.Load<Texture2D>(StringTable.a(68828740)),
                            MenuBase.BackgroundTexture);

        button.SubscribeClicked(new EventHandler<EventArgs>(ExitButtonClicked));
        items.Add(button);

        // Base loading runs last so it works on the complete button list.
        base.OnLoad(contentManager);
    }

    /// <summary>
    /// Removes the store button once the trial has ended
    /// </summary>
    public override void Update(float elapsedTime)
    {
        // Checked each frame once the worker thread has built items, so the store entry
        // disappears on the first update after the trial ends, without a reload.
        if (isLoaded && hasStoreButton && !SaveableGameComponent.IsTrialModeActive && items != null)
        {
            for (int i = 0; i < items.Count; i++)
            {
                // Removes only the first TexturedPanel; hasStoreButton stays true, so the scan
                // repeats every frame but finds nothing once the panel is gone.
                if (items[i] is TexturedPanel)
                {
                    items.RemoveAt(i);
                    // Breaking right after RemoveAt avoids stepping over the shifted index.
                    break;
                }
            }
        }

        base.Update(elapsedTime);
    }

    /// <summary>
    /// Play button clicked event handler
    /// </summary>
    void PlayButtonClicked(object sender, EventArgs e)
    {
        // Play pushes a new Fb screen; this page is not exited.
        cursor.GetScreenManager().AddScreen(new Fb());
    }

    /// <summary>
    /// Store button clicked event handler
    /// </summary>
    void StoreButtonClicked(object sender, EventArgs e)
    {
        cursor.GetScreenManager().AddScreen(new MarketplaceScreen());
    }

    /// <summary>
    /// Credits button clicked event handler
    /// </summary>
    void CreditsButtonClicked(object sender, EventArgs e)
    {
        cursor.GetScreenManager().AddScreen(new CreditsScreen());
    }

    /// <summary>
    /// Exit button clicked event handler
    /// </summary>
    void ExitButtonClicked(object sender, EventArgs e)
    {
        // Exit ends the whole game, not just this menu.
        cursor.GetScreenManager().Game.Exit();
    }
}
