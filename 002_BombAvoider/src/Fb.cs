/// <summary>
/// The screen the title page's first button opens; cancel closes it and returns to that page.
/// </summary>
internal sealed class Fb : GameScreen
{
	public Fb()
	{
		SetTransitionOnTime(0.5f);
		SetTransitionOffTime(0.5f);
	}

	public override void HandleInput(BasicEnemyShip input)
	{
		if (input.IsCancelPressedOnPad(SaveableGameComponent.ActivePlayerIndex))
		{
			ExitScreen();
		}
	}
}
