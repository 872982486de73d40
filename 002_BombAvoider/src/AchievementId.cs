/// <summary>
/// The awards; the values are the keys of the award definitions.
/// </summary>
public enum AchievementId
{
	Award00,
	Award01,
	Award02,
	Award03,
	Award04,
	Award05,
	Award06,
	Award07,
	Award08,
	Award09,
	Award10,
	Award11,
	Award12,
	QuadBomber = Award10,
	TripleBomber = Award11,
	BombBomber = Award12,
	CargoShipFlagged = QuadBomber,
	CargoShipLuxury = TripleBomber,
	CargoShipVader = BombBomber
}
