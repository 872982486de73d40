/*
 * Sets up a desert TripleBomberVehicle. It attaches the battlefield as the controller, sets a body
 * tile, and fixes its speed at 950, acceleration at 750, turn rate at 1.05 and engage range at
 * 150.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using BombAvoiderData;

class DesertBomber2 : TripleBomberVehicle
{
    public DesertBomber2(Battlefield battlefield, Vector2 position, Vector2 velocity) : base (position, velocity, BombAvoider.VehicleModel.TripleBomberDesert)
    {
        Controller = battlefield;
        this.BodyTileName = StringTable.a(68823031);

        this.BaseSpeed2 = 950f;
        this.IsSuppressed();
        this.CanLeadTarget = true;

        this.EngageRange = 150f;

        Acceleration = 750f;
        this.TurnRate = 1.05f;
    }

}
