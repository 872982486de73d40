/*
 * Gives screens typed access to the MainGame that manages them. SetScreen stores the game as the
 * screen manager, and GetEntries casts it back to MainGame.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

internal class ScreenHost : GameScreen
{
    /// <summary>
    /// Constructor.
    /// </summary>
    public ScreenHost()
    {
    }

    public MainGame GetEntries()
    {
        return (MainGame)this.screenManager;
    }

    internal void SetScreen(MainGame game)
    {
        this.screenManager = game;
    }
}
