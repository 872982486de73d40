/*
 * Runs the title screen. The title art fades in over two seconds while pieces of it slide and
 * unroll, and three clouds each appear with an explosion burst. Once fully faded in, pressing A or
 * Start on a signed-in, connected pad claims that player. After the autosave notice has been
 * drawn, the storage device selector opens. When a device is chosen, fading in stops, and two
 * seconds later the main menu is added and this screen exits.
 */
using BombAvoider;
using FloodedRenderEngine;
using FloodedRenderEngine.SceneManager;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using System;
using System.Linq;

sealed class TitleScreen : ScreenHost
{
	private Texture2D titleTexture;
	private Texture2D promptTexture;
	private float exitDelay;
	private float fadeProgress;
	private bool isFadingIn;
	private Vector2 center;
	private Rectangle screenBounds;
	private bool isSaving;
	private bool savePromptShown;
	private bool selectorRequested;
	private bool selectorOpen;
	private bool exitRequested;
	private float elapsedTime;
	private Rectangle cloudRect;
	private int pressingPlayer;
	private int splitHeight;
    private int lowerWidth;
	private Vector2 revealOffset;
	private Vector2 revealSize;
	private int slideX;
	private Point slideSize;
	private Vector2[] cloudOffsets;
	public TitleScreen()
    {
        // An activePlayer of -1 means no player has claimed the screen.
        this.activePlayer = -1;
        this.burstsDone = new bool[4];
        base.SetTransitionOnTime(1f);
        base.SetTransitionOffTime(0.5f);
        this.exitDelay = 2f;
        this.fadeProgress = 0f;
        this.isFadingIn = true;
        this.exitRequested = false;
        // These values slice the title texture. Rows above 180 form the top part, and a 219-wide
        // strip below it stays fixed. A 197 by 95 block at (219, 180) unrolls, and a 140 by 97
        // block at x 416 slides in.
        this.splitHeight = 180;
        this.lowerWidth = 219;
        this.revealOffset = new Vector2((float)this.lowerWidth, 180f);
        this.revealSize = new Vector2(197f, 95f);
        this.slideX = 416;
        this.slideSize = new Point(140, 97);
        // Positions are relative to the title's top-left corner and are shared by the bursts in
        // Update and the clouds in Draw.
        this.cloudOffsets = new Vector2[3];
        this.cloudOffsets[0] = new Vector2(50f, 120f);
        this.cloudOffsets[1] = new Vector2(555f, 55f);
        this.cloudOffsets[2] = new Vector2(270f, 255f);
        this.UpdateLayout();
        base.SetPopup(true);
        this.elapsedTime = 0f;
	}

    private int activePlayer;

