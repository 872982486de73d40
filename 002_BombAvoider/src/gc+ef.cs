/*
 * Builds several menu and gameplay pieces that all read the shared tile atlas
 * OptionsScreen.ShallowMaterial, the StringTable and the BombAvoiderGame.mainScene and GameWorld
 * singletons. The menu side has a leaderboard panel that lists saved records, a button assembled
 * from two atlas tiles plus a label, and a popup confirm dialog. The dialog loads its assets on a
 * worker thread and reports accept or cancel through its own handler lists. The gameplay side has
 * two mines that start a countdown on the player's vehicle and point a fading arrow at themselves
 * from the camera edge when offscreen. It also has a one-shot scripted step that drives a boss
 * sequence, and a plane that drops mines at its target while trailing particles.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Menu entry that lists the Name and Level of every SaveSummary stored under item.Key, and rereads
/// that list after another screen has covered its own and closed again.
/// </summary>
internal sealed class LeaderboardPanel : MenuBase
{
    /// <summary>
    /// Only its Key is read here; it selects which record list LoadSummaries copies.
    /// </summary>
    private OptionsScreen.MenuItem item;
    /// <summary>
    /// Becomes true once Draw sees more than two screens open; the next Draw that sees exactly two
    /// screens reloads the list and clears it.
    /// </summary>
    private bool wasCovered = false;
    private bool isAlternate = false;
    private MenuLayout menuLayout;
    /// <summary>
    /// Snapshot drawn by Draw; it is cleared and refilled only by LoadSummaries, so a record added
    /// elsewhere appears only after a reload.
    /// </summary>
    private List<SaveSummary> summaries = new List<SaveSummary>();
    /// <summary>
    /// The base receives null, and the list is loaded at once so the first Draw already has rows.
    /// </summary>
    public LeaderboardPanel(OptionsScreen.MenuItem item, MenuLayout menuLayout, bool isAlternate, CarouselMenu menu) : base(null, menu)
    {
        this.isAlternate = isAlternate;
        this.menuLayout = menuLayout;
        this.item = item;
        this.LoadSummaries();
        this.wasCovered = false;
    }
    public override void OnLoad(Microsoft.Xna.Framework.Content.ContentManager content)
    {
        base.OnLoad(content);
    }
    public override void OnEnter()
    {
        base.OnEnter();
    }
    public override void HandleInput(BasicEnemyShip input, Microsoft.Xna.Framework.Vector2 position)
    {
        base.HandleInput(input, position);
    }
    public override void Refresh()
    {
        base.Refresh();
    }
    private void LoadSummaries()
    {
        // Clearing first keeps repeated reloads from appending duplicate rows.
        this.summaries.Clear();
        // ToArray copies the stored records into a new array before they are added to the
        // snapshot.
        this.summaries.AddRange(OptionsScreen.Reset().Records[this.item.Key].ToArray());
        // Assigning a non-null text makes Draw skip its fallback branch and draw the table
        // instead.
        this.text = StringTable.Get(68828849);
    }
    public override void Draw(Microsoft.Xna.Framework.Graphics.SpriteBatch spriteBatch, Microsoft.Xna.Framework.Vector2 position, bool selected)
    {
        base.Draw(spriteBatch, position, selected);
        // Width is reset every frame and then set by whichever branch draws. If the panel is not
        // loaded it stays 0 and the panel takes no space.
        this.Width = 0f;
        Microsoft.Xna.Framework.Color color = Microsoft.Xna.Framework.Color.White * this.fadeAmount;
        if (!this.isLoaded)
        {
            return;
        }
        if (this.text == null)
        {
            // Fallback when text is null: the same string is drawn twice, first in black shifted
            // (-2, 2) as a shadow and then in the menu colour on top.
            this.Width = 150f;
            spriteBatch.DrawString(MenuBase.Font, StringTable.Get(68828810), position + new Microsoft.Xna.Framework.Vector2(-2f, 2f), Microsoft.Xna.Framework.Color.Black, 0f, Microsoft.Xna.Framework.Vector2.Zero, OptionsScreen.ScaleFactor2 * MenuBase.TextScale, Microsoft.Xna.Framework.Graphics.SpriteEffects.None, 0f);
            spriteBatch.DrawString(MenuBase.Font, StringTable.Get(68828810), position, MenuBase.TextColor, 0f, Microsoft.Xna.Framework.Vector2.Zero, OptionsScreen.ScaleFactor2 * MenuBase.TextScale, Microsoft.Xna.Framework.Graphics.SpriteEffects.None, 0f);
            return;
        }
        // With ScaleFactor2 = 1, the arrow sits 80 below the given position, the first row 145
        // below it and each further row 40 lower, so row three starts at 225.
        position.Y = position.Y + 80f * OptionsScreen.ScaleFactor2;
        spriteBatch.Draw(MenuBase.RightArrowTexture, position, default(Microsoft.Xna.Framework.Rectangle?), color, 0f, Microsoft.Xna.Framework.Vector2.Zero, OptionsScreen.ScaleFactor2, Microsoft.Xna.Framework.Graphics.SpriteEffects.None, 0f);
        this.Width = (float)MenuBase.RightArrowTexture.Width * OptionsScreen.ScaleFactor2;
        Microsoft.Xna.Framework.Color textColor = color;
        float textScale = 0.8f * OptionsScreen.ScaleFactor2;
        // The X component separates the name column from the level column (290 at scale 1). The Y
        // component is the row pitch.
        Microsoft.Xna.Framework.Vector2 spacing = new Microsoft.Xna.Framework.Vector2(290f, 40f) * OptionsScreen.ScaleFactor2;
        Microsoft.Xna.Framework.Vector2 cursor = position;
        cursor.Y = cursor.Y + 65f * OptionsScreen.ScaleFactor2;
        for (int index = 0; index < this.summaries.Count; index = index + 1)
        {
            // Every row restarts 20 scaled pixels right of the arrow's X, because the previous row
            // moved the cursor to the level column.
            cursor.X = position.X + 20f * OptionsScreen.ScaleFactor2;
            SaveSummary summary = this.summaries[index];
            // Rows go through the main scene's own sprite batch and font, not the spriteBatch
            // argument.
            BombAvoiderGame.mainScene.GetSpriteBatch().DrawString(BombAvoiderGame.mainScene.GetFont(), summary.Name, cursor, textColor, 0f, Microsoft.Xna.Framework.Vector2.Zero, textScale, Microsoft.Xna.Framework.Graphics.SpriteEffects.None, 0f);
            cursor.X = cursor.X + spacing.X;
            BombAvoiderGame.mainScene.GetSpriteBatch().DrawString(BombAvoiderGame.mainScene.GetFont(), summary.Level.ToString(), cursor, textColor, 0f, Microsoft.Xna.Framework.Vector2.Zero, textScale, Microsoft.Xna.Framework.Graphics.SpriteEffects.None, 0f);
            cursor.Y = cursor.Y + spacing.Y;
        }
        // Exactly two open screens is treated as this panel's screen being on top. With counts 2,
        // 3, 2 over three frames, the second frame sets wasCovered and the third reloads once and
        // resets it.
        if (this.wasCovered)
        {
            if (BombAvoiderGame.mainScene.GetScreenCount() == 2)
            {
                this.LoadSummaries();
                this.wasCovered = false;
            }
        }
        else
        {
            if (BombAvoiderGame.mainScene.GetScreenCount() > 2)
            {
                this.wasCovered = true;
            }
        }
    }
}

/// <summary>
/// Desert variant of the triple formation: it keeps the battlefield as its shooter and assigns its
/// body tile name before the inherited IsSuppressed call runs.
/// </summary>
internal sealed class DesertFormation : TripleFormationVehicle
{
	public DesertFormation(Battlefield battlefield, Microsoft.Xna.Framework.Vector2 position, Microsoft.Xna.Framework.Vector2 target) : base(position, target, BombAvoider.VehicleModel.TripleFormationDesert)
	{
		this.shooter = battlefield;
		this.BodyTileName = StringTable.Get(68822243);
		this.IsSuppressed();
	}
}

/// <summary>
/// Mine hazard built from three atlas tiles (body, shadow, edge arrow). When it goes off it starts
/// the player vehicle's countdown instead of applying force.
/// </summary>
internal sealed class BlastMine : HazardBase
{
	/// <summary>
	/// Reused each frame by DrawOffscreen; only Position, Rotation and Tint change after
	/// construction.
	/// </summary>
	private DrawRequest arrow;
	/// <summary>
	/// Starts at 0, so the first DrawOffscreen call draws no arrow. It then rises by 3 per second
	/// up to 1, reaching full opacity after about 0.33 seconds.
	/// </summary>
	private float arrowAlpha = 0f;
	public BlastMine(SpriteList owner, Microsoft.Xna.Framework.Vector2 position, float angle) : base(owner, position, angle, ProjectileKind.BlastMine)
	{
		// Tier holds the atlas index of the mine tile, and the body rectangle is then read back
		// through that index.
		this.Tier = OptionsScreen.ShallowMaterial.GetTileByName(StringTable.Get(68820125)).TileIndex;
		Microsoft.Xna.Framework.Rectangle rectangle = OptionsScreen.ShallowMaterial.Tiles[this.Tier].SourceRectangle;
		// Half-size offsets centre each sprite on Position; a 64×48 tile gets an offset of (32,
		// 24).
		this.Sprite.Offset = new Microsoft.Xna.Framework.Vector2((float)rectangle.Width, (float)rectangle.Height) * 0.5f;
		this.Sprite.SourceRect = new Microsoft.Xna.Framework.Rectangle?(rectangle);
		rectangle = OptionsScreen.ShallowMaterial.GetTileByName(StringTable.Get(68820203)).SourceRectangle;
		this.ShadowSprite.Offset = new Microsoft.Xna.Framework.Vector2((float)rectangle.Width, (float)rectangle.Height) * 0.5f;
		this.ShadowSprite.SourceRect = new Microsoft.Xna.Framework.Rectangle?(rectangle);
		FloodedRenderEngine.SceneItems.TileGridClasses.MaterialTile tileByName = OptionsScreen.ShallowMaterial.GetTileByName(StringTable.Get(68820160));
		this.arrow = default(DrawRequest);
		this.arrow.Texture = OptionsScreen.ShallowMaterial.Texture;
		// Offset is passed as the rotation origin in DrawOffscreen, so the arrow turns about its
		// own centre.
		this.arrow.Offset = new Microsoft.Xna.Framework.Vector2((float)tileByName.SourceRectangle.Width * 0.5f, (float)tileByName.SourceRectangle.Height * 0.5f);
		this.arrow.IsLayered = false;
		this.arrow.Tint = Microsoft.Xna.Framework.Color.White;
		// This value fills the Vector2 scale slot of SpriteBatch.Draw in DrawOffscreen, so (1, 1)
		// draws the arrow at tile size.
		this.arrow.Origin = new Microsoft.Xna.Framework.Vector2(1f, 1f);
		this.arrow.SourceRect = new Microsoft.Xna.Framework.Rectangle?(tileByName.SourceRectangle);
		this.Radius = 29.6875f;
		this.Delay = 0.5f;
		// Timer begins at the full Delay of 0.5 seconds.
		this.Timer = this.Delay;
	}
	/// <summary>
	/// Only bodies whose UserData is a PlayerVehicle react, and only by starting its countdown.
	/// Elapsed time and force are ignored, and every other body is left alone.
	/// </summary>
	protected override void ApplyBlast(float elapsed, FarseerPhysics.Dynamics.Body body, Microsoft.Xna.Framework.Vector2 force)
	{
		if (body.UserData is PlayerVehicle)
		{
			PlayerVehicle vehicle = (PlayerVehicle)body.UserData;
			vehicle.BeginCountdown();
		}
	}
	protected override void PlayExplosion()
	{
		// One shock wave at the mine, then 30 particles with zero velocity from particle system
		// 15, then two one-shot effect sounds in the order shown.
		GameWorld.Effects.ShockWaves.Add(new FloodedRenderEngine.Drawing.FloodedEffects.AShockWave(0f, this.Position));
		FloodedRenderEngine.ParticleSystem particleSystem = FloodedRenderEngine.SceneManager.ParticleEffectManager.GetParticleSystem(15);
		for (int index = 0; index < 30; index++)
		{
			particleSystem.AddParticle(new Microsoft.Xna.Framework.Vector3(this.Position, 0f), Microsoft.Xna.Framework.Vector3.Zero);
		}
		SoundManager.PlayOnce(SoundCue.Effect, StringTable.Get(68817443));
		SoundManager.PlayOnce(SoundCue.Effect, StringTable.Get(68820534));
	}
	protected override void DrawOffscreen(float elapsed, Microsoft.Xna.Framework.Graphics.SpriteBatch spriteBatch)
	{
		// The base draw comes first so the edge arrow is layered over whatever the base draws.
		base.DrawOffscreen(elapsed, spriteBatch);
		Microsoft.Xna.Framework.Vector2 edgePoint;
		// The arrow appears only when the segment from the camera position to the mine meets the
		// camera bounds, with the crossing point returned in edgePoint.
		if (this.arrowAlpha > 0f && Turret.TrySegmentHitsBounds(((FloodedRenderEngine.SceneItem)GameWorld.Camera).Position, this.Position, out edgePoint))
		{
			Microsoft.Xna.Framework.Rectangle boundingRect = ((FloodedRenderEngine.SceneItem)GameWorld.Camera).BoundingRect;
			// Each axis is clamped inward by half the arrow size so the whole sprite stays inside
			// the view. With bounds X 0 to 800 and a 32-wide arrow, X = 5 becomes 16 and X = 790
			// becomes 784.
			if (edgePoint.X < (float)boundingRect.X + this.arrow.SourceRect.Value.Width * 0.5f)
			{
				edgePoint.X = (float)boundingRect.X + (float)this.arrow.SourceRect.Value.Width * 0.5f;
			}
			else
			{
				if (edgePoint.X > (float)boundingRect.Right - (float)this.arrow.SourceRect.Value.Width * 0.5f)
				{
					edgePoint.X = (float)boundingRect.Right - (float)this.arrow.SourceRect.Value.Width * 0.5f;
				}
			}
			if (edgePoint.Y < (float)boundingRect.Y + (float)this.arrow.SourceRect.Value.Height * 0.5f)
			{
				edgePoint.Y = (float)boundingRect.Y + (float)this.arrow.SourceRect.Value.Height * 0.5f;
			}
			else
			{
				if (edgePoint.Y > (float)boundingRect.Bottom - (float)this.arrow.SourceRect.Value.Height * 0.5f)
				{
					edgePoint.Y = (float)boundingRect.Bottom - (float)this.arrow.SourceRect.Value.Height * 0.5f;
				}
			}
			Microsoft.Xna.Framework.Vector2.Distance(edgePoint, this.Position);
			this.arrow.Position = edgePoint;
			// Atan2 gives the direction from the edge point to the mine. Subtracting π/2 makes the
			// unrotated arrow art face +Y: a mine straight to the right (angle 0) gives rotation
			// −π/2.
			float num = (float)System.Math.Atan2((double)(this.Position.Y - edgePoint.Y), (double)(this.Position.X - edgePoint.X));
			num -= 1.5707964f;
			this.arrow.Rotation = num;
			// Fading comes only from multiplying the white tint by arrowAlpha.
			this.arrow.Tint = Microsoft.Xna.Framework.Color.White * this.arrowAlpha;
			spriteBatch.Draw(this.arrow.Texture, this.arrow.Position, this.arrow.SourceRect, this.arrow.Tint, this.arrow.Rotation, this.arrow.Offset, this.arrow.Origin, Microsoft.Xna.Framework.Graphics.SpriteEffects.None, 0f);
		}
		// The fade-in advances on every call, whether or not the arrow was drawn this frame.
		this.arrowAlpha = System.Math.Min(1f, this.arrowAlpha + elapsed * 3f);
	}
}

internal sealed partial class MenuButton : Animator
{
	/// <summary>
	/// There are only three distinct values. Every other name is an alias, so Banner, RoundWin or
	/// Good compare equal to Primary, Bad and Warning to Secondary, and Boss to Tertiary.
	/// </summary>
	public enum ButtonKind
	{
		Primary,
		Secondary,
		Tertiary,
		Good = Primary, First = Primary, Default = Primary, Normal = Primary, Standard = Primary,
		b = Primary, Banner = Primary, Popup = Primary, RoundWin = Primary, Notice = Primary,
		Bad = Secondary, Warning = Secondary,
		Boss = Tertiary
	}
	/// <summary>
	/// The four rectangles are shared by all buttons and filled lazily from the atlas. A Width of 0
	/// means not yet looked up. SharedRect is the piece drawn to the right of the kind-specific
	/// piece.
	/// </summary>
	public static Microsoft.Xna.Framework.Rectangle SharedRect = Microsoft.Xna.Framework.Rectangle.Empty;
	public static Microsoft.Xna.Framework.Rectangle KindZeroRect = Microsoft.Xna.Framework.Rectangle.Empty;
	public static Microsoft.Xna.Framework.Rectangle KindOneRect = Microsoft.Xna.Framework.Rectangle.Empty;
	public static Microsoft.Xna.Framework.Rectangle KindTwoRect = Microsoft.Xna.Framework.Rectangle.Empty;
	private string label;
	private MenuButton.ButtonKind kind;
	/// <summary>
	/// Chooses the kind's rectangle, looking it up once, and places the shared piece right after
	/// it. The label goes at 28% of the combined width and 12% of the shared height. Tiles 60 and
	/// 200 wide with a shared height of 50 put the text at (72.8, 6).
	/// </summary>
	public MenuButton(string label, float startTime, MenuButton.ButtonKind kind)
	{
		this.label = label;
		this.kind = kind;
		Microsoft.Xna.Framework.Rectangle rectangle = Microsoft.Xna.Framework.Rectangle.Empty;
		if (kind == MenuButton.ButtonKind.Primary)
		{
			if (MenuButton.KindZeroRect.Width == 0)
			{
				MenuButton.KindZeroRect = OptionsScreen.ShallowMaterial.GetTileByName(StringTable.Get(68814617)).SourceRectangle;
			}
			rectangle = MenuButton.KindZeroRect;
		}
		if (kind == MenuButton.ButtonKind.Secondary)
		{
			if (MenuButton.KindOneRect.Width == 0)
			{
				MenuButton.KindOneRect = OptionsScreen.ShallowMaterial.GetTileByName(StringTable.Get(68814710)).SourceRectangle;
			}
			rectangle = MenuButton.KindOneRect;
		}
		if (kind == MenuButton.ButtonKind.Tertiary)
		{
			if (MenuButton.KindTwoRect.Width == 0)
			{
				MenuButton.KindTwoRect = OptionsScreen.ShallowMaterial.GetTileByName(StringTable.Get(68814675)).SourceRectangle;
			}
			rectangle = MenuButton.KindTwoRect;
		}
		// The shared piece is looked up whatever the kind. A value outside the three kinds leaves
		// rectangle Empty, so the shared piece starts at X 0.
		if (MenuButton.SharedRect.Width == 0)
		{
			MenuButton.SharedRect = OptionsScreen.ShallowMaterial.GetTileByName(StringTable.Get(68814004)).SourceRectangle;
		}
		this.AddSprite(new Microsoft.Xna.Framework.Vector2(0f, 0f), rectangle, OptionsScreen.ShallowMaterial.Texture);
		this.AddSprite(new Microsoft.Xna.Framework.Vector2((float)rectangle.Width, 0f), MenuButton.SharedRect, OptionsScreen.ShallowMaterial.Texture);
		this.AddText(new Microsoft.Xna.Framework.Vector2(((float)rectangle.Width + (float)MenuButton.SharedRect.Width) * 0.28f, (float)MenuButton.SharedRect.Height * 0.12f), label, 0.8f, BombAvoiderGame.mainScene.GetFont());
		// The animation clock starts at startTime rather than 0, and both transitions use the
		// Receding state.
		this.timer = startTime;
		this.SetPaused(false);
		base.enterTransition = Animator.TransitionState.Receding;
		base.exitTransition = Animator.TransitionState.Receding;
	}
	public override void Reset()
	{
		base.Reset();
		// The label was already handed to AddText in the constructor; this clears only the stored
		// field.
		this.label = null;
	}
}

/// <summary>
/// Adds nothing to AnimatedBarrier; all three arguments go straight to the base.
/// </summary>
internal sealed class InfoOverlay : AnimatedBarrier
{
	public InfoOverlay(Microsoft.Xna.Framework.Vector2 position, bool isOpen, bool isMirrored) : base(position, isOpen, isMirrored)
	{
	}
}

/// <summary>
/// Popup dialog. LoadContent starts a worker thread that loads the background, measures and places
/// the text, optionally loads an icon, and only then runs the base LoadContent. Input raises the
/// accepted or cancelled handlers with value, then exits the screen.
/// </summary>
internal sealed class ConfirmScreen : ScreenHost
{
	private Microsoft.Xna.Framework.Graphics.Texture2D backgroundTexture = null;
	private Microsoft.Xna.Framework.Graphics.Texture2D iconTexture = null;
	private bool showIcon = false;
	private string title;
	private string message;
	private Microsoft.Xna.Framework.Vector2 screenSize;
	private Microsoft.Xna.Framework.Vector2 messageSize;
	private Microsoft.Xna.Framework.Vector2 titleSize;
	private Microsoft.Xna.Framework.Vector2 titlePosition = Microsoft.Xna.Framework.Vector2.Zero;
	private Microsoft.Xna.Framework.Vector2 messagePosition = Microsoft.Xna.Framework.Vector2.Zero;
	private Microsoft.Xna.Framework.Vector2 cancelButtonPosition;
	private Microsoft.Xna.Framework.Vector2 acceptButtonPosition;
	private float buttonScale = 0.7f;
	/// <summary>
	/// -1 unless one of the longer constructors supplies it. It is handed back unchanged in both
	/// kinds of event arguments.
	/// </summary>
	private int value;
	private EventHandler<ValueEventArgs> accepted;
	private EventHandler<ValueEventArgs> cancelled;
	public ConfirmScreen(string title, string message)
	{
		// String.Replace needs a non-null message. The substitution happens here, before
		// LoadAssets measures the text, so all sizes use the replaced string.
		this.message = message.Replace(StringTable.Get(68825967), StringTable.Get(68825976));
		this.title = title;
		this.value = -1;
		this.SetPopup(true);
		this.SetTransitionOnTime(0.5f);
		this.SetTransitionOffTime(0.5f);
	}
	/// <summary>
	/// The two-argument constructor runs first (replace, popup flag, 0.5 s transitions), then value
	/// overwrites its -1.
	/// </summary>
	public ConfirmScreen(string title, string message, int value) : this(title, message)
	{
		this.value = value;
	}
	public ConfirmScreen(string title, string message, int value, bool showIcon) : this(title, message)
	{
		this.value = value;
		this.showIcon = showIcon;
	}
	/// <summary>
	/// Per dialog and possibly reduced by Draw. titleScale is static, so every dialog shares it.
	/// </summary>
	private float messageScale = 0.7f;
	private static float titleScale = 1f;
	/// <summary>
	/// Builds the combined delegate from the value just read and stores it only if the field still
	/// holds that value. If another thread changed it in between, the loop retries with the new
	/// list so no addition is lost.
	/// </summary>
	public void AddAccepted(EventHandler<ValueEventArgs> handler)
	{
		EventHandler<ValueEventArgs> eventHandler = this.accepted;
		EventHandler<ValueEventArgs> eventHandler2;
		do
		{
			eventHandler2 = eventHandler;
			EventHandler<ValueEventArgs> combined = (EventHandler<ValueEventArgs>)System.Delegate.Combine(eventHandler2, handler);
			eventHandler = System.Threading.Interlocked.CompareExchange<EventHandler<ValueEventArgs>>(ref this.accepted, combined, eventHandler2);
		}
		while (eventHandler != eventHandler2);
	}
	/// <summary>
	/// Same retry loop with Delegate.Remove. Removing a handler that is not present leaves the list
	/// as it was, and removing the last one sets the field to null.
	/// </summary>
	public void RemoveAccepted(EventHandler<ValueEventArgs> handler)
	{
		EventHandler<ValueEventArgs> eventHandler = this.accepted;
		EventHandler<ValueEventArgs> eventHandler2;
		do
		{
			eventHandler2 = eventHandler;
			EventHandler<ValueEventArgs> combined = (EventHandler<ValueEventArgs>)System.Delegate.Remove(eventHandler2, handler);
			eventHandler = System.Threading.Interlocked.CompareExchange<EventHandler<ValueEventArgs>>(ref this.accepted, combined, eventHandler2);
		}
		while (eventHandler != eventHandler2);
	}
	/// <summary>
	/// Same compare-and-swap loop as AddAccepted, applied to the cancel list.
	/// </summary>
	public void AddCancelled(EventHandler<ValueEventArgs> handler)
	{
		EventHandler<ValueEventArgs> eventHandler = this.cancelled;
		EventHandler<ValueEventArgs> eventHandler2;
		do
		{
			eventHandler2 = eventHandler;
			EventHandler<ValueEventArgs> combined = (EventHandler<ValueEventArgs>)System.Delegate.Combine(eventHandler2, handler);
			eventHandler = System.Threading.Interlocked.CompareExchange<EventHandler<ValueEventArgs>>(ref this.cancelled, combined, eventHandler2);
		}
		while (eventHandler != eventHandler2);
	}
	/// <summary>
	/// Same loop as RemoveAccepted, applied to the cancel list.
	/// </summary>
	public void RemoveCancelled(EventHandler<ValueEventArgs> handler)
	{
		EventHandler<ValueEventArgs> eventHandler = this.cancelled;
		EventHandler<ValueEventArgs> eventHandler2;
		do
		{
			eventHandler2 = eventHandler;
			EventHandler<ValueEventArgs> combined = (EventHandler<ValueEventArgs>)System.Delegate.Remove(eventHandler2, handler);
			eventHandler = System.Threading.Interlocked.CompareExchange<EventHandler<ValueEventArgs>>(ref this.cancelled, combined, eventHandler2);
		}
		while (eventHandler != eventHandler2);
	}
	public override void LoadContent()
	{
		// Returns at once. The base LoadContent runs later on the worker thread, at the end of
		// LoadAssets.
		new System.Threading.Thread(new System.Threading.ThreadStart(this.LoadAssets)).Start();
	}
	public override void UnloadContent()
	{
		// Only the references are dropped here; base.UnloadContent runs afterwards.
		this.backgroundTexture = null;
		this.iconTexture = null;
		base.UnloadContent();
	}
	public override void HandleInput(BasicEnemyShip input)
	{
		bool flag = false;
		bool flag2 = false;
		// Both branches check the same keys, so value does not change which keys count.
		if (this.value >= 0)
		{
			if (input.WasKeyPressed(Microsoft.Xna.Framework.Input.Keys.Enter))
			{
				flag = true;
			}
			if (input.WasKeyPressed(Microsoft.Xna.Framework.Input.Keys.Escape))
			{
				flag2 = true;
			}
		}
		else
		{
			if (input.WasKeyPressed(Microsoft.Xna.Framework.Input.Keys.Enter))
			{
				flag = true;
			}
			if (input.WasKeyPressed(Microsoft.Xna.Framework.Input.Keys.Escape))
			{
				flag2 = true;
			}
		}
		// Pad A and B are read only for SaveableGameComponent.ActivePlayerIndex, on top of Enter
		// and Escape.
		if (input.WasPadButtonPressed(Microsoft.Xna.Framework.Input.Buttons.A, SaveableGameComponent.ActivePlayerIndex))
		{
			flag = true;
		}
		if (input.WasPadButtonPressed(Microsoft.Xna.Framework.Input.Buttons.B, SaveableGameComponent.ActivePlayerIndex))
		{
			flag2 = true;
		}
		// If accept and cancel are pressed in the same frame, accept wins; the return keeps cancel
		// from firing. Handlers always run before ExitScreen.
		if (flag)
		{
			if (this.accepted != null)
			{
				this.accepted(this, new ValueEventArgs(this.value));
			}
			base.ExitScreen();
			return;
		}
		if (flag2)
		{
			if (this.cancelled != null)
			{
				this.cancelled(this, new ValueEventArgs(this.value));
			}
			base.ExitScreen();
		}
	}
	public override void Draw(float elapsed)
	{
		// Dims the screens behind at 90% of this dialog's transition alpha.
		base.GetEntries().DrawFade(this.GetTransitionAlpha() * 0.9f, 1);
		Microsoft.Xna.Framework.Color color = new Microsoft.Xna.Framework.Color(255, 255, 255) * this.GetTransitionAlpha();
		GetScreenManager().GetSpriteBatch().Begin();
		// Centres the background. A 1280×720 viewport and a 600×400 texture give (340, 160).
		GetScreenManager().GetSpriteBatch().Draw(this.backgroundTexture, new Microsoft.Xna.Framework.Vector2((this.screenSize.X - (float)this.backgroundTexture.Width) / 2f, (this.screenSize.Y - (float)this.backgroundTexture.Height) / 2f), color);
		if (this.showIcon)
		{
			// The icon is centred horizontally. Its origin sits at 90% of its height, placed 0.35
			// of its height below the screen centre. In icon mode the title and message are not
			// drawn.
			GetScreenManager().GetSpriteBatch().Draw(this.iconTexture, new Microsoft.Xna.Framework.Vector2(this.screenSize.X / 2f, this.screenSize.Y / 2f + (float)this.iconTexture.Height * 0.35f), default(Microsoft.Xna.Framework.Rectangle?), color, 0f, new Microsoft.Xna.Framework.Vector2((float)this.iconTexture.Width * 0.5f, (float)this.iconTexture.Height * 0.9f), 1f, Microsoft.Xna.Framework.Graphics.SpriteEffects.None, 0f);
		}
		else
		{
			if (this.title.Length > 0)
			{
				GetScreenManager().GetSpriteBatch().DrawString(base.GetEntries().GetFont(), this.title, this.titlePosition, Microsoft.Xna.Framework.Color.Black * this.GetTransitionAlpha(), 0f, Microsoft.Xna.Framework.Vector2.Zero, ConfirmScreen.titleScale, Microsoft.Xna.Framework.Graphics.SpriteEffects.None, 0f);
			}
			// A tall message shrinks this dialog's message scale so the text fits 270 pixels. For
			// example, a message 540 tall sets the scale to 0.5.
			if (base.GetEntries().GetFont().MeasureString(this.message).Y * this.messageScale > 270f)
			{
				this.messageScale = 270f / base.GetEntries().GetFont().MeasureString(this.message).Y;
			}
			if (this.message.Length > 0)
			{
				GetScreenManager().GetSpriteBatch().DrawString(base.GetEntries().GetFont(), this.message, this.messagePosition, Microsoft.Xna.Framework.Color.Black * this.GetTransitionAlpha(), 0f, Microsoft.Xna.Framework.Vector2.Zero, this.messageScale, Microsoft.Xna.Framework.Graphics.SpriteEffects.None, 0f);
			}
		}
		if (!this.showIcon)
		{
			// Button layout starts from the background's top-left corner, the same point used to
			// draw the background.
			Microsoft.Xna.Framework.Vector2 vector = new Microsoft.Xna.Framework.Vector2((this.screenSize.X - (float)this.backgroundTexture.Width) / 2f, (this.screenSize.Y - (float)this.backgroundTexture.Height) / 2f);
			if (this.accepted != null)
			{
				// From corner (340, 160) the accept panel is centred at (440, 450) and its label
				// starts at (483, 447), vertically centred by half the text height.
				vector.X = vector.X + 100f;
				vector.Y = vector.Y + 290f;
				this.acceptButtonPosition = vector;
				GetScreenManager().GetSpriteBatch().Draw(ScreenManager.PanelTexture, vector, default(Microsoft.Xna.Framework.Rectangle?), color, 0f, new Microsoft.Xna.Framework.Vector2((float)ScreenManager.PanelTexture.Width * 0.5f, (float)ScreenManager.PanelTexture.Height * 0.5f), this.buttonScale, Microsoft.Xna.Framework.Graphics.SpriteEffects.None, 0f);
				vector.X = vector.X + 43f;
				vector.Y = vector.Y - 3f;
				GetScreenManager().GetSpriteBatch().DrawString(base.GetEntries().GetFont(), StringTable.Get(68825920), vector, Microsoft.Xna.Framework.Color.Black * this.GetTransitionAlpha(), 0f, new Microsoft.Xna.Framework.Vector2(0f, base.GetEntries().GetFont().MeasureString(StringTable.Get(68825920)).Y * 0.5f), 1f, Microsoft.Xna.Framework.Graphics.SpriteEffects.None, 0f);
			}
			else
			{
				// With no accept handler, the same offsets are still applied without drawing, so
				// the cancel button lands where it would with an accept button.
				vector.X = vector.X + 100f;
				vector.Y = vector.Y + 290f;
				vector.X = vector.X + 43f;
				vector.Y = vector.Y - 3f;
			}
			// Cancel is always drawn in text mode. From the example corner it lands at (833, 450)
			// with its label at (876, 447).
			vector.X = vector.X + 350f;
			vector.Y = vector.Y + 3f;
			this.cancelButtonPosition = vector;
			GetScreenManager().GetSpriteBatch().Draw(ScreenManager.PixelTexture, vector, default(Microsoft.Xna.Framework.Rectangle?), color, 0f, new Microsoft.Xna.Framework.Vector2((float)ScreenManager.PixelTexture.Width * 0.5f, (float)ScreenManager.PixelTexture.Height * 0.5f), this.buttonScale, Microsoft.Xna.Framework.Graphics.SpriteEffects.None, 0f);
			vector.X = vector.X + 43f;
			vector.Y = vector.Y - 3f;
			GetScreenManager().GetSpriteBatch().DrawString(base.GetEntries().GetFont(), StringTable.Get(68825933), vector, Microsoft.Xna.Framework.Color.Black * this.GetTransitionAlpha(), 0f, new Microsoft.Xna.Framework.Vector2(0f, base.GetEntries().GetFont().MeasureString(StringTable.Get(68825933)).Y * 0.5f), 1f, Microsoft.Xna.Framework.Graphics.SpriteEffects.None, 0f);
		}
		GetScreenManager().GetSpriteBatch().End();
	}
	private void FinishLoading()
	{
		// Runs on the worker thread because LoadAssets calls it last, after every field Draw reads
		// has been set.
		base.LoadContent();
	}
	private void LoadAssets()
	{
		this.backgroundTexture = ((ScreenManager)base.GetEntries()).GetContent().Load<Microsoft.Xna.Framework.Graphics.Texture2D>(StringTable.Get(68825942));
		// The screen size comes from the main camera's viewport and drives every centring
		// calculation below.
		this.screenSize = new Microsoft.Xna.Framework.Vector2((float)base.GetEntries().MainCamera.ViewPortSize.X, (float)base.GetEntries().MainCamera.ViewPortSize.Y);
		this.messageSize = base.GetEntries().GetFont().MeasureString(this.message) * this.messageScale;
		this.titleSize = base.GetEntries().GetFont().MeasureString(this.title) * ConfirmScreen.titleScale;
		// An empty message centres the title on screen. Otherwise the title moves up 100, and the
		// message goes one title height plus 5 below it, centred by its own width.
		if (this.message.Length < 1)
		{
			this.titlePosition = (this.screenSize - this.titleSize) / 2f;
		}
		else
		{
			this.titlePosition = (this.screenSize - this.titleSize) / 2f - new Microsoft.Xna.Framework.Vector2(0f, 100f);
			// With a 1280×720 screen, a 200×40 title and a 400-wide message, the title lands at
			// (540, 240) and the message at (440, 285).
			this.messagePosition = (this.screenSize - new Microsoft.Xna.Framework.Vector2(this.messageSize.X, this.titleSize.Y)) / 2f - new Microsoft.Xna.Framework.Vector2(0f, 100f) + new Microsoft.Xna.Framework.Vector2(0f, this.titleSize.Y + 5f);
		}
		if (this.showIcon)
		{
			this.iconTexture = ((ScreenManager)base.GetEntries()).GetContent().Load<Microsoft.Xna.Framework.Graphics.Texture2D>(StringTable.Get(68825273));
			// An icon pushes the title down by 40% of the icon's height.
			this.titlePosition.Y = this.titlePosition.Y + (float)this.iconTexture.Height * 0.4f;
		}
		this.FinishLoading();
	}
}

/// <summary>
/// Snow variant of the triple formation: it keeps the battlefield as its shooter and assigns its
/// body tile name before the inherited IsSuppressed call runs.
/// </summary>
internal sealed class SnowFormation : TripleFormationVehicle
{
	public SnowFormation(Battlefield battlefield, Microsoft.Xna.Framework.Vector2 position, Microsoft.Xna.Framework.Vector2 target) : base(position, target, BombAvoider.VehicleModel.TripleFormationSnow)
	{
		this.shooter = battlefield;
		this.BodyTileName = StringTable.Get(68822021);
		this.IsSuppressed();
	}
}

/// <summary>
/// Assembly-level attribute, allowed once. enabled is fixed at construction, while Visible starts
/// true and can be changed.
/// </summary>
[System.Runtime.InteropServices.ComVisible(true)]
[System.AttributeUsage(System.AttributeTargets.Assembly, AllowMultiple = false, Inherited = false)]
internal sealed class OptionAttribute : System.Attribute
{
	private bool enabled;
	private bool visible;
	public OptionAttribute(bool enabled)
	{
		this.enabled = enabled;
		this.visible = true;
	}
	public bool IsEnabled()
	{
		return this.enabled;
	}
	public bool Visible
	{
		get
		{
			return this.visible;
		}
		set
		{
			this.visible = value;
		}
	}
}

/// <summary>
/// Same behaviour as BlastMine except for the body tile and ProjectileKind. The shadow and arrow
/// tiles, radius, delay, countdown trigger and explosion effects are identical.
/// </summary>
internal sealed class SpikeMine : HazardBase
{
	private DrawRequest arrow;
	private float arrowAlpha = 0f;
	public SpikeMine(SpriteList owner, Microsoft.Xna.Framework.Vector2 position, float angle) : base(owner, position, angle, ProjectileKind.SpikeMine)
	{
		// Only the body tile name differs from BlastMine; the source rectangle is again read back
		// through the Tier index.
		this.Tier = OptionsScreen.ShallowMaterial.GetTileByName(StringTable.Get(68820180)).TileIndex;
		Microsoft.Xna.Framework.Rectangle rectangle = OptionsScreen.ShallowMaterial.Tiles[this.Tier].SourceRectangle;
		this.Sprite.Offset = new Microsoft.Xna.Framework.Vector2((float)rectangle.Width, (float)rectangle.Height) * 0.5f;
		this.Sprite.SourceRect = new Microsoft.Xna.Framework.Rectangle?(rectangle);
		rectangle = OptionsScreen.ShallowMaterial.GetTileByName(StringTable.Get(68820203)).SourceRectangle;
		this.ShadowSprite.Offset = new Microsoft.Xna.Framework.Vector2((float)rectangle.Width, (float)rectangle.Height) * 0.5f;
		this.ShadowSprite.SourceRect = new Microsoft.Xna.Framework.Rectangle?(rectangle);
		FloodedRenderEngine.SceneItems.TileGridClasses.MaterialTile tileByName = OptionsScreen.ShallowMaterial.GetTileByName(StringTable.Get(68820160));
		this.arrow = default(DrawRequest);
		this.arrow.Texture = OptionsScreen.ShallowMaterial.Texture;
		this.arrow.Offset = new Microsoft.Xna.Framework.Vector2((float)tileByName.SourceRectangle.Width * 0.5f, (float)tileByName.SourceRectangle.Height * 0.5f);
		this.arrow.IsLayered = false;
		this.arrow.Tint = Microsoft.Xna.Framework.Color.White;
		this.arrow.Origin = new Microsoft.Xna.Framework.Vector2(1f, 1f);
		this.arrow.SourceRect = new Microsoft.Xna.Framework.Rectangle?(tileByName.SourceRectangle);
		// The same 29.6875 radius and 0.5 second delay as BlastMine, with Timer starting at the
		// full delay.
		this.Radius = 29.6875f;
		this.Delay = 0.5f;
		this.Timer = this.Delay;
	}
	/// <summary>
	/// Starts the countdown only on PlayerVehicle bodies; force and elapsed time are ignored.
	/// </summary>
	protected override void ApplyBlast(float elapsed, FarseerPhysics.Dynamics.Body body, Microsoft.Xna.Framework.Vector2 force)
	{
		if (body.UserData is PlayerVehicle)
		{
			PlayerVehicle vehicle = (PlayerVehicle)body.UserData;
			vehicle.BeginCountdown();
		}
	}
	/// <summary>
	/// One shock wave, 30 motionless particles from system 15, and the same two sounds as
	/// BlastMine.
	/// </summary>
	protected override void PlayExplosion()
	{
		GameWorld.Effects.ShockWaves.Add(new FloodedRenderEngine.Drawing.FloodedEffects.AShockWave(0f, this.Position));
		FloodedRenderEngine.ParticleSystem particleSystem = FloodedRenderEngine.SceneManager.ParticleEffectManager.GetParticleSystem(15);
		for (int index = 0; index < 30; index++)
		{
			particleSystem.AddParticle(new Microsoft.Xna.Framework.Vector3(this.Position, 0f), Microsoft.Xna.Framework.Vector3.Zero);
		}
		SoundManager.PlayOnce(SoundCue.Effect, StringTable.Get(68817443));
		SoundManager.PlayOnce(SoundCue.Effect, StringTable.Get(68820534));
	}
	/// <summary>
	/// The camera-edge arrow only draws once arrowAlpha is above 0, which first happens on the
	/// second call.
	/// </summary>
	protected override void DrawOffscreen(float elapsed, Microsoft.Xna.Framework.Graphics.SpriteBatch spriteBatch)
	{
		base.DrawOffscreen(elapsed, spriteBatch);
		Microsoft.Xna.Framework.Vector2 edgePoint;
		if (this.arrowAlpha > 0f && Turret.TrySegmentHitsBounds(((FloodedRenderEngine.SceneItem)GameWorld.Camera).Position, this.Position, out edgePoint))
		{
			Microsoft.Xna.Framework.Rectangle boundingRect = ((FloodedRenderEngine.SceneItem)GameWorld.Camera).BoundingRect;
			// With bounds Y 100 to 700 and a 32-tall arrow, the vertical clamp below keeps Y
			// between 116 and 684, as the horizontal clamp here does for X.
			if (edgePoint.X < (float)boundingRect.X + this.arrow.SourceRect.Value.Width * 0.5f)
			{
				edgePoint.X = (float)boundingRect.X + (float)this.arrow.SourceRect.Value.Width * 0.5f;
			}
			else
			{
				if (edgePoint.X > (float)boundingRect.Right - (float)this.arrow.SourceRect.Value.Width * 0.5f)
				{
					edgePoint.X = (float)boundingRect.Right - (float)this.arrow.SourceRect.Value.Width * 0.5f;
				}
			}
			if (edgePoint.Y < (float)boundingRect.Y + (float)this.arrow.SourceRect.Value.Height * 0.5f)
			{
				edgePoint.Y = (float)boundingRect.Y + (float)this.arrow.SourceRect.Value.Height * 0.5f;
			}
			else
			{
				if (edgePoint.Y > (float)boundingRect.Bottom - (float)this.arrow.SourceRect.Value.Height * 0.5f)
				{
					edgePoint.Y = (float)boundingRect.Bottom - (float)this.arrow.SourceRect.Value.Height * 0.5f;
				}
			}
			Microsoft.Xna.Framework.Vector2.Distance(edgePoint, this.Position);
			this.arrow.Position = edgePoint;
			// An edge point directly above the mine (mine at +Y) gives atan2 = π/2 and a rotation
			// of 0.
			float num = (float)System.Math.Atan2((double)(this.Position.Y - edgePoint.Y), (double)(this.Position.X - edgePoint.X));
			num -= 1.5707964f;
			this.arrow.Rotation = num;
			this.arrow.Tint = Microsoft.Xna.Framework.Color.White * this.arrowAlpha;
			spriteBatch.Draw(this.arrow.Texture, this.arrow.Position, this.arrow.SourceRect, this.arrow.Tint, this.arrow.Rotation, this.arrow.Offset, this.arrow.Origin, Microsoft.Xna.Framework.Graphics.SpriteEffects.None, 0f);
		}
		// After 0.1 s of calls alpha is 0.3; it reaches the cap of 1 at about 0.33 s.
		this.arrowAlpha = System.Math.Min(1f, this.arrowAlpha + elapsed * 3f);
	}
}

/// <summary>
/// One step of a scripted sequence. The first Update runs the named command and may set a wait in
/// seconds. Later Updates count that wait down, and the step stops once it reaches 0 or less.
/// Update always returns false.
/// </summary>
internal sealed class TimedCommand : Animator
{
	private string command = null;
	private bool started = false;
	private float remaining = 0f;
	public TimedCommand(string command)
	{
		this.command = command;
		this.started = false;
		this.remaining = 0f;
	}
	public override bool Update(float elapsed)
	{
		// The started flag keeps the command from running more than once. A null or unrecognised
		// command leaves remaining at 0, so the step ends on its first Update.
		if (!this.started)
		{
			this.started = true;
			string name = this.command;
			if (name != null)
			{
				if (name == StringTable.Get(68817459))
				{
					// Pause sets no wait, so this step ends in the same Update.
					GameWorld.SetPaused(true);
				}
				else if (name == StringTable.Get(68813963))
				{
					if (!SaveableGameComponent.IsBusy)
					{
						// Prepare is skipped while SaveableGameComponent.IsBusy is true. The boss
						// is then sent 290 left of the player with 6 as the second MoveTo
						// argument, and the step waits 5 seconds.
						GameWorld.Prepare();
					}
					BossUfo boss = this.FindBoss();
					boss.MoveTo(GameWorld.Player.GetPixelPosition() + new Microsoft.Xna.Framework.Vector2(-290f, 0f), 6f);
					this.remaining = 5f;
				}
				else if (name == StringTable.Get(68813982))
				{
					BossUfo boss = this.FindBoss();
					// Sends the boss 530 left of the player with 1 as the second argument, then
					// waits 1 second.
					boss.MoveTo(GameWorld.Player.GetPixelPosition() + new Microsoft.Xna.Framework.Vector2(-530f, 0f), 1f);
					this.remaining = 1f;
				}
				else if (name == StringTable.Get(68814071))
				{
					BossUfo boss = this.FindBoss();
					Microsoft.Xna.Framework.Vector2 target = GameWorld.Player.GetPixelPosition() + new Microsoft.Xna.Framework.Vector2(-100f, 100f);
					// The target is offset (-100, 100) from the player. The projectile's angle is
					// the boss-to-target angle plus π, which reverses that direction, and the step
					// then waits 2 seconds.
					ArcingProjectile projectile = new ArcingProjectile(boss.GetPosition(), AngleMath.AngleBetween(boss.GetPosition(), target) + 3.1415927f, target);
					GameWorld.GameObjects.Add(projectile);
					this.remaining = 2f;
				}
				else if (name == StringTable.Get(68814029))
				{
					// Spawns a supply pickup and waits 3 seconds.
					GameWorld.Supplies.Spawn(PooledItemList.SpawnInfo.Supply);
					this.remaining = 3f;
				}
				else if (name == StringTable.Get(68813861))
				{
					BossUfo boss = this.FindBoss();
					// Marks the boss done and waits 2 seconds.
					boss.IsDone = true;
					this.remaining = 2f;
				}
				else if (name == StringTable.Get(68813824))
				{
					((ScreenManager)BombAvoiderGame.mainScene).ExitAllScreens();
					// Every screen is exited before the credits screen is added. remaining stays
					// 0, so the step ends at once.
					BombAvoiderGame.mainScene.AddScreen(new CreditsScreen());
				}
			}
		}
		if (this.remaining > 0f)
		{
			// At 60 updates per second, a 5 second wait lasts about 300 updates; the check below
			// ends the step on the update that brings it to 0 or below.
			this.remaining -= elapsed;
		}
		if (this.remaining <= 0f)
		{
			this.IsRunning = false;
		}
		return false;
	}
	/// <summary>
	/// Returns the first active BossUfo in spawner order, or null when there is none.
	/// </summary>
	private BossUfo FindBoss()
	{
		for (int i = 0; i < GameWorld.EnemySpawner.Count; i++)
		{
			Turret enemy = GameWorld.EnemySpawner[i];
			if (enemy.IsActive && enemy is BossUfo)
			{
				return (BossUfo)enemy;
			}
		}
		return null;
	}
	public override void Reset()
	{
		// The base is reset first; only command is cleared here.
		base.Reset();
		this.command = null;
	}
}

/// <summary>
/// Adds nothing to AnimatedBarrier; all three arguments go straight to the base.
/// </summary>
internal sealed class StatusOverlay : AnimatedBarrier
{
	public StatusOverlay(Microsoft.Xna.Framework.Vector2 position, bool isOpen, bool isMirrored) : base(position, isOpen, isMirrored)
	{
	}
}

/// <summary>
/// Flying turret that drops a mine at its Target through launcher instead of shooting, trailing
/// particles ahead of and behind itself.
/// </summary>
internal class MinePlaneEntity : Turret
{
	/// <summary>
	/// Field initializers run before any constructor body, so IsSuppressed sees these defaults
	/// unless a derived type changes them before calling it.
	/// </summary>
	protected string bodyTileName = StringTable.Get(68825330);
	protected string trailTileName = StringTable.Get(68817543);
	protected ProjectileList launcher;
	private FloodedRenderEngine.PersonalParticleEmittor frontTrail;
	private FloodedRenderEngine.PersonalParticleEmittor rearTrail;
	/// <summary>
	/// This overload sets neither launcher nor sprites and trails; callers of it must configure
	/// those themselves.
	/// </summary>
	public MinePlaneEntity(Microsoft.Xna.Framework.Vector2 position, Microsoft.Xna.Framework.Vector2 target, BombAvoider.VehicleModel model) : base(position, target, model)
	{
	}
	public MinePlaneEntity(ProjectileList launcher, Microsoft.Xna.Framework.Vector2 position, Microsoft.Xna.Framework.Vector2 target) : base(position, target, BombAvoider.VehicleModel.MinePlane)
	{
		this.launcher = launcher;
		this.IsSuppressed();
	}
	/// <summary>
	/// Configures the entity from the two tile-name fields. The trail tile becomes the shadow at
	/// 20% tint, two emitters share particle system 2, and the turret settings are fixed: no
	/// volleys, burst of 1, 0.15 s interval, speed 500, range 100, direct aim, no score on kill.
	/// </summary>
	protected void IsSuppressed()
	{
		FloodedRenderEngine.SceneItems.TileGridClasses.MaterialTile tileByName = OptionsScreen.ShallowMaterial.GetTileByName(this.bodyTileName);
		this.TileIndex = tileByName.TileIndex;
		this.BodySprite.Offset = new Microsoft.Xna.Framework.Vector2((float)tileByName.SourceRectangle.Width, (float)tileByName.SourceRectangle.Height) * 0.5f;
		this.BodySprite.SourceRect = new Microsoft.Xna.Framework.Rectangle?(tileByName.SourceRectangle);
		tileByName = OptionsScreen.ShallowMaterial.GetTileByName(this.trailTileName);
		this.ShadowSprite.Offset = new Microsoft.Xna.Framework.Vector2((float)tileByName.SourceRectangle.Width, (float)tileByName.SourceRectangle.Height) * 0.5f;
		this.ShadowSprite.SourceRect = new Microsoft.Xna.Framework.Rectangle?(tileByName.SourceRectangle);
		this.ShadowSprite.Tint = Microsoft.Xna.Framework.Color.White * 0.2f;
		this.frontTrail = new FloodedRenderEngine.PersonalParticleEmittor(60f, FloodedRenderEngine.SceneManager.ParticleEffectManager.GetParticleSystem(2), this.Position, Microsoft.Xna.Framework.Vector2.Zero, false);
		this.rearTrail = new FloodedRenderEngine.PersonalParticleEmittor(60f, FloodedRenderEngine.SceneManager.ParticleEffectManager.GetParticleSystem(2), this.Position, Microsoft.Xna.Framework.Vector2.Zero, false);
		this.Suppressed = true;
		this.ScoresOnKill = false;
		this.VolleyCount = 0;
		// Remaining counters are seeded from their totals so the first cycle starts full.
		this.VolleysRemaining = this.VolleyCount;
		this.BurstSize = 1;
		this.BurstRemaining = this.BurstSize;
		this.ShotInterval = 0.15f;
		this.BaseSpeed = 500f;
		this.EngageRange = 100f;
		this.DirectAim = true;
		this.CanSeeTarget = true;
	}
	/// <summary>
	/// Re-applies Suppressed after the base reset and moves the trails to the new position only if
	/// they exist. A Target of exactly zero falls back to the map centre: 100×80 tiles of 32 pixels
	/// give (1600, 1280).
	/// </summary>
	public override void Initialize(Microsoft.Xna.Framework.Vector2 position, Microsoft.Xna.Framework.Vector2 target)
	{
		base.Initialize(position, target);
		this.Suppressed = true;
		if (this.frontTrail != null)
		{
			this.frontTrail.Reset(position);
			this.rearTrail.Reset(position);
		}
		if (this.Target == Microsoft.Xna.Framework.Vector2.Zero)
		{
			this.Target = new Microsoft.Xna.Framework.Vector2(GameWorld.CurrentMap.MapDimensions.X * GameWorld.CurrentMap.TileSize.X * 0.5f, GameWorld.CurrentMap.MapDimensions.Y * GameWorld.CurrentMap.TileSize.Y * 0.5f);
		}
		// Refills the burst so each reuse starts with a full burst.
		this.BurstRemaining = this.BurstSize;
	}
	public override void Update2(float elapsed)
	{
		base.Update2(elapsed);
		Microsoft.Xna.Framework.Matrix matrix = Microsoft.Xna.Framework.Matrix.CreateRotationZ(this.Heading);
		// Rotating unit X by Heading gives the facing. At heading 0 the front emitter sits 30
		// ahead (+X) and the rear one 30 behind; at π/2 they sit at (0, 30) and (0, -30).
		Microsoft.Xna.Framework.Vector2 vector = Microsoft.Xna.Framework.Vector2.Transform(new Microsoft.Xna.Framework.Vector2(1f, 0f), matrix);
		Microsoft.Xna.Framework.Vector2 vector2 = new Microsoft.Xna.Framework.Vector2(vector.X * 30f, vector.Y * 30f);
		Microsoft.Xna.Framework.Vector2 vector3 = new Microsoft.Xna.Framework.Vector2(vector.X * -30f, vector.Y * -30f);
		this.frontTrail.Position = this.Position + vector2;
		this.frontTrail.Update(elapsed);
		this.rearTrail.Position = this.Position + vector3;
		this.rearTrail.Update(elapsed);
	}
	/// <summary>
	/// No screen-edge marker is drawn. The empty override replaces the base marker.
	/// </summary>
	protected override void DrawOffscreenMarker(float elapsed, Microsoft.Xna.Framework.Graphics.SpriteBatch spriteBatch)
	{
	}
	/// <summary>
	/// The mine is spawned at Target, not at the plane's position.
	/// </summary>
	protected override void Fire()
	{
		this.launcher.Spawn(this.Target, BombKind.Mine);
	}
}
