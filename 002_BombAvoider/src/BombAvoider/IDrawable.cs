using Microsoft.Xna.Framework.Graphics;

namespace BombAvoider
{
	/// <summary>
	/// An object the background screen updates and draws.
	/// </summary>
	internal interface IDrawable
	{
		void Update(float elapsedTime);

		void Draw(float elapsedTime, SpriteBatch spriteBatch);
	}
}