    /// <summary>
    /// One flag per burst: three for the clouds, plus one that fires off screen on the first
    /// Update.
    /// </summary>
    private bool[] burstsDone;
	public override void LayoutItems()
	{
		base.LayoutItems();
		this.UpdateLayout();
	}
	private void UpdateLayout()
	{
		this.center = new Vector2((float)SaveableGameComponent.BaseResolution.X * 0.5f, (float)SaveableGameComponent.BaseResolution.Y * 0.5f);
		this.screenBounds = new Rectangle(0, 0, SaveableGameComponent.BaseResolution.X, SaveableGameComponent.BaseResolution.Y);
	}
	public override void LoadContent()
	{
		ParticleEffectManager.RegisterParticleSystem(6, ParticleKind.Explosion.ToString());
		ParticleEffectManager.RegisterParticleSystem(7, ParticleKind.ExplosionSmoke.ToString());
		// The new thread sets titleTexture, promptTexture and cloudRect, then runs
		// base.LoadContent.
		new System.Threading.Thread(new System.Threading.ThreadStart(this.LoadContentAsync)).Start();
	}
	public override void UnloadContent()
	{
		this.titleTexture = null;
		this.promptTexture = null;
		ParticleEffectManager.UnregisterParticleSystem(6);
		ParticleEffectManager.UnregisterParticleSystem(7);
		base.UnloadContent();
	}
	public override void Update(float elapsed, bool otherScreenHasFocus, bool coveredByOtherScreen)
	{
		this.elapsedTime += elapsed;
		if (this.isFadingIn)
		{
			// Grows by 0.5 per second, so fading in takes two seconds. Math.Min caps it at exactly
			// 1, the value HandleInput waits for.
			this.fadeProgress = Math.Min(this.fadeProgress + elapsed * 0.5f, 1f);
		}
		else
		{
			// Counts down only after OnSelectorClosed has ended fading in, which keeps the
			// autosave notice up for two seconds.
			this.exitDelay -= elapsed;
			if (this.exitDelay < 0f && !IsExiting())
			{ 
                // ShowMainMenu sets exitRequested, so the block below calls ExitScreen in this
                // same Update.
                if (!this.exitRequested)
                {
                    this.ShowMainMenu();//Leave for the next scene.
                }
			}
		}
		if (this.exitRequested)
		{
			ExitScreen();
			this.exitRequested = false;
		}
        // Only Draw sets savePromptShown, so the selector opens only after the autosave notice has
        // been drawn.
        if (this.isFadingIn && this.selectorRequested && this.savePromptShown && !this.selectorOpen && !Guide.IsVisible)
        {
            try
            {
                this.selectorRequested = false;
                this.isSaving = true;
                StorageDevice.BeginShowSelector(new AsyncCallback(this.OnSelectorClosed), null);
                // Marked open so later frames do not call BeginShowSelector again while the
                // callback is pending.
                this.selectorOpen = true;
            }
            catch
            {
                // If the selector cannot open, the autosave notice and the player's claim are
                // dropped and selectorRequested stays false, so the player must press again.
                this.isSaving = false;
                this.activePlayer = -1;
            }
        }
        // Stays Vector2.Zero unless a burst is due; a nonzero X below means fire a burst.
        Vector2 zero = Vector2.Zero;
        Vector2 position = this.center - new Vector2((float)((int)((float)this.titleTexture.Width * 0.5f)), (float)((int)((float)this.titleTexture.Height * 0.5f)));
        // Each cloud bursts once, when fadeProgress first passes the threshold Draw uses to show
        // it. If several thresholds pass in one frame, only the last one assigned gets particles,
        // though all are marked done.
        if (!this.burstsDone[0] && this.fadeProgress > 0.65f)
        {
            zero = position + this.cloudOffsets[0];
            this.burstsDone[0] = true;
        }
        if (!this.burstsDone[1] && this.fadeProgress > 0.45f)
        {
            zero = position + this.cloudOffsets[1];
            this.burstsDone[1] = true;
        }
        if (!this.burstsDone[2] && this.fadeProgress > 0.55f)
        {
            zero = position + this.cloudOffsets[2];
            this.burstsDone[2] = true;
        }
        // Fires on the first Update at (-100, -100), outside the screen.
        if (!this.burstsDone[3])
        {
            zero = new Vector2(-100f, -100f);
            this.burstsDone[3] = true;
        }
        if (zero.X != 0f)
        {
            ParticleSystem particleSystem = ParticleEffectManager.GetParticleSystem(6);
            for (int i = 0; i < 70; i++)
            {
                particleSystem.AddParticle(new Vector3(zero, 0f), Vector3.Zero);
            }
            particleSystem = ParticleEffectManager.GetParticleSystem(7);
            for (int j = 0; j < 20; j++)
            {
                particleSystem.AddParticle(new Vector3(zero, 0f), Vector3.Zero);
            }
            SoundManager.PlayOnce(SoundCue.Effect, "WipeTransition");
        }
        base.Update(elapsed, otherScreenHasFocus, coveredByOtherScreen);
	}
	public override void HandleInput(BasicEnemyShip input)
	{
        if (this.fadeProgress != 1f)
        {
            return;
        }
        if (this.isFadingIn && this.activePlayer < 1)
        {
            this.pressingPlayer = -1;
            int num;
            if (input.TryGetPressedPad(Buttons.A, out num) || input.TryGetPressedPad(Buttons.Start, out num))
            {
                // A new claim is taken only when no player holds one. The pad index from
                // TryGetPressedPad is also used as the PlayerIndex.
                if (this.activePlayer < 0)
                {
                    this.pressingPlayer = num;
                    // The pad needs a signed-in gamer and must be connected. Otherwise the sign-in
                    // guide opens for one pane, unless a guide is already showing.
                    if (Gamer.SignedInGamers.Count > 0 && Gamer.SignedInGamers[(PlayerIndex)num] != null && GamePad.GetCapabilities((PlayerIndex)num).IsConnected)
                    {
                        if (!Guide.IsVisible)
                        {
                            this.activePlayer = this.pressingPlayer;
                            // These flags make Draw show the autosave notice, which in turn lets
                            // Update open the selector.
                            this.selectorRequested = true;
                            this.isSaving = true;
                        }
                    }
                    else
                    {
                        if (!Guide.IsVisible)
                        {
                            Guide.ShowSignIn(1, false);
                        }
                    }
                }
            }
            base.HandleInput(input);
        }
	}
	public override void Draw(float elapsed)
	{
		GetScreenManager().GetSpriteBatch().Begin();
		float num;
		//Calculate fade
		if (this.isFadingIn)
		{
			// Full opacity arrives at fadeProgress 0.5, one second in. After fading in ends, the
			// screen's transition position scales opacity down as the screen leaves.
			num = Math.Min(1f, this.fadeProgress * 2f);
		}
		else
		{
			num = MathHelper.Clamp(this.fadeProgress * (1f - base.GetTransitionPosition()), 0f, 1f);
		}
		GetScreenManager().GetSpriteBatch().Draw(base.GetEntries().BackgroundTexture, new Rectangle(0, 0, SaveableGameComponent.BaseResolution.X, SaveableGameComponent.BaseResolution.Y), Color.White * base.GetTransitionAlpha());
		Color value = new Color(1f, 1f, 1f) * num;
		// The origin is half the title size, so the title is centred. Each later piece is drawn at
		// center plus its own source offset with the same origin, so it lands where it sits in the
		// full image.
		GetScreenManager().GetSpriteBatch().Draw(this.titleTexture, this.center, new Rectangle?(new Rectangle(0, 0, this.titleTexture.Width, this.splitHeight)), value, 0f, new Vector2((float)((int)((float)this.titleTexture.Width * 0.5f)), (float)((int)((float)this.titleTexture.Height * 0.5f))), SaveableGameComponent.ScaleFactor, SpriteEffects.None, 0f);
		if (!this.isSaving && !this.exitRequested)
		{
			// The prompt sits 150 and 100 scaled pixels in from the bottom-right corner, and is
			// hidden while saving or leaving.
			if (SaveableGameComponent.IsInputEnabled || SaveableGameComponent.HasSaveData)
			{
				GetScreenManager().GetSpriteBatch().Draw(this.promptTexture, new Vector2((float)SaveableGameComponent.BaseResolution.X - (float)(150 + this.promptTexture.Width) * SaveableGameComponent.ScaleFactor, (float)SaveableGameComponent.BaseResolution.Y - (float)(100 + this.promptTexture.Height) * SaveableGameComponent.ScaleFactor), null, value, 0f, Vector2.Zero, SaveableGameComponent.ScaleFactor, SpriteEffects.None, 0f);
			}
		}
		// Reaches 1 at fadeProgress of about 0.583, and is negative below 0.25.
		float num2 = Math.Min(1f, (this.fadeProgress-0.25f) * 3f);
		Color value2 = value;
		if (this.isFadingIn)
		{
			value2 = Color.White;
		}
		// The width grows from 0 when num2 passes 0.73 to the full 197 as num2 nears 1, since 1 /
		// 3.7267 is about 0.268. At fadeProgress 0.55, num2 is 0.9 and the width is 197 × 0.634,
		// about 124 pixels.
		GetScreenManager().GetSpriteBatch().Draw(this.titleTexture, this.center + this.revealOffset, new Rectangle?(new Rectangle((int)this.revealOffset.X, (int)this.revealOffset.Y, (int)((float)this.revealSize.X * Math.Min(1f, Math.Max(0f, num2 - 0.73f)*3.7267f)), (int)this.revealSize.Y)), value2, 0f, new Vector2((float)((int)((float)this.titleTexture.Width * 0.5f)), (float)((int)((float)this.titleTexture.Height * 0.5f))), SaveableGameComponent.ScaleFactor, SpriteEffects.None, 0f);
		GetScreenManager().GetSpriteBatch().Draw(this.titleTexture, this.center + new Vector2(0f, (float)this.splitHeight), new Rectangle?(new Rectangle(0, this.splitHeight, this.lowerWidth, this.titleTexture.Height - this.splitHeight)), value, 0f, new Vector2((float)((int)((float)this.titleTexture.Width * 0.5f)), (float)((int)((float)this.titleTexture.Height * 0.5f))), SaveableGameComponent.ScaleFactor, SpriteEffects.None, 0f);
		// The block starts three quarters of the base width to the left of its place and arrives
		// when num2 is 1. With a 1280-wide base and num2 at 0.5, its X offset is 416 - 480 = -64.
		GetScreenManager().GetSpriteBatch().Draw(this.titleTexture, this.center + new Vector2((float)this.slideX -(float)SaveableGameComponent.BaseResolution.X  * 0.75f * (1f - num2), (float)this.splitHeight), new Rectangle?(new Rectangle(this.slideX, this.splitHeight, this.slideSize.X, this.slideSize.Y)), value2, 0f, new Vector2((float)((int)((float)this.titleTexture.Width * 0.5f)), (float)((int)((float)this.titleTexture.Height * 0.5f))), SaveableGameComponent.ScaleFactor, SpriteEffects.None, 0f);
		Vector2 vector = this.center - new Vector2((float)((int)((float)this.titleTexture.Width * 0.5f)), (float)((int)((float)this.titleTexture.Height * 0.5f)));
		// These thresholds match the bursts in Update. Clouds draw at 0.4 scale around the centre
		// of the cloud tile.
		if (this.fadeProgress > 0.65f)
		{
			GetScreenManager().GetSpriteBatch().Draw(OptionsScreen.ShallowMaterial.Texture, vector + this.cloudOffsets[0], new Rectangle?(this.cloudRect), value2, 0f, new Vector2((float)((int)((float)this.cloudRect.Width * 0.5f)), (float)((int)((float)this.cloudRect.Height * 0.5f))), SaveableGameComponent.ScaleFactor * 0.4f, SpriteEffects.None, 0f);
		}
		if (this.fadeProgress > 0.45f)
		{
			GetScreenManager().GetSpriteBatch().Draw(OptionsScreen.ShallowMaterial.Texture, vector + this.cloudOffsets[1], new Rectangle?(this.cloudRect), value2, 0f, new Vector2((float)((int)((float)this.cloudRect.Width * 0.5f)), (float)((int)((float)this.cloudRect.Height * 0.5f))), SaveableGameComponent.ScaleFactor * 0.4f, SpriteEffects.None, 0f);
		}
		if (this.fadeProgress > 0.55f)
		{
			GetScreenManager().GetSpriteBatch().Draw(OptionsScreen.ShallowMaterial.Texture, vector + this.cloudOffsets[2], new Rectangle?(this.cloudRect), value2, 0f, new Vector2((float)((int)((float)this.cloudRect.Width * 0.5f)), (float)((int)((float)this.cloudRect.Height * 0.5f))), SaveableGameComponent.ScaleFactor * 0.4f, SpriteEffects.None, 0f);
		}
		if (this.isSaving || this.exitRequested)
		{
			// Lets Update know the notice has been drawn, which it requires before opening the
			// storage selector.
			this.savePromptShown = true;
			string text = "Autosaving".ToUpper();
			GetScreenManager().GetSpriteBatch().DrawString(base.GetEntries().GetSmallFont(), text, new Vector2((float)SaveableGameComponent.BaseResolution.X * 0.5f, (float)SaveableGameComponent.BaseResolution.Y * 0.75f), new Color(1f, 1f, 1f) * (1f - base.GetTransitionPosition()) * 0.3f, 0f, base.GetEntries().GetSmallFont().MeasureString(text) * 0.5f, SaveableGameComponent.ScaleFactor * 0.6f, SpriteEffects.None, 0f);
		}

		GetScreenManager().GetSpriteBatch().End();
		ParticleEffectManager.Draw(GetScreenManager().GetSpriteBatch(), BlendState.AlphaBlend, base.GetEntries().MainCamera);
	}
	protected void OnSelectorClosed(IAsyncResult result)
	{
		// Runs as the selector's callback. A chosen device records the claiming player,
		// reinitializes options on that device and applies volume. Ending fading in then starts
		// the exit countdown in Update.
		if (result.IsCompleted)
		{
			this.selectorOpen = false;
			StorageDevice storageDevice = StorageDevice.EndShowSelector(result);
			if (storageDevice != null)
			{
				SaveableGameComponent.ActivePlayerIndex = this.activePlayer;
				OptionsScreen.Reset().Initialize2(storageDevice, ((ScreenManager)base.GetEntries()).GetContent());
				SoundManager.ApplyVolume();

                this.isFadingIn = false;
				return;
			}
			// No device was chosen, so the notice and the claim are cleared and a new press can
			// start over.
			this.isSaving = false;
			this.activePlayer = -1;
		}
	}
	private void ShowMainMenu()
	{
		// With more than one screen present this does nothing, which stops repeated calls from
		// adding the menu again.
		if (GetScreenManager().GetScreenCount() > 1)
		{
			return;
		}
		base.GetEntries().AddScreen(new BackgroundScreen());
		BackgroundScreen.Hidden = false;
		base.GetEntries().InsertScreen(new MainMenuScreen());
		this.exitRequested = true;
	}
	private void LoadBaseContent()
	{
		base.LoadContent();
	}
	private void LoadContentAsync()
	{
		ContentManager content = ((ScreenManager)base.GetEntries()).GetContent();
		this.titleTexture = content.Load<Texture2D>("Title");
		this.cloudRect = OptionsScreen.ShallowMaterial.GetTileByName("Clouds").SourceRectangle;
		this.promptTexture = content.Load<Texture2D>("Menu/HelpMenu_AbortPrompt");
		// base.LoadContent runs last, after the title textures and the cloud tile are loaded.
		this.LoadBaseContent();
	}
};
