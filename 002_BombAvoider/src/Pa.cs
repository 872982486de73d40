/// <summary>
/// Holds several menu screens, two physics trigger sensors, an enemy vehicle setup and a debris
/// particle for the game, drawn with XNA sprite batches and driven by Farseer contacts.
/// CarouselScreen lays text buttons out in a row and slides them up or down with the screen
/// transition, and LevelOptionsScreen builds on it to offer difficulties, each handing off to
/// LevelTransitionScreen, which inserts a GameWorld once it has drawn at full alpha. The two
/// ContactSensor subclasses react only to a body whose UserData is a PlayerVehicle: one sets a
/// static hit flag, the other spawns enemies from a shared static list filtered by group.
/// IntroScreen and RandomLevelSelectScreen load content on a new thread and finish by calling the
/// base load. Static fields such as PlayerHit, spawnPoints, lastSelectedIndex and the shared
/// textures carry state across instances.
/// </summary>
internal class CarouselScreen : MenuScreen
{
	/// <summary>
	/// Only X is used: it is subtracted from the screen centre so the first button starts one
	/// button width left of centre.
	/// </summary>
	private Microsoft.Xna.Framework.Vector2 itemOffset;

	/// <summary>
	/// Public, so other code can set it; Update clears it once the transition reaches either end,
	/// and while it is set Draw slides the row upward and dims the screen behind it.
	/// </summary>
	public bool IsTransitioning;

	/// <summary>
	/// Static and shared by every carousel screen, so LoadSharedContent must run before any Draw,
	/// because Draw reads its Width and Height.
	/// </summary>
	private static Microsoft.Xna.Framework.Graphics.Texture2D bannerTexture;

	public CarouselScreen()
	{
		itemOffset = new Microsoft.Xna.Framework.Vector2(TextButton.GetTextureSize().X, 0f);
	}

	public static void LoadSharedContent(Microsoft.Xna.Framework.Content.ContentManager content)
	{
		// The banner and the button textures are loaded in the same step, so one call prepares
		// everything the carousel draws.
		bannerTexture = content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>(StringTable.Get(68826086));
		TextButton.LoadTextures(content);
	}

	public static void GetEntries()
	{
		// Drops the shared banner reference, so LoadSharedContent has to run again before the next
		// Draw.
		bannerTexture = null;
		TextButton.GetLabel();
	}

	public override void HandleInput(BasicEnemyShip input)
	{
		// A playerIndex of -1 means no pad owns this menu, and all input is then ignored.
		if (playerIndex > -1)
		{
			if (input.IsLeftPressedOnPad(playerIndex))
			{
				// Clamped with no wrap-around: pressing left at index 0 leaves the selection at 0.
				selectedIndex = System.Math.Max(0, selectedIndex - 1);
			}
			if (input.IsRightPressedOnPad(playerIndex))
			{
				// Clamped at the last entry; with an empty entries list this yields -1.
				selectedIndex = System.Math.Min(entries.Count - 1, selectedIndex + 1);
			}
			// Confirm and cancel are accepted only near either end of the transition (position
			// above 0.9 or below 0.1), so presses in mid-slide are dropped, while left and right
			// still move the selection.
			if (GetTransitionPosition() > 0.9f || GetTransitionPosition() < 0.1f)
			{
				if (input.IsConfirmPressedOnPad(playerIndex))
				{
					ActivateEntry(selectedIndex, playerIndex);
				}
				else if (input.IsCancelPressedOnPad(playerIndex))
				{
					Cancel();
				}
			}
		}
	}

	public override void Update(float elapsed, bool otherScreenHasFocus, bool coveredByOtherScreen)
	{
		// The base call runs first so the transition state and position checked below are this
		// frame's values.
		base.Update(elapsed, otherScreenHasFocus, coveredByOtherScreen);
		if (IsTransitioning)
		{
			// Ends the transitioning phase once the slide is complete: position 1 while
			// transitioning off, or 0 while transitioning on.
			if (GetScreenState() == ScreenState.TransitionOff && GetTransitionPosition() == 1f || GetScreenState() == ScreenState.TransitionOn && GetTransitionPosition() == 0f)
			{
				IsTransitioning = false;
			}
		}
	}

	public override void Draw(float elapsed)
	{
		// Starts the row at the horizontal centre minus one button width, vertically centred,
		// before the transition offset is applied.
		Microsoft.Xna.Framework.Vector2 position = new Microsoft.Xna.Framework.Vector2((float)SaveableGameComponent.BaseResolution.X * 0.5f - itemOffset.X, (float)SaveableGameComponent.BaseResolution.Y * 0.5f);
		if (isTransitioning)
		{
			// Dim amount is (1 - position) * 0.6, so 0.6 when fully on and 0 when fully off.
			GetScreenManager().DrawFade((1f - GetTransitionPosition()) * 0.6f, 2);
		}
		// SmoothStep eases the slide at both ends; the full travel is 80% of the base height.
		float progress = Microsoft.Xna.Framework.MathHelper.SmoothStep(0f, 1f, GetTransitionPosition());
		float travel = (float)SaveableGameComponent.BaseResolution.Y * 0.8f;
		// A freshly loaded screen coming on, or a screen going off without exiting, sits below and
		// rises into place; every other case slides upward. For example, with height 720 and eased
		// progress 0.5 the row is offset by 0.5 * 576 = 288 pixels.
		if (GetScreenState() == ScreenState.TransitionOn && true == IsJustLoaded() && !IsTransitioning || GetScreenState() == ScreenState.TransitionOff && false == IsExiting() && !IsTransitioning)
		{
			position.Y += progress * travel;
		}
		else
		{
			position.Y -= progress * travel;
		}
		GetScreenManager().GetSpriteBatch().Begin();
		// The banner is centred horizontally 30% of the screen height below the row and stretched
		// to full width by scaling X with BaseResolution.X / banner width; its alpha follows the
		// transition.
		GetScreenManager().GetSpriteBatch().Draw(bannerTexture, new Microsoft.Xna.Framework.Vector2((float)SaveableGameComponent.BaseResolution.X * 0.5f, position.Y + (float)SaveableGameComponent.BaseResolution.Y * 0.3f), null, Microsoft.Xna.Framework.Color.White * GetTransitionAlpha(), 0f, new Microsoft.Xna.Framework.Vector2((float)bannerTexture.Width * 0.5f, (float)bannerTexture.Height * 0.5f), new Microsoft.Xna.Framework.Vector2((float)SaveableGameComponent.BaseResolution.X / (float)bannerTexture.Width, 1f), Microsoft.Xna.Framework.Graphics.SpriteEffects.None, 0f);
		for (int i = 0; i < entries.Count; i++)
		{
			TextButton button = (TextButton)entries[i];
			// The selected button is highlighted only while this screen is active.
			bool isSelected = IsActive() && i == selectedIndex;
			button.Draw2(this, position, isSelected, elapsed);
			// Advances by each button's own width so the buttons sit edge to edge.
			position.X += button.GetSize().X;
		}
		GetScreenManager().GetSpriteBatch().End();
	}
}
/// <summary>
/// Sensor that records when the player vehicle touches it; PlayerHit is static, so one flag is
/// shared by every instance and readable from anywhere.
/// </summary>
internal sealed class PlayerContactFilter : ContactSensor
{
	public static bool PlayerHit;

