/*
 * Angle helpers for 2D game math, all in radians. AngleDifference gives the signed difference
 * between two angles, wrapped into [-π, π]. AngleOfVector and DirectionFromAngle convert between
 * vectors and angles, with the zero direction chosen by Heading, and each undoes the other when
 * given the same Heading. AngleBetween and PointOnCircle use the plain Atan2 and cos/sin
 * convention, where 0 points along +X.
 */
using FarseerPhysics.Dynamics;
using FarseerPhysics.Collision;
using FarseerPhysics.Collision.Shapes;
using FarseerPhysics.Factories;
using FarseerPhysics.Dynamics.Contacts;
using FarseerPhysics.Dynamics.Joints;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Storage;
using System;

internal sealed partial class AngleMath {
  /// <summary>
  /// Local has the same value as Up, so every switch on Heading handles it as Up.
  /// </summary>
  public enum Heading { Up, Right, Down, Left, Local = Up }
  /// <summary>
  /// The result always takes the short way round. For example, a = 3.0 and b = -3.0 give 6.0, which
  /// WrapAngle turns into 6.0 - 2π ≈ -0.283.
  /// </summary>
  public static float AngleDifference(float a, float b) {
    return AngleMath.WrapAngle(a - b);
  }

  /// <summary>
  /// Adds or subtracts whole turns until the value fits; values far out of range take several
  /// passes. Exactly ±π is returned unchanged.
  /// </summary>
  private static float WrapAngle(float a) {
    while (a < -3.1415927f)
      a += 6.2831855f;
    while (a > 3.1415927f)
      a -= 6.2831855f;
    return a;
  }

  /// <summary>
  /// Angle of the line from a to b, measured from +X towards +Y, in (-π, π].
  /// </summary>
  public static float AngleBetween(Microsoft.Xna.Framework.Vector2 a, Microsoft.Xna.Framework.Vector2 b) {
    float num = (float) Math.Atan2((double) (b.Y - a.Y), (double) (b.X - a.X));
    return num;
  }

  /// <summary>
  /// Converts a vector to an angle in the convention named by b, the one DirectionFromAngle uses:
  /// 0 is screen up (negative Y) under Up, and screen down under Down.
  /// </summary>
  public static float AngleOfVector(Microsoft.Xna.Framework.Vector2 a, AngleMath.Heading b) {
    float num = 0.0f;
    // Each case swaps or negates the Atan2 arguments to match the matching DirectionFromAngle
    // case. For example, under Up the vector (0, -1) gives Atan2(0, 1) = 0. A Heading outside the
    // four cases returns 0.
    switch (b) {
      case AngleMath.Heading.Up:
        num = (float) Math.Atan2((double) a.X, -(double) a.Y);
        break;
      case AngleMath.Heading.Right:
        num = (float) Math.Atan2((double) a.Y, (double) a.X);
        break;
      case AngleMath.Heading.Down:
        num = (float) Math.Atan2((double) a.X, (double) a.Y);
        break;
      case AngleMath.Heading.Left:
        num = (float) Math.Atan2((double) a.Y, -(double) a.X);
        break;
    }
    return num;
  }

  /// <summary>
  /// Returns a unit vector. Under Right, a = π/2 gives (0, 1), which is screen down in XNA's Y-down
  /// space. A Heading outside the four cases returns the zero vector.
  /// </summary>
  public static Microsoft.Xna.Framework.Vector2 DirectionFromAngle(float a, AngleMath.Heading b) {
    Microsoft.Xna.Framework.Vector2 zero = Microsoft.Xna.Framework.Vector2.Zero;
    switch (b) {
      case AngleMath.Heading.Up:
        zero = new Microsoft.Xna.Framework.Vector2((float) Math.Sin((double) a), -(float) Math.Cos((double) a));
        break;
      case AngleMath.Heading.Right:
        zero = new Microsoft.Xna.Framework.Vector2((float) Math.Cos((double) a), (float) Math.Sin((double) a));
        break;
      case AngleMath.Heading.Down:
        zero = new Microsoft.Xna.Framework.Vector2((float) Math.Sin((double) a), (float) Math.Cos((double) a));
        break;
      case AngleMath.Heading.Left:
        zero = new Microsoft.Xna.Framework.Vector2(-(float) Math.Cos((double) a), (float) Math.Sin((double) a));
        break;
    }
    return zero;
  }

  /// <summary>
  /// a is the angle, b the radius and c the centre. For example, a = 0 and b = 5 give c + (5, 0).
  /// </summary>
  public static Microsoft.Xna.Framework.Vector2 PointOnCircle(float a, float b, Microsoft.Xna.Framework.Vector2 c) {
    return new Microsoft.Xna.Framework.Vector2((float) ((double) b * Math.Cos((double) a)), (float) ((double) b * Math.Sin((double) a))) + c;
  }
}
