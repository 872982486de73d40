/*
 * Configures a Bomber for the snow single-bomber model, with its own body tile, speed, engage
 * range, acceleration and turn rate.
 */
using BombAvoider;
using Microsoft.Xna.Framework;
using System;

sealed class SnowBomber : Bomber
{
	public SnowBomber(Battlefield battlefield, Vector2 start, Vector2 target) : base(start, target, VehicleModel.SingleBomberSnow)
	{
		this.battlefield = battlefield;
		this.bodyTileName = "Single Gunship AI";
		this.baseSpeed = 750f;
		base.IsSuppressed();
		this.EngageRange = 220f;
		this.Acceleration = 700f;
		this.TurnRate = 1.05f;
	}
}
