/*
 * Base class for a text menu label holding a string, bounds, a Pulse value and an Activated event.
 * Both constructors format the given string with one argument taken from StringTable. UpdateAlpha
 * moves Pulse towards 1 while highlighted and towards 0 otherwise, but only while the static
 * AnimationsEnabled flag is set. Draw2 draws the text centred on a point, red when selected, faded
 * by the screen's transition alpha. Handlers are added and removed with a lock-free
 * compare-and-swap loop.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Threading;

internal abstract class LabelBase {
    protected string Label;
    protected float Pulse;
    /// <summary>
    /// Static, so it is shared by all labels. It defaults to false, which leaves Pulse unchanged
    /// until it is set.
    /// </summary>
    public static bool AnimationsEnabled;
    public bool NeedsLayout;
    private EventHandler<ValueEventArgs> activated;
    protected float elapsed;
    protected Rectangle Bounds;

    public LabelBase(string a) {
        this.Bounds = Rectangle.Empty;
        // The argument replaces any {0} in a; braces in a that are not a valid placeholder make
        // string.Format throw.
        this.Label = string.Format(a, (object) StringTable.a(68825976));
    }

    public LabelBase(string a, Rectangle b) {
        this.Bounds = Rectangle.Empty;
        this.Bounds = b;
        this.Label = string.Format(a, (object) StringTable.a(68825976));
    }

    static LabelBase() {
    }

    public string GetLabel() {
        return this.Label;
    }

    public void SetLabel(string a) {
        this.Label = a;
    }

    public Rectangle GetBounds() {
        return this.Bounds;
    }

    public void SetBounds(Rectangle a) {
        this.Bounds = a;
    }

    /// <summary>
    /// Combines a with the current delegate and publishes the result only if no other thread
    /// changed the field in between; otherwise it retries with the newer value.
    /// </summary>
    public void AddActivated(EventHandler<ValueEventArgs> a) {
        EventHandler<ValueEventArgs> eventHandler1 = this.activated;
        EventHandler<ValueEventArgs> eventHandler2;
        do {
            eventHandler2 = eventHandler1;
            EventHandler<ValueEventArgs> eventHandler3 = (EventHandler<ValueEventArgs>) Delegate.Combine((Delegate) eventHandler2, (Delegate) a);
            eventHandler1 = Interlocked.CompareExchange<EventHandler<ValueEventArgs>>(ref this.activated, eventHandler3, eventHandler2);
        }
        while ((object) eventHandler1 != (object) eventHandler2);
    }

    /// <summary>
    /// Same loop using Delegate.Remove. Removing a handler that is not subscribed leaves the list
    /// as it was.
    /// </summary>
    public void RemoveActivated(EventHandler<ValueEventArgs> a) {
        EventHandler<ValueEventArgs> eventHandler1 = this.activated;
        EventHandler<ValueEventArgs> eventHandler2;
        do {
            eventHandler2 = eventHandler1;
            EventHandler<ValueEventArgs> eventHandler3 = (EventHandler<ValueEventArgs>) Delegate.Remove((Delegate) eventHandler2, (Delegate) a);
            eventHandler1 = Interlocked.CompareExchange<EventHandler<ValueEventArgs>>(ref this.activated, eventHandler3, eventHandler2);
        }
        while ((object) eventHandler1 != (object) eventHandler2);
    }

    /// <summary>
    /// a reaches the handlers inside ValueEventArgs; with no subscribers nothing happens.
    /// </summary>
    protected internal virtual void OnActivated(int a) {
        if (this.activated == null)
            return;
        this.activated((object) this, new ValueEventArgs(a));
    }

    public virtual void UpdateAlpha(MenuScreen a, bool b, float c) {
        if (LabelBase.AnimationsEnabled) {
            // c is elapsed seconds, so a full change from 0 to 1 takes 0.25 s. The result is
            // clamped to [0, 1].
            float num = c * 4f;
            if (b)
                this.Pulse = Math.Min(this.Pulse + num, 1f);
            else
                this.Pulse = Math.Max(this.Pulse - num, 0.0f);
        }

        // Cleared on every call, whether or not animations are enabled.
        this.NeedsLayout = false;
    }

    public virtual void Draw2(MenuScreen a, Vector2 b, bool c, float d) {
        this.elapsed += d;
        Color color = c ? Color.Red : Color.Black;
        color = this.activated != null
            ? color * a.GetTransitionAlpha()
            : color * Math.Min(1f, (float) a.GetTransitionAlpha());
        float num1 = 1f;
        ScreenManager kt = a.GetScreenManager();
        SpriteBatch spriteBatch = kt.GetSpriteBatch();
        SpriteFont lf = kt.GetFont();
        float num2 = 0.7f * num1;
        // Putting the origin at half the measured text size centres the text on b, drawn at scale
        // 0.7.
        Vector2 origin = (Vector2) lf.MeasureString(this.Label) * 0.5f;
        spriteBatch.DrawString(lf, this.Label, b, color, 0.0f, origin, num2, SpriteEffects.None, 0.0f);
    }

    /// <summary>
    /// Size comes from Bounds only, not from the measured text, so empty Bounds give (0, 0).
    /// </summary>
    public virtual Vector2 GetSize() {
        return new Vector2((float) this.Bounds.Width, (float) this.Bounds.Height);
    }
}
