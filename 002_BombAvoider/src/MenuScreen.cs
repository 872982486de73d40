using System;
using System.Collections.Generic;
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Storage;

using FloodedRenderEngine;
using FloodedRenderEngine.Drawing;

/// <summary>
/// Basic menu screen holding a list of entries that can be selected with the keyboard or a gamepad.
/// </summary>
internal abstract class MenuScreen : GameScreen
{
    protected int selectedIndex = 0;

    // whether the screens behind this menu are faded out
    protected bool isTransitioning = false;

    // the menu entries for this menu. All deriving menu classes need direct access to this list
    protected List<LabelBase> entries = new List<LabelBase>();

    /// <summary>
    /// -1 means no pad player is active, which makes HandleInput fall back to the keyboard and
    /// shared confirm or cancel checks instead of per-pad input.
    /// </summary>
    protected int playerIndex = -1;

    public MenuScreen()
    {
        // The active player is read once when the menu is built, so a player change later does not
        // reach a menu that is already open.
        playerIndex = SaveableGameComponent.ActivePlayerIndex;
        isTransitioning = false;
        SetTransitionOnTime(0.5f);
        SetTransitionOffTime(0.5f);
    }

    protected List<LabelBase> GetEntries()
    {
        return entries;
    }

    protected void SetSelectedIndex(int entry)
    {
        selectedIndex = entry;
    }

    protected int GetSelectedIndex()
    {
        return selectedIndex;
    }

    /// <summary>
    /// Loads content
    /// </summary>
    public override void LoadContent()
    {
        // Reset is called before the base load, so any state it clears is ready before the base
        // content loads.
        Reset();

        base.LoadContent();
    }

    /// <summary>
    /// Responds to user input, changing the selected entry and accepting or cancelling the menu.
    /// </summary>
    public override void HandleInput(BasicEnemyShip input)
    {
        if (playerIndex > -1)
        {
            if (input.IsUpPressedOnPad(playerIndex))
            {
                // Move to the previous menu entry?
                selectedIndex--;

                // Stepping back past the first entry is undone, so the selection stops at 0
                // instead of wrapping.
                if (selectedIndex < 0)
                {
                    selectedIndex++;
                }
            }

            if (input.IsDownPressedOnPad(playerIndex))
            {
                // Move to the next menu entry?
                selectedIndex++;

                // Stepping past the last entry is undone, so the selection stops at Count - 1.
                // With an empty list the index becomes -1.
                if (selectedIndex >= entries.Count)
                {
                    selectedIndex--;
                }
            }

            // Confirm and cancel are only accepted when the transition alpha is near 0 or near 1,
            // so a half-faded menu cannot be confirmed or cancelled.
            if (GetTransitionAlpha() > 0.9f || GetTransitionAlpha() < 0.1f)
            {
                if (input.IsConfirmPressedOnPad(playerIndex))
                {
                    ActivateEntry(selectedIndex, playerIndex);
                    return;
                }
                if (input.IsCancelPressedOnPad(playerIndex))
                {
                    Cancel();
                    return;
                }
            }
        }
        else if (GetTransitionAlpha() > 0.9f || GetTransitionAlpha() < 0.1f)
        {
            // Move to the previous menu entry?
            if (input.IsUpPressed())
            {
                selectedIndex--;

                if (selectedIndex < 0)
                {
                    selectedIndex++;
                }
            }

            // Move to the next menu entry?
            if (input.IsDownPressed())
            {
                selectedIndex++;

                if (selectedIndex >= entries.Count)
                {
                    selectedIndex--;
                }
            }

            // accept or cancel the menu
            if (input.IsConfirmPressed())
            {
                // The keyboard path passes the current active player and not the playerIndex
                // field, which is -1 on this path.
                ActivateEntry(selectedIndex, SaveableGameComponent.ActivePlayerIndex);
                return;
            }
            if (input.IsCancelPressed())
            {
                Cancel();
            }
        }
    }

    /// <summary>
    /// Activates the selected entry. Deriving classes may override this.
    /// </summary>
    protected virtual void ActivateEntry(int entryIndex, int player)
    {
        // Activation uses selectedIndex and ignores entryIndex. Only an index inside the list
        // reaches OnActivated; any other activates nothing.
        if (entries.Count > selectedIndex)
        {
            entries[selectedIndex].OnActivated(player);
            return;
        }
    }

    /// <summary>
    /// Back entry selected. Deriving classes may override this.
    /// The default implementation exits this screen
    /// </summary>
    protected virtual void Cancel()
    {
        ExitScreen();
    }

    protected void OnCancelClicked(object sender, EventArgs e)
    {
        Cancel();
    }

    /// <summary>
    /// Updates the menu
    /// </summary>
    public override void Update(float time, bool previousScreenUpdated, bool nextScreenUpdated)
    {
        base.Update(time, previousScreenUpdated, nextScreenUpdated);

        // Update each nested menu entry.
        for (int i = 0; i < entries.Count; i++)
        {
            // Only the focused screen marks an entry as selected, so a menu behind another screen
            // shows no highlight.
            bool isSelected = IsActive() && i == selectedIndex;

            entries[i].UpdateAlpha(this, isSelected, time);
        }
    }

    public void Reset()
    {
    }

    /// <summary>
    /// Draws the menu
    /// </summary>
    /// <param name="time">Game time</param>
    public override void Draw(float time)
    {
        // Entries are laid out from the horizontal centre of the base resolution, starting 200
        // units down, one entry every 80 units.
        Vector2 position = new Vector2(SaveableGameComponent.BaseResolution.X * 0.5f, 200);

        if (isTransitioning)
        {
            GetScreenManager().DrawFade((1f - GetTransitionAlpha()) * 0.6f, 2);
        }

        // The alpha is squared so the slide eases in. At alpha 0.5 the offset is 0.25 × 10% of the
        // base height.
        float transitionOffset = (float)Math.Pow(GetTransitionAlpha(), 2);

        float vertTransitionOffset = SaveableGameComponent.BaseResolution.Y * 0.1f;

        // The sign of the slide depends on the transition direction. Forward transitions push the
        // entries down, and a plain transition-on pulls them up.
        if ((GetScreenState() == ScreenState.TransitionOn || GetScreenState() == ScreenState.TransitionOff) && IsExiting())
        {
            position.Y += transitionOffset * vertTransitionOffset;
        }
        else if (GetScreenState() == ScreenState.TransitionOff && !IsExiting())
        {
            position.Y -= transitionOffset * vertTransitionOffset;
        }
        else if (GetScreenState() == ScreenState.TransitionOn && IsJustLoaded())
        {
            position.Y += transitionOffset * vertTransitionOffset;
        }
        else if (GetScreenState() == ScreenState.TransitionOn)
        {
            position.Y -= transitionOffset * vertTransitionOffset;
        }

        for (int i = 0; i < entries.Count; i++)
        {
            LabelBase menuEntry = entries[i];

            bool isSelected = IsActive() && (i == selectedIndex);

            menuEntry.Draw2(this, position, isSelected, time);

            position.Y += 80f;
        }
    }
}
