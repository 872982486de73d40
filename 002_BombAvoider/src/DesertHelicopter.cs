/*
 * Desert helicopter variant: sets its body tile name, runs IsSuppressed, then sets engage range to
 * 475 and base speed to 300. Fire launches rockets through the battlefield.
 */
using BombAvoider;
using Microsoft.Xna.Framework;

internal sealed class DesertHelicopter : HelicopterEnemy
{
	public DesertHelicopter(Battlefield battlefield, Vector2 position, Vector2 direction) : base(position, direction, VehicleModel.HelicopterDesert)
	{
		this.entities = battlefield;
		this.bodyTile = StringTable.Get(68826828);
		this.IsSuppressed();
		this.EngageRange = 475f;
		this.BaseSpeed = 300f;
	}

	protected override void Fire()
	{
		this.entities.Spawn(this.Position, this.Heading, ProjectileKind.Rocket);
	}
}
