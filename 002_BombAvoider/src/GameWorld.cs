using System;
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

	private static Texture2D sky;

	private OptionsScreen.MenuItem levelItem;

	private Difficulty difficulty;

	private int levelIndex;

	private SpriteList sprites;

	private ActorPool actors;

	private ProjectileList projectiles;

	private ParticlePool particles;

	public GameWorld(OptionsScreen.MenuItem levelItem, float levelTime, GameMode gameMode, Difficulty difficulty, int levelIndex, bool isRestart)
	{
		this.levelItem = levelItem;
		this.difficulty = difficulty;
		this.levelIndex = levelIndex;
		xb = gameMode;
		SetTransitionOnTime(0.5f);
		SetTransitionOffTime(0.5f);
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
	/// Ends the level: a win, or a loss when the car is destroyed.
	/// </summary>
	public static void a(bool won)
	{
		IsLevelComplete = won;
	}

	public override void LoadContent()
	{
		CurrentMap = GetScreenManager().GetContent().Load<Map>("Maps/" + this.levelItem.Key);
		Camera = BombAvoiderGame.mainScene.MainCamera;
		Effects = (ShockWaveEffect)DrawingManager.EmbeddedFloodedEffects[0];
		Notifications = new EntityList2();
		GameObjects = new EntityList3();
		Supplies = new PooledItemList();
		this.sprites = new SpriteList();
		this.actors = new ActorPool();
		this.projectiles = new ProjectileList(this.sprites);
		this.particles = new ParticlePool();
		EnemySpawner = new VehicleSpawner(this.sprites, this.actors, this.projectiles);
		Player = new PlayerVehicle(this.particles, CurrentMap.PlayerStart, this.difficulty);
		// Campaign entries pair by their order with the waves "level1" to "level22".
		AttackWaves = new AttackWaveList(xb == GameMode.a ? CurrentMap.Name : "level" + (OptionsScreen.Reset().MainMenuItems.IndexOf(this.levelItem) + 1));
		base.LoadContent();
	}

	public override void HandleInput(BasicEnemyShip input)
	{
		Notifications.ApplyInput(input);
		if (input.WasPadButtonPressed(Buttons.Start, SaveableGameComponent.ActivePlayerIndex))
		{
			GetScreenManager().AddScreen(new PauseMenu(SaveableGameComponent.ActivePlayerIndex));
		}
	}

	public override void Update(float elapsed, bool otherScreenHasFocus, bool coveredByOtherScreen)
	{
		base.Update(elapsed, otherScreenHasFocus, coveredByOtherScreen);
		if (otherScreenHasFocus || isPaused)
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
		Supplies.UpdateActive(elapsed);
		Notifications.UpdateFirst(elapsed);
		ScreenShake = Math.Max(0f, ScreenShake - elapsed);
		((FloodedRenderEngine.SceneItem)Camera).Position = Player.GetPixelPosition() + RandomHelper.RandomDirection() * ScreenShake;
	}

	public override void Draw(float elapsed)
	{
		SpriteBatch spriteBatch = GetScreenManager().GetSpriteBatch();
		spriteBatch.Begin(SpriteSortMode.Deferred, null, null, null, null, null, Camera.GetMatrix(Vector3.One));
		GameObjects.DrawAll(elapsed, spriteBatch);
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
		Notifications.Draw(elapsed, GetTransitionAlpha(), spriteBatch);
		spriteBatch.End();
	}
}
