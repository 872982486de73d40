/*
 * EntityList is a pool of PhysicsCrate objects that reuses inactive crates before creating new
 * ones, and only updates and draws the active ones. MenuBase is a titled grid menu that reads
 * shared static assets set by LoadAssets. It fades in after OnLoad and lays out Buttons in
 * row-major or column-major cells. Directional pad input moves the selection across the grid, and
 * moving past the left or right edge hands off to the carousel. Draw assigns each item's GridCell
 * and grows Width, so selection relies on the layout from the most recent Draw.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Storage;

using FloodedRenderEngine;
using FloodedRenderEngine.Drawing;

sealed class EntityList : List<PhysicsCrate>
{
    public EntityList()
        : base()
    {
    }

    /// <summary>
    /// The first inactive crate with a matching tileName is reused through Place. A new crate is
    /// added only when none is free. For example, a list holding an active "A" and an inactive "A"
    /// reuses the second without growing.
    /// </summary>
    public void AddOrUpdate(Vector2 pos, string tileName, string otherTileName)
    {
        foreach (PhysicsCrate obj in this)
        {
            if (!obj.IsActive && obj.TileName == tileName)
            {
                obj.Place(pos);
                return;
            }
        }

        Add(new PhysicsCrate(pos, tileName, otherTileName));
    }

    /// <summary>
    /// Inactive crates stay in the list for reuse but are skipped here and in DrawAll.
    /// </summary>
    public void UpdateAll(float time)
    {
        foreach (PhysicsCrate crate in this)
        {
            if (crate.IsActive)
            {
                crate.Update(time);
            }
        }
    }

    public void DrawAll(float time, SpriteBatch sb)
    {
        foreach (PhysicsCrate crate in this)
        {
            if (crate.IsActive)
            {
                crate.Draw(time, sb);
            }
        }
    }
}

partial class MenuBase
{
    /// <summary>
    /// Drawn instead of the menu until OnLoad has run.
    /// </summary>
    private const string PlaceholderText = "...";

    public static Texture2D BackgroundTexture;
    public static Texture2D SelectorTexture;
    public static Texture2D LeftArrowTexture;
    public static Texture2D RightArrowTexture;

    /// <summary>
    /// Fade of the menu (0.0 - completely hidden, 1.0 completely shown)
    /// </summary>
    protected float fadeAmount;

    /// <summary>
    /// Width of the menu
    /// </summary>
    public float Width;

    /// <summary>
    /// Title of the menu
    /// </summary>
    protected string text;

    /// <summary>
    /// When set, Draw renders the title in black instead of TextColor.
    /// </summary>
    protected bool isHighlighted;

    /// <summary>
    /// Size of the title
    /// </summary>
    protected Vector2 textSize;

    /// <summary>
    /// Backing delegate for cancel handlers, changed only through AddHandler and RemoveHandler.
    /// </summary>
    private EventHandler<EventArgs> cancelled;

    protected bool isLoaded;

    /// <summary>
    /// Position the menu was last drawn at
    /// </summary>
    protected Vector2 lastPosition;

    protected List<Button> items;

    public static bool ShowShadow;

    public static Color TextColor;

    public static Color DisabledColor;

    public static float TextScale;

    public static float ItemSpacing;

    public static Vector2 Padding;

    public static SpriteFont Font;

    protected CarouselMenu cursor;

    /// <summary>
    /// Index into items of the selected item. clickPoint holds the grid cell last selected and is
    /// the origin for pad moves.
    /// </summary>
    protected int selectedItemIndex;

    protected Point clickPoint;

    public static Color BackgroundColor;

    /// <summary>
    /// RowMajor layout divides by columns, and ColumnMajor layout divides by rows. The one in use
    /// needs a positive value before items are laid out, because 0 throws DivideByZeroException.
    /// </summary>
    protected MenuLayout layout = MenuLayout.RowMajor;

    protected int columns = -1;

    protected int rows = -1;

    public MenuBase(string title, CarouselMenu carousel)
    {
        text = title;
        isLoaded = false;
        isHighlighted = false;
        fadeAmount = 0f;
        cursor = carousel;
        lastPosition = Vector2.Zero;
        items = new List<Button>();
    }

    /// <summary>
    /// Sizes are in base units and are multiplied by OptionsScreen.ScaleFactor2 when laid out.
    /// </summary>
    public static Vector2 ItemSize = new Vector2(150, 150);
    public static Vector2 ItemMargin = new Vector2(10, 10);
    public static float RowHeight = 80f;

    /// <summary>
    /// The loop reads the delegate, builds the combined delegate and swaps it in only if the field
    /// is unchanged. If another thread changed it in between, the loop retries from the new value.
    /// RemoveHandler works the same way.
    /// </summary>
    protected void AddHandler(EventHandler<EventArgs> handler)
    {
        EventHandler<EventArgs> currentHandler = cancelled;
        EventHandler<EventArgs> previousHandler;
        do
        {
            previousHandler = currentHandler;
            EventHandler<EventArgs> desiredHandler = (EventHandler<EventArgs>)Delegate.Combine(previousHandler, handler);
            currentHandler = Interlocked.CompareExchange(ref cancelled, desiredHandler, previousHandler);
        } while (currentHandler != previousHandler);
    }

    protected void RemoveHandler(EventHandler<EventArgs> handler)
    {
        EventHandler<EventArgs> currentHandler = cancelled;
        EventHandler<EventArgs> previousHandler;
        do
        {
            previousHandler = currentHandler;
            EventHandler<EventArgs> desiredHandler = (EventHandler<EventArgs>)Delegate.Remove(previousHandler, handler);
            currentHandler = Interlocked.CompareExchange(ref cancelled, desiredHandler, previousHandler);
        } while (currentHandler != previousHandler);
    }

    /// <summary>
    /// Whether the menu content has been loaded
    /// </summary>
    public bool IsLoaded() { return isLoaded; }

    #region static members

    /// <summary>
    /// Sets the statics shared by every menu. OnLoad and Draw read Font, so this must run before
    /// them. A failed load of either arrow texture is swallowed, leaving that field as it was.
    /// </summary>
    public static void LoadAssets(ContentManager content, SpriteFont font, bool showShadow,
                    Color backgroundColor, Color textColor, Color disabledColor,
                        float itemSpacing, float textScale, Vector2 padding)
    {
        BackgroundTexture = content.Load<Texture2D>(@"gfx/popup/m0");
        SelectorTexture = content.Load<Texture2D>(@"gfx/popup/m1");
        try
        {
            MenuBase.LeftArrowTexture = content.Load<Texture2D>(@"gfx/popup/background");
        }
        catch { }
        try
        {
            MenuBase.RightArrowTexture = content.Load<Texture2D>(@"gfx/popup/white");
        }
        catch { }
        Font = font;
        ShowShadow = showShadow;
        TextColor = textColor;
        DisabledColor = disabledColor;
        ItemSpacing = itemSpacing;
        TextScale = textScale;
        Padding = padding;
        BackgroundColor = backgroundColor;
    }

    #endregion

    /// <summary>
    /// Restarting fadeAmount at 0 makes Update fade the menu in again. Width is reset so the next
    /// Draw recomputes it.
    /// </summary>
    public virtual void OnLoad(ContentManager content)
    {
        if (text != null)
        {
            textSize = Font.MeasureString(text);
        }
        fadeAmount = 0f;
        isLoaded = true;
        Width = 0f;
    }

    public virtual void OnEnter()
    {
    }

    /// <summary>
    /// Lays out every item again and re-measures the title. Clearing Width lets the next Draw
    /// measure it from scratch.
    /// </summary>
    public virtual void Refresh()
    {
        foreach (Button item in items)
        {
            item.Layout();
        }
        if (text != null)
        {
            textSize = Font.MeasureString(text);
        }
        Width = 0f;
    }

    /// <summary>
    /// Only one direction is handled per call, in the order right, left, up, down. Each step is the
    /// selected item's span. For example, from clickPoint (1,0) with a 2-column item selected,
    /// right targets (3,0).
    /// </summary>
    public virtual void HandleInput(BasicEnemyShip input, Vector2 position)
    {
        if (!isLoaded)
        {
            return;
        }
        // Any subscribed cancel handler clears the highlight.
        if (cancelled != null)
        {
            isHighlighted = false;
        }
        if (items != null)
        {
            if (input.IsRightPressedOnPad(SaveableGameComponent.ActivePlayerIndex))
            {
                // With no items, left and right step by 1. Up and down require at least one item
                // because they index items.
                SelectCell(new Point(clickPoint.X + (items != null && items.Count > 0 ? items[selectedItemIndex].ColumnCount : 1), clickPoint.Y));
            }
            else if (input.IsLeftPressedOnPad(SaveableGameComponent.ActivePlayerIndex))
            {
                SelectCell(new Point(clickPoint.X - (items != null && items.Count > 0 ? items[selectedItemIndex].ColumnCount : 1), clickPoint.Y));
            }
            else if (items.Count > 0 && input.IsUpPressedOnPad(SaveableGameComponent.ActivePlayerIndex))
            {
                SelectCell(new Point(clickPoint.X, clickPoint.Y - (items != null ? items[selectedItemIndex].RowCount : 1)));
            }
            else if (items.Count > 0 && input.IsDownPressedOnPad(SaveableGameComponent.ActivePlayerIndex))
            {
                SelectCell(new Point(clickPoint.X, clickPoint.Y + (items != null ? items[selectedItemIndex].RowCount : 1)));
            }
        }

        // Items start one scaled RowHeight below the title, matching Draw.
        position.Y += RowHeight * OptionsScreen.ScaleFactor2;
        int cell = 0;
        int index = 0;
        foreach (Button item in items)
        {
            Vector2 itemPosition = Vector2.Zero;
            if (layout == MenuLayout.RowMajor)
            {
                // Row-major example: with columns 3, cell 4 and scale 1, the item sits 160 right
                // and 160 below the grid start.
                itemPosition.X = position.X + cell % columns * (ItemSize.X + ItemMargin.X) * OptionsScreen.ScaleFactor2;
                itemPosition.Y = position.Y + cell / columns * (ItemSize.Y + ItemMargin.Y) * OptionsScreen.ScaleFactor2;
            }
            else if (layout == MenuLayout.ColumnMajor)
            {
                itemPosition.Y = position.Y + cell % rows * (ItemSize.Y + ItemMargin.Y) * OptionsScreen.ScaleFactor2;
                itemPosition.X = position.X + cell / rows * (ItemSize.X + ItemMargin.X) * OptionsScreen.ScaleFactor2;
            }
            bool isSelected = false;
            if (selectedItemIndex == index)
            {
                isSelected = true;
            }
            // Positions are computed as in Draw, so each item's click area lines up with where it
            // was drawn.
            item.HandleClick(input, itemPosition, isSelected);
            // The running cell count advances by the item's area, so a 2×1 item uses two cells.
            cell += item.ColumnCount * item.RowCount;
            index++;
        }
    }

    /// <summary>Selects the item covering the given grid cell, or moves the carousel
    /// when the cell lies left or right of the grid.</summary>
    private void SelectCell(Point cell)
    {
        int maxColumn = 0;
        // A target left of column 0 moves the carousel back one entry, stopping at 0. clickPoint
        // and the selection stay as they were.
        if (cell.X < 0)
        {
            cursor.SelectedIndex = Math.Max(0, cursor.SelectedIndex - 1);
            return;
        }
        for (int i = 0; i < items.Count; i++)
        {
            Button item = items[i];
            // The target cell must lie within the item's rectangle, from GridCell up to GridCell
            // plus ColumnCount and RowCount.
            if (item.GridCell.X <= cell.X && item.GridCell.X + item.ColumnCount > cell.X &&
                item.GridCell.Y <= cell.Y && item.GridCell.Y + item.RowCount > cell.Y)
            {
                selectedItemIndex = i;
                clickPoint = cell;
                return;
            }
            // Records the right edge of the items checked so far.
            maxColumn = Math.Max(maxColumn, item.GridCell.X + item.ColumnCount);
        }
        // An unmatched cell at or beyond that edge advances the carousel, stopping at GetEntries()
        // - 1. Unmatched cells inside the grid, such as above the top row, change nothing.
        if (cell.X >= maxColumn)
        {
            cursor.SelectedIndex = Math.Min(cursor.GetEntries() - 1, cursor.SelectedIndex + 1);
        }
    }

    public virtual void Update(float time)
    {
        if (isLoaded && fadeAmount != 1f)
        {
            // The fade rises by three times the elapsed time and is capped at 1. With time 0.1 per
            // call it goes 0.3, 0.6, 0.9, 1.0.
            fadeAmount = Math.Min(1f, fadeAmount + time * 3f);
        }
    }

    public virtual void Draw(SpriteBatch sb, Vector2 position, bool hasFocus)
    {
        // The position is recorded even while the placeholder is shown.
        lastPosition = position;
        if (!isLoaded)
        {
            if (ShowShadow)
            {
                sb.DrawString(Font, PlaceholderText, position + new Vector2(-2f, 2f), Color.Black, 0f, Vector2.Zero, OptionsScreen.ScaleFactor2 * TextScale, SpriteEffects.None, 0f);
            }
            sb.DrawString(Font, PlaceholderText, position, TextColor, 0f, Vector2.Zero, OptionsScreen.ScaleFactor2 * TextScale, SpriteEffects.None, 0f);
            // The placeholder reports a fixed width of 150 scaled units.
            Width = 150f * OptionsScreen.ScaleFactor2;
            return;
        }

        Color color;
        if (text != null)
        {
            color = TextColor;
            if (isHighlighted)
            {
                color = Color.Black;
            }
            if (ShowShadow)
            {
                // The black shadow is drawn 2 units left and down before the text, so the text
                // lands on top of it.
                sb.DrawString(Font, text, position + new Vector2(-2f, 2f), Color.Black, 0f, Vector2.Zero, OptionsScreen.ScaleFactor2 * TextScale, SpriteEffects.None, 0f);
            }
            sb.DrawString(Font, text, position, color, 0f, Vector2.Zero, OptionsScreen.ScaleFactor2 * TextScale, SpriteEffects.None, 0f);
        }

        position.Y += RowHeight * OptionsScreen.ScaleFactor2;
        int cell = 0;
        int index = 0;
        foreach (Button item in items)
        {
            Vector2 itemPosition = Vector2.Zero;
            if (layout == MenuLayout.RowMajor)
            {
                // GridCell is assigned here, and SelectCell hit-tests against it. For example,
                // cell 4 becomes (1,1) in row-major with columns 3, and also (1,1) in column-major
                // with rows 3.
                item.GridCell = new Point(cell % columns, cell / columns);
                itemPosition.X = position.X + cell % columns * (ItemSize.X + ItemMargin.X) * OptionsScreen.ScaleFactor2;
                itemPosition.Y = position.Y + cell / columns * (ItemSize.Y + ItemMargin.Y) * OptionsScreen.ScaleFactor2;
            }
            else if (layout == MenuLayout.ColumnMajor)
            {
                item.GridCell = new Point(cell / rows, cell % rows);
                itemPosition.Y = position.Y + cell % rows * (ItemSize.Y + ItemMargin.Y) * OptionsScreen.ScaleFactor2;
                itemPosition.X = position.X + cell / rows * (ItemSize.X + ItemMargin.X) * OptionsScreen.ScaleFactor2;
            }
            // Width only grows, up to the right edge of the rightmost item including its margin.
            // OnLoad and Refresh reset it.
            if (itemPosition.X - position.X + item.ColumnCount * (ItemSize.X + ItemMargin.X) * OptionsScreen.ScaleFactor2 > Width)
            {
                Width = itemPosition.X - position.X + item.ColumnCount * (ItemSize.X + ItemMargin.X) * OptionsScreen.ScaleFactor2;
            }
            bool isSelected = false;
            // Items show as selected only when the menu has focus.
            if (hasFocus && selectedItemIndex == index)
            {
                isSelected = true;
            }
            item.Draw(sb, itemPosition, fadeAmount, isSelected);
            cell += item.ColumnCount * item.RowCount;
            index++;
        }
    }
}
