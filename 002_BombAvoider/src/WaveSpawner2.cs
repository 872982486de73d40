using Microsoft.Xna.Framework;

/// <summary>
/// Barrier that opens while enemies are present and closes when they are gone
/// </summary>
internal sealed class WaveSpawner2 : AnimatedBarrier
{
    /// <summary>
    /// Number of waves
    /// </summary>
    public int WaveCount;

    /// <summary>
    /// Is the barrier no longer driven by the enemies?
    /// </summary>
    private bool isLocked;

    /// <summary>
    /// Was the barrier closed on request?
    /// </summary>
    private bool closeRequested;

    /// <summary>
    /// Constructor
    /// </summary>
    public WaveSpawner2(Vector2 position, bool isOpen, bool isVertical, string waveCount)
        : base(position, isOpen, isVertical)
    {
        // On a failed parse WaveCount becomes 0.
        int.TryParse(waveCount, out WaveCount);
        isLocked = false;
        this.closeRequested = false;
    }

    /// <summary>
    /// Opens or closes the barrier depending on the enemies present
    /// </summary>
    public override void Update(float elapsedTime)
    {
        if (!isLocked)
        {
            // With no enemies left, an open barrier closes; while unlocked, it follows the enemy
            // count every frame.
            if (GameWorld.AttackWaves.Count == 0)
            {
                if (IsOpen)
                {
                    base.Close();
                }
            }
            else if (!IsOpen)
            {
                // A barrier that was closed on request locks itself the next time enemies reopen
                // it, so it stops following them after that.
                if (this.closeRequested)
                {
                    isLocked = true;
                }

                base.Open();
            }
        }

        base.Update(elapsedTime);
    }

    /// <summary>
    /// Closes the barrier
    /// </summary>
    public new void Close()
    {
        // The flag is set before closing, so the next reopen by enemies locks the barrier.
        this.closeRequested = true;
        base.Close();
    }

    /// <summary>
    /// Opens the barrier for good
    /// </summary>
    public new void Open()
    {
        // Locking first stops Update from closing it again when the enemies are gone.
        isLocked = true;
        base.Open();
    }
}
