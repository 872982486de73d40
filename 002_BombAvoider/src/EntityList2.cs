using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;

/// <summary>
/// List of animators of which only the running ones are handled
/// </summary>
internal sealed class EntityList2
{
    /// <summary>
    /// Count of running entries in list
    /// </summary>
    public int ActiveCount;

    /// <summary>
    /// Were all running entries ready in the last update?
    /// </summary>
    public bool AllReady;

    /// <summary>
    /// Progress of the last drawn entry
    /// </summary>
    private float lastValue;

    /// <summary>
    /// The actual list
    /// </summary>
    private List<Animator> pList;

    /// <summary>
    /// Constructor
    /// </summary>
    public EntityList2()
    {
        this.pList = new List<Animator>();
        this.ActiveCount = 0;
    }

    /// <summary>
    /// Progress of the last drawn entry
    /// </summary>
    public float GetLastValue()
    {
        return lastValue;
    }

    /// <summary>
    /// Add item to list
    /// </summary>
    public void Add(Animator item)
    {
        this.pList.Add(item);
        // ActiveCount counts every added entry until the next Draw recomputes it from the running
        // ones.
        this.ActiveCount++;
    }

    /// <summary>
    /// Clear list
    /// </summary>
    public void Clear()
    {
        // ActiveCount is left unchanged here; Reset also zeroes it.
        this.pList.Clear();
    }

    /// <summary>
    /// Passes input to the first running entry
    /// </summary>
    public void ApplyInput(BasicEnemyShip input)
    {
        foreach (Animator animator in this.pList)
        {
            if (animator.IsRunning)
            {
                animator.HandleInput(input);
                // Only the first running entry gets input; later entries wait their turn.
                break;
            }
        }
    }

    /// <summary>
    /// Updates the first running entry
    /// </summary>
    public bool UpdateFirst(float elapsedTime)
    {
        bool updated = false;
        // Stays true when no entry is running, an empty list included.
        this.AllReady = true;

        foreach (Animator animator in this.pList)
        {
            if (animator.IsRunning)
            {
                // Only the first running entry is tested, so AllReady reflects that entry alone.
                if (this.AllReady && !animator.IsVisible && animator.delay <= 0f)
                {
                    this.AllReady = false;
                }

                updated = animator.Update(elapsedTime);
                break;
            }
        }

        return updated;
    }

    /// <summary>
    /// Draw all running entries
    /// </summary>
    public void Draw(float elapsedTime, float alpha, SpriteBatch spriteBatch)
    {
        this.ActiveCount = 0;

        foreach (Animator animator in this.pList)
        {
            if (animator.IsRunning)
            {
                this.ActiveCount++;
                // Ends up holding the progress of the last running entry in list order; it keeps
                // its old value when none are running.
                this.lastValue = animator.GetProgress();
                animator.Draw(elapsedTime, alpha, spriteBatch);
            }
        }
    }

    /// <summary>
    /// Resets and removes all entries
    /// </summary>
    public void Reset()
    {
        foreach (Animator animator in this.pList)
        {
            animator.Reset();
        }

        this.pList.Clear();
        this.ActiveCount = 0;
    }
}
