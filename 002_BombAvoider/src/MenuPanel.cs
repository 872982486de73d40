/*
 * Timed on-screen notice panel built from deep-material tiles around the camera's screen centre.
 * The constructor picks header, icon and footer tiles by style and caches their rectangles in
 * static fields the first time they are needed. It then adds the header, a blinking icon, a
 * flickering footer beam, the panel body, the message text and a pixel strip to the underlying
 * Animator. Draw lets the Animator draw those pieces, then overlays two fading sweeps that move
 * down the panel at different speeds. Reset clears the message text.
 */
using FloodedRenderEngine.SceneItems.TileGridClasses;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

internal sealed partial class MenuPanel : Animator
{
	/// <summary>
	/// Info and Warning choose a tile set. a and Good equal Info and Highlight equals Warning, so
	/// they share those sets. Counter matches neither branch and leaves the header, icon and footer
	/// rectangles empty with zero offsets.
	/// </summary>
	public enum InfoStyle
	{
		Info,
		Warning,
		Counter,
		a = Info, Good = Info, Highlight = Warning
	}

	/// <summary>
	/// Tile rectangles shared by all panels. A Width of 0 marks a field not yet loaded from the
	/// material.
	/// </summary>
	public static Rectangle PanelSource;
	public static Rectangle variant0HeaderRect;
	public static Rectangle variant0FooterRect;
	public static Rectangle variant0IconRect;
	public static Rectangle variant1HeaderRect;
	public static Rectangle variant1FooterRect;
	public static Rectangle variant1IconRect;
	public bool IsVisible2;
	
	private static Rectangle sweepSource;
	private float sweepHeight;
	private Vector2 sweepCenter;
	private float duration;
	private MenuPanel.InfoStyle style;
	private string text;
	
	public MenuPanel(string text, float duration, MenuPanel.InfoStyle style)
	{
		this.text = text;
		this.duration = duration;
		this.style = style;
		if (MenuPanel.PanelSource.Width == 0)
		{
			MenuPanel.PanelSource = OptionsScreen.DeepMaterial.GetTileByName(StringTable.a(68814358)).SourceRectangle;
		}
		Vector2 footerOffset = Vector2.Zero;
		Vector2 iconOffset = Vector2.Zero;
		Rectangle header = Rectangle.Empty;
		Rectangle icon = Rectangle.Empty;
		Rectangle footer = Rectangle.Empty;
		if (style == MenuPanel.InfoStyle.Info)
		{
			if (MenuPanel.variant0HeaderRect.Width == 0)
			{
				MenuPanel.variant0HeaderRect = OptionsScreen.DeepMaterial.GetTileByName(StringTable.a(68814443)).SourceRectangle;
				MenuPanel.variant0FooterRect = OptionsScreen.DeepMaterial.GetTileByName(StringTable.a(68814409)).SourceRectangle;
				MenuPanel.variant0IconRect = OptionsScreen.DeepMaterial.GetTileByName(StringTable.a(68814765)).SourceRectangle;
			}
			header = MenuPanel.variant0HeaderRect;
			icon = MenuPanel.variant0IconRect;
			footer = MenuPanel.variant0FooterRect;
			// Pixel offsets of the footer and icon from the header's top-left corner for this tile
			// set.
			footerOffset = new Vector2(121f, 85f);
			iconOffset = new Vector2(100f, 48f);
		}
		if (style == MenuPanel.InfoStyle.Warning)
		{
			if (MenuPanel.variant1HeaderRect.Width == 0)
			{
				MenuPanel.variant1HeaderRect = OptionsScreen.DeepMaterial.GetTileByName(StringTable.a(68814740)).SourceRectangle;
				MenuPanel.variant1FooterRect = OptionsScreen.DeepMaterial.GetTileByName(StringTable.a(68814835)).SourceRectangle;
				MenuPanel.variant1IconRect = OptionsScreen.DeepMaterial.GetTileByName(StringTable.a(68814808)).SourceRectangle;
			}
			header = MenuPanel.variant1HeaderRect;
			icon = MenuPanel.variant1IconRect;
			footer = MenuPanel.variant1FooterRect;
			footerOffset = new Vector2(118f, 80f);
			iconOffset = new Vector2(101f, 44f);
		}
		if (MenuPanel.sweepSource.Width == 0)
		{
			MenuPanel.sweepSource = OptionsScreen.DeepMaterial.GetTileByName(StringTable.a(68814592)).SourceRectangle;
		}
		// Sweep travel is based on the combined height of the header and the panel body.
		this.sweepHeight = (float)header.Height + (float)MenuPanel.PanelSource.Height;
		this.sweepCenter = GameWorld.Camera.ScreenCenter;
		this.AddSprite(GameWorld.Camera.ScreenCenter + new Vector2(0f, -(float)MenuPanel.PanelSource.Height * 0.5f), header, true, OptionsScreen.DeepMaterial.Texture);
		// Positions are worked out from the header's top-left corner. The left edge is
		// ScreenCenter.X - header.Width/2 and the top edge is ScreenCenter.Y -
		// PanelSource.Height/2 - header.Height/2; the offset plus half the icon size then centres
		// the icon. For example, a 300-px-wide header, iconOffset.X 100 and a 40-px icon give -150
		// + 100 + 20, putting the icon 30 px left of centre.
		this.AddSprite(new RandomBlinkSprite(icon, GameWorld.Camera.ScreenCenter + new Vector2((float)(-(float)header.Width) * 0.5f + iconOffset.X + (float)icon.Width * 0.5f, (float)(-(float)MenuPanel.PanelSource.Height) * 0.5f - (float)header.Height * 0.5f + iconOffset.Y + (float)icon.Height * 0.5f)));
		// Footer X is placed the same way as the icon, but its Y adds no half height.
		this.AddSprite(new FlickeringBeam(footer, GameWorld.Camera.ScreenCenter + new Vector2((float)(-(float)header.Width) * 0.5f + footerOffset.X + (float)footer.Width * 0.5f, (float)(-(float)MenuPanel.PanelSource.Height) * 0.5f - (float)header.Height * 0.5f + footerOffset.Y), duration));
		this.AddSprite(GameWorld.Camera.ScreenCenter + new Vector2(0f, (float)header.Height * 0.5f), MenuPanel.PanelSource, true, OptionsScreen.DeepMaterial.Texture);
		// Text starts 42.5% of the panel width left of centre and 20.5% of header plus panel
		// height above it, at scale 0.8.
		this.AddText(new Vector2(GameWorld.Camera.ScreenCenter.X - (float)MenuPanel.PanelSource.Width * 0.425f, GameWorld.Camera.ScreenCenter.Y - (float)(MenuPanel.PanelSource.Height + header.Height) * 0.205f), text, 0.8f, BombAvoiderGame.mainScene.GetFont());
		this.SetPaused(true);
		this.IsVisible2 = true;
		this.enterTransition = Animator.TransitionState.Receding;
		this.exitTransition = Animator.TransitionState.Receding;
		// Thin pixel-texture strip along the bottom edge of the panel body. It sits
		// header.Height/2 + PanelSource.Height/2 below centre, less half the pixel texture's
		// height truncated to int.
		this.AddSprite(GameWorld.Camera.ScreenCenter + new Vector2(0f, (float)header.Height * 0.5f + (float)MenuPanel.PanelSource.Height * 0.5f - (float)((int)(ScreenManager.PixelTexture.Height * 0.5f))), new Rectangle(0, 0, ScreenManager.PixelTexture.Width, ScreenManager.PixelTexture.Height), true, ScreenManager.PixelTexture);
	}
	
