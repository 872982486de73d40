/*
 * Base class for screens run by a screen manager; it tracks content loading and an on/off
 * transition. transitionPosition runs from 1, fully off, to 0, fully on. Update picks a direction
 * from the exiting and covered flags, steps the position through UpdateTransition and sets
 * screenState. An exiting screen is removed once its position reaches 1. Derived screens call the
 * base LoadContent and Update so these flags stay current.
 */
using FloodedRenderEngine.Drawing;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Linq;

public abstract class GameScreen
{
	private bool isPopup;

	private float transitionOnTime;

	private float transitionOffTime;

	/// <summary>
	/// Starts at 1, so a new screen begins fully off and fades in.
	/// </summary>
	private float transitionPosition = 1f;

	private ScreenState screenState;

	private bool justLoaded;

	private bool isExiting;

	private bool otherScreenHasFocus;

	protected ScreenManager screenManager;

	private bool isContentLoaded;

	private bool isOverlay;

	private float loadingAlpha;

	protected GameScreen()
	{
	}

	public bool GetEntries()
	{
		return this.isPopup;
	}

	protected void SetPopup(bool value)
	{
		this.isPopup = value;
	}

	public float GetTransitionOnTime()
	{
		return this.transitionOnTime;
	}

	protected void SetTransitionOnTime(float value)
	{
		this.transitionOnTime = value;
	}

	/// <summary>
	/// Returns the transition-off time. ExitScreen reads it to decide whether to remove the screen
	/// at once.
	/// </summary>
	public float Reset()
	{
		return this.transitionOffTime;
	}

	protected void SetTransitionOffTime(float value)
	{
		this.transitionOffTime = value;
	}

	public float GetTransitionPosition()
	{
		return this.transitionPosition;
	}

	protected void SetTransitionPosition(float value)
	{
		this.transitionPosition = value;
	}

	public float GetTransitionAlpha()
	{
		return 1f - this.GetTransitionPosition();
	}

	public ScreenState GetScreenState()
	{
		return this.screenState;
	}

	protected void SetScreenState(ScreenState value)
	{
		this.screenState = value;
	}

	public bool IsJustLoaded()
	{
		return this.justLoaded;
	}

	protected void SetJustLoaded(bool value)
	{
		this.justLoaded = value;
	}

	public bool IsExiting()
	{
		return this.isExiting;
	}

	protected internal void SetExiting(bool value)
	{
		this.isExiting = value;
	}

	/// <summary>
	/// A screen is inactive when covered or exiting, and also whenever another screen holds focus.
	/// </summary>
	public bool IsActive()
	{
		return !this.otherScreenHasFocus && (this.screenState == ScreenState.TransitionOn || this.screenState == ScreenState.Active);
	}

	public ScreenManager GetScreenManager()
	{
		return this.screenManager;
	}

	internal void SetScreenManager(ScreenManager value)
	{
		this.screenManager = value;
	}

	public bool IsContentLoaded()
	{
		return this.isContentLoaded;
	}

	public bool IsOverlay()
	{
		return this.isOverlay;
	}

	public void SetOverlay(bool value)
	{
		this.isOverlay = value;
	}

	public virtual void LoadContent()
	{
		this.isContentLoaded = true;
		this.justLoaded = true;
	}

	public virtual void UnloadContent()
	{
		this.isContentLoaded = false;
	}

	public virtual void Update(float elapsedTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
	{
		// Stored before the loaded check, so IsActive reflects focus even while content is still
		// loading.
		this.otherScreenHasFocus = otherScreenHasFocus;
		if (!this.isContentLoaded)
		{
			return;
		}
		if (this.isExiting)
		{
			this.screenState = ScreenState.TransitionOff;
			if (!this.UpdateTransition(elapsedTime, this.transitionOffTime, 1))
			{
				this.GetScreenManager().RemoveScreen(this);
				this.isExiting = false;
				return;
			}
		}
		else if (coveredByOtherScreen)
		{
			// A covered screen moves toward 1 and becomes Hidden when it arrives.
			if (this.UpdateTransition(elapsedTime, this.transitionOffTime, 1))
			{
				this.screenState = ScreenState.TransitionOff;
				return;
			}
			this.screenState = ScreenState.Hidden;
			return;
		}
		else
		{
			if (this.UpdateTransition(elapsedTime, this.transitionOnTime, -1))
			{
				this.screenState = ScreenState.TransitionOn;
				return;
			}
			this.screenState = ScreenState.Active;
			// justLoaded stays true from LoadContent until the first update that finds the screen
			// fully on.
			this.justLoaded = false;
		}
	}

	private bool UpdateTransition(float elapsedTime, float time, int direction)
	{
		float num;
		// A zero duration makes the step 1, so the transition completes in a single update.
		if (time == 0f)
		{
			num = 1f;
		}
		else
		{
			// For example, 0.1 s elapsed with a 0.5 s time moves the position by 0.2.
			num = (float)(elapsedTime / time);
		}
		this.transitionPosition += num * (float)direction;
		// Returns false only when the end is reached, after clamping to 0..1. True means the
		// transition is still running.
		if ((direction < 0 && this.transitionPosition <= 0f) || (direction > 0 && this.transitionPosition >= 1f))
		{
			this.transitionPosition = MathHelper.Clamp(this.transitionPosition, 0f, 1f);
			return false;
		}
		return true;
	}

	public virtual void HandleInput(BasicEnemyShip input)
	{
	}

	public void DrawLoadingText(float elapsedTime)
	{
		if (!this.isContentLoaded && this.GetScreenManager() != null && this.GetScreenManager().GetFont() != null)
		{
			// The loading text fades in at 0.2 per second and is capped at 0.3 opacity, reached
			// after 1.5 s.
			this.loadingAlpha = Math.Min(this.loadingAlpha + elapsedTime * 0.2f, 0.3f);
			string text = StringTable.Get(68815259);
			this.GetScreenManager().GetSpriteBatch().Begin();
			// Half the measured string size is used as the origin, so the text is centred on the
			// middle of the screen.
			this.screenManager.GetSpriteBatch().DrawString(this.GetScreenManager().GetFont(), text, new Vector2((float)SaveableGameComponent.BaseResolution.X * 0.5f, (float)SaveableGameComponent.BaseResolution.Y * 0.5f), new Color(1f, 1f, 1f) * this.loadingAlpha, 0f, this.GetScreenManager().GetFont().MeasureString(text) * 0.5f, 1f, SpriteEffects.None, 0f);
			this.GetScreenManager().GetSpriteBatch().End();
		}
	}

	public virtual void Draw(float elapsedTime)
	{
	}

	public virtual void PreRender(float elapsedTime)
	{
	}

	public virtual void applicationWillTerminate()
	{
	}

	public virtual void LayoutItems()
	{
	}

	public virtual void ExitScreen()
	{
		// With no off-transition the screen leaves immediately; otherwise Update animates it out
		// first.
		if (this.Reset() == 0f)
		{
			this.GetScreenManager().RemoveScreen(this);
			return;
		}
		this.isExiting = true;
	}
}