	public PlayerContactFilter(Microsoft.Xna.Framework.Vector2 position, Microsoft.Xna.Framework.Vector2 size)
		: base(position, size)
	{
		// Building any new sensor clears a hit left over from an earlier one.
		PlayerContactFilter.PlayerHit = false;
	}

	protected override bool OnContact(FarseerPhysics.Dynamics.Fixture fixtureA, FarseerPhysics.Dynamics.Fixture fixtureB, FarseerPhysics.Dynamics.Contacts.Contact contact)
	{
		// Reacts only while enabled and not yet triggered, only while no hit is recorded, and only
		// when either body's UserData is a PlayerVehicle.
		if (base.IsEnabled && !this.Triggered && !PlayerContactFilter.PlayerHit && (fixtureA.Body.UserData is PlayerVehicle || fixtureB.Body.UserData is PlayerVehicle))
		{
			// On Escape maps a contact counts only while the exit is open, and Triggered stays
			// false, so a contact made before the exit opens does not use the sensor up.
			if (GameWorld.CurrentMap.MapType == BombAvoiderData.MapTypes.Escape)
			{
				if (GameWorld.IsExitOpen)
				{
					PlayerContactFilter.PlayerHit = true;
				}
			}
			else
			{
				PlayerContactFilter.PlayerHit = true;
				this.Triggered = true;
			}
		}
		return false;
	}
}
/// <summary>
/// Shows a loading message over a background, keeps the level parameters, and once fully faded in
/// it exits and inserts the GameWorld built from them.
/// </summary>
internal sealed class LevelTransitionScreen : ScreenHost
{
	private bool isFadedIn;

	private OptionsScreen.MenuItem levelItem;

	private float levelTime;

	private GameMode gameMode;

	private Difficulty difficulty;

	private int levelIndex;

	private bool isRestart;

	private bool hasStarted;

	public LevelTransitionScreen(OptionsScreen.MenuItem levelItem, float levelTime, GameMode gameMode, Difficulty difficulty, int levelIndex, bool isRestart)
	{
		this.isFadedIn = false;
		this.levelItem = levelItem;
		this.levelTime = levelTime;
		this.gameMode = gameMode;
		this.difficulty = difficulty;
		this.levelIndex = levelIndex;
		this.isRestart = isRestart;
		// Half a second each way; isFadedIn cannot become true until the fade-in has finished.
		SetTransitionOnTime(0.5f);
		SetTransitionOffTime(0.5f);
	}

	public override void Update(float elapsed, bool otherScreenHasFocus, bool coveredByOtherScreen)
	{
		base.Update(elapsed, otherScreenHasFocus, coveredByOtherScreen);
		// hasStarted makes the GameWorld get inserted only once, even though Update keeps running
		// during the fade-out that ExitScreen begins; isFadedIn is set by Draw, so at least one
		// frame at full alpha is drawn first.
		if (!this.hasStarted && !IsExiting() && this.isFadedIn)
		{
			ExitScreen();
			this.hasStarted = true;
			GetEntries().InsertScreen(new GameWorld(this.levelItem, this.levelTime, this.gameMode, this.difficulty, this.levelIndex, this.isRestart));
		}
	}

	public override void Draw(float elapsed)
	{
		base.Draw(elapsed);
		GetScreenManager().GetSpriteBatch().Begin();
		string text = StringTable.Get(68815259);
		// The background is stretched over the whole base resolution and faded with the
		// transition.
		GetScreenManager().GetSpriteBatch().Draw(GetEntries().BackgroundTexture, new Microsoft.Xna.Framework.Rectangle(0, 0, SaveableGameComponent.BaseResolution.X, SaveableGameComponent.BaseResolution.Y), Microsoft.Xna.Framework.Color.White * GetTransitionAlpha());
		// Half the measured string size is used as the origin, so the text is centred on the
		// screen; the colour is fixed and fades with the transition.
		GetScreenManager().GetSpriteBatch().DrawString(GetEntries().ExitAllScreens(), text, new Microsoft.Xna.Framework.Vector2((float)SaveableGameComponent.BaseResolution.X * 0.5f, (float)SaveableGameComponent.BaseResolution.Y * 0.5f), new Microsoft.Xna.Framework.Color(85, 109, 31) * GetTransitionAlpha(), 0f, GetEntries().ExitAllScreens().MeasureString(text) * 0.5f, 1f, Microsoft.Xna.Framework.Graphics.SpriteEffects.None, 0f);
		GetScreenManager().GetSpriteBatch().End();
		// Exact comparison: the flag is set only on a frame where the transition alpha is exactly
		// 1.
		if (GetTransitionAlpha() == 1f)
		{
			this.isFadedIn = true;
		}
	}
}
/// <summary>
/// Two-column menu whose entries are built on a separate thread: a score label plus four randomly
/// chosen props, every one of which opens a ScoreboardScreen when clicked.
/// </summary>
internal sealed class RandomLevelSelectScreen : MenuBase
{
	/// <summary>
	/// The four props picked on the most recent load; it is cleared before each new pick.
	/// </summary>
	private global::System.Collections.Generic.List<PropDefinition> selectedProps = new global::System.Collections.Generic.List<PropDefinition>();

	public RandomLevelSelectScreen(string title, CarouselMenu menu)
		: base(title, menu)
	{
		this.columns = 2;
		// Uses the same handler as every individual entry, so any click leads to the same place.
		base.AddHandler(new global::System.EventHandler<global::System.EventArgs>(this.OnEntryClicked));
	}

