using System;
using System.Collections.Generic;
using BombAvoider;
using BombAvoiderData;
using FloodedRenderEngine.Drawing;
using FloodedRenderEngine.Drawing.FloodedEffects;
using FloodedRenderEngine.SceneItems;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

/// <summary>
/// The gameplay screen: one level on its map, with the car, the enemy waves and what they drop.
/// Its parts are static, so the game's objects reach them wherever they are.
/// </summary>
internal sealed class GameWorld : GameScreen
{
	public static Map CurrentMap;

	public static PlayerVehicle Player;

	public static Camera Camera;

	public static EntityList2 Notifications;

	public static VehicleSpawner EnemySpawner;

	public static AttackWaveList AttackWaves;

	public static EntityList3 GameObjects;

	public static PooledItemList Supplies;

	public static ShockWaveEffect Effects;

	public static MotionBlurEffect p;

	public static ExplosionEffect Ba;

	public static GameMode xb;

	public static float ScreenShake;

	public static Vector2[] Rumble = new Vector2[4];

	public static Rectangle Fa;

	public static bool qa;

	public static bool S;

	public static bool t;

	public static bool q;

	public static bool Aa;

	public static bool Da;

	public static bool G;

	public static bool FxOn;

	public static bool IsExitOpen;

	public static bool IsLevelComplete;

	public static bool IsDragActive;

	public static bool SkipCountdown;

	private static bool isPaused;

	private static bool isEnding;

	private static Texture2D sky;

	private OptionsScreen.MenuItem levelItem;

	private float levelTime;

	private Difficulty difficulty;

	private int levelIndex;

	private SpriteList sprites;

	private ActorPool actors;

	private ProjectileList projectiles;

	private ParticlePool particles;

	private EntityList crates;

	private BitmapFont hudFont;

	private bool finaleQueued;

	public GameWorld(OptionsScreen.MenuItem levelItem, float levelTime, GameMode gameMode, Difficulty difficulty, int levelIndex, bool isRestart)
	{
		this.levelItem = levelItem;
		this.levelTime = levelTime;
		this.difficulty = difficulty;
		this.levelIndex = levelIndex;
		xb = gameMode;
		// A restart skips the start countdown.
		SkipCountdown = isRestart;
		SetTransitionOnTime(0.5f);
		SetTransitionOffTime(0.5f);
	}

	/// <summary>A map object's size, its first two properties: width and height.</summary>
	private static Vector2 Size(string[] properties)
	{
		return new Vector2(float.Parse(properties[0]), float.Parse(properties[1]));
	}

	public static bool IsAttractMode()
	{
		return false;
	}

	public static void SetPaused(bool value)
	{
		isPaused = value;
	}

	public static void Prepare()
	{
		isPaused = false;
	}

	public static void SetSky(Texture2D value)
	{
		sky = value;
	}

	/// <summary>
	/// Ends the level: a win opens the car's hatch and flies its rocket to Ba, a loss follows the
	/// car's destruction. The world leaves once the rocket has landed, the shake has faded and the
	/// messages are done.
	/// </summary>
	public static void a(bool won)
	{
		if (isEnding)
		{
			return;
		}
		isEnding = true;
		Aa = won;
		if (won)
		{
			Player.Finish();
		}
	}

