/// <summary>
/// Shown once over the main menu when no save data is loaded: it shows the storage message and
/// closes.
/// </summary>
internal sealed class StoragePromptScreen : GameScreen
{
	public static bool IsShown;

	public StoragePromptScreen()
	{
		StoragePromptScreen.IsShown = true;
		SetPopup(true);
	}

	public override void Update(float elapsedTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
	{
		base.Update(elapsedTime, otherScreenHasFocus, coveredByOtherScreen);
		OptionsScreen.Reset().ShowMessage(StringTable.a(68829312), StringTable.a(68829342));
		ExitScreen();
	}
}
