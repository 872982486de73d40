/// <summary>
/// The difficulty chosen for a level; it is also the player's vehicle.
/// </summary>
public enum Difficulty
{
	Easy,
	Normal,
	Hard,
	Scooter = Easy,
	Buggy = Normal,
	Dune = Hard
}
