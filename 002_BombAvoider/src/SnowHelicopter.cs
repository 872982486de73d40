/*
 * Snow helicopter variant: sets its body tile name, runs IsSuppressed, then sets base speed to
 * 250. It keeps the inherited Fire.
 */
using BombAvoider;
using Microsoft.Xna.Framework;

internal sealed class SnowHelicopter : HelicopterEnemy
{
	public SnowHelicopter(Battlefield battlefield, Vector2 position, Vector2 direction) : base(position, direction, VehicleModel.HelicopterSnow)
	{
		this.entities = battlefield;
		this.bodyTile = StringTable.Get(68826665);
		this.IsSuppressed();
		this.BaseSpeed = 250f;
	}
}
