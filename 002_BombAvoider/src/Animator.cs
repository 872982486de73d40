/*
 * Keeps a list of drawable sprites and text lines and fades them through a timed enter, hold and
 * exit cycle. The constructor starts in TransitionOn at position 1, and each Update moves the
 * position toward 0 at 2 per second. At 0 the state becomes Active, where timer counts down. When
 * the timer runs out, or HandleInput sees confirm or cancel, the state becomes TransitionOff,
 * which raises the position back to 1 and then clears IsRunning. Draw scales each drawable's alpha
 * by progress, which is 1 minus the position. Timed labels are handed to SoundManager once the
 * elapsed time reaches their time.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

partial class Animator
{
    public enum TransitionState
    {
        Receding
    }

    /// <summary>
    /// A pending label; its Text goes to SoundManager.PlayOnce on the first non-delayed Update
    /// where elapsed has reached Time, and the entry is then removed.
    /// </summary>
    private struct LabelEntry
    {
        public string Text;
        public float Time;
    }

    public bool IsRunning;
    private bool mIsPaused;
    public bool IsVisible;
    public TransitionState enterTransition;
    public TransitionState exitTransition;
    /// <summary>
    /// 1 means fully hidden and 0 fully shown; it is only moved during the TransitionOn and
    /// TransitionOff states.
    /// </summary>
    float mTransitionPosition;
    ScreenState mCurrTransitionState;
    /// <summary>
    /// Seconds left in the Active state; the float.MaxValue default keeps the animator Active until
    /// HandleInput starts the exit.
    /// </summary>
    public float timer;
    /// <summary>
    /// While positive, Update only subtracts the frame time and returns false, so transitions,
    /// drawables, labels and elapsed all wait.
    /// </summary>
    public float delay;
    float mTransitionSpeed;
    protected float elapsed;
    protected float progress;
    List<Animator.LabelEntry> mToasts;
    List<Renderable> mDrawables;
    bool mIsSetup;

    public Animator()
    {
        mToasts = new List<Animator.LabelEntry>();
        mDrawables = new List<Renderable>();

        IsRunning = true;

        // Start off active
        SetPaused(false);
        IsVisible = true;
        enterTransition = TransitionState.Receding;
        exitTransition = TransitionState.Receding;
        mCurrTransitionState = ScreenState.TransitionOn;
        mTransitionPosition = 1.0f;
        elapsed = 0;

        timer = float.MaxValue;

        mIsSetup = false;
        delay = 0.0f;
    }

    /// <summary>
    /// Passing true pauses and hides the animator; passing false unpauses and shows it. The paused
    /// flag is what Update returns, and HandleInput requires it to be set.
    /// </summary>
    public void SetPaused(bool is_active)
    {
        IsVisible = !is_active;
        mIsPaused = is_active;
    }

    /// <summary>
    /// Get the amout of the transition that is performaed...
    /// </summary>
    /// <returns>The alpha.</returns>
    public float GetProgress()
    {
        return progress;
    }

    public void AddSprite(Renderable aa)
    {
        mDrawables.Add(aa);
    }

    public void AddSprite(Vector2 textPos, Rectangle rect, Texture2D texture)
    {
        AddSprite(textPos, rect, false, texture);
    }

    public void AddSprite(Vector2 textPos, Rectangle rect, bool centered, Texture2D texture)
    {
        Renderable dp = new Renderable();
        dp.Position = textPos;

        dp.Params = default(DrawRequest);
        dp.Params.SourceRect = new Rectangle?(rect);
        dp.Params.Position = textPos;

        dp.Params.Origin = Vector2.One;
        dp.Params.Texture = texture;

        // Centering puts half the source size into Offset; for example, a 128x64 rect gives (64,
        // 32).
        if (centered)
        {
            dp.Params.Offset = new Vector2(rect.Width * 0.5f, rect.Height * 0.5f);
        }
        else
        {
            dp.Params.Offset = Vector2.Zero;
        }

        dp.Params.IsLayered = false;
        dp.Params.IsVisible = true;

        mDrawables.Add(dp);
    }

    /// <summary>
    /// Adds a line of text.
    /// </summary>
    /// <param name="textPos">Text position in pixels on the screen.</param>
    /// <param name="text">Text.</param>
    /// <param name="percentSize">Scale of the text.</param>
    /// <param name="font">Font used to draw the text.</param>
    public void AddText(Vector2 textPos, string text, float percentSize, SpriteFont font)
    {
        Renderable dp = new Renderable();
        dp.Position = textPos;

        dp.Params = default(DrawRequest);
        dp.Params.Position = textPos;

        // The size factor is stored in Origin on both axes, so 0.5 gives (0.5, 0.5).
        dp.Params.Origin = new Vector2(percentSize);
        dp.Params.Font = font;

        dp.Params.Offset = Vector2.Zero;
        dp.Params.IsLayered = false;
        dp.Params.Text = text;
        dp.Params.IsVisible = true;

        mDrawables.Add(dp);
    }

    /// <summary>
    /// Adds a label that is played once its time has been reached.
    /// </summary>
    /// <param name="message">Label text.</param>
    /// <param name="seconds">Time at which it is played.</param>
    public void AddLabel(string message, float seconds)
    {
        mToasts.Add(new Animator.LabelEntry() {Text = message, Time = seconds});
    }

    public void HandleInput(BasicEnemyShip input)
    {
        // Input can only start the exit after the enter fade has fully finished, no delay remains
        // and the animator is paused.
        if (mCurrTransitionState == ScreenState.Active && delay <= 0 && mIsPaused && mTransitionPosition == 0.0f)
        {
            if (input.IsCancelPressedOnPad(SaveableGameComponent.ActivePlayerIndex) || input.IsConfirmPressedOnPad(SaveableGameComponent.ActivePlayerIndex))
            {
                mCurrTransitionState = ScreenState.TransitionOff;
            }
        }
    }

    public virtual bool Update(float delta_time)
    {
        if (delay > 0)
        {
            delay -= delta_time;
            return false;
        }

        bool updateAlpha = false;
        TransitionState state = TransitionState.Receding;
        if (mCurrTransitionState == ScreenState.TransitionOn)
        {
            TransitionState curr_transition = enterTransition;
            if (curr_transition == TransitionState.Receding)
            {
                mTransitionSpeed = 2.0f;
            }
            state = enterTransition;
            updateAlpha = true;
            // At speed 2 the position falls from 1 to 0 in 0.5 seconds; Max stops it at exactly 0,
            // so the equality test below is reached.
            mTransitionPosition = System.Math.Max(0, mTransitionPosition - delta_time * mTransitionSpeed);

            if (mTransitionPosition == 0.0f)
            {
                mCurrTransitionState = ScreenState.Active;
            }
        }
        else if (mCurrTransitionState == ScreenState.TransitionOff)
        {
            TransitionState curr_transition = exitTransition;
            if (curr_transition == TransitionState.Receding)
            {
                mTransitionSpeed = 2.0f;
            }
            state = exitTransition;
            updateAlpha = true;
            mTransitionPosition = System.Math.Min(1, mTransitionPosition + delta_time * mTransitionSpeed);

            if (mTransitionPosition == 1.0f)
            {
                IsRunning = false;
            }
        }
        else if (mCurrTransitionState == ScreenState.Active)
        {
            // Only the Active state consumes the timer, so the time spent fading in does not count
            // against it.
            timer -= delta_time;

            if (timer < 0)
            {
                mCurrTransitionState = ScreenState.TransitionOff;
            }
        }

        foreach (Renderable p in mDrawables)
        {
            p.Update(delta_time);
        }

        if (mToasts.Count > 0)
        {
            // The loop walks backwards so that RemoveAt does not shift entries that have not been
            // checked yet.
            for (int i = mToasts.Count - 1; i >= 0; --i)
            {
                Animator.LabelEntry mt = mToasts[i];
                if (mt.Time <= elapsed)
                {
                    SoundManager.PlayOnce(SoundCue.Effect, mt.Text);
                    mToasts.RemoveAt(i);
                }
            }
        }

        if (updateAlpha)
        {
            TransitionState transition_state = state;
            if (transition_state == TransitionState.Receding)
            {
                // Progress is only refreshed during a transition, so while Active it keeps the 1.0
                // reached at the end of the fade-in.
                progress = 1.0f - mTransitionPosition;
            }
        }
        // Elapsed grows after the label check, so a label at time 0 plays on the first update
        // after any delay has run out.
        elapsed += delta_time;

        return mIsPaused;
    }

    public virtual void Draw(float delta_time, float draw_alpha, SpriteBatch spriteBatch)
    {
        foreach (Renderable p in mDrawables)
        {
            // For example, progress 0.5 and draw_alpha 0.8 draw every item at 0.4.
            p.Draw(progress * draw_alpha, spriteBatch);
        }
    }

    /// <summary>
    /// Release all of the resources used by the screen.
    /// </summary>
    public virtual void Reset()
    {
        // Only the content is cleared; the transition state, timer and IsRunning keep their
        // values.
        mDrawables.Clear();
        mToasts.Clear();
    }
}
