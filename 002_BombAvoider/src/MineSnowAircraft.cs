/*
 * Sets up a mine plane with its own projectile list and body tile name, then runs IsSuppressed to
 * load its sprites and stats.
 */
using BombAvoider;
using Microsoft.Xna.Framework;

internal sealed class MineSnowAircraft : MinePlaneEntity
{
	public MineSnowAircraft(ProjectileList projectiles, Vector2 position, Vector2 velocity) : base(position, velocity, VehicleModel.MineSnowPlane)
	{
		this.launcher = projectiles;
		this.bodyTileName = StringTable.Get(68825287);
		this.IsSuppressed();
	}
};
