/*
 * A reusable pool of text-and-score particles kept in a list that only grows. Spawn restarts the
 * first particle that is not active, and appends a new particle only when every particle is in
 * use. UpdateAll advances only the active particles and recounts ActiveCount from them. DrawAll
 * draws the same active set, so it should run after UpdateAll in a frame.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Collections.Generic;

/// <summary>
/// A pool of reusable tile particles.
/// </summary>
internal sealed class EffectPool : List<TileParticle>
{
    /// <summary>
    /// Spawn adds one each call, and UpdateAll overwrites it with a fresh count of active
    /// particles.
    /// </summary>
    public int ActiveCount;

    /// <summary>
    /// Constructor
    /// </summary>
    public EffectPool()
    {
        ActiveCount = 0;
    }

    /// <summary>
    /// Add a new particle to pool
    /// </summary>
    public void Spawn(Vector2 position, int points)
    {
        Spawn(position, points, null);
        return;
    }
    public void Spawn(Vector2 position, int points, string text)
    {
        this.ActiveCount++;
        TileParticle current;

        // First-fit search: the earliest inactive entry is reused, so the list grows only when all
        // entries are in use.
        foreach (TileParticle pooled in this)
        {
            current = pooled;
            if (current.IsActive == false)
            {
                current.Reset(position, points, text);
                return;
            }
        }
        this.Add(new TileParticle(position, points, text));
        return;
    }

    /// <summary>
    /// Update all active particles in pool
    /// </summary>
    public void UpdateAll(float ElapsedTime)
    {
        // Rebuilt from scratch each update, which discards any counts that Spawn added since the
        // last update.
        this.ActiveCount = 0;
        TileParticle current;

        foreach (TileParticle pooled in this)
        {
            current = pooled;
            if (current.IsActive)
            {
                current.Update(ElapsedTime);
                this.ActiveCount++;
            }
        }
        return;
    }

    public void DrawAll(float ElapsedTime, SpriteBatch spriteBatch)
    {
        TileParticle current;

        foreach (TileParticle pooled in this)
        {
            current = pooled;
            if (current.IsActive)
            {
                current.Draw(ElapsedTime, spriteBatch);
            }
        }
        return;
    }
}
