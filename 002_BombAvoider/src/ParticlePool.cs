/*
 * Keeps SparkleEffect objects for reuse: Spawn recycles an inactive one or appends a new one, and
 * Update and Draw call only the active ones. Nothing here removes entries, so the list grows to
 * the most effects ever active at once.
 */
using System.Collections.Generic;
using FarseerPhysics;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Dynamics.Contacts;
using FarseerPhysics.Factories;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using FloodedRenderEngine;
using BombAvoiderData;

internal sealed class ParticlePool : List<SparkleEffect>
{
    public ParticlePool()
    {
    }
    
    /// <summary>
    /// The first inactive entry is reset in place and the method returns. A new SparkleEffect is
    /// allocated only when the list is empty or every entry is active.
    /// </summary>
    public void Spawn(Vector2 position, int variant)
    {
        using (List<SparkleEffect>.Enumerator enumerator = GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                SparkleEffect current = enumerator.Current;
                if (!current.IsActive)
                {
                    current.Reset(position, variant);
                    return;
                }
            }
        }
        Add(new SparkleEffect(position, variant));
    }
    
    public void Update(float elapsed)
    {
        using (List<SparkleEffect>.Enumerator enumerator = GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                SparkleEffect current = enumerator.Current;
                if (current.IsActive)
                {
                    current.Step(elapsed);
                }
            }
        }
    }
    
    public void Draw(float elapsed, SpriteBatch spriteBatch)
    {
        using (List<SparkleEffect>.Enumerator enumerator = GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                SparkleEffect current = enumerator.Current;
                if (current.IsActive)
                {
                    current.Draw(elapsed, spriteBatch);
                }
            }
        }
    }
}
