/*
 * Plain spawn record: a slot, the vehicle model kept as its integer value, and a speed that is 0
 * from the two-argument constructor. Position and destination start at Vector2.Zero.
 */
using FarseerPhysics;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Dynamics.Contacts;
using FarseerPhysics.Factories;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using FloodedRenderEngine;
using BombAvoiderData;

internal sealed class VehicleSpawn
{
    public int Slot;
    public int ModelId;
    public float Speed;
    public Vector2 Position = Vector2.Zero;
    public Vector2 Destination = Vector2.Zero;
    
    public VehicleSpawn(int slot, BombAvoider.VehicleModel model) : this(slot, 0f, model)
    {
    }
    
    public VehicleSpawn(int slot, float speed, BombAvoider.VehicleModel model)
    {
        Slot = slot;
        Speed = speed;
        ModelId = (int)model;
    }
}
