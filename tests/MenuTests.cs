using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

/// <summary>
/// The main menu's pages and the screens they open, walked with the pad as a player walks them.
/// </summary>
[Collection("Game")]
public class MenuTests
{
    private readonly GameHarness game;

    public MenuTests(GameHarness game)
    {
        this.game = game;
    }

    /// <summary>Brings up a new main menu, whose pages open on their first button, on the given page.</summary>
    private void Menu(int page)
    {
        if (this.game.Screen<MainMenuScreen>() != null)
        {
            this.Shown<MainMenuScreen>();
            this.Press(Buttons.B);
            this.game.Until(() => this.game.Screen<MainMenuScreen>() == null, 300);
        }
        this.game.ToMainMenu();
        MainMenuScreen menu = this.game.Screen<MainMenuScreen>();
        // A page takes input once it has loaded; the pages load one after another.
        System.Collections.IList pending = (System.Collections.IList)typeof(CarouselMenu).GetField("pendingItems", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(menu);
        this.game.Until(() => pending.Count == 0, 900);
        for (int i = 0; i < 8 && menu.SelectedIndex != page; i++)
        {
            this.Press(menu.SelectedIndex < page ? Buttons.DPadRight : Buttons.DPadLeft);
        }
        Assert.Equal(page, menu.SelectedIndex);
    }

    /// <summary>Presses a button until the game has seen it go down and up again.</summary>
    private void Press(Buttons button)
    {
        this.game.Hold(button, true);
        this.game.Until(() => GamePad.GetState(PlayerIndex.One).IsButtonDown(button), 60);
        this.game.Hold(button, false);
        this.game.Until(() => GamePad.GetState(PlayerIndex.One).IsButtonUp(button), 60);
    }

    private void Press(Buttons button, int times)
    {
        for (int i = 0; i < times; i++)
        {
            this.Press(button);
        }
    }

    /// <summary>Waits until a screen of the given type is on top and takes input.</summary>
    private T Shown<T>() where T : GameScreen
    {
        this.game.Until(() => BombAvoiderGame.mainScene.GetScreens().Last() is T && this.game.Screen<T>().GetScreenState() == ScreenState.Active, 900);
        return this.game.Screen<T>();
    }

    /// <summary>Chooses the selected button, waits for the screen it opens, and goes back with B.</summary>
    private void OpensThenBack<T>() where T : GameScreen
    {
        this.Press(Buttons.A);
        this.Shown<T>();
        this.Press(Buttons.B);
        this.Shown<MainMenuScreen>();
    }

    /// <summary>Waits for the level to come up, then quits it from the pause menu.</summary>
    private void LevelAppearsThenQuit()
    {
        this.Shown<GameWorld>();
        this.Press(Buttons.Start);
        this.Shown<PauseMenu>();
        this.Press(Buttons.DPadRight, 2);
        this.Press(Buttons.A);
    }

    /// <summary>Waits for the level to come up, then quits it from the pause menu to the main menu.</summary>
    private void LevelAppearsThenLeave()
    {
        this.LevelAppearsThenQuit();
        this.game.Until(() => BombAvoiderGame.mainScene.GetScreens().Last() is MainMenuScreen or LevelSelectScreen, 300);
        if (this.game.Screen<LevelSelectScreen>() != null)
        {
            this.Shown<LevelSelectScreen>();
            this.Press(Buttons.B);
        }
        this.Shown<MainMenuScreen>();
    }

    [Fact]
    public void TheAwardsPageOpensTheScoreboard()
    {
        this.Menu(0);
        this.OpensThenBack<ScoreboardScreen>();
        this.Menu(1);
    }

    [Fact]
    public void ThePlayPageListsLevelsWithTheirLocksAndStartsOne()
    {
        // Only the first level and the bonus level that unlocks the second difficulty are scored.
        System.Collections.Generic.Dictionary<string, OptionsScreen.SaveEntry> kept = null;
        this.Menu(1);
        this.game.Do(() =>
        {
            kept = OptionsScreen.Reset().GetCurrentSaves();
            OptionsScreen.Reset().SetCurrentSaves(new System.Collections.Generic.Dictionary<string, OptionsScreen.SaveEntry>
            {
                [OptionsScreen.Reset().MainMenuItems[0].Key] = new OptionsScreen.SaveEntry { Score = 1 },
                [StringTable.Get(68819842)] = new OptionsScreen.SaveEntry { Score = 1 },
            });
        });
        this.Press(Buttons.A);
        LevelSelectScreen select = this.Shown<LevelSelectScreen>();
        // The third level waits on the second one's score: it only tells so.
        this.Press(Buttons.DPadLeft, 21);
        this.Press(Buttons.DPadRight, 2);
        this.Press(Buttons.A);
        this.game.Frames(30);
        Assert.Same(select, BombAvoiderGame.mainScene.GetScreens().Last());
        // In the trial the ninth level on opens the marketplace.
        this.Press(Buttons.DPadRight, 6);
        this.Press(Buttons.A);
        this.Shown<MarketplaceScreen>();
        this.Press(Buttons.B);
        this.Shown<LevelSelectScreen>();
        // The second level is open; a scored bonus level unlocks its second difficulty.
        this.Press(Buttons.DPadLeft, 7);
        this.Press(Buttons.A);
        this.Shown<LevelOptionsScreen>();
        this.Press(Buttons.DPadRight);
        this.Press(Buttons.A);
        this.Shown<LevelTransitionScreen>();
        this.game.Do(() => OptionsScreen.Reset().SetCurrentSaves(kept));
        this.LevelAppearsThenLeave();
    }

    [Fact]
    public void TheStagesPageOpensAStageMenuThatStartsIt()
    {
        this.Menu(2);
        // In the trial the locked stages open the marketplace.
        this.Press(Buttons.DPadRight);
        this.OpensThenBack<MarketplaceScreen>();
        this.Press(Buttons.DPadLeft);
        this.Press(Buttons.A);
        this.Shown<TitleMenuScreen>();
        this.Press(Buttons.A);
        this.Shown<LevelTransitionScreen>();
        this.LevelAppearsThenLeave();
    }

    [Fact]
    public void TheStageListAfterAStageTakesAOnEachEntry()
    {
        // The first stage, played from the stages page and then from the list, is quit from the
        // pause menu, which opens the stage list; its first entry is chosen last.
        this.Menu(2);
        for (int round = 0; round < 2; round++)
        {
            this.Press(Buttons.A);
            this.Shown<TitleMenuScreen>();
            this.Press(Buttons.A);
            this.LevelAppearsThenQuit();
            this.Shown<LevelSelectScreen>();
            // In the trial the three locked stages open the marketplace.
            for (int entry = 4; round == 0 && entry >= 2; entry--)
            {
                this.Press(Buttons.DPadLeft, 4);
                this.Press(Buttons.DPadRight, entry);
                this.Press(Buttons.A);
                this.Shown<MarketplaceScreen>();
                this.Press(Buttons.B);
                this.Shown<LevelSelectScreen>();
            }
            this.Press(Buttons.DPadLeft, 4);
            this.Press(Buttons.DPadRight, 1 - round);
        }
        this.Press(Buttons.A);
        this.Shown<MainMenuScreen>();
    }

    [Fact]
    public void TheTitlePageOpensItsScreens()
    {
        this.Menu(3);
        this.OpensThenBack<Fb>();
        this.Press(Buttons.DPadRight);
        this.OpensThenBack<MarketplaceScreen>();
        this.Press(Buttons.DPadLeft);
        this.Press(Buttons.DPadDown);
        this.OpensThenBack<CreditsScreen>();
    }

    /// <summary>A list menu that a pad player holds; cancelling is only counted.</summary>
    private sealed class PadMenu : MenuScreen
    {
        public int Cancels;

        public PadMenu()
        {
            this.playerIndex = 0;
        }

        protected override void Cancel()
        {
            this.Cancels++;
        }
    }

    /// <summary>A page of three tiles laid out two to a column.</summary>
    private sealed class ColumnPage : MenuBase
    {
        public ColumnPage(Microsoft.Xna.Framework.Graphics.Texture2D tile) : base(null, null)
        {
            this.layout = MenuLayout.ColumnMajor;
            this.rows = 2;
            for (int i = 0; i < 3; i++)
            {
                this.items.Add(new Button(null, null, tile));
            }
        }

        public Button Tile(int i)
        {
            return this.items[i];
        }
    }

    private static BasicEnemyShip PadPress(Buttons button)
    {
        BasicEnemyShip input = new BasicEnemyShip();
        input.CurrentGamePad[0] = new GamePadState(Vector2.Zero, Vector2.Zero, 0f, 0f, button);
        return input;
    }

    [Fact]
    public void MenuPartsNoPageUsesTakeThePadAndDraw()
    {
        // A list menu backs out on the pad's B, and its A on an empty list chooses nothing.
        PadMenu list = new PadMenu();
        list.HandleInput(PadPress(Buttons.B));
        Assert.Equal(1, list.Cancels);
        list.HandleInput(PadPress(Buttons.A));

        this.game.Until(() => ScreenManager.PixelTexture != null && BombAvoiderGame.mainScene.GetFont() != null);
        this.game.Do(() =>
        {
            int player = SaveableGameComponent.ActivePlayerIndex;
            SaveableGameComponent.ActivePlayerIndex = 0;
            Microsoft.Xna.Framework.Graphics.SpriteBatch batch = new Microsoft.Xna.Framework.Graphics.SpriteBatch(ScreenManager.PixelTexture.GraphicsDevice);
            Microsoft.Xna.Framework.Graphics.Texture2D tile = new Microsoft.Xna.Framework.Graphics.Texture2D(batch.GraphicsDevice, (int)MenuBase.ItemSize.X, (int)MenuBase.ItemSize.Y);
            try
            {
                // A prompt for a pad button that has no icon draws without one.
                batch.Begin();
                new GamepadButton("Start", Buttons.Start, 200, 28, 3, Color.Black, Color.White, Color.Gray, BombAvoiderGame.mainScene.GetFont()).Draw(1f, batch);
                batch.End();

                // Down on a page laid out by columns goes to the tile below, which A then chooses.
                ColumnPage page = new ColumnPage(tile);
                int chosen = -1;
                for (int i = 0; i < 3; i++)
                {
                    int index = i;
                    page.Tile(i).SubscribeClicked((sender, e) => chosen = index);
                }
                page.OnLoad(null);
                batch.Begin();
                page.Draw(batch, Vector2.Zero, false);
                batch.End();
                page.HandleInput(PadPress(Buttons.DPadDown), Vector2.Zero);
                page.HandleInput(PadPress(Buttons.A), Vector2.Zero);
                Assert.Equal(1, chosen);
            }
            finally
            {
                SaveableGameComponent.ActivePlayerIndex = player;
                tile.Dispose();
                batch.Dispose();
            }
        });
    }
}
