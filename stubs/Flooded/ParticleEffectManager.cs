// Stands in for FloodedRenderEngine's ParticleEffectManager (the maker's engine): the shared
// particle systems and effects by id. The code reaches it both as an instance
// (SceneManager.ParticleEffectManager) and through static calls in the namespace
// FloodedRenderEngine.SceneManager, so there are two types: the instance here and a static facade.
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using FloodedRenderEngine.SceneItems;

namespace FloodedRenderEngine.Helpers
{
	// Objects are built on loading threads while the game thread updates, hence the lock.
	public class ParticleEffectManager
	{
		private readonly Dictionary<int, ParticleSystem> systems = new Dictionary<int, ParticleSystem>();
		private readonly Dictionary<int, ParticleEffect> effects = new Dictionary<int, ParticleEffect>();

		// Set when a screen drew the particles this frame, so FloodedCore.DrawScene does not draw them again.
		internal bool DrawnThisFrame;

		public ParticleEffectManager(ContentManager content, GraphicsDevice graphicsDevice)
		{
		}

		// Every id has a system, made on first ask.
		public ParticleSystem GetParticleSystem(int id)
		{
			lock (this)
			{
				ParticleSystem system;
				if (!systems.TryGetValue(id, out system))
					systems[id] = system = new ParticleSystem();
				return system;
			}
		}

		internal void RegisterParticleSystem(int id)
		{
			lock (this)
				systems[id] = new ParticleSystem();
		}

		internal void UnregisterParticleSystem(int id)
		{
			lock (this)
				systems.Remove(id);
		}

		internal void RegisterParticleEffect(int id)
		{
			lock (this)
				effects[id] = new ParticleEffect();
		}

		internal void UnregisterParticleEffect(int id)
		{
			lock (this)
				effects.Remove(id);
		}

		internal void SpawnEffect(int id, Vector2 position, Color tint)
		{
			lock (this)
			{
				ParticleEffect effect;
				if (!effects.TryGetValue(id, out effect))
					effects[id] = effect = new ParticleEffect();
				effect.Spawn(position, tint);
			}
		}

		internal void Update(float elapsed)
		{
			lock (this)
			{
				foreach (ParticleSystem system in systems.Values)
					system.Update(elapsed);
				foreach (ParticleEffect effect in effects.Values)
					effect.Update(elapsed);
			}
		}

		internal void Draw(SpriteBatch batch, BlendState blendState, Camera camera)
		{
			lock (this)
			{
				batch.Begin(SpriteSortMode.Deferred, blendState, null, null, null, null, camera.GetMatrix(Vector3.One));
				foreach (ParticleSystem system in systems.Values)
					system.Draw(batch);
				foreach (ParticleEffect effect in effects.Values)
					effect.Particles.Draw(batch);
				batch.End();
			}
		}
	}
}

namespace FloodedRenderEngine.SceneManager
{
	// The static face of global::SceneManager.ParticleEffectManager. The names given at
	// registration pick nothing here: every system and effect looks the same.
	public static class ParticleEffectManager
	{
		private static global::FloodedRenderEngine.Helpers.ParticleEffectManager Instance => global::SceneManager.ParticleEffectManager;

		public static ParticleSystem GetParticleSystem(int id) => Instance.GetParticleSystem(id);

		public static void RegisterParticleSystem(int id, string name) => Instance.RegisterParticleSystem(id);

		public static void UnregisterParticleSystem(int id) => Instance.UnregisterParticleSystem(id);

		public static void RegisterParticleEffect(int id, string name, int count) => Instance.RegisterParticleEffect(id);

		public static void UnregisterParticleEffect(int id) => Instance.UnregisterParticleEffect(id);

		public static void SpawnEffect(int id, Vector2 position, Color tint) => Instance.SpawnEffect(id, position, tint);

		public static void Draw(SpriteBatch batch, BlendState blendState, Camera camera)
		{
			Instance.Draw(batch, blendState, camera);
			Instance.DrawnThisFrame = true;
		}
	}
}
