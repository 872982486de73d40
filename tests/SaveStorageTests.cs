using Xunit;

[Collection("Game")]
public class SaveStorageTests
{
    private readonly GameHarness game;

    public SaveStorageTests(GameHarness game)
    {
        this.game = game;
    }

    [Fact]
    public void AProfileWrittenToItsContainerIsReadBackTheSame()
    {
        this.game.ToMainMenu();
        this.game.Do(() =>
        {
            OptionsScreen profile = OptionsScreen.Reset();
            profile.GetCurrentSaves()["68813290"] = new OptionsScreen.SaveEntry { Name = "68813290", Score = 3 };
            profile.Save(new SaveStorage(string.Empty));
            profile.GetCurrentSaves().Clear();
            // A next start follows the quit's clearing of the awards, as after B on the menu.
            MainGame.Hud.Clear();

            profile.Initialize2(profile.Storage, BombAvoiderGame.mainScene.GetContent());

            Assert.Equal(3, profile.GetCurrentSaves()["68813290"].Score);
        });
    }
}
