/*
 * Abstract base for world objects. It holds an enabled flag and a position that subclasses read
 * and write, and declares Update, Draw and Reset, which every subclass must supply.
 */
using FarseerPhysics;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Dynamics.Contacts;
using FarseerPhysics.Factories;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using FloodedRenderEngine;
using BombAvoiderData;

internal abstract class GameObject
{
    public bool IsEnabled;
    public Vector2 position;
    public abstract void Update(float elapsed);
    public abstract void Draw(float elapsed, SpriteBatch spriteBatch);
    public abstract void Reset();
    protected GameObject()
    {
    }
}