	public override void LoadContent()
	{
		CurrentMap = GetScreenManager().GetContent().Load<Map>("Maps/" + this.levelItem.Key);
		BombAvoiderGame.physicsWorld = new FarseerPhysics.Dynamics.World(Vector2.Zero);
		IsLevelComplete = IsExitOpen = isEnding = isPaused = Aa = q = false;
		// Nothing is delivered, carried or passed yet, and no boss has been seen.
		Da = G = FxOn = PlayerContactFilter.PlayerHit = BossUfo.hasShownIntro = false;
		// The drag ground acts while the level plays; the car keeps it to the one map that has it.
		IsDragActive = true;
		p = null;
		ScreenShake = 0f;
		OptionsScreen.SetSelectedIndex(-1);
		OptionsScreen.SetTarget(0);
		BackgroundScreen.Hidden = true;
		// DeepMaterial is shared and loaded only by the first screen that needs it.
		if (OptionsScreen.DeepMaterial == null)
		{
			OptionsScreen.DeepMaterial = FloodedRenderEngine.Material.LoadMaterial(GetScreenManager().GetContent(), System.IO.Path.Combine(StringTable.Get(68812808), StringTable.Get(68812829)));
		}
		Camera = BombAvoiderGame.mainScene.MainCamera;
		Effects = (ShockWaveEffect)DrawingManager.EmbeddedFloodedEffects[0];
		Notifications = new EntityList2();
		GameObjects = new EntityList3();
		// The wave and supply icons' tiles and text.
		KeyframeTween.LoadTiles(GetScreenManager().GetContent());
		KeyframeTween.font = GetScreenManager().GetFont();
		Supplies = new PooledItemList();
		this.sprites = new SpriteList();
		this.actors = new ActorPool();
		this.projectiles = new ProjectileList(this.sprites);
		this.particles = new ParticlePool();
		EnemySpawner = new VehicleSpawner(this.sprites, this.actors, this.projectiles);
		Player = new PlayerVehicle(this.particles, CurrentMap.PlayerStart, this.difficulty);
		// The car starts facing its level's heading, wheels and all.
		Player.Teleport(CurrentMap.PlayerStart, this.levelItem.Rotation, 0f);
		// The cannon helicopter's cargo: the cannon tile.
		Fa = OptionsScreen.ShallowMaterial.GetTileByName("SBD_cannon").SourceRectangle;
		this.hudFont = new BitmapFont(16, 24);
		this.finaleQueued = false;
		// Each object's properties are the rest of its class's constructor arguments (see Map.MapObjects).
		SpawnTriggerFilter.spawnPoints.Clear();
		this.crates = new EntityList();
		foreach (MapObject mapObject in CurrentMap.MapObjects)
		{
			string[] properties = mapObject.ObjectProperties.Split(' ');
			Vector2 position = mapObject.MapPosition;
			switch (mapObject.Name)
			{
				case "MapEndTrigger":
					GameObjects.Add(new MapEndTrigger(position, Size(properties)));
					break;
				case "TouchTrigger":
					GameObjects.Add(new TouchTrigger(position, Size(properties)));
					break;
				case "PlayerContactFilter":
					GameObjects.Add(new PlayerContactFilter(position, Size(properties)));
					break;
				case "PowerUpTrigger":
					GameObjects.Add(new PowerUpTrigger(position, Size(properties), properties[2]));
					break;
				case "SpawnTriggerFilter":
					GameObjects.Add(new SpawnTriggerFilter(position, Size(properties), int.Parse(properties[2])));
					break;
				case "SpawnPoint":
					SpawnTriggerFilter.spawnPoints.Add(new SpawnTriggerFilter.SpawnPoint(position, int.Parse(properties[0]), properties[1]));
					break;
				case "MovingGate":
					GameObjects.Add(new MovingGate(position, bool.Parse(properties[0])));
					break;
				case "ContactTrigger":
					GameObjects.Add(new ContactTrigger(position, Size(properties), bool.Parse(properties[2]), properties[3]));
					break;
				case "WaveSpawner2":
					GameObjects.Add(new WaveSpawner2(position, bool.Parse(properties[0]), bool.Parse(properties[1]), properties[2]));
					break;
				case "StatusOverlay":
					GameObjects.Add(new StatusOverlay(position, bool.Parse(properties[0]), bool.Parse(properties[1])));
					break;
				case "InfoOverlay":
					GameObjects.Add(new InfoOverlay(position, bool.Parse(properties[0]), bool.Parse(properties[1])));
					break;
				case "ScrollingHazard":
					GameObjects.Add(new ScrollingHazard(int.Parse(properties[0]), int.Parse(properties[1]), position));
					break;
				case "PhysicsCrate":
					this.crates.AddOrUpdate(position, properties[0], properties.Length > 1 ? properties[1] : null);
					break;
			}
		}
		// The exit rocket flies back to where the car started.
		Ba = new ExplosionEffect(CurrentMap.PlayerStart, string.Empty, string.Empty);
		GameObjects.Add(Ba);
		// Campaign entries pair by their order with the waves "level1" to "level22".
		AttackWaves = new AttackWaveList(xb == GameMode.a ? CurrentMap.Name : "level" + (OptionsScreen.Reset().MainMenuItems.IndexOf(this.levelItem) + 1));
		// Queues its space waves on the one map it names, after the level's briefing.
		Notifications.Add(new WaveSpawner());
		base.LoadContent();
	}

