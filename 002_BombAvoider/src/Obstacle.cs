/*
 * A one-shot blast hazard: each Spawn runs the base spawn, applies DamageNearby at once and
 * deactivates, so the hazard acts only during that call. Tick and Render are empty, leaving it
 * with no per-frame behaviour or drawing.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;

using FloodedRenderEngine;
using FloodedRenderEngine.SceneItems;
using FloodedRenderEngine.SceneItems.TileGridClasses;
using FloodedRenderEngine.Helpers;

using FarseerPhysics;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Dynamics.Contacts;
using FarseerPhysics.Dynamics.Joints;
using FarseerPhysics.Factories;
using FarseerPhysics.Collision;
using FarseerPhysics.Controllers;
using FarseerPhysics.Collision.Shapes;

internal sealed class Obstacle : HazardBase
{
    public Obstacle(SpriteList owner, Microsoft.Xna.Framework.Vector2 position, float rotation) : base(owner, position, rotation, ProjectileKind.Blast)
    {
    }

    public override void Spawn(Microsoft.Xna.Framework.Vector2 position, float rotation)
    {
        base.Spawn(position, rotation);
        this.DamageNearby();
        this.Deactivate();
    }

    /// <summary>
    /// Nothing to advance, because the hazard is already inactive once Spawn returns.
    /// </summary>
    public override void Tick(float time)
    {
    }

    public override void Render(float time, SpriteBatch spriteBatch)
    {
    }
}