	private void OnEntryClicked(object sender, global::System.EventArgs e)
	{
		// Sender and arguments are ignored; whichever entry was clicked, a new ScoreboardScreen is
		// added.
		this.cursor.GetScreenManager().AddScreen(new ScoreboardScreen());
	}

	public override void OnLoad(Microsoft.Xna.Framework.Content.ContentManager content)
	{
		// The worker carries the content manager and this screen to the new thread; OnLoad returns
		// at once, and base.OnLoad runs later, at the end of LoadEntries on that thread.
		LoadWorker worker = new LoadWorker();
		worker.Content = content;
		worker.Owner = this;
		new global::System.Threading.Thread(worker.Run).Start();
	}

	private void LoadEntries(Microsoft.Xna.Framework.Content.ContentManager content)
	{
		Button button = null;
		// The score label is always the first item, ahead of the prop entries.
		button = new ScoreLabel();
		button.SubscribeClicked(new global::System.EventHandler<global::System.EventArgs>(this.OnEntryClicked));
		this.items.Add(button);
		global::System.Collections.Generic.List<PropDefinition> list = new global::System.Collections.Generic.List<PropDefinition>();
		global::System.Collections.Generic.List<PropDefinition> list2 = new global::System.Collections.Generic.List<PropDefinition>();
		// Splits every prop definition into unlocked and locked lists according to the HUD's
		// unlock state.
		foreach (PropDefinition value in MainGame.Hud.GetDefinitions().Values)
		{
			if (MainGame.Hud.IsUnlocked(value.Kind))
			{
				list.Add(value);
			}
			else
			{
				list2.Add(value);
			}
		}
		selectedProps.Clear();
		// Picks exactly four props with no repeats, drawing from the unlocked list until it is
		// empty and only then from the locked one. With 2 unlocked and 5 locked, both unlocked
		// props are taken, then 2 random locked ones. At least four definitions must exist in
		// total, since an empty locked list cannot be indexed.
		while (selectedProps.Count < 4)
		{
			if (list.Count > 0)
			{
				int index = RandomHelper.GetRandom().Next(0, list.Count);
				selectedProps.Add(list[index]);
				// Each picked prop is removed from its source list, which is what prevents
				// duplicates.
				list.Remove(list[index]);
			}
			else
			{
				int index = RandomHelper.GetRandom().Next(0, list2.Count);
				selectedProps.Add(list2[index]);
				list2.Remove(list2[index]);
			}
		}
		foreach (PropDefinition item in selectedProps)
		{
			button = new HighlightedMenuEntry(item);
			button.SubscribeClicked(new global::System.EventHandler<global::System.EventArgs>(this.OnEntryClicked));
			this.items.Add(button);
		}
		// The base load runs only after every item has been added, so it sees the full list.
		base.OnLoad(content);
	}

	/// <summary>
	/// Holds the arguments for the loading thread, since Thread.Start with a ThreadStart delegate
	/// takes none.
	/// </summary>
	private sealed class LoadWorker
	{
		public RandomLevelSelectScreen Owner;

		public Microsoft.Xna.Framework.Content.ContentManager Content;

		public void Run()
		{
			Owner.LoadEntries(this.Content);
		}
	}
}
/// <summary>
/// Sets tile names, speed, firing and movement tuning on a TripleBomberVehicle base and overrides
/// Fire to launch speed bombs through the battlefield.
/// </summary>
internal sealed class SpeedBomberVehicle : TripleBomberVehicle
{
	public SpeedBomberVehicle(Battlefield battlefield, Microsoft.Xna.Framework.Vector2 position, Microsoft.Xna.Framework.Vector2 target)
		: base(position, target, BombAvoider.VehicleModel.SpeedBomberSpace)
	{
		// The battlefield set here is what Fire uses to spawn projectiles.
		Controller = battlefield;
		this.BodyTileName = StringTable.Get(68828123);
		this.ShadowTileName = StringTable.Get(68827959);
		this.WheelTileName = StringTable.Get(68827930);
		this.BaseSpeed2 = 1700f;
		this.IsSuppressed();
		this.ExplosionKind = MenuButton.ButtonKind.Boss;
		this.EngageRange = 100f;
		// One shot every 0.1 seconds.
		ShotInterval = 0.1f;
		this.TurnRate = 2f;
		this.RetreatDistance = 100f;
		this.ReengageDistance = 300f;
		Acceleration = 1250f;
		this.CanLeadTarget = true;
	}

	protected override void Fire()
	{
		// Each shot starts at the vehicle's current position and travels along its current
		// heading.
		Controller.Spawn(this.Position, this.Heading, ProjectileKind.SpeedBomb);
	}
}
/// <summary>
/// A list of gamepad buttons that can report which one the active player pressed and can draw them
/// all.
/// </summary>
internal sealed class SelectableItemList : global::System.Collections.Generic.List<GamepadButton>
{
	/// <summary>
	/// Returns the index of the first button whose pad button the active player pressed and marks
	/// it as pressed; later buttons are not checked, so at most one is marked per call, and -1
	/// means none.
	/// </summary>
	public int HitTestIndex(BasicEnemyShip input)
	{
		int num = 0;
		foreach (GamepadButton item in this)
		{
			if (input.WasPadButtonPressed(item.Button, SaveableGameComponent.ActivePlayerIndex))
			{
				item.isPressed = true;
				return num;
			}
			num++;
		}
		return -1;
	}

	/// <summary>
	/// Buttons are drawn in list order, so later ones overlap earlier ones.
	/// </summary>
	public void DrawItems(float elapsed, Microsoft.Xna.Framework.Graphics.SpriteBatch spriteBatch)
	{
		foreach (GamepadButton item in this)
		{
			item.Draw(elapsed, spriteBatch);
		}
	}
}
/// <summary>
/// Debris sprite flung outward with a drop shadow: it slows down, rises and falls, fades in its
/// last second and deactivates after two seconds; Reset lets one instance be reused.
/// </summary>
internal sealed class TileParticle
{
	public bool IsActive;

	private Microsoft.Xna.Framework.Vector2 position;

	private int tileIndex;

	private DrawRequest drawRequest;

	/// <summary>
	/// Simulated height above the ground, never below 0; it drives the shadow's offset and strength
	/// and the sprite's scale.
	/// </summary>
	private float height;

	/// <summary>
	/// Seconds left before deactivation; it also drives the fade in Draw.
	/// </summary>
	private float lifetime;

	/// <summary>
	/// X and Y are horizontal speeds in pixels per second; Z is the rate of change of height.
	/// </summary>
	private Microsoft.Xna.Framework.Vector3 velocity;