	/// <summary>
	/// Leaving the level lets go of what it made: its vehicles and their looping sounds, the mines'
	/// sounds, its objects, its messages and the icons' tiles.
	/// </summary>
	public override void UnloadContent()
	{
		EnemySpawner.DisposeVehicles();
		EnemySpawner.Dispose();
		this.projectiles.Reset();
		GameObjects.ReleaseAll();
		Notifications.Reset();
		KeyframeTween.UnloadTiles();
		base.UnloadContent();
	}

	public override void HandleInput(BasicEnemyShip input)
	{
		Notifications.ApplyInput(input);
		if (input.WasPadButtonPressed(Buttons.Start, SaveableGameComponent.ActivePlayerIndex))
		{
			PauseMenu pauseMenu = new PauseMenu(SaveableGameComponent.ActivePlayerIndex);
			pauseMenu.AddItemChosenHandler(OnRestart);
			pauseMenu.AddDismissedHandler(OnQuit);
			GetScreenManager().AddScreen(pauseMenu);
		}
	}

	private void OnRestart(object sender, ValueEventArgs e)
	{
		OnQuit(sender, e);
		GetScreenManager().AddScreen(new LevelTransitionScreen(this.levelItem, this.levelTime, xb, this.difficulty, this.levelIndex, true));
	}

	private void OnQuit(object sender, ValueEventArgs e)
	{
		Player.Deactivate(false);
		Rumble[SaveableGameComponent.ActivePlayerIndex] = Vector2.Zero;
		ExitScreen();
	}

	/// <summary>
	/// Records the result: a stage's score joins its leaderboard, a won level keeps its best stars
	/// (one to three by the health left) and earns its award. Then it saves and goes where the
	/// pause menu's quit goes.
	/// </summary>
	private void EndLevel()
	{
		OptionsScreen profile = OptionsScreen.Reset();
		if (xb == GameMode.Campaign)
		{
			List<SaveSummary> records = profile.Records[this.levelItem.Key];
			records.Add(new SaveSummary(new HighScoreEntry { PlayerName = profile.GamerTag, MapName = this.levelItem.Key, Score = OptionsScreen.GetTarget(), Timestamp = DateTime.Now }));
			records.Sort(SaveableGameComponent.CompareByPriority);
		}
		else if (IsLevelComplete)
		{
			Dictionary<string, OptionsScreen.SaveEntry> saves = profile.GetCurrentSaves();
			int stars = 1 + (int)(Player.Health / 34f);
			if (!saves.ContainsKey(this.levelItem.Key) || saves[this.levelItem.Key].Score < stars)
			{
				saves[this.levelItem.Key] = new OptionsScreen.SaveEntry { Name = this.levelItem.Key, Score = stars };
			}
			profile.SetCurrentSaves(saves);
			// The award whose index is the level's number is earned by winning it.
			int number = profile.MainMenuItems.IndexOf(this.levelItem) + 1;
			foreach (PropDefinition award in MainGame.Hud.GetDefinitions().Values)
			{
				if (award.Index == number)
				{
					MainGame.Hud.Unlock(award.Kind);
				}
			}
		}
		profile.RequestSave(true);
		BackgroundScreen.Hidden = false;
		GetScreenManager().AddScreen(xb == GameMode.Campaign ? new LevelSelectScreen(GameMode.Campaign) : (GameScreen)new MainMenuScreen());
		OnQuit(null, null);
	}

