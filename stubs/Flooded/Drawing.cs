// Stands in for FloodedRenderEngine's DrawingManager and its render targets (the maker's engine):
// cameras, the high-res target the screens draw into, the back buffer, filled rectangles.
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using FloodedRenderEngine.Drawing.FloodedEffects;
using FloodedRenderEngine.SceneItems;

namespace FloodedRenderEngine.Drawing
{
	public enum RenderTargetInstance
	{
		HighRes,
		BackBuffer,
	}

	public enum DrawingBlendingType
	{
	}

	public static class DrawingManager
	{
		public static int ActiveDrawingCamera;
		public static Camera ActiveRenderCamera;
		public static Camera[] Cameras = new Camera[4];
		public static GraphicsDevice GraphicsDevice;
		public static Point NativeResolution;
		public static List<FloodedEffect> EmbeddedFloodedEffects = new List<FloodedEffect>();
		public static RenderTargetManager RenderTargetManager;

		private static Texture2D pixel;

		public static void Intialize()
		{
		}

		public static void LoadContent(GraphicsDevice graphicsDevice, bool flag1, bool flag2, bool flag3, bool flag4, bool flag5)
		{
			GraphicsDevice = graphicsDevice;
			RenderTargetManager = new RenderTargetManager(graphicsDevice, NativeResolution);
		}

		// Draws into a batch that has begun.
		public static void DrawFilledRectangle(int layer, Rectangle rectangle, Color color, bool filled, SpriteBatch batch)
		{
			batch.Draw(Pixel(batch.GraphicsDevice), rectangle, color);
		}

		internal static Texture2D Pixel(GraphicsDevice graphicsDevice)
		{
			if (pixel == null)
			{
				Texture2D white = new Texture2D(graphicsDevice, 1, 1);
				white.SetData(new[] { Color.White });
				pixel = white;
			}
			return pixel;
		}
	}

	// HighRes is an off-screen target of NativeResolution; BackBuffer is the window's own.
	public class RenderTargetManager
	{
		private readonly GraphicsDevice graphicsDevice;
		private readonly RenderTarget2D highRes;

		internal RenderTargetManager(GraphicsDevice graphicsDevice, Point size)
		{
			this.graphicsDevice = graphicsDevice;
			highRes = new RenderTarget2D(graphicsDevice, size.X, size.Y);
		}

		public void SwitchTo(RenderTargetInstance target)
		{
			graphicsDevice.SetRenderTarget(target == RenderTargetInstance.HighRes ? highRes : null);
		}

		// A render target is already a texture: nothing to copy.
		public void ResolveToTexture(RenderTargetInstance target)
		{
		}

		public Texture2D GetTexture(RenderTargetInstance target)
		{
			return target == RenderTargetInstance.HighRes ? highRes : null;
		}
	}
}