	public TileParticle(Microsoft.Xna.Framework.Vector2 position, int variant, string tilePrefix)
	{
		this.drawRequest = default(DrawRequest);
		this.drawRequest.Texture = OptionsScreen.ShallowMaterial.Texture;
		this.drawRequest.Tint = Microsoft.Xna.Framework.Color.White;
		// This field is passed to SpriteBatch.Draw as the scale, while Offset is passed as the
		// origin, so 1 means unscaled.
		this.drawRequest.Origin = new Microsoft.Xna.Framework.Vector2(1f);
		this.Reset(position, variant, tilePrefix);
	}

	public void Reset(Microsoft.Xna.Framework.Vector2 position, int variant, string tilePrefix)
	{
		if (tilePrefix != null)
		{
			// The tile name is the prefix followed by the variant number; with a null prefix a
			// default prefix from the string table is used.
			this.tileIndex = OptionsScreen.ShallowMaterial.GetTileByName(tilePrefix + variant.ToString()).TileIndex;
		}
		else
		{
			this.tileIndex = OptionsScreen.ShallowMaterial.GetTileByName(StringTable.Get(68816958) + variant.ToString()).TileIndex;
		}
		this.drawRequest.SourceRect = OptionsScreen.ShallowMaterial.Tiles[this.tileIndex].SourceRectangle;
		// Half the source size, so the sprite rotates and scales about its centre.
		this.drawRequest.Offset = new Microsoft.Xna.Framework.Vector2((float)this.drawRequest.SourceRect.Value.Width * 0.5f, (float)this.drawRequest.SourceRect.Value.Height * 0.5f);
		// Random horizontal speed of up to 1000 px/s on each axis, with an upward Z between 0 and
		// 10.
		this.velocity = new Microsoft.Xna.Framework.Vector3(RandomHelper.NextFloat(-1000f, 1000f), RandomHelper.NextFloat(-1000f, 1000f), RandomHelper.NextFloat(0f, 10f));
		this.position = position;
		// Random starting angle between 0 and pi radians.
		this.drawRequest.Rotation = RandomHelper.NextFloat(0f, 3.1415927f);
		IsActive = true;
		this.height = 0f;
		this.lifetime = 2f;
	}

	public void Update(float elapsed)
	{
		if (!IsActive)
		{
			return;
		}
		// Height sinks by 2 per second before the vertical speed is added below.
		this.height = System.Math.Max(0f, this.height - elapsed * 2f);
		// Each horizontal axis moves toward zero at 1000 px/s per second without crossing it; a
		// speed of 600 stops after 0.6 seconds.
		if (this.velocity.X > 0f)
		{
			this.velocity.X = System.Math.Max(0f, this.velocity.X - elapsed * 1000f);
		}
		else if (this.velocity.X < 0f)
		{
			this.velocity.X = System.Math.Min(0f, this.velocity.X + elapsed * 1000f);
		}
		if (this.velocity.Y > 0f)
		{
			this.velocity.Y = System.Math.Max(0f, this.velocity.Y - elapsed * 1000f);
		}
		else if (this.velocity.Y < 0f)
		{
			this.velocity.Y = System.Math.Min(0f, this.velocity.Y + elapsed * 1000f);
		}
		// Z drops by 10 per second to a floor of -5. With Z = 10 and elapsed 0.1 from the ground,
		// height becomes max(0, -0.2) = 0, Z becomes 9, and height ends at 0.9.
		if (this.velocity.Z > -5f)
		{
			this.velocity.Z = System.Math.Max(-5f, this.velocity.Z - elapsed * 10f);
		}
		this.position.X += this.velocity.X * elapsed;
		this.position.Y += this.velocity.Y * elapsed;
		this.height = System.Math.Max(0f, this.height + this.velocity.Z * elapsed);
		this.lifetime -= elapsed;
		// After deactivation Update does nothing; Draw does not check IsActive, so callers decide
		// whether to draw it.
		if (this.lifetime < 0f)
		{
			this.Deactivate();
		}
	}

	public void Draw(float elapsed, Microsoft.Xna.Framework.Graphics.SpriteBatch spriteBatch)
	{
		// Fade factor: full opacity while more than one second is left, then linear down to 0.
		float num = Microsoft.Xna.Framework.MathHelper.Clamp(this.lifetime, 0f, 1f);
		// The shadow is black at half strength, weaker the higher the particle is, and fades with
		// the particle.
		this.drawRequest.Tint = Microsoft.Xna.Framework.Color.Black * (1f - this.height) * 0.5f * num;
		// The shadow is pushed 50 pixels left and 50 pixels down per unit of height.
		this.drawRequest.Position = this.position + new Microsoft.Xna.Framework.Vector2(-50f * this.height, 50f * this.height);
		// Scale grows with height: at height 0.9 it is 1.45.
		this.drawRequest.Origin = new Microsoft.Xna.Framework.Vector2(1f + 0.5f * this.height);
		spriteBatch.Draw(this.drawRequest.Texture, this.drawRequest.Position, this.drawRequest.SourceRect, this.drawRequest.Tint, this.drawRequest.Rotation, this.drawRequest.Offset, this.drawRequest.Origin, Microsoft.Xna.Framework.Graphics.SpriteEffects.None, 0f);
		// The particle is drawn after its shadow, at its true position and the same scale.
		this.drawRequest.Tint = Microsoft.Xna.Framework.Color.White * num;
		this.drawRequest.Position = this.position;
		this.drawRequest.Origin = new Microsoft.Xna.Framework.Vector2(1f + 0.5f * this.height);
		spriteBatch.Draw(this.drawRequest.Texture, this.drawRequest.Position, this.drawRequest.SourceRect, this.drawRequest.Tint, this.drawRequest.Rotation, this.drawRequest.Offset, this.drawRequest.Origin, Microsoft.Xna.Framework.Graphics.SpriteEffects.None, 0f);
	}

	public void Deactivate()
	{
		IsActive = false;
	}
}
/// <summary>
/// Difficulty menu for a chosen level: Easy always, Normal and Hard only when their saves have a
/// positive score, with an icon drawn in the corner; any choice starts a LevelTransitionScreen.
/// </summary>
internal sealed class LevelOptionsScreen : CarouselScreen
{
	private OptionsScreen.MenuItem levelItem;

	private float levelTime;

	private GameMode gameMode;

	private int levelIndex;

