/*
 * Space quad-bomber variant: faster than the desert one, with base speed 1100, acceleration 800
 * and turn rate 1.5. It shares target leading, engage range 150 and four-shot bursts, and uses the
 * default explosion kind. Fire spawns plasma projectiles at its position and heading.
 */
using BombAvoider;
using Microsoft.Xna.Framework;

internal sealed class SpaceQuadBomber : TripleBomberVehicle
{
	public SpaceQuadBomber(Battlefield battlefield, Vector2 position, Vector2 direction) : base(position, direction, VehicleModel.QuadBomberSpace)
	{
		this.Controller = battlefield;
		this.BodyTileName = StringTable.Get(68829012);
		this.ShadowTileName = StringTable.Get(68828335);
		this.WheelTileName = StringTable.Get(68828305);
		this.BaseSpeed2 = 1100f;
		this.IsSuppressed();
		this.ExplosionKind = MenuButton.ButtonKind.Default;
		this.CanLeadTarget = true;
		this.EngageRange = 150f;
		this.Acceleration = 800f;
		this.TurnRate = 1.5f;
		this.BurstSize = 4;
		this.BurstRemaining = this.BurstSize;
	}

	protected override void Fire()
	{
		this.Controller.Spawn(this.Position, this.Heading, ProjectileKind.Plasma);
	}
}
