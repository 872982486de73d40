// Stands in for FloodedRenderEngine's Camera (the maker's engine): a 2D view centred on Position,
// scaled by Zoom, over a viewport of ViewPortSize pixels.
using Microsoft.Xna.Framework;

namespace FloodedRenderEngine.SceneItems
{
	public class Camera : SceneItem
	{
		public bool Enabled;
		public Point ViewPortSize;
		public Point ViewPortPosition;
		public int ViewPortIndex;
		public Vector2 Zoom = Vector2.One;
		public Vector2 ZoomTarget = Vector2.One;

		// Half the viewport, in screen pixels.
		public Vector2 ScreenCenter => new Vector2(ViewPortSize.X, ViewPortSize.Y) * 0.5f;

		// The world rectangle in view.
		public override Rectangle BoundingRect
		{
			get
			{
				Vector2 half = ScreenCenter / Zoom;
				return new Rectangle((int)(Position.X - half.X), (int)(Position.Y - half.Y), (int)(half.X * 2f), (int)(half.Y * 2f));
			}
		}

		// World to screen: Position goes to ScreenCenter, scaled by Zoom; parallax scales the position.
		public Matrix GetMatrix(Vector3 parallax)
		{
			return Matrix.CreateTranslation(-Position.X * parallax.X, -Position.Y * parallax.Y, 0f)
				* Matrix.CreateScale(Zoom.X, Zoom.Y, 1f)
				* Matrix.CreateTranslation(ScreenCenter.X, ScreenCenter.Y, 0f);
		}

		public bool OnScreen(Vector2 position, float radius)
		{
			Vector2 half = ScreenCenter / Zoom;
			return position.X + radius >= Position.X - half.X && position.X - radius <= Position.X + half.X
				&& position.Y + radius >= Position.Y - half.Y && position.Y - radius <= Position.Y + half.Y;
		}

		public bool OnScreen(Vector3 position, float radius)
		{
			return OnScreen(new Vector2(position.X, position.Y), radius);
		}
	}
}
