/*
 * Space mine-plane variant: stores its launcher and tile names before IsSuppressed and uses the
 * default explosion kind. Fire drops a mine at its Target.
 */
using BombAvoider;
using Microsoft.Xna.Framework;

internal sealed class SpaceMinePlane : MinePlaneEntity
{
	public SpaceMinePlane(ProjectileList launcher, Vector2 position, Vector2 direction) : base(position, direction, VehicleModel.MineSpacePlane)
	{
		this.launcher = launcher;
		this.bodyTileName = StringTable.Get(68825121);
		this.trailTileName = StringTable.Get(68825149);
		this.IsSuppressed();
		this.ExplosionKind = MenuButton.ButtonKind.Default;
	}

	protected override void Fire()
	{
		this.launcher.Spawn(this.Target, BombKind.Mine);
	}
}
