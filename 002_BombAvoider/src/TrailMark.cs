/*
 * Mutable record for one trail mark, reused in place by TrailRenderer's fixed ring.
 */
using Microsoft.Xna.Framework;

internal sealed class TrailMark
{
	public bool IsActive;

	public Vector2 Position;

	public float Rotation;

	public float Alpha;

	public Color Tint;
}
