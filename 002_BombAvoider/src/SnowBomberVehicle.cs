using Microsoft.Xna.Framework;
using BombAvoider;
using FloodedRenderEngine.SceneItems.TileGridClasses;
using FloodedRenderEngine;

internal sealed class SnowBomberVehicle : MultiBomber2
{
	public SnowBomberVehicle(Battlefield parent, Vector2 pos, Vector2 expire)
		: base(pos, expire, VehicleModel.MultiBomberSnow)
	{
		Spawner = parent;
		// The tile name must be set before ConstructLightAvoider reads it.
		BodyTileName = StringTable.a(68825478);
		ConstructLightAvoider();
	}
}
