/// <summary>
/// The kind of game a level is played in. Levels are picked under mPlayMenu; the stages
/// (endless, with a leaderboard) under mPick1.
/// </summary>
public enum GameMode
{
	mPlayMenu,
	mPick1,
	Multiplayer,
	b,
	Normal = mPlayMenu,
	Campaign = mPick1,
	a = mPick1
}