	public override void Update(float elapsed, bool otherScreenHasFocus, bool coveredByOtherScreen)
	{
		base.Update(elapsed, otherScreenHasFocus, coveredByOtherScreen);
		int pad = SaveableGameComponent.ActivePlayerIndex;
		Rumble[pad] = Vector2.Max(Vector2.Zero, Rumble[pad] - new Vector2(elapsed));
		GamePad.SetVibration((PlayerIndex)pad, Math.Min(1f, Rumble[pad].X), Math.Min(1f, Rumble[pad].Y));
		if (!IsActive())
		{
			return;
		}
		// A message that waits for the player holds the world.
		if (Notifications.UpdateFirst(elapsed) || isPaused)
		{
			return;
		}
		BombAvoiderGame.physicsWorld.Step(elapsed);
		Player.Update(elapsed);
		EnemySpawner.Update(elapsed);
		AttackWaves.Tick(elapsed, EnemySpawner);
		this.sprites.Update(elapsed);
		this.actors.Update(elapsed);
		this.projectiles.Update(elapsed);
		this.particles.Update(elapsed);
		GameObjects.UpdateAll(elapsed);
		this.crates.UpdateAll(elapsed);
		Supplies.UpdateActive(elapsed);
		// The clock of the boss's beam, the pickups' pulse and the seekers' blink.
		OptionsScreen.Offset += elapsed;
		// The boss, once seen after the delivery, plays its finale, which ends in the credits.
		if (BossUfo.hasShownIntro && !this.finaleQueued)
		{
			this.finaleQueued = true;
			foreach (int step in new int[] { 68817459, 68813963, 68813982, 68814071, 68814029, 68813861, 68813824 })
			{
				Notifications.Add(new TimedCommand(StringTable.Get(step)));
			}
		}
		ScreenShake = Math.Max(0f, ScreenShake - elapsed);
		// During the exit the rocket and the target move the camera.
		if (!IsLevelComplete)
		{
			((FloodedRenderEngine.SceneItem)Camera).Position = Player.GetPixelPosition() + RandomHelper.RandomDirection() * ScreenShake;
		}
		if (!isEnding && (IsLevelComplete || !Player.IsActive))
		{
			a(IsLevelComplete);
		}
		if (isEnding && !Aa && ScreenShake == 0f && Notifications.ActiveCount == 0)
		{
			EndLevel();
		}
	}

	public override void Draw(float elapsed)
	{
		SpriteBatch spriteBatch = GetScreenManager().GetSpriteBatch();
		spriteBatch.Begin(SpriteSortMode.Deferred, null, null, null, null, null, Camera.GetMatrix(Vector3.One));
		if (sky != null)
		{
			spriteBatch.Draw(sky, new Rectangle(0, 0, CurrentMap.MapDimensions.X * CurrentMap.TileSize.X, CurrentMap.MapDimensions.Y * CurrentMap.TileSize.Y), Color.White);
		}
		GameObjects.DrawAll(elapsed, spriteBatch);
		this.crates.DrawAll(elapsed, spriteBatch);
		this.sprites.Draw(elapsed, spriteBatch);
		this.particles.Draw(elapsed, spriteBatch);
		EnemySpawner.Draw(Turret.FactionKind.Badguy, elapsed, spriteBatch);
		Player.Draw(elapsed, spriteBatch);
		EnemySpawner.Draw(Turret.FactionKind.Dormant, elapsed, spriteBatch);
		this.projectiles.Draw(elapsed, spriteBatch);
		this.actors.Draw(elapsed, spriteBatch);
		spriteBatch.End();
		spriteBatch.Begin();
		Supplies.DrawActive(elapsed, spriteBatch);
		spriteBatch.DrawString(GetScreenManager().GetFont(), OptionsScreen.GetDisplayedText(), new Vector2(SaveableGameComponent.BaseResolution.X * 0.5f, 40f), Color.White);
		// The wave, or the lap, and the speed.
		this.hudFont.DrawText(OptionsScreen.SelectedLabel, new Vector2(40f, 40f), Vector2.Zero, Color.White, 1f, 0, spriteBatch);
		this.hudFont.DrawText(Player.GetSpeedText(), new Vector2(SaveableGameComponent.BaseResolution.X - 40f - this.hudFont.MeasureText(Player.GetSpeedText()).X, SaveableGameComponent.BaseResolution.Y - 64f), Vector2.Zero, Color.White, 1f, 0, spriteBatch);
		// The level's objective, while the pause menu is up, fitted to the screen's width.
		if (!IsActive() && !string.IsNullOrEmpty(AttackWaves.HintText) && GetScreenManager().GetScreens()[GetScreenManager().GetScreenCount() - 1] is PauseMenu)
		{
			Vector2 size = GetScreenManager().GetFont().MeasureString(AttackWaves.HintText);
			float scale = Math.Min(1f, (SaveableGameComponent.BaseResolution.X - 80f) / size.X);
			spriteBatch.DrawString(GetScreenManager().GetFont(), AttackWaves.HintText, new Vector2(SaveableGameComponent.BaseResolution.X * 0.5f, 100f), Color.White, 0f, size * new Vector2(0.5f, 0f), scale, SpriteEffects.None, 0f);
		}
		Notifications.Draw(elapsed, GetTransitionAlpha(), spriteBatch);
		spriteBatch.End();
	}
}
