/*
 * Draws a full-screen background texture behind other screens, with its opacity set by a
 * transition value, plus any drawables held in its list. The constructor installs a camera that
 * covers the base resolution in drawing-manager slot 0 and clears the static Hidden flag. While
 * Hidden is false, Update moves transitionTime toward 1 at twice the elapsed rate. While Hidden is
 * true, it moves it back toward 0 at the elapsed rate. Draw does nothing once the value is 0.
 */
using FloodedRenderEngine;
using FloodedRenderEngine.Drawing;
using FloodedRenderEngine.SceneItems;
using Microsoft.Xna.Framework;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BombAvoider
{
	internal class BackgroundScreen : GameScreen
	{
		private List<IDrawable> drawableObjects;
		/// <summary>
		/// Static, so any code can hide the background, and each new instance resets it to false.
		/// </summary>
		public static bool Hidden = false;
		private float transitionTime = 0f;

		public BackgroundScreen()
		{
			BackgroundScreen.Hidden = false;
			FloodedRenderEngine.SceneItems.Camera camera = new FloodedRenderEngine.SceneItems.Camera();
			camera.ViewPortPosition = new Point(0, 0);
			camera.ViewPortSize = SaveableGameComponent.BaseResolution;
			camera.ZoomTarget = new Vector2(1f, 1f);
			camera.ViewPortIndex = 0;
			camera.Enabled = true;
			camera.Position = camera.ScreenCenter;
			FloodedRenderEngine.Drawing.DrawingManager.Cameras[0] = camera;
		}

		// The screen manager keeps the screen whose name holds this id as its overlay.
		public override string ToString()
		{
			return StringTable.a(68829535);
		}

		public override void LoadContent()
		{
			this.drawableObjects = new List<IDrawable>();
			GameWorld.SetSky(((MainGame)this.GetScreenManager()).GetCurrentSky());
			base.LoadContent();
		}

		public override void UnloadContent()
		{
			base.UnloadContent();
		}

		public override void Update(float elapsedTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
		{
			if (BackgroundScreen.Hidden)
			{
				// Once the screen has fully faded out while hidden, its drawables stop updating
				// altogether.
				if (this.transitionTime == 0f)
				{
					return;
				}
				this.transitionTime = Math.Max(0f, this.transitionTime - elapsedTime);
			}
			else
			{
				// Fading in takes half a second: starting from 0, 0.25 s of elapsed time reaches
				// 0.5. Fading out takes a full second.
				this.transitionTime = Math.Min(1f, this.transitionTime + elapsedTime * 2f);
			}
			foreach (IDrawable current in this.drawableObjects)
			{
				current.Update(elapsedTime);
			}
			base.Update(elapsedTime, otherScreenHasFocus, coveredByOtherScreen);
		}

		public override void Draw(float elapsedTime)
		{
			if (this.transitionTime == 0f)
			{
				return;
			}
			this.screenManager.GetSpriteBatch().Begin();
			this.screenManager.GetSpriteBatch().Draw(((MainGame)this.GetScreenManager()).BackgroundTexture, new Rectangle(0, 0, SaveableGameComponent.BaseResolution.X, SaveableGameComponent.BaseResolution.Y), Color.White * this.transitionTime);
			foreach (IDrawable current in this.drawableObjects)
			{
				current.Draw(elapsedTime, this.screenManager.GetSpriteBatch());
			}
			this.screenManager.GetSpriteBatch().End();
			base.Draw(elapsedTime);
		}
	}
}
