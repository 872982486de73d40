/*
 * Keeps a list of game screens plus one screen held apart in _OverlayScreen, updates and draws
 * them each frame, and routes input to a single screen. Each Update refreshes the input object,
 * then walks the list from the end (the top) down. The first active screen whose transition has
 * finished handles input, and lower screens are told they lack focus or are covered. A remembered
 * index, found during drawing as the first screen whose IsOverlay is true, is updated first and
 * drawn last. Signing out the active player exits screens and resets the settings component.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using FloodedRenderEngine;
using FloodedRenderEngine.Drawing;

/// <summary>
/// The main class for the game's managing of game screens and data.
/// </summary>
public abstract class ScreenManager : DrawableGameComponent
{
	#region constructors
	public ScreenManager(Game game) : base(game)
	{
		// SignedOut is a static event, so this subscription keeps the manager reachable for as
		// long as it stays attached.
		m_SignOutEventHandler = new EventHandler<SignedOutEventArgs>(OnSignedOut);
		SignedInGamer.SignedOut += m_SignOutEventHandler;
        Input = new BasicEnemyShip();
    }

	#endregion

	#region Fields

	protected List<GameScreen> Screens = new List<GameScreen>();
	/// <summary>
	/// A scratch copy rebuilt each update, so screens can add or remove screens while being
	/// updated. RemoveScreen also removes from it, so a screen removed mid-update is skipped later
	/// in the same frame.
	/// </summary>
	private List<GameScreen> m_ScreensToUpdate = new List<GameScreen>();
    protected Microsoft.Xna.Framework.Content.ContentManager Content;
    protected SpriteBatch Batch;
    protected SpriteFont Font;
    private GameScreen _OverlayScreen;
    /// <summary>
    /// -1 means no screen is remembered; the value is an index into Screens.
    /// </summary>
    private int _lastActiveScreen = -1;

    #endregion

    #region Protected Variables
	protected BasicEnemyShip Input;
    private EventHandler<SignedOutEventArgs> m_SignOutEventHandler;

    public static Texture2D PixelTexture;
    public static Texture2D PanelTexture;
    public static Texture2D ButtonTexture;
    public static Texture2D ShadowTexture;
    #endregion

    #region Public Functions
	public Microsoft.Xna.Framework.Content.ContentManager GetContent()
	{
		return Content;
	}

	public SpriteBatch GetSpriteBatch()
	{
		return Batch;
	}

	public SpriteFont GetFont()
	{
		return Font;
	}

	public GameScreen GetOverlayScreen()
	{
		return _OverlayScreen;
	}

    public static bool IsContentLoaded = false;

	/// <summary>
	/// Only screens whose content is not yet loaded get LoadContent here.
	/// </summary>
	protected override void LoadContent()
	{
		IsContentLoaded = true;

        foreach (GameScreen screen in Screens)
        {
            if (!screen.IsContentLoaded())
            {
                screen.LoadContent();
            }
        }
	}
	
	/// <summary>
	/// Each screen unloads first, then the shared ContentManager is unloaded.
	/// </summary>
	protected override void UnloadContent()
	{
		Font = null;

		// Tell each of the screens to unload their content.
        foreach (GameScreen screen in Screens)
		{
			screen.UnloadContent();
		}
		Content.Unload();
	}
	
	public override void Update(GameTime gameTime)
	{
		float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;

		UpdateScreens(elapsed);

		base.Update(gameTime);
	}

	public virtual void UpdateScreens(float elapsed)
	{
		// While the game is inactive, otherScreenHasFocus starts true below, so no screen handles
		// input that frame.
		SaveableGameComponent.IsSessionActive = Game.IsActive;

		Input.UpdateInput(elapsed);

		UpdateScreenInput(elapsed);
	}

	protected virtual void UpdateScreenInput(float elapsed)
	{
		// The held-apart screen is updated with focus and covered both true and never gets
		// HandleInput here.
		if (_OverlayScreen != null && _OverlayScreen.IsContentLoaded())
		{
			_OverlayScreen.Update(elapsed, true, true);
		}

		m_ScreensToUpdate.Clear();
		foreach (GameScreen screen in Screens)
		{
			m_ScreensToUpdate.Add(screen);
		}

		bool otherScreenHasFocus = !SaveableGameComponent.IsSessionActive;
		bool coveredByOtherScreen = false;

		// The last active screen gets updated and handles input before the others.
		if (_lastActiveScreen != -1 && !otherScreenHasFocus)
		{
			// A stale index, one that is out of range or no longer an IsOverlay screen, is cleared
			// and skips priority handling this frame.
			if (_lastActiveScreen >= m_ScreensToUpdate.Count || !m_ScreensToUpdate[_lastActiveScreen].IsOverlay())
			{
				_lastActiveScreen = -1;
			}
			else
			{
				GameScreen priorityScreen = m_ScreensToUpdate[_lastActiveScreen];
				{
					if (priorityScreen.IsContentLoaded())
					{
						priorityScreen.Update(elapsed, otherScreenHasFocus, coveredByOtherScreen);
					}
					// Input goes only to a fully transitioned, non-exiting screen. One at
					// transition 0.5 is updated but gets no input.
					if (priorityScreen.GetTransitionPosition() == 0f && !priorityScreen.IsExiting())
					{
						priorityScreen.HandleInput(Input);
					}
				}

				// Removed from the scratch list so the loop below does not update it a second
				// time.
				m_ScreensToUpdate.Remove(priorityScreen);

				otherScreenHasFocus = true;

				if (!priorityScreen.GetEntries())
				{
					coveredByOtherScreen = true;
				}
			}

		}


		// Loop as long as there are screens waiting to be updated.
		while (m_ScreensToUpdate.Count > 0)
		{
			// Pop the topmost screen off the list.
			GameScreen screen = m_ScreensToUpdate[m_ScreensToUpdate.Count - 1];

			m_ScreensToUpdate.RemoveAt(m_ScreensToUpdate.Count - 1);

			// Update the screen.
			if (screen.IsContentLoaded())
			{
				screen.Update(elapsed, otherScreenHasFocus, coveredByOtherScreen);
			}

			// Only screens that are transitioning on or active can take input or cover others.
			// Example: with [A, B, C] all active, C handles input; if C's GetEntries is true, B is
			// updated without focus but uncovered, and A is then covered by B.
			if (screen.GetScreenState() == ScreenState.TransitionOn || screen.GetScreenState() == ScreenState.Active)
			{
				// If this is the first active screen we came across,
				// give it a chance to handle input.
				if (!otherScreenHasFocus && coveredByOtherScreen == false && screen.GetTransitionPosition() == 0f)
				{
					if (screen.IsContentLoaded() && !screen.IsExiting())
					{
						screen.HandleInput(Input);
					}
					otherScreenHasFocus = true;
				}

				// If this is an active non-popup, inform any subsequent
				// screens that they are covered by it.
				if (!screen.GetEntries())
					coveredByOtherScreen = true;
			}
		}
		
		// The engine update runs after every screen has been updated.
		FloodedCore.Update(elapsed);
	}
	
	public override void Draw(GameTime gameTime)
	{
		float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;

		// All drawing happens in PreRenderScreens, before the base Draw call.
		PreRenderScreens(elapsed);
		base.Draw(gameTime);
	}

	public virtual void PreRenderScreens(float elapsed)
	{
		// gather any screen targets.
		foreach (GameScreen screen in Screens)
		{
			if (screen.GetScreenState() != ScreenState.Hidden && screen.IsContentLoaded())
				screen.PreRender(elapsed);
		}

        // The back buffer is cleared after every PreRender call and before any screen draws.
        this.GraphicsDevice.Clear(Color.Black);

		DrawActiveScreens(elapsed);
		DrawOverlay();
	}
	
    protected virtual void DrawActiveScreens(float delta)
    {
        if (_OverlayScreen != null && _OverlayScreen.IsContentLoaded())
        {
            _OverlayScreen.Draw(delta);
        }

		int index = 0;
        foreach (GameScreen screen in Screens)
        {
			// Only the first IsOverlay screen in list order is remembered while the index is -1.
			if (_lastActiveScreen == -1 && screen.IsOverlay())
				_lastActiveScreen = index;

			index++;

            if (screen.GetScreenState() != ScreenState.Hidden)
            {
                // A visible screen with unloaded content shows loading text instead, including
                // IsOverlay screens.
                if (screen.IsContentLoaded())
                {
					// IsOverlay screens are skipped here; only the remembered one is drawn, after
					// the loop, so it appears above the rest.
					if(!screen.IsOverlay())
                        screen.Draw(delta);
                }                        
                else
                    screen.DrawLoadingText(delta);
            }
        }

        if (_lastActiveScreen != -1 && _lastActiveScreen < Screens.Count && Screens[_lastActiveScreen].IsContentLoaded())
        {
            Screens[_lastActiveScreen].Draw(delta);
        }
        

        // The active scene is drawn last, over all screens.
        FloodedCore.DrawScene(DrawingManager.GraphicsDevice, delta, SceneManager.ActiveScene, Batch);
    }

    protected virtual void DrawOverlay()
    {

    }

    public void DrawFilledRect(Rectangle rect, Color color)
    {
        DrawingManager.DrawFilledRectangle(1, rect, color, true, Batch);

    }

    /// <summary>
    /// Tries the bitrate suffix, then the plf suffix, checking for a file with a table extension
    /// under the content root joined with DefaultFolder. For "theme" with "a" and "b" it checks
    /// "theme.a", then "theme.b", and falls back to "theme".
    /// </summary>
    public string ResolveAssetName(string mp3original, string qual, string bitrate, string plf)
    {
        foreach (string tag in new string[2] { bitrate, plf })
        {
            string filename = mp3original + '.' + tag;
            string includable = System.IO.Path.Combine(GetContent().RootDirectory + SaveableGameComponent.DefaultFolder, filename + StringTable.a(68829524));
            if (System.IO.File.Exists(includable))
            {
                return filename;
            }
        }

        return mp3original;
    }

    /// <summary>
    /// Passes alpha straight to FadeToBlack.
    /// </summary>
    public void DrawFade(float alpha, int fades)
    {
		FadeToBlack(alpha);
	}

	/// <summary>
	/// Helper draws a translucent black fullscreen rectangle.
	/// </summary>
	public void FadeToBlack(float alpha)
    {
        Viewport viewport = GetSpriteBatch().GraphicsDevice.Viewport;

		// Begin and End are called here, so this must not be called while Batch is already between
		// Begin and End.
		Batch.Begin();


		// Black scaled by alpha, so an alpha of 0.5 darkens the screen by half.
		DrawingManager.DrawFilledRectangle(1, new Rectangle(0, 0, viewport.Width, viewport.Height), new Color(0f, 0f, 0f) * alpha, true, Batch);

		Batch.End();
	}

	/// <summary>
	/// Content is loaded before the screen is stored. A screen chosen by its ToString text replaces
	/// any earlier held-apart screen and never joins the list.
	/// </summary>
	public virtual void AddScreen(GameScreen screen)
	{
        screen.SetScreenManager(this);
		screen.SetExiting(false);
        screen.LoadContent();
        
		if (screen.ToString().Contains(StringTable.a(68829535)))
		{
			_OverlayScreen = screen;
			return;
		}
		Screens.Add(screen);
	}

	/// <summary>
	/// The new screen goes to the bottom of the list, below all others.
	/// </summary>
	public void InsertScreen(GameScreen screen)
	{
        screen.SetScreenManager(this);
		screen.SetExiting(false);
		screen.LoadContent();
        Screens.Insert(0, screen);
		// The remembered index now points one screen too low; Draw finds it again.
		_lastActiveScreen = -1;
	}
	
	/// <summary>
	/// Removes a screen from the screen manager.
	/// </summary>
	public void RemoveScreen(GameScreen screen)
	{
		// Content is unloaded before removal. For the held-apart screen, only the field is
		// cleared.
		screen.UnloadContent();

		if (screen.ToString().Contains(StringTable.a(68829535)))
		{
			_OverlayScreen = null;
			return;
		}
		Screens.Remove(screen);
		m_ScreensToUpdate.Remove(screen);
		// The remembered index may no longer point at that screen; Draw finds it again.
		_lastActiveScreen = -1;
	}
	
	public void ExitAllScreens()
	{
        ExitScreens(false);
	}

    /// <summary>
    /// Both branches iterate a copy of the list. With removeFull, a screen already exiting right
    /// after ExitScreen is removed at once, without waiting for its transition.
    /// </summary>
    public void ExitScreens(bool removeFull)
    {
        if (removeFull)
        {

            foreach (GameScreen screen in GetScreens())
            {
                screen.ExitScreen();
                if (screen.IsExiting())
                    RemoveScreen(screen);
            }
        }
        else
        {
            foreach (GameScreen screen in GetScreens())
            {
                screen.ExitScreen();
            }
        }

    }
	
	public GameScreen[] GetScreens()
	{
		return Screens.ToArray();
	}

	public int GetScreenCount()
	{
		return Screens.Count;
	}
	
	/// <summary>
	/// Screens are notified from top to bottom.
	/// </summary>
	public void NotifyTerminating()
    {
        for (int i = Screens.Count - 1; i >= 0; i--)
        {
            GameScreen screen = Screens[i];
            screen.applicationWillTerminate();
        }
    }

	/// <summary>
	/// Calls LayoutItems on each screen, from top to bottom.
	/// </summary>
	public virtual void NotifyDeactivated()
    {
        for (int i = Screens.Count - 1; i >= 0; i--)
        {
            GameScreen screen = Screens[i];
            screen.LayoutItems();
        }
    }

	public virtual void OnExit()
	{
		try
		{
			if (OptionsScreen.Reset() != null)
			{
				// With IsMessageShowing set, a failed immediate save shows no warning and the
				// no-device branch shows no prompt.
				SaveableGameComponent.IsMessageShowing = true;
				((SaveableGameComponent)OptionsScreen.Reset()).RequestSave(true);
			}
		}
		catch
		{
		}

		// A copy: a screen with no transition-off time leaves the list as it exits.
		foreach (GameScreen screen in GetScreens())
		{
			screen.applicationWillTerminate();
			screen.ExitScreen();
		}
		// Settings are reset after the screens exit, and then the active player is cleared.
		if (OptionsScreen.Reset() != null)
			((SaveableGameComponent)OptionsScreen.Reset()).Reset();
		SaveableGameComponent.ActivePlayerIndex = -1;
	}

	/// <summary>
	/// Only a sign-out of the active player exits screens, removing those already exiting at once,
	/// and shows the table message.
	/// </summary>
	protected virtual void OnSignedOut(object s, SignedOutEventArgs e)
	{
		if (SaveableGameComponent.ActivePlayerIndex == (int)e.Gamer.PlayerIndex)
		{
			ExitScreens(true);
			if (OptionsScreen.Reset() != null)
			{
				((SaveableGameComponent)OptionsScreen.Reset()).Reset();


				OptionsScreen.Reset().ShowMessage(StringTable.a(68832950));
			}

			SaveableGameComponent.ActivePlayerIndex = -1;
		}
	}

    #endregion
}