	/// <summary>
	/// Placed 50 scaled pixels from the top-left corner; its size comes from the icon texture once
	/// it is loaded.
	/// </summary>
	private Microsoft.Xna.Framework.Rectangle iconBounds;

	/// <summary>
	/// Static, so it is loaded at most once and shared by later instances.
	/// </summary>
	private static Microsoft.Xna.Framework.Graphics.Texture2D iconTexture;

	/// <summary>
	/// When true Draw paints the icon black; HandleInput resets it to false.
	/// </summary>
	private bool isIconDimmed;

	/// <summary>
	/// Static, so the selection survives from one instance to the next; it is written in
	/// ExitScreen.
	/// </summary>
	private static int lastSelectedIndex;

	public LevelOptionsScreen(OptionsScreen.MenuItem levelItem, float levelTime, GameMode gameMode)
	{
		this.levelItem = levelItem;
		this.levelTime = levelTime;
		this.gameMode = gameMode;
		// -1 when no level index is given; it is passed on unchanged to LevelTransitionScreen.
		this.levelIndex = -1;
		SetTransitionOffTime(0.5f);
		SetTransitionOnTime(0.5f);
		LayoutItems();
	}

	public LevelOptionsScreen(OptionsScreen.MenuItem levelItem, float levelTime, GameMode gameMode, int levelIndex)
	{
		this.levelItem = levelItem;
		this.levelTime = levelTime;
		this.gameMode = gameMode;
		this.levelIndex = levelIndex;
		SetTransitionOffTime(0.5f);
		SetTransitionOnTime(0.5f);
		LayoutItems();
	}

	public override void LoadContent()
	{
		this.entries.Clear();
		// Each flag is true only when the save under its key exists and has a score above 0; the
		// first flag unlocks the Normal button and the second the Hard button.
		bool flag = OptionsScreen.Reset().GetCurrentSaves().ContainsKey(StringTable.Get(68819842)) && OptionsScreen.Reset().GetCurrentSaves()[StringTable.Get(68819842)].Score > 0;
		bool flag2 = OptionsScreen.Reset().GetCurrentSaves().ContainsKey(StringTable.Get(68819853)) && OptionsScreen.Reset().GetCurrentSaves()[StringTable.Get(68819853)].Score > 0;
		// If neither is earned the menu is skipped: the Easy handler is called at once, which
		// exits this screen and starts the Easy transition from inside LoadContent.
		if (flag || flag2)
		{
			TextButton button = new TextButton(StringTable.Get(68819865), GetScreenManager().GetContent().Load<Microsoft.Xna.Framework.Graphics.Texture2D>(StringTable.Get(68819940)));
			button.AddActivated(new global::System.EventHandler<ValueEventArgs>(this.OnFirstOptionSelected));
			this.entries.Add(button);
			if (iconTexture == null)
			{
				iconTexture = GetScreenManager().GetContent().Load<Microsoft.Xna.Framework.Graphics.Texture2D>(StringTable.Get(68819910));
			}
			// Sets the icon size from the loaded texture, since LayoutItems in the constructor may
			// have run before it was loaded.
			this.iconBounds.Width = (int)(iconTexture.Width * OptionsScreen.ScaleFactor2);
			this.iconBounds.Height = (int)(iconTexture.Height * OptionsScreen.ScaleFactor2);
		}
		else
		{
			this.OnFirstOptionSelected(null, new ValueEventArgs(SaveableGameComponent.ActivePlayerIndex));
		}
		if (flag)
		{
			TextButton button2 = new TextButton(StringTable.Get(68819747), GetScreenManager().GetContent().Load<Microsoft.Xna.Framework.Graphics.Texture2D>(StringTable.Get(68819760)));
			button2.AddActivated(new global::System.EventHandler<ValueEventArgs>(this.OnSecondOptionSelected));
			this.entries.Add(button2);
		}
		if (flag2)
		{
			TextButton button3 = new TextButton(StringTable.Get(68819730), GetScreenManager().GetContent().Load<Microsoft.Xna.Framework.Graphics.Texture2D>(StringTable.Get(68819741)));
			button3.AddActivated(new global::System.EventHandler<ValueEventArgs>(this.OnThirdOptionSelected));
			this.entries.Add(button3);
		}
		// The saved selection is restored only when it is still in range; if it was 2 and now only
		// two entries exist, the default stays.
		if (lastSelectedIndex < this.entries.Count)
		{
			SetSelectedIndex(lastSelectedIndex);
		}
		base.LoadContent();
	}

	public override void LayoutItems()
	{
		base.LayoutItems();
		// Resets the position and leaves the size at zero until the icon texture exists.
		this.iconBounds = new Microsoft.Xna.Framework.Rectangle((int)(50f * OptionsScreen.ScaleFactor2), (int)(50f * OptionsScreen.ScaleFactor2), 0, 0);
		if (iconTexture != null)
		{
			this.iconBounds.Width = (int)(iconTexture.Width * OptionsScreen.ScaleFactor2);
			this.iconBounds.Height = (int)(iconTexture.Height * OptionsScreen.ScaleFactor2);
		}
	}

	public override void HandleInput(BasicEnemyShip input)
	{
		// Input is taken only when the transition position is exactly 0, which is stricter than
		// the base class's 0.1 and 0.9 window.
		if (GetTransitionPosition() != 0f)
		{
			return;
		}
		this.isIconDimmed = false;
		base.HandleInput(input);
	}

	protected override void Cancel()
	{
		// Backing out goes to the main menu in multiplayer and to the level select for the same
		// mode otherwise; the new screen is added before this one cancels.
		if (gameMode == GameMode.Multiplayer)
		{
			MainMenuScreen mainMenu = new MainMenuScreen();
			GetScreenManager().AddScreen(mainMenu);
		}
		else
		{
			LevelSelectScreen levelSelect = new LevelSelectScreen(gameMode);
			GetScreenManager().AddScreen(levelSelect);
		}
		base.Cancel();
	}

	public override void ExitScreen()
	{
		// The selection is saved before exiting, so the next instance can restore it.
		lastSelectedIndex = selectedIndex;
		base.ExitScreen();
	}

	protected void OnFirstOptionSelected(object sender, ValueEventArgs e)
	{
		ExitScreen();
		// The three handlers differ only in the difficulty passed on.
		GetScreenManager().AddScreen(new LevelTransitionScreen(levelItem, levelTime, gameMode, Difficulty.Easy, this.levelIndex, false));
	}

