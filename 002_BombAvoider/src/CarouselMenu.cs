/*
 * Shows a horizontal strip of menu items, passes input to the item at SelectedIndex, and scrolls
 * the strip so that item slides to a fixed anchor point. Layout, input and drawing all walk items
 * in the same order. Each starts at ZeroOrigin shifted left by SwapDistance and steps by an item's
 * width plus Divider. Draw records the selected item's offset in BLPosition, and Update eases
 * SwapDistance toward it. Item content loads one item at a time through pendingItems, started in
 * LoadContent and advanced in Update.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using FloodedRenderEngine.RenderItems;
using Microsoft.Xna.Framework.Graphics;
using BombAvoider;


class CarouselMenu : GameScreen
{
    /// <summary>
    /// Items in display order, left to right; SelectedIndex indexes this list.
    /// </summary>
    protected List<MenuBase> items;
    /// <summary>
    /// Load queue: only the head item is loading at a time, and Update removes it once IsLoaded
    /// reports true, then starts the next.
    /// </summary>
    protected List<MenuBase> pendingItems;

    /// <summary>
    /// Scroll target: the selected item's offset from the strip start, written by Draw and chased
    /// by SwapDistance in Update.
    /// </summary>
    Vector2 BLPosition;

    public bool IsLocked;
    public int SelectedIndex;
    float Divider;

    /// <summary>
    /// Current scroll; only X is used, and the strip starts at ZeroOrigin.X minus this value.
    /// </summary>
    Vector2 SwapDistance;
    float OutOfSection;
    bool Backing;
    protected bool showHighlight;

    Rectangle RectangleBack;

    Vector2 ZeroOrigin;

    /// <summary>
    /// Static, so the texture is loaded once and shared by every menu instance.
    /// </summary>
    static Texture2D BacktexWhite;

    public CarouselMenu()
        : base()
    {
        items = new List<MenuBase>();
        pendingItems = new List<MenuBase>();

        showHighlight = false;
        IsLocked = false;

        // Runs before LoadContent, so the texture may still be null and RectangleBack keeps zero
        // size until LoadContent fills it in.
        LayoutItems();
    }

    /// <summary>
    /// Method : GetEntries
    /// Purpose: Gives the number of items in the menu
    /// </summary>
    /// <returns></returns>
    public int GetEntries()
    {
        return items.Count;
    }

    public override void LoadContent()
    {
        if (BacktexWhite == null)
            BacktexWhite = GetScreenManager().GetContent().Load<Texture2D>(Strings.Content2D.MessageBackCoveredWhite);

        RectangleBack.Width = (int)((float)BacktexWhite.Width * OptionsScreen.ScaleFactor2);
        RectangleBack.Height = (int)((float)BacktexWhite.Height * OptionsScreen.ScaleFactor2);

        foreach (MenuBase mc in items)
        {
            pendingItems.Add(mc);
        }

        if (pendingItems.Count > 0)
            pendingItems[0].OnLoad(GetScreenManager().GetContent());

        base.LoadContent();
    }

    public override void UnloadContent()
    {
        foreach (MenuBase mc in items)
        {
            mc.OnEnter();
        } 
        base.UnloadContent();
    }

    public override void LayoutItems()
    {
        base.LayoutItems();

        this.RectangleBack = new Rectangle((int)(50f * OptionsScreen.ScaleFactor2), (int)(50f * OptionsScreen.ScaleFactor2), 0, 0);

        if (BacktexWhite != null)
        {
            this.RectangleBack.Width = (int)((float)BacktexWhite.Width * OptionsScreen.ScaleFactor2);
            this.RectangleBack.Height = (int)((float)BacktexWhite.Height * OptionsScreen.ScaleFactor2);
        }


        Divider = (float)60 * OptionsScreen.ScaleFactor2;

        // X sits at 40% of the base width; Y vertically centers a block of three item rows (size
        // plus margin each) and one RowHeight, scaled.
        ZeroOrigin = new Vector2(SaveableGameComponent.BaseResolution.X * 0.4f, (SaveableGameComponent.BaseResolution.Y - ((MenuBase.ItemSize.Y
            + MenuBase.ItemMargin.Y) * 3f + MenuBase.RowHeight) * OptionsScreen.ScaleFactor2) * 0.5f);

        foreach (MenuBase mc in items)
        {
            mc.Refresh();
        }

    }

    /// <summary>
    /// Method : HandleInput
    /// Purpose: Handles the user input
    /// </summary>
    /// <param name="input"></param>
    public override void HandleInput(BasicEnemyShip input)
    {
        if (GetTransitionPosition() != 0f)
            return;

        bool FoundMarker;

        FoundMarker = false;
        Backing = false;

        // Same starting point as Draw, so the position handed to the selected item matches where
        // it is drawn.
        Vector2 Locator = new Vector2(ZeroOrigin.X - SwapDistance.X, ZeroOrigin.Y);

        OutOfSection = 0f;

        for (int i = 0; i < items.Count; i++)
        {
            MenuBase current = items[i];

            if ((SelectedIndex == i) && ((FoundMarker == false)))
            {
                FoundMarker = true;

                current.HandleInput(input, Locator);
            }

            Locator.X += (current.Width + Divider);

            OutOfSection += current.Width + Divider;
        }

        // The pad's cancel button, not a confirm button, triggers the OnSelectionConfirmed hook.
        if (input.IsCancelPressedOnPad(SaveableGameComponent.ActivePlayerIndex))
            OnSelectionConfirmed();

        base.HandleInput(input);
    }

    protected virtual void OnSelectionConfirmed()
    {
    }

    public override void Update(float elapsedTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
    {
        base.Update(elapsedTime, otherScreenHasFocus, coveredByOtherScreen);

        if ((otherScreenHasFocus == false) && (coveredByOtherScreen == false))
        {
            // Advances the load queue at most one item per frame, and only while this screen is
            // focused and uncovered.
            if (pendingItems.Count > 0 && pendingItems[0].IsLoaded())
            {
                pendingItems.RemoveAt(0);
                if (pendingItems.Count > 0)
                    pendingItems[0].OnLoad(GetScreenManager().GetContent());

            }

            for (int i = 0; i < items.Count; i++)
            {
                items[i].Update(elapsedTime);
            }

            // Moves at max(100, 5 × gap) pixels per second, clamped so it never overshoots.
            // Example: a gap of 400 at dt 0.016 gives speed 2000 and a step of 32.
            if (SwapDistance.X > this.BLPosition.X)
            {
                SwapDistance.X = Math.Max(this.BLPosition.X, SwapDistance.X - elapsedTime * Math.Max(100f, 5f * Math.Abs(this.BLPosition.X - SwapDistance.X)));
            }
            else if (SwapDistance.X < this.BLPosition.X)
            {
                SwapDistance.X = Math.Min(this.BLPosition.X, SwapDistance.X + elapsedTime * Math.Max(100f, 5f * Math.Abs(this.BLPosition.X - SwapDistance.X)));
            }
        }
    }

    public override void Draw(float elapsedTime)
    {
        base.Draw(elapsedTime);

        Vector2 Locator = new Vector2(ZeroOrigin.X - SwapDistance.X, ZeroOrigin.Y);

        float adjust = 0f;

        if (GetTransitionPosition() != 0f)
        {
            // Squared transition position; TransitionOff flips the sign. At t = 0.5 the offset is
            // 0.25 × 1.5 × base height.
            float ChangeCurve = (float)Math.Pow(GetTransitionPosition(), 2);

            if (GetScreenState() == ScreenState.TransitionOff)
            {
                ChangeCurve = -ChangeCurve;
            }

            adjust = ChangeCurve * SaveableGameComponent.BaseResolution.Y * 1.5f;
        }

        GetScreenManager().GetSpriteBatch().Begin();

        int index = 0;
        foreach (MenuBase mc in items)
        {
            Vector2 Position = Locator;

            bool isselected = false;

            if (GetTransitionPosition() != 0f)
            {
                Position.Y = Locator.Y + adjust;
                // The alternating sign sends neighbouring items in from above and below in turn.
                adjust = -adjust;
            }

            if (SelectedIndex == index)
            {
                // Equals the summed widths and dividers of the items before the selected one. When
                // SwapDistance reaches it, the selected item sits at ZeroOrigin.X, and the scroll
                // follows a new selection from the next Update.
                this.BLPosition = new Vector2((-ZeroOrigin.X) + Locator.X + SwapDistance.X, Locator.Y);

                isselected = true;
            }

            mc.Draw(GetScreenManager().GetSpriteBatch(), Position, isselected);
            
            Locator.X += (mc.Width + Divider);

            index++;
        }

        if (showHighlight)
        {
            GetScreenManager().GetSpriteBatch().Draw(BacktexWhite, RectangleBack, (Backing ? Color.Black * GetTransitionAlpha() : Color.White * GetTransitionAlpha()));
        }

        GetScreenManager().GetSpriteBatch().End();
    }
}
