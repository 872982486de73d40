// Stands in for FloodedRenderEngine's scenes (the maker's engine): SceneBase, FloodedScene,
// SceneSerializer, the global SceneManager and FloodedCore. Engine scene files are not shipped:
// a scene stays empty, and a template it is asked for is made then (a ParticleEffect).
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using FloodedRenderEngine;
using FloodedRenderEngine.Drawing;
using FloodedRenderEngine.Drawing.FloodedEffects;
using FloodedRenderEngine.SceneItems;

// Global, because the code also uses FloodedRenderEngine.SceneManager as a namespace.
public static class SceneManager
{
	public static SceneBase ActiveScene;
	public static FloodedRenderEngine.Helpers.ParticleEffectManager ParticleEffectManager;

	// The engine's shaders are not shipped; the effects are made plainly. Slot 2 is the motion blur.
	public static void LoadEmbedded(ContentManager content, string resourcePrefix)
	{
		if (DrawingManager.EmbeddedFloodedEffects.Count == 0)
			DrawingManager.EmbeddedFloodedEffects.AddRange(new FloodedEffect[] { new ShockWaveEffect(), new FloodedEffect(), new MotionBlurEffect() });
	}
}

namespace FloodedRenderEngine
{
	public class SceneBase
	{
		private readonly Dictionary<string, SceneItem> templates = new Dictionary<string, SceneItem>();

		public SceneItem GetTemplateItem(string name)
		{
			lock (templates)
			{
				SceneItem item;
				if (!templates.TryGetValue(name, out item))
					templates[name] = item = new ParticleEffect();
				return item;
			}
		}
	}

	public class FloodedScene : SceneBase
	{
	}

	public static class FloodedCore
	{
		public static void Update(float elapsed)
		{
			global::SceneManager.ParticleEffectManager?.Update(elapsed);
			foreach (FloodedEffect effect in DrawingManager.EmbeddedFloodedEffects)
				effect.Update(elapsed);
		}

		// An empty scene leaves only the particles to draw, unless a screen has drawn them this frame;
		// they are drawn through the camera the game renders with, as the screens draw them.
		public static void DrawScene(GraphicsDevice graphicsDevice, float elapsed, SceneBase scene, SpriteBatch batch)
		{
			FloodedRenderEngine.Helpers.ParticleEffectManager particles = global::SceneManager.ParticleEffectManager;
			if (particles == null)
				return;
			if (!particles.DrawnThisFrame)
				particles.Draw(batch, BlendState.AlphaBlend, DrawingManager.ActiveRenderCamera);
			particles.DrawnThisFrame = false;
		}
	}
}

namespace FloodedRenderEngine.Serialization
{
	public static class SceneSerializer
	{
		// Engine scene files are not written, so there is nothing to read: the scene stays empty.
		public static void DeSerializeScene(string path, SceneBase scene)
		{
		}
	}
}
