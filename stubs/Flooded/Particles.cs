// Stands in for FloodedRenderEngine's ParticleSystem, PersonalParticleEmittor and ParticleEffect
// (the maker's engine). Particles drift, fade out over a second and are drawn as small squares.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using FloodedRenderEngine.Drawing;

namespace FloodedRenderEngine
{
	public class ParticleSystem
	{
		private const float LifeTime = 1f;
		private const float Spread = 60f;
		private const int Size = 6;

		private struct Particle
		{
			public Vector2 Position;
			public Vector2 Velocity;
			public Color Color;
			public float Age;
		}

		private readonly List<Particle> particles = new List<Particle>();

		public void AddParticle(Vector3 position, Vector3 velocity)
		{
			Add(new Vector2(position.X, position.Y), new Vector2(velocity.X, velocity.Y), Color.LightGray);
		}

		internal void Add(Vector2 position, Vector2 velocity, Color color)
		{
			Vector2 spread = new Vector2(Random.Shared.NextSingle() - 0.5f, Random.Shared.NextSingle() - 0.5f) * Spread;
			particles.Add(new Particle { Position = position, Velocity = velocity + spread, Color = color });
		}

		internal void Update(float elapsed)
		{
			for (int i = 0; i < particles.Count; i++)
			{
				Particle particle = particles[i];
				particle.Age += elapsed;
				particle.Position += particle.Velocity * elapsed;
				particles[i] = particle;
			}
			particles.RemoveAll(particle => particle.Age >= LifeTime);
		}

		internal void Draw(SpriteBatch batch)
		{
			Texture2D pixel = DrawingManager.Pixel(batch.GraphicsDevice);
			foreach (Particle particle in particles)
			{
				Rectangle square = new Rectangle((int)particle.Position.X - Size / 2, (int)particle.Position.Y - Size / 2, Size, Size);
				batch.Draw(pixel, square, particle.Color * (1f - particle.Age / LifeTime));
			}
		}
	}

	// Feeds a shared ParticleSystem at a rate, spreading the particles along the path moved since
	// the last update.
	public class PersonalParticleEmittor
	{
		public Vector2 Position;
		public Vector2 Velocity;
		public float ParticlesPerSecond;

		private readonly ParticleSystem system;
		private Vector2 lastPosition;
		private float owed;
		private bool stopped;

		public PersonalParticleEmittor(float particlesPerSecond, ParticleSystem system, Vector2 position, Vector2 velocity, bool flag)
			: this(particlesPerSecond, system, position, velocity, flag, false)
		{
		}

		public PersonalParticleEmittor(float particlesPerSecond, ParticleSystem system, Vector2 position, Vector2 velocity, bool flag, bool flag2)
		{
			ParticlesPerSecond = particlesPerSecond;
			this.system = system;
			Position = lastPosition = position;
			Velocity = velocity;
		}

		public void Update(float elapsed)
		{
			if (!stopped)
			{
				owed += elapsed * ParticlesPerSecond;
				int count = (int)owed;
				owed -= count;
				for (int i = 1; i <= count; i++)
					system.Add(Vector2.Lerp(lastPosition, Position, (float)i / count), Velocity, Color.LightGray);
			}
			lastPosition = Position;
		}

		public void Reset(Vector2 position)
		{
			Position = lastPosition = position;
			owed = 0f;
		}

		public void Stop()
		{
			stopped = true;
		}

		public void Resume()
		{
			stopped = false;
		}
	}
}

namespace FloodedRenderEngine.SceneItems
{
	// A burst of tinted particles, fired at a position.
	public class ParticleEffect : SceneItem
	{
		private const int BurstSize = 20;

		internal readonly ParticleSystem Particles = new ParticleSystem();

		public void LoadMaterials(ContentManager content)
		{
		}

		internal void Spawn(Vector2 position, Color tint)
		{
			for (int i = 0; i < BurstSize; i++)
				Particles.Add(position, Vector2.Zero, tint);
		}

		public override void Update(float elapsed)
		{
			Particles.Update(elapsed);
		}
	}
}