	protected void OnSecondOptionSelected(object sender, ValueEventArgs e)
	{
		ExitScreen();
		GetScreenManager().AddScreen(new LevelTransitionScreen(levelItem, levelTime, gameMode, Difficulty.Normal, this.levelIndex, false));
	}

	protected void OnThirdOptionSelected(object sender, ValueEventArgs e)
	{
		ExitScreen();
		GetScreenManager().AddScreen(new LevelTransitionScreen(levelItem, levelTime, gameMode, Difficulty.Hard, this.levelIndex, false));
	}

	public override void UnloadContent()
	{
		base.UnloadContent();
	}

	public override void Draw(float elapsed)
	{
		base.Draw(elapsed);
		// The icon is drawn in its own batch after the carousel, so it sits on top, and only once
		// its texture is loaded.
		if (iconTexture != null)
		{
			GetScreenManager().GetSpriteBatch().Begin(Microsoft.Xna.Framework.Graphics.SpriteSortMode.Immediate, Microsoft.Xna.Framework.Graphics.BlendState.AlphaBlend);
			GetScreenManager().GetSpriteBatch().Draw(iconTexture, this.iconBounds, this.isIconDimmed ? Microsoft.Xna.Framework.Color.Black * GetTransitionAlpha() : Microsoft.Xna.Framework.Color.White * GetTransitionAlpha());
			GetScreenManager().GetSpriteBatch().End();
		}
	}
}
/// <summary>
/// Sensor that, on the first contact by the player vehicle, spawns every vehicle listed for its
/// group in the shared spawn-point list.
/// </summary>
internal sealed class SpawnTriggerFilter : ContactSensor
{
	public struct SpawnPoint
	{
		public Microsoft.Xna.Framework.Vector2 Position;

		public int GroupId;

		/// <summary>
		/// Vehicle model enum values stored as ints, one per spawned vehicle.
		/// </summary>
		public int[] Models;

		public SpawnPoint(Microsoft.Xna.Framework.Vector2 position, int groupId, string models)
		{
			this.Position = position;
			this.GroupId = groupId;
			string @string = models;
			char[] separator = new char[1] { '|' };
			// The models text is split on '|', and each piece is parsed as a VehicleModel name
			// ignoring case; a name that is not in the enum makes Enum.Parse throw, and the value
			// must fit in a short.
			string[] array = @string.Split(separator);
			this.Models = new int[array.Length];
			for (int i = 0; i < this.Models.Length; i++)
			{
				this.Models[i] = global::System.Convert.ToInt16(System.Enum.Parse(typeof(BombAvoider.VehicleModel), array[i], true));
			}
		}
	}

	private int groupId;

	/// <summary>
	/// Static list shared by every trigger; each trigger picks out only the points whose GroupId
	/// matches its own.
	/// </summary>
	public static global::System.Collections.Generic.List<SpawnPoint> spawnPoints = new global::System.Collections.Generic.List<SpawnPoint>();

	public SpawnTriggerFilter(Microsoft.Xna.Framework.Vector2 position, Microsoft.Xna.Framework.Vector2 size, int groupId)
		: base(position, size)
	{
		this.groupId = groupId;
	}

	protected override bool OnContact(FarseerPhysics.Dynamics.Fixture fixtureA, FarseerPhysics.Dynamics.Fixture fixtureB, FarseerPhysics.Dynamics.Contacts.Contact contact)
	{
		if (base.IsEnabled && !base.Triggered && (fixtureA.Body.UserData is PlayerVehicle || fixtureB.Body.UserData is PlayerVehicle))
		{
			// Set before spawning, so each trigger spawns its group only once.
			base.Triggered = true;
			global::System.Collections.Generic.List<SpawnPoint> list = new global::System.Collections.Generic.List<SpawnPoint>();
			for (int i = 0; i < spawnPoints.Count; i++)
			{
				if (spawnPoints[i].GroupId == this.groupId)
				{
					list.Add(spawnPoints[i]);
				}
			}
			for (int j = 0; j < list.Count; j++)
			{
				SpawnPoint spawnPoint = list[j];
				for (int k = 0; k < spawnPoint.Models.Length; k++)
				{
					BombAvoider.VehicleModel vehicleModel = (BombAvoider.VehicleModel)spawnPoint.Models[k];
					Microsoft.Xna.Framework.Vector2 target = Microsoft.Xna.Framework.Vector2.Zero;
					// Desert tanks target their own spawn point. Multi-bombers and scouts target a
					// point mirrored past the player along the larger axis: spawn (100,100) and
					// player (400,150) give a difference of (300,50), so the target is (700,100).
					// All other models keep a zero target.
					if (vehicleModel == BombAvoider.VehicleModel.TankDesert)
					{
						target = spawnPoint.Position;
					}
					else if (vehicleModel == BombAvoider.VehicleModel.MultiBomber || vehicleModel == BombAvoider.VehicleModel.MultiBomberSnow || vehicleModel == BombAvoider.VehicleModel.MultiBomberDesert || vehicleModel == BombAvoider.VehicleModel.MultiBomberSpace || vehicleModel == BombAvoider.VehicleModel.Scout)
					{
						Microsoft.Xna.Framework.Vector2 vector = GameWorld.Player.GetPixelPosition() - spawnPoint.Position;
						if (System.Math.Abs(vector.X) > System.Math.Abs(vector.Y))
						{
							target = new Microsoft.Xna.Framework.Vector2(spawnPoint.Position.X + vector.X * 2f, spawnPoint.Position.Y);
						}
						else
						{
							target = new Microsoft.Xna.Framework.Vector2(spawnPoint.Position.X, spawnPoint.Position.Y + vector.Y * 2f);
						}
					}
					else if (vehicleModel == BombAvoider.VehicleModel.BossUFO)
					{
						// A boss UFO adds a four-second warning notification; its target stays
						// zero.
						GameWorld.Notifications.Add(new MenuButton(StringTable.Get(68813651), 4f, MenuButton.ButtonKind.Warning));
					}
					// Every model at a spawn point is added at that point's position, whatever
					// target was chosen.
					GameWorld.EnemySpawner.AddVehicle(spawnPoint.Position, target, vehicleModel);
				}
			}
		}
		return false;
	}
}
/// <summary>
/// Splash screen: the background fades in, the title and subtitle slide in from above and below,
/// the screen shakes, smoke and sounds play, everything fades out and a TitleScreen replaces it;
/// pressing A, Start or Enter jumps to the fade-out.
/// </summary>
internal sealed class IntroScreen : ScreenHost
{
	private Microsoft.Xna.Framework.Graphics.Texture2D titleTexture;

