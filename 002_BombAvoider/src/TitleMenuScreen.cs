/*
 * A SceneHolder screen with two entries built from one MenuItem and half-second transitions.
 * Confirming a selection exits this screen, pushes a new MainMenuScreen through the MainGame and
 * then runs the base handling.
 */
using Microsoft.Xna.Framework;

class TitleMenuScreen : SceneHolder
{
    private OptionsScreen.MenuItem menuItem;

    public TitleMenuScreen(OptionsScreen.MenuItem menuItem)
    {
        this.showHighlight = true;
        this.menuItem = menuItem;

        this.items.Add(new MainMenuScreen2(menuItem, this));
        this.items.Add(new LeaderboardPanel(menuItem, MenuLayout.a, false, this));

        this.SetTransitionOnTime(0.5f);
        this.SetTransitionOffTime(0.5f);
    }
    public override void Update(float elapsed, bool otherScreenHasFocus, bool coveredByOtherScreen)
    {
        base.Update(elapsed, otherScreenHasFocus, coveredByOtherScreen);
    }

    protected override void OnSelectionConfirmed()
    {
        // While the screen is exiting, a confirmation does nothing.
        if (this.IsExiting())
        {
            return;
        }

        this.ExitScreen();


        // Each confirmation creates a fresh MainMenuScreen. The exiting check above stops a second
        // confirmation during the fade-out from adding another one.
        MainMenuScreen mainMenu = new MainMenuScreen();
        this.GetEntries().AddScreen(mainMenu);

        base.OnSelectionConfirmed();
    }
}