	public override void Draw(float deltaTime, float alpha, SpriteBatch spriteBatch)
	{
		base.Draw(deltaTime, alpha, spriteBatch);
		// Sweeps are drawn after base.Draw so they lie over the panel pieces, and only while
		// IsVisible2 is set.
		if (this.IsVisible2)
		{
			// Sweep phase loops from 0 to 1 every 1/0.3 ≈ 3.3 s. Fade ramps up over the first
			// tenth of the loop and down over the last, so phase 0.05 and phase 0.95 both give
			// 0.5. The sweep moves from sweepCenter down to 0.45 × sweepHeight, and its alpha also
			// scales with the Animator's progress and the alpha passed in.
			float phase = this.elapsed * 0.3f % 1f;
			float fade = 1f;
			if (phase < 0.1f)
			{
				fade = phase * 10f;
			}
			if (phase > 0.9f)
			{
				fade = 1f - (phase - 0.9f) * 10f;
			}
			spriteBatch.Draw(OptionsScreen.DeepMaterial.Texture, new Vector2(this.sweepCenter.X, this.sweepCenter.Y + this.sweepHeight * phase * 0.45f), new Rectangle?(MenuPanel.sweepSource), Color.White * fade * this.progress * alpha, 0f, new Vector2((float)MenuPanel.sweepSource.Width * 0.5f, this.sweepHeight * 0.25f), 1f, SpriteEffects.None, 0f);
			// The second sweep repeats every 5 s, so the two drift out of step.
			phase = this.elapsed * 0.2f % 1f;
			fade = 1f;
			if (phase < 0.1f)
			{
				fade = phase * 10f;
			}
			if (phase > 0.9f)
			{
				fade = 1f - (phase - 0.9f) * 10f;
			}
			spriteBatch.Draw(OptionsScreen.DeepMaterial.Texture, new Vector2(this.sweepCenter.X, this.sweepCenter.Y + this.sweepHeight * phase * 0.45f), new Rectangle?(MenuPanel.sweepSource), Color.White * fade * this.progress * alpha, 0f, new Vector2((float)MenuPanel.sweepSource.Width * 0.5f, this.sweepHeight * 0.25f), 1f, SpriteEffects.None, 0f);
		}
	}


	public override void Reset()
	{
		base.Reset();
		this.text = null;
	}
}