	private Microsoft.Xna.Framework.Graphics.Texture2D subtitleTexture;

	private Microsoft.Xna.Framework.Graphics.Texture2D backgroundTexture;

	/// <summary>
	/// Runs from 0 to 1 over the slide; Draw eases it with a fourth power.
	/// </summary>
	private float slideProgress;

	private float backgroundAlpha;

	/// <summary>
	/// Alpha of the title and subtitle; the fade-out reduces it before the background.
	/// </summary>
	private float foregroundAlpha;

	/// <summary>
	/// Counts down from 0.4 seconds once the slide is finished; Draw shakes the screen while it is
	/// above 0.
	/// </summary>
	private float shakeTime;

	private bool smokeSpawned;

	private bool soundPlayed;

	private bool isSkipping;

	private bool isIntroRunning;

	private Microsoft.Xna.Framework.Rectangle tileRect;

	public IntroScreen()
	{
		SetTransitionOnTime(1f);
		SetTransitionOffTime(0.4f);
		// Marked as a popup, so the screens beneath are not forced off.
		SetPopup(true);
		this.slideProgress = 0f;
		this.backgroundAlpha = 0f;
		this.foregroundAlpha = 1f;
		this.shakeTime = 0.4f;
		this.smokeSpawned = false;
		this.soundPlayed = false;
		this.isSkipping = false;
		this.isIntroRunning = true;
	}

	public override void LoadContent()
	{
		// Slots 0 and 1 are the ids used by SpawnEffect in Update and released in UnloadContent.
		FloodedRenderEngine.SceneManager.ParticleEffectManager.RegisterParticleEffect(0, IntroSmokeSide.IntroSmokeLeft.ToString(), 1);
		FloodedRenderEngine.SceneManager.ParticleEffectManager.RegisterParticleEffect(1, IntroSmokeSide.IntroSmokeRight.ToString(), 1);
		// Textures load on a new thread; base.LoadContent runs only at the end of that thread, so
		// Draw waits on IsContentLoaded.
		new global::System.Threading.Thread(LoadTexturesAsync).Start();
	}

	public override void UnloadContent()
	{
		titleTexture = null;
		subtitleTexture = null;
		backgroundTexture = null;
		FloodedRenderEngine.SceneManager.ParticleEffectManager.UnregisterParticleEffect(0);
		FloodedRenderEngine.SceneManager.ParticleEffectManager.UnregisterParticleEffect(1);
		base.UnloadContent();
	}

	public override void Update(float elapsed, bool otherScreenHasFocus, bool coveredByOtherScreen)
	{
		// Skip path: the foreground fades at 3 per second (about a third of a second from 1), then
		// the background at 1 per second, then the title screen is opened; the IsExiting check
		// keeps it from being added on every later frame.
		if (isSkipping)
		{
			if (foregroundAlpha > 0f)
			{
				foregroundAlpha = System.Math.Max(foregroundAlpha - elapsed * 3f, 0f);
			}
			if (foregroundAlpha <= 0f)
			{
				foregroundAlpha = 0f;
				if (backgroundAlpha > 0f)
				{
					backgroundAlpha = System.Math.Max(backgroundAlpha - elapsed, 0f);
				}
				else
				{
					backgroundAlpha = 0f;
					if (!IsExiting())
					{
						this.GoToTitle();
					}
				}
			}
		}
		else if (isIntroRunning)
		{
			// First the background fades in over one second; the slide starts only once it is
			// fully opaque.
			if (backgroundAlpha < 1f)
			{
				backgroundAlpha = System.Math.Min(backgroundAlpha + elapsed, 1f);
			}
			else
			{
				backgroundAlpha = 1f;
				// The slide takes one second.
				if (slideProgress < 1f)
				{
					slideProgress = System.Math.Min(slideProgress + elapsed * 1f, 1f);
				}
				else
				{
					// shakeTime counts down from 0.4; once it reaches 0 or below, the else branch
					// always applies, ending the intro and zeroing the timer.
					if ((double)shakeTime > 0.0)
					{
						shakeTime -= elapsed;
					}
					else if (shakeTime < 2f)
					{
						isIntroRunning = false;
						shakeTime = 0f;
					}
					// Both sounds play once, on the first frame after the slide completes.
					if (slideProgress >= 1f && !soundPlayed)
					{
						slideProgress = 1f;
						soundPlayed = true;
						SoundManager.PlayOnce(SoundCue.Effect, StringTable.Get(68817443));
						SoundManager.PlayOnce(SoundCue.Effect, StringTable.Get(68816937));
					}
				}
				// Smoke starts once the slide is past 0.98, at the left and right edges of the
				// title, at screen centre plus 18 background pixels scaled, the same offset Draw
				// uses.
				if ((double)slideProgress > 0.98 && !smokeSpawned)
				{
					float num = (float)SaveableGameComponent.BaseResolution.Y * 0.5f / (float)backgroundTexture.Height;
					float num2 = num * 18f;
					FloodedRenderEngine.SceneManager.ParticleEffectManager.SpawnEffect(0, new Microsoft.Xna.Framework.Vector2((float)(SaveableGameComponent.BaseResolution.X - titleTexture.Width) * 0.5f, (float)SaveableGameComponent.BaseResolution.Y * 0.5f + num2), Microsoft.Xna.Framework.Color.Gray);
					FloodedRenderEngine.SceneManager.ParticleEffectManager.SpawnEffect(1, new Microsoft.Xna.Framework.Vector2((float)(SaveableGameComponent.BaseResolution.X + titleTexture.Width) * 0.5f, (float)SaveableGameComponent.BaseResolution.Y * 0.5f + num2), Microsoft.Xna.Framework.Color.Gray);
					smokeSpawned = true;
				}
			}
		}
		else if (!isIntroRunning)
		{
			// After the intro the foreground fades slowly, at 0.3 per second (about 3.3 seconds);
			// when it hits 0, isSkipping is set and the skip path finishes the fade and opens the
			// title screen.
			if (foregroundAlpha > 0f)
			{
				foregroundAlpha = System.Math.Max(foregroundAlpha - elapsed * 0.3f, 0f);
			}
			if (foregroundAlpha <= 0f)
			{
				foregroundAlpha = 0f;
				if (backgroundAlpha > 0f)
				{
					backgroundAlpha = System.Math.Max(backgroundAlpha - elapsed, 0f);
				}
				else
				{
					backgroundAlpha = 0f;
				}
				isSkipping = true;
			}
		}
		// The base update runs after the local animation, which sees this frame's elapsed time
		// first.
		base.Update(elapsed, otherScreenHasFocus, coveredByOtherScreen);
	}

