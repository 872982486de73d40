/*
 * Sets up a Bomber with this plane's body and shadow tile names, base speed 800, engage range 120,
 * turn rate 1.2 and acceleration 350. It keeps the Battlefield so that each Fire spawns a bomb at
 * the current position and heading.
 */
using FarseerPhysics;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Dynamics.Contacts;
using FarseerPhysics.Factories;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using FloodedRenderEngine;
using BombAvoiderData;

internal sealed class BomberPlane : Bomber
{
    public BomberPlane(Battlefield battlefield, Vector2 start, Vector2 end) : base(start, end, BombAvoider.VehicleModel.SingleBomberSpace)
    {
        this.battlefield = battlefield;
        bodyTileName = StringTable.a(68827715);
        shadowTileName = StringTable.a(68828064);
        baseSpeed = 800f;
        IsSuppressed();
        ExplosionKind = MenuButton.ButtonKind.Standard;
        EngageRange = 120f;
        TurnRate = 1.2f;
        Acceleration = 350f;
    }

    protected override void Fire()
    {
        battlefield.Spawn(Position, Heading, ProjectileKind.Bomb);
    }
}
