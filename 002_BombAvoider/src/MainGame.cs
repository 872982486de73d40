/*
 * The game's screen manager. The constructor creates the main camera, registers it with
 * DrawingManager and installs a new FloodedScene, which LoadContent later fills from InGame.scene
 * along with fonts, HUD, material, shaders and textures before adding the IntroScreen. Each frame,
 * sounds update before the screens, and the HUD and popups update only during an active session.
 * Screens render into the HighRes target, which PreRenderScreens copies to the back buffer, and
 * DrawOverlay puts the HUD and popups on top. Exiting, or sign-out of the active player, clears
 * the HUD and returns to a TitleScreen.
 */
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Storage;
using FloodedRenderEngine;
using FloodedRenderEngine.Drawing;
using FloodedRenderEngine.Helpers;
using FloodedRenderEngine.Serialization;
using FloodedRenderEngine.SceneItems;
using FarseerPhysics.Dynamics;

public sealed class MainGame : ScreenManager
{
	SpriteFont embeddedSmallFont = null;
	SpriteFont embeddedLargeFont = null;

	public Texture2D BackgroundTexture;

	public Camera MainCamera;

	public static HudRenderer Hud;

	public static OliveMessageBanner Popups;

	public MainGame(Game game)
		: base(game)
	{
		FloodedScene scene = new FloodedScene();
		MainCamera = new Camera();
		MainCamera.Enabled = true;
		MainCamera.ViewPortSize = SaveableGameComponent.BaseResolution;
		// Zoom equals ScaleFactor, so the position below is set in unscaled units. With
		// ScaleFactor 2 and a screen centre of (640, 360), it becomes (320, 180).
		MainCamera.Zoom = new Vector2(SaveableGameComponent.ScaleFactor);
		((SceneItem)MainCamera).Update(0f);
		((SceneItem)MainCamera).Position = MainCamera.ScreenCenter / SaveableGameComponent.ScaleFactor;
		((SceneItem)MainCamera).Update(0f);
		MainCamera.GetMatrix(Vector3.One);
		DrawingManager.ActiveDrawingCamera = 0;
		DrawingManager.ActiveRenderCamera = MainCamera;
		DrawingManager.Cameras[0] = MainCamera;
		DrawingManager.Intialize();
		SceneManager.ActiveScene = scene;
	}

	/// <summary>
	/// Both font getters return null before LoadContent and after UnloadContent; ExitAllScreens
	/// returns the large embedded font.
	/// </summary>
	public SpriteFont GetSmallFont()
	{
		return embeddedSmallFont;
	}

	public SpriteFont ExitAllScreens()
	{
		return embeddedLargeFont;
	}

	public Texture2D GetCurrentSky()
	{
		return BackgroundTexture;
	}

	public override void Initialize()
	{
		base.Initialize();
	}

	/// <summary>
	/// Order matters here. The HUD and popups need the large font, the particle effect template
	/// exists only after the scene is deserialized, and IntroScreen is added last so it starts with
	/// everything loaded.
	/// </summary>
	protected override void LoadContent()
	{
		Batch = new SpriteBatch(base.GraphicsDevice);
		Content = new ThreadSafeContentManager(base.Game.Services, "Content");
		DrawingManager.LoadContent(Batch.GraphicsDevice, false, true, false, true, false);
		Font = Content.Load<SpriteFont>("ArialMT_24");
		// Line spacing grows by 20% and is truncated: 30 becomes 36, 27 becomes 32.
		Font.LineSpacing = (int)((float)Font.LineSpacing * 1.2f);
		embeddedSmallFont = Content.Load<SpriteFont>("embeddedSmall");
		embeddedLargeFont = Content.Load<SpriteFont>("embeddedBig");
		Hud = new HudRenderer(Content, embeddedLargeFont);
		Popups = new OliveMessageBanner(Content, embeddedLargeFont);
		BackgroundTexture = Content.Load<Texture2D>("backBuffer");

		// The particle manager and the shared material are created only when absent, so a repeated
		// LoadContent keeps the existing ones.
		if (SceneManager.ParticleEffectManager == null)
		{
			SceneManager.ParticleEffectManager = new ParticleEffectManager(Content, Batch.GraphicsDevice);
		}
		string embeddedPath = Path.Combine("Scenes", "InGame.scene");
		SceneSerializer.DeSerializeScene(embeddedPath, (SceneBase)SceneManager.ActiveScene);
		ParticleEffect particleEffect = (ParticleEffect)SceneManager.ActiveScene.GetTemplateItem("ParticleEffect1");
		particleEffect.LoadMaterials(Content);
		if (OptionsScreen.ShallowMaterial == null)
		{
			Material material = Material.LoadMaterial(Content, Path.Combine("Scenes", "TileSet3.material"));
			OptionsScreen.ShallowMaterial = material;
		}
		SceneManager.LoadEmbedded(Content, "Belbelia.FloodedRenderEngine.Shaders.");
		ScreenManager.PixelTexture = Content.Load<Texture2D>("NitroButton");
		ScreenManager.PanelTexture = Content.Load<Texture2D>("NitroButton2");
		ScreenManager.ButtonTexture = Content.Load<Texture2D>("Healthbar");
		ScreenManager.ShadowTexture = Content.Load<Texture2D>("HealthbarFill");
		CarouselScreen.LoadSharedContent(Content);
		FarseerPhysics.Settings.EnableDiagnostics = false;
		FarseerPhysics.Settings.VelocityIterations = 5;
		FarseerPhysics.Settings.PositionIterations = 3;
		base.LoadContent();
		AddScreen(new IntroScreen());
	}

