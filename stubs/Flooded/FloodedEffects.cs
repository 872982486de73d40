// Stands in for FloodedRenderEngine's screen effects (the maker's engine): the shaders are not
// shipped, so the motion blur keeps its Amount and the shock waves age and expire, drawing nothing.
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace FloodedRenderEngine.Drawing.FloodedEffects
{
	public class FloodedEffect
	{
		internal virtual void Update(float elapsed)
		{
		}
	}

	public class MotionBlurEffect : FloodedEffect
	{
		public float Amount;
	}

	public class AShockWave
	{
		internal float Time;
		internal Vector2 Position;

		public AShockWave(float time, Vector2 position)
		{
			Time = time;
			Position = position;
		}
	}

	// Slot 0 of DrawingManager.EmbeddedFloodedEffects.
	public class ShockWaveEffect : FloodedEffect
	{
		private const float LifeTime = 1f;

		public List<AShockWave> ShockWaves = new List<AShockWave>();

		internal override void Update(float elapsed)
		{
			foreach (AShockWave wave in ShockWaves)
				wave.Time += elapsed;
			ShockWaves.RemoveAll(wave => wave.Time >= LifeTime);
		}
	}
}
