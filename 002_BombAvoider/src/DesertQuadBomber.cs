/*
 * Desert quad-bomber variant: sets the battlefield, tile names and a base speed of 1000 before
 * IsSuppressed. It then enables target leading, engage range 150, acceleration 750, turn rate 1.05
 * and four-shot bursts.
 */
using BombAvoider;
using Microsoft.Xna.Framework;

internal sealed class DesertQuadBomber : TripleBomberVehicle
{
	public DesertQuadBomber(Battlefield battlefield, Vector2 position, Vector2 direction) : base(position, direction, VehicleModel.QuadBomberDesert)
	{
		this.Controller = battlefield;
		this.BodyTileName = StringTable.Get(68828935);
		this.ShadowTileName = StringTable.Get(68829027);
		this.WheelTileName = StringTable.Get(68829055);
		this.BaseSpeed2 = 1000f;
		this.IsSuppressed();
		this.CanLeadTarget = true;
		this.EngageRange = 150f;
		this.Acceleration = 750f;
		this.TurnRate = 1.05f;
		this.BurstSize = 4;
		this.BurstRemaining = this.BurstSize;
	}
}
