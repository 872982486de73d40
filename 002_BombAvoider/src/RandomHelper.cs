/*
 * Shared random source with helpers for floats in a range and for unit direction vectors.
 * SetRandom replaces the generator for every caller.
 */
using System;

public static class RandomHelper {
	private static Random random = new Random();

	public static Random GetRandom() {
		return random;
	}

	public static void SetRandom(Random value) {
		random = value;
	}

	public static float NextFloat(float minVal, float maxVal){
		return minVal + (float)RandomHelper.random.NextDouble() * (maxVal - minVal);
	}

	public static Microsoft.Xna.Framework.Vector2 RandomDirection(){
		// 6.2831855 is 2π, so the angle covers the full circle and the result has length 1.
		float f = RandomHelper.NextFloat(0f, 6.2831855f);
		return new Microsoft.Xna.Framework.Vector2((float)Math.Cos((double)f), (float)Math.Sin((double)f));
	}
	public static Microsoft.Xna.Framework.Vector2 RandomDirectionInArc(float a, float b) {
		// Angles are in degrees and shifted by -90°, so 0° gives (0,-1) and 90° gives (1,0).
		float f = RandomHelper.NextFloat(Microsoft.Xna.Framework.MathHelper.ToRadians(a), Microsoft.Xna.Framework.MathHelper.ToRadians(b)) - (float)Math.PI/2;
		return new Microsoft.Xna.Framework.Vector2((float)Math.Cos((double)f), (float)Math.Sin((double)f));
	}
}
