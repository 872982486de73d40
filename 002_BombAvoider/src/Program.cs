/// <summary>
/// Entry point: creates the game, runs it and disposes it on exit.
/// </summary>
internal static class Program
{
	private static void Main(string[] args)
	{
		using (BombAvoiderGame game = new BombAvoiderGame())
		{
			game.Run();
		}
	}
}
