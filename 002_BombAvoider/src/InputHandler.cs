/*
 * Keeps this-frame and last-frame snapshots of the keyboard and four gamepads and answers
 * edge-triggered questions by comparing the two. UpdateInput must run once per frame before any
 * query. It copies current into previous and reads fresh state, so a second call in the same frame
 * would make previous equal current and every new press would go unseen. The virtual helpers
 * combine keys, D-pad and left-stick directions. Their any-pad forms check all four pads, and
 * their OnPad forms check one pad but still accept keyboard keys.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;

public abstract class InputHandler
{
    public KeyboardState CurrentKeyboard;

    public KeyboardState PreviousKeyboard;

    /// <summary>
    /// Indexed by PlayerIndex value 0 to 3; an idx outside that range throws.
    /// </summary>
    public readonly GamePadState[] CurrentGamePad;

    public readonly GamePadState[] PreviousGamePad;

    public readonly bool[] ButtonConsumed;

    public InputHandler()
    {
        this.CurrentKeyboard = default(KeyboardState);
        this.PreviousKeyboard = default(KeyboardState);
        this.CurrentGamePad = new GamePadState[4];
        this.PreviousGamePad = new GamePadState[4];
    }

    public void UpdateInput(float time)
    {
        this.PreviousKeyboard = this.CurrentKeyboard;
        this.CurrentKeyboard = Keyboard.GetState();

        for (int i = 0; i < 4; i++)
        {
            this.PreviousGamePad[i] = this.CurrentGamePad[i];
            this.CurrentGamePad[i] = GamePad.GetState((PlayerIndex)i);
        }
    }

    /// <summary>
    /// Reports the lowest-numbered pad with a fresh press of button. idx is 0 when nothing matched,
    /// so check the return value before using it.
    /// </summary>
    public bool TryGetPressedPad(Buttons button, out int idx)
    {
        for (int i = 0; i < 4; i++)
        {
            if (this.WasPadButtonPressed(button, i))
            {
                idx = i;
                return true;
            }
        }
        idx = 0;
        return false;
    }

    /// <summary>
    /// True only on the frame the button goes from up to down; holding it returns false after that.
    /// </summary>
    public bool WasPadButtonPressed(Buttons button, int idx)
    {
        if (this.CurrentGamePad[idx].IsButtonDown(button) && this.PreviousGamePad[idx].IsButtonUp(button))
        {
            return true;
        }
        return false;
    }

    public bool WasButtonPressedOnAnyPad(Buttons button)
    {
        for (int i = 0; i < 4; i++)
        {
            if (this.WasPadButtonPressed(button, i))
            {
                return true;
            }
        }
        return false;
    }

    public bool IsPadButtonDown(Buttons button, int idx)
    {
        if (this.CurrentGamePad[idx].IsButtonDown(button))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Mirror of the press test: true only on the frame the button comes back up.
    /// </summary>
    public bool WasPadButtonReleased(Buttons button, int idx)
    {
        if (this.CurrentGamePad[idx].IsButtonUp(button) && this.PreviousGamePad[idx].IsButtonDown(button))
        {
            return true;
        }
        return false;
    }

    public bool WasButtonReleasedOnAnyPad(Buttons button)
    {
        for (int i = 0; i < 4; i++)
        {
            if (this.WasPadButtonReleased(button, i))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Same edge test as the pads, applied to the keyboard snapshots.
    /// </summary>
    public bool WasKeyPressed(Keys key)
    {
        if (this.CurrentKeyboard.IsKeyDown(key) && this.PreviousKeyboard.IsKeyUp(key))
        {
            return true;
        }
        return false;
    }

    public virtual bool IsUpPressed()
    {
        // XNA reports the left stick pushed past its threshold as the LeftThumbstick buttons, so a
        // stick flick counts like a D-pad press.
        return this.WasKeyPressed(Keys.Up) || this.WasButtonPressedOnAnyPad(Buttons.DPadUp) || this.WasButtonPressedOnAnyPad(Buttons.LeftThumbstickUp);
    }

    public virtual bool IsUpPressedOnPad(int idx)
    {
        return this.WasKeyPressed(Keys.Up) || this.WasPadButtonPressed(Buttons.DPadUp, idx) || this.WasPadButtonPressed(Buttons.LeftThumbstickUp, idx);
    }

    public virtual bool IsDownPressed()
    {
        return this.WasKeyPressed(Keys.Down) || this.WasButtonPressedOnAnyPad(Buttons.DPadDown) || this.WasButtonPressedOnAnyPad(Buttons.LeftThumbstickDown);
    }

    public virtual bool IsDownPressedOnPad(int idx)
    {
        return this.WasKeyPressed(Keys.Down) || this.WasPadButtonPressed(Buttons.DPadDown, idx) || this.WasPadButtonPressed(Buttons.LeftThumbstickDown, idx);
    }

    public virtual bool IsRightPressed()
    {
        return this.WasKeyPressed(Keys.Right) || this.WasButtonPressedOnAnyPad(Buttons.DPadRight) || this.WasButtonPressedOnAnyPad(Buttons.LeftThumbstickRight);
    }

    public virtual bool IsRightPressedOnPad(int idx)
    {
        return this.WasKeyPressed(Keys.Right) || this.WasPadButtonPressed(Buttons.DPadRight, idx) || this.WasPadButtonPressed(Buttons.LeftThumbstickRight, idx);
    }

    public virtual bool IsLeftPressed()
    {
        return this.WasKeyPressed(Keys.Left) || this.WasButtonPressedOnAnyPad(Buttons.DPadLeft) || this.WasButtonPressedOnAnyPad(Buttons.LeftThumbstickLeft);
    }

    public virtual bool IsLeftPressedOnPad(int idx)
    {
        return this.WasKeyPressed(Keys.Left) || this.WasPadButtonPressed(Buttons.DPadLeft, idx) || this.WasPadButtonPressed(Buttons.LeftThumbstickLeft, idx);
    }

    public virtual bool IsConfirmPressed()
    {
        return this.WasKeyPressed(Keys.Space) || this.WasKeyPressed(Keys.Enter) || this.WasButtonPressedOnAnyPad(Buttons.A) || this.WasButtonPressedOnAnyPad(Buttons.Start);
    }

    public virtual bool IsConfirmPressedOnPad(int idx)
    {
        return this.WasKeyPressed(Keys.Space) || this.WasKeyPressed(Keys.Enter) || this.WasPadButtonPressed(Buttons.A, idx) || this.WasPadButtonPressed(Buttons.Start, idx);
    }

    public virtual bool IsCancelPressed()
    {
        return this.WasKeyPressed(Keys.Escape) || this.WasKeyPressed(Keys.B) || this.WasButtonPressedOnAnyPad(Buttons.B) || this.WasButtonPressedOnAnyPad(Buttons.Back);
    }

    /// <summary>
    /// Unlike IsCancelPressed, the per-pad form does not accept the B key.
    /// </summary>
    public virtual bool IsCancelPressedOnPad(int idx)
    {
        return this.WasKeyPressed(Keys.Escape) || this.WasPadButtonPressed(Buttons.B, idx) || this.WasPadButtonPressed(Buttons.Back, idx);
    }
}
