/*
 * Menu button that draws a background or icon, the label text beneath it and, when selected, a
 * highlight and a top bar. The background and highlight textures are static and shared.
 * LoadTextures must run before any button is built, because InitializeBounds and GetTextureSize
 * read the background's size, and GetLabel clears both textures again. Draw2 lays out every
 * element around the centre position it is given.
 */
using FloodedRenderEngine.SceneItems;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

internal sealed class TextButton : LabelBase
{
	protected static Texture2D BackgroundTexture;
	private static Texture2D highlightTexture;
	private Texture2D iconTexture;
	/// <summary>
	/// Scale used both for measuring Bounds2 and for drawing the label.
	/// </summary>
	private float textScale = 1f;

	public Rectangle Bounds2;

	public TextButton(string label) : base(label)
	{
		this.InitializeBounds(label);
	}

	public TextButton(string label, Texture2D icon) : base(label)
	{
		this.iconTexture = icon;
		this.InitializeBounds(label);
	}

	private void InitializeBounds(string label)
	{
		// Both rectangles start at (-5000, -5000) so they lie off-screen until moved. Bounds takes
		// the background texture's size; Bounds2 takes the measured label size times textScale.
		this.Bounds = new Rectangle(-5000, -5000, TextButton.BackgroundTexture.Width, TextButton.BackgroundTexture.Height);
		Vector2 textSize = BombAvoiderGame.mainScene.ExitAllScreens().MeasureString(label);
		this.Bounds2 = new Rectangle(-5000, -5000, (int)(textSize.X * this.textScale), (int)(textSize.Y * this.textScale));
	}

	public static void LoadTextures(ContentManager content)
	{
		TextButton.BackgroundTexture = content.Load<Texture2D>(StringTable.a(68825799));
		TextButton.highlightTexture = content.Load<Texture2D>(StringTable.a(68825644));
	}

	/// <summary>
	/// Hides the base member of the same name and only drops the shared textures, so LoadTextures
	/// must run again before drawing.
	/// </summary>
	public static new void GetLabel()
	{
		TextButton.BackgroundTexture = null;
		TextButton.highlightTexture = null;
	}

	public override void Draw2(MenuScreen menu, Vector2 position, bool selected, float elapsedTime)
	{
		// Accumulates time in the base class's elapsed counter on each draw.
		base.elapsed += elapsedTime;
		float alpha = 1f;
		ScreenManager screenManager = menu.GetScreenManager();
		Microsoft.Xna.Framework.Graphics.SpriteBatch spriteBatch = screenManager.GetSpriteBatch();
		Microsoft.Xna.Framework.Graphics.SpriteFont font = ((MainGame)screenManager).ExitAllScreens();
		// Half the measured label size, so the text is drawn centred on its position.
		Microsoft.Xna.Framework.Vector2 origin = font.MeasureString(base.Label) * 0.5f;
		if (selected)
		{
			// The highlight goes behind everything else and is centred using the background
			// texture's half size, not its own.
			screenManager.GetSpriteBatch().Draw(TextButton.highlightTexture, position, default(Microsoft.Xna.Framework.Rectangle?), Microsoft.Xna.Framework.Color.White * alpha, 0f, new Microsoft.Xna.Framework.Vector2((float)TextButton.BackgroundTexture.Width * 0.5f, (float)TextButton.BackgroundTexture.Height * 0.5f), 1f, Microsoft.Xna.Framework.Graphics.SpriteEffects.None, 0f);
		}
		// An icon, when given, replaces the background.
		if (this.iconTexture != null)
		{
			spriteBatch.Draw(this.iconTexture, position, default(Microsoft.Xna.Framework.Rectangle?), Microsoft.Xna.Framework.Color.White * alpha, 0f, new Microsoft.Xna.Framework.Vector2((float)this.iconTexture.Width * 0.5f, (float)this.iconTexture.Height * 0.5f), 1f, Microsoft.Xna.Framework.Graphics.SpriteEffects.None, 0f);
		}
		else
		{
			spriteBatch.Draw(TextButton.BackgroundTexture, position, default(Microsoft.Xna.Framework.Rectangle?), Microsoft.Xna.Framework.Color.White * alpha, 0f, new Microsoft.Xna.Framework.Vector2((float)TextButton.BackgroundTexture.Width * 0.5f, (float)TextButton.BackgroundTexture.Height * 0.5f), 1f, Microsoft.Xna.Framework.Graphics.SpriteEffects.None, 0f);
		}
		Microsoft.Xna.Framework.Color color = new Microsoft.Xna.Framework.Color(102, 113, 37) * menu.GetTransitionAlpha();
		// The label is olive (102,113,37), or lighter (152,163,87) when base.NeedsLayout is set.
		// Both colours fade with the menu's transition alpha.
		if (base.NeedsLayout)
		{
			color = new Microsoft.Xna.Framework.Color(152, 163, 87) * menu.GetTransitionAlpha();
		}
		// The label sits 0.3 × BaseResolution.Y below the button centre.
		spriteBatch.DrawString(font, base.Label, position + new Microsoft.Xna.Framework.Vector2(0f, SaveableGameComponent.BaseResolution.Y * 0.3f), color, 0f, origin, this.textScale, Microsoft.Xna.Framework.Graphics.SpriteEffects.None, 0f);
		if (selected)
		{
			// The bar is placed on the background's top edge, centred horizontally, with its
			// origin 10% down the pixel texture, and scaled by OptionsScreen.ScaleFactor2.
			screenManager.GetSpriteBatch().Draw(ScreenManager.PixelTexture, position + new Microsoft.Xna.Framework.Vector2(0f, (float)(-(float)TextButton.BackgroundTexture.Height) * 0.5f), default(Microsoft.Xna.Framework.Rectangle?), Microsoft.Xna.Framework.Color.White * menu.GetTransitionAlpha(), 0f, new Microsoft.Xna.Framework.Vector2((float)ScreenManager.PixelTexture.Width * 0.5f, (float)ScreenManager.PixelTexture.Height * 0.1f), OptionsScreen.ScaleFactor2, Microsoft.Xna.Framework.Graphics.SpriteEffects.None, 0f);
		}
	}

	public static Vector2 GetTextureSize()
	{
		return new Vector2((float)TextButton.BackgroundTexture.Width, (float)TextButton.BackgroundTexture.Height);
	}
}