	public override void HandleInput(BasicEnemyShip input)
	{
		// Once skipping has begun, all input, including the base handling, is ignored.
		if (!isSkipping)
		{
			if (input.WasButtonPressedOnAnyPad(Microsoft.Xna.Framework.Input.Buttons.A) || input.WasButtonPressedOnAnyPad(Microsoft.Xna.Framework.Input.Buttons.Start) || input.WasKeyPressed(Microsoft.Xna.Framework.Input.Keys.A) || input.WasKeyPressed(Microsoft.Xna.Framework.Input.Keys.Enter))
			{
				isSkipping = true;
			}
			base.HandleInput(input);
		}
	}

	public override void Draw(float elapsed)
	{
		if (!IsContentLoaded())
		{
			return;
		}
		GetScreenManager().GetSpriteBatch().Begin();
		// The fourth power starts slowly and finishes fast: at 0.5 it is 0.0625, so the pieces are
		// still 0.9375 * 800 = 750 pixels from home.
		float num = (float)global::System.Math.Pow(slideProgress, 4.0);
		float num2 = 0f;
		// For the first 0.1 seconds of the shake (shakeTime from 0.4 down to 0.3) the jolt is 10
		// to 16 scaled pixels, then -2 to 4 until the timer runs out.
		if (slideProgress >= 1f && (double)shakeTime > 0.3)
		{
			num2 = RandomHelper.NextFloat(10f * SaveableGameComponent.ScaleHd, 16f * SaveableGameComponent.ScaleHd);
		}
		else if (slideProgress >= 1f && (double)shakeTime > 0.0)
		{
			num2 = RandomHelper.NextFloat(-2f * SaveableGameComponent.ScaleHd, 4f * SaveableGameComponent.ScaleHd);
		}
		// The background is scaled to full width and half the height; num3 is 18 background pixels
		// in that scale.
		Microsoft.Xna.Framework.Vector2 vector = new Microsoft.Xna.Framework.Vector2((float)SaveableGameComponent.BaseResolution.X / (float)backgroundTexture.Width, (float)SaveableGameComponent.BaseResolution.Y * 0.5f / (float)backgroundTexture.Height);
		float num3 = vector.Y * 18f;
		// The subtitle, with a top-centre origin, starts 800 pixels below its place and rises into
		// it, shaking with num2.
		Microsoft.Xna.Framework.Vector2 position = new Microsoft.Xna.Framework.Vector2(-5f + (float)SaveableGameComponent.BaseResolution.X * 0.5f, -10f + num3 + (int)num2 + (float)SaveableGameComponent.BaseResolution.Y * 0.5f + (1f - num) * 800f);
		GetScreenManager().GetSpriteBatch().Draw(subtitleTexture, position, null, new Microsoft.Xna.Framework.Color(255, 255, 255) * foregroundAlpha, 0f, new Microsoft.Xna.Framework.Vector2((float)subtitleTexture.Width * 0.5f, 0f), new Microsoft.Xna.Framework.Vector2(SaveableGameComponent.ScaleFactor), Microsoft.Xna.Framework.Graphics.SpriteEffects.None, 0f);
		// With a top-centre origin at the screen centre, the background fills the lower half; its
		// alpha is clamped to the range 0 to 1.
		GetScreenManager().GetSpriteBatch().Draw(backgroundTexture, new Microsoft.Xna.Framework.Vector2((float)SaveableGameComponent.BaseResolution.X * 0.5f, (float)SaveableGameComponent.BaseResolution.Y * 0.5f + num2), null, new Microsoft.Xna.Framework.Color(255, 255, 255) * global::System.Math.Max(global::System.Math.Min(backgroundAlpha, 1f), 0f), 0f, new Microsoft.Xna.Framework.Vector2((float)backgroundTexture.Width * 0.5f, 0f), vector, Microsoft.Xna.Framework.Graphics.SpriteEffects.None, 0f);
		// The title, with a bottom-centre origin, comes down from 800 pixels above to a quarter of
		// the screen height.
		position = new Microsoft.Xna.Framework.Vector2((float)SaveableGameComponent.BaseResolution.X * 0.5f, num3 + (int)num2 + (float)SaveableGameComponent.BaseResolution.Y * 0.5f * 0.5f - (1f - num) * 800f);
		GetScreenManager().GetSpriteBatch().Draw(titleTexture, position, null, new Microsoft.Xna.Framework.Color(255, 255, 255) * foregroundAlpha, 0f, new Microsoft.Xna.Framework.Vector2((float)titleTexture.Width * 0.5f, titleTexture.Height), new Microsoft.Xna.Framework.Vector2(SaveableGameComponent.ScaleFactor), Microsoft.Xna.Framework.Graphics.SpriteEffects.None, 0f);
		GetScreenManager().GetSpriteBatch().End();
		// Particles are drawn after the batch ends, using the main camera, so the smoke lies over
		// the title art.
		FloodedRenderEngine.SceneManager.ParticleEffectManager.Draw(GetScreenManager().GetSpriteBatch(), Microsoft.Xna.Framework.Graphics.BlendState.AlphaBlend, base.GetEntries().MainCamera);
	}

	private void GoToTitle()
	{
		base.GetEntries().AddScreen(new TitleScreen());
		// The title screen is added before this screen exits.
		ExitScreen();
	}

	private void FinishLoading()
	{
		base.LoadContent();
	}

	private void LoadTexturesAsync()
	{
		// Takes the content manager from this screen's host, cast to ScreenManager.
		Microsoft.Xna.Framework.Content.ContentManager contentManager = ((ScreenManager)base.GetEntries()).GetContent();
		titleTexture = contentManager.Load<Microsoft.Xna.Framework.Graphics.Texture2D>(StringTable.Get(68826211));
		subtitleTexture = contentManager.Load<Microsoft.Xna.Framework.Graphics.Texture2D>(StringTable.Get(68826179));
		backgroundTexture = contentManager.Load<Microsoft.Xna.Framework.Graphics.Texture2D>(StringTable.Get(68826538));
		tileRect = OptionsScreen.ShallowMaterial.GetTileByName(StringTable.Get(68826505)).SourceRectangle;
		// Marks the content as loaded only after all textures are assigned, which is what lets
		// Draw start using them.
		FinishLoading();
	}
}
