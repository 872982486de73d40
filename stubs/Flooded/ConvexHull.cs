// Stands in for FloodedRenderEngine's shadow hulls (the maker's engine), used only by the data
// project's ConvexHulls, which the game never uses: they draw no shadows.
using Microsoft.Xna.Framework.Graphics;
using FloodedRenderEngine.SceneItems;

namespace FloodedRenderEngine.ContentPipeline
{
	public class ConvexHull
	{
		public static void InitializeStaticMembers(GraphicsDevice graphicsDevice)
		{
		}

		public void DrawShadows(LightSource lightSource, GraphicsDevice graphicsDevice, Camera camera)
		{
		}
	}

	public class LightSource
	{
	}
}
