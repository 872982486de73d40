/*
 * Builds a MultiBomber2 with the desert model and keeps the given Battlefield as its Spawner.
 */
using Microsoft.Xna.Framework;
using BombAvoider;

internal sealed class DesertMultiBomber : MultiBomber2
{
	public DesertMultiBomber(Battlefield parent, Vector2 pos, Vector2 expire)
		: base(pos, expire, VehicleModel.MultiBomberDesert)
	{
		Spawner = parent;
		ConstructLightAvoider();
	}
}
