using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

#pragma warning disable 1591

/// <summary>
/// A pool of collectible items that reuses inactive ones.
/// </summary>
sealed class ActorPool : List<CollectibleItem>
{
    /// <summary>
    /// Only valid after Update. It counts the items that were active during that pass.
    /// </summary>
    public int activeCount;

    /// <summary>
    /// Initializes a new instance of the <see cref="ActorPool"/> class.
    /// </summary>
    public ActorPool()
    {
    }

    /// <summary>
    /// Activates an item at the given position, creating one if none is free.
    /// </summary>
    /// <param name="position">The position.</param>
    public void Spawn(Vector2 position)
    {
        // The first inactive item is reused. A new one is added only when all are in use, so the
        // list never shrinks.
        foreach (CollectibleItem item in this)
        {
            if (!item.IsActive)
            {
                item.ResetPosition(position);
                return;
            }
        }

        Add(new CollectibleItem(position));
    }

    /// <summary>
    /// Updates the active items and counts them.
    /// </summary>
    /// <param name="elapsedTime">The elapsed time.</param>
    public void Update(float elapsedTime)
    {
        activeCount = 0;

        foreach (CollectibleItem item in this)
        {
            if (item.IsActive)
            {
                item.Update(elapsedTime);
                activeCount++;
            }
        }
    }

    /// <summary>
    /// Draws the active items.
    /// </summary>
    /// <param name="elapsedTime">The elapsed time.</param>
    /// <param name="spriteBatch">The sprite batch.</param>
    public void Draw(float elapsedTime, SpriteBatch spriteBatch)
    {
        foreach (CollectibleItem item in this)
        {
            if (item.IsActive)
            {
                item.Draw(elapsedTime, spriteBatch);
            }
        }
    }
}
