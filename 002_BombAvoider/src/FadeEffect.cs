using System;
using Microsoft.Xna.Framework;

/// <summary>
/// Effect that fades in, stays for a while and fades out
/// </summary>
internal sealed class FadeEffect
{
    /// <summary>
    /// Is the effect still showing?
    /// </summary>
    public bool IsActive;

    /// <summary>
    /// Position of the effect
    /// </summary>
    public Vector2 Position;

    /// <summary>
    /// Current tint
    /// </summary>
    public Color Tint;

    /// <summary>
    /// Time left before fading out
    /// </summary>
    private float timeLeft;

    /// <summary>
    /// Current alpha
    /// </summary>
    private float alpha;

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="position">position</param>
    public FadeEffect(Vector2 position)
    {
        Reset(position);
    }

    /// <summary>
    /// Restarts the effect at the given position
    /// </summary>
    public void Reset(Vector2 position)
    {
        IsActive = true;
        this.Position = position;
        this.alpha = 0f;
        // Holds at full alpha for 5 seconds counted from the reset, fade-in included.
        this.timeLeft = 5f;
    }

    /// <summary>
    /// Updates alpha and tint
    /// </summary>
    public void Update(float elapsedTime)
    {
        // The fade-out starts only once timeLeft drops below zero; the effect is inactive once
        // alpha reaches exactly zero.
        if (this.timeLeft < 0f)
        {
            // Fades out over one second, from 1 to 0 at one unit per second.
            this.alpha = Math.Max(0f, this.alpha - elapsedTime);

            if (this.alpha == 0f)
            {
                IsActive = false;
            }
        }
        else
        {
            // Fades in six times faster than it fades out, reaching full alpha in about 1/6
            // second.
            this.alpha = Math.Min(1f, this.alpha + elapsedTime * 6f);
        }

        this.timeLeft -= elapsedTime;
        // Tint is capped at 80% white; at alpha 0.5 it is white times 0.4.
        this.Tint = Color.White * 0.8f * this.alpha;
    }
}