	protected override void UnloadContent()
	{
		embeddedLargeFont = null;
		embeddedSmallFont = null;
		base.UnloadContent();
	}

	public override void UpdateScreens(float time)
	{
		SoundManager.UpdateSounds(time);
		base.UpdateScreens(time);
	}

	protected override void UpdateScreenInput(float time)
	{
		base.UpdateScreenInput(time);
		// The HUD and popups advance only while a session is active, although DrawOverlay draws
		// them every frame.
		if (SaveableGameComponent.IsSessionActive)
		{
			Hud.Update(time);
			Popups.Update(time);
		}
	}

	public override void PreRenderScreens(float gameTime)
	{
		// Screens draw into the HighRes target first; the result is then copied to the back buffer
		// in one immediate, opaque batch.
		DrawingManager.RenderTargetManager.SwitchTo(RenderTargetInstance.HighRes);
		base.PreRenderScreens(gameTime);

		DrawingManager.RenderTargetManager.SwitchTo(RenderTargetInstance.BackBuffer);
		Batch.Begin(SpriteSortMode.Immediate, BlendState.Opaque);

		DrawingManager.RenderTargetManager.ResolveToTexture(RenderTargetInstance.HighRes);

		float scaleDownBackBuffer = SaveableGameComponent.Contrast;
		// When Contrast is below 1 and OptionsScreen.Reset() returns an object that is ready, the
		// frame is drawn shrunk about the screen centre over black; Contrast 0.8 shows it at 80%
		// size inside a black border. Otherwise it is copied at full size from the top-left
		// corner.
		if (scaleDownBackBuffer < 1.0f && OptionsScreen.Reset() != null && OptionsScreen.Reset().IsReady())
		{
			GraphicsDevice.Clear(Color.Black);
			Texture2D backBufferTex = DrawingManager.RenderTargetManager.GetTexture(RenderTargetInstance.HighRes);
			GetSpriteBatch().Draw(backBufferTex, MainCamera.ScreenCenter, null, Color.White, 0.0f, new Vector2(backBufferTex.Width*0.5f, backBufferTex.Height*0.5f), scaleDownBackBuffer, SpriteEffects.None, 0.0f);
		}
		else
		{
			GetSpriteBatch().Draw(DrawingManager.RenderTargetManager.GetTexture(RenderTargetInstance.HighRes), Vector2.Zero, Color.White);
		}


		Batch.End();
	}

	protected override void DrawActiveScreens(float gameTime)
	{
		base.DrawActiveScreens(gameTime);
	}

	protected override void DrawOverlay()
	{
		base.DrawOverlay();
		Hud.Draw(Batch);
		Popups.Draw(Batch);
	}

	public void ShowNextScene()
	{
		MarketplaceScreen marketplaceScreen = new MarketplaceScreen();
		marketplaceScreen.SetScreen(this);
		AddScreen(marketplaceScreen);
	}

	/// <summary>
	/// Opens the compose-message guide only when no guide is showing and the player may communicate
	/// on Live; otherwise it does nothing.
	/// </summary>
	public void ComposeMessage(int index, string startText)
	{
		if (!Guide.IsVisible && IsPlayerOnline(index))
		{
			Guide.ShowComposeMessage((PlayerIndex)index, startText, null);
		}
	}

	/// <summary>
	/// False when nobody is signed in at that index, the gamer is not on Live, or communication
	/// privileges are blocked. index is cast to PlayerIndex, so it should be 0 to 3.
	/// </summary>
	public bool IsPlayerOnline(int index)
	{
		bool result = false;
		SignedInGamer signedInGamerMember = Gamer.SignedInGamers[(PlayerIndex)index];
		if (signedInGamerMember == null || !signedInGamerMember.IsSignedInToLive || signedInGamerMember.Privileges.AllowCommunication == GamerPrivilegeSetting.Blocked)
		{
			result = false;
		}
		else
		{
			result = true;
		}
		return result;
	}

	public override void OnExit()
	{
		base.OnExit();
		Hud.Clear();
		AddScreen(new TitleScreen());
	}

	protected override void OnSignedOut(object sender, SignedOutEventArgs e)
	{
		// The active-player test runs before the base handler, so anything that handler changes
		// does not affect it. Only the active player's sign-out leads back to the title screen.
		bool dirty = SaveableGameComponent.ActivePlayerIndex == (int)e.Gamer.PlayerIndex;

		base.OnSignedOut(sender, e);
		if (dirty)
		{
			Hud.Clear();
			AddScreen(new TitleScreen());
		}
	}
}
