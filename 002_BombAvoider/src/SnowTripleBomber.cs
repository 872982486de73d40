/*
 * Sets up the snow variant of the triple bomber by giving it its controller, body tile and fixed
 * speed, acceleration, turn-rate and targeting values on top of the base vehicle setup.
 */
using BombAvoider;
using Microsoft.Xna.Framework;

sealed class SnowTripleBomber : TripleBomberVehicle
{
    public SnowTripleBomber(Battlefield player, Vector2 start_pos, Vector2 in_direction) : base(start_pos, in_direction, VehicleModel.TripleBomberSnow)
    {
        Controller = player;
        BodyTileName = StringTable.Get(68822885);
        BaseSpeed2 = 900;
        IsSuppressed();
        CanLeadTarget = true;
        EngageRange = 150;
        Acceleration = 750;
        TurnRate = 1.05f;
    }
}
