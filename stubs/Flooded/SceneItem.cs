// Stands in for FloodedRenderEngine's SceneItem (the maker's engine): a positioned item of a scene.
using Microsoft.Xna.Framework;

namespace FloodedRenderEngine
{
	public class SceneItem
	{
		public Vector2 Position;

		public virtual Rectangle BoundingRect => new Rectangle((int)Position.X, (int)Position.Y, 0, 0);

		public virtual void Update(float elapsed)
		{
		}
	}
}
