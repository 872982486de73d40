/*
 * Checks the game's start-up screen order from the recorded screen names, and that leaving the
 * main menu with B saves a profile entry and the sound settings so that they are back on the next
 * visit to the main menu.
 */
using Microsoft.Xna.Framework.Input;
using Xunit;

[Collection("Game")]
public class StartTests
{
    private readonly GameHarness game;

    public StartTests(GameHarness game)
    {
        this.game = game;
    }

    [Fact]
    public void TheGameOpensOnTheIntroThenTheTitle()
    {
        // Waiting for the title first means both names are in Seen, so IndexOf below returns real
        // positions rather than -1.
        this.game.Until(() => this.game.Seen.Contains("TitleScreen"));

        Assert.Equal("IntroScreen", this.game.Seen[0]);
        Assert.True(this.game.Seen.IndexOf("IntroScreen") < this.game.Seen.IndexOf("TitleScreen"));
    }

    [Fact]
    public void BOnTheMainMenuSavesAndReturnsToTheTitleWhereTheNextStartFindsTheProfile()
    {
        this.game.ToMainMenu();
        this.game.Do(() =>
        {
            OptionsScreen.Reset().GetCurrentSaves()["68817413"] = new OptionsScreen.SaveEntry { Name = "68817413", Score = 2 };
            // The player's sound choices, music on and effects off, are saved with the profile.
            SaveableGameComponent.IsMusicEnabled = true;
            SaveableGameComponent.IsSfxEnabled = false;
        });

        this.game.Press(Buttons.B);
        this.game.Until(() => this.game.Screen<TitleScreen>() != null && this.game.Screen<MainMenuScreen>() == null);
        // Both sound settings are flipped against what was saved, so the checks below pass only if
        // reaching the main menu again restores the saved profile.
        this.game.Do(() =>
        {
            SaveableGameComponent.IsMusicEnabled = false;
            SaveableGameComponent.IsSfxEnabled = true;
        });
        this.game.ToMainMenu();

        this.game.Do(() =>
        {
            Assert.Equal(2, OptionsScreen.Reset().GetCurrentSaves()["68817413"].Score);
            Assert.True(SaveableGameComponent.IsMusicEnabled);
            Assert.False(SaveableGameComponent.IsSfxEnabled);
        });
    }
}
