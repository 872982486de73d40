/*
 * A sprite that is drawn for 0.2 units of update time and then hidden for a random 1 to 5 units,
 * repeating. Update counts down the visible phase in blinkTimer and the hidden phase in delay.
 * Draw skips the sprite while delay is positive.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

internal sealed class RandomBlinkSprite : Renderable
{
	float blinkTimer;
	float delay;


	public RandomBlinkSprite(Rectangle sourceRect, Vector2 position)
	{
		base.Position = position;
		this.Params = default(DrawRequest);
		this.Params.Position = position;
		this.Params.SourceRect = new Rectangle?(sourceRect);
		this.Params.Texture = OptionsScreen.DeepMaterial.Texture;
		this.Params.Offset = new Vector2((float)sourceRect.Width * 0.5f, (float)sourceRect.Height * 0.5f);
		this.Params.IsVisible = true;
		this.Params.Tint = Color.White;
		this.Params.Origin = Vector2.One;
	}

	public Vector2 GetPosition()
	{
		return this.Params.Position;
	}

	public void SetPosition(Vector2 vector)
	{
		this.Params.Position = vector;
	}

	public override void Update(float num)
	{
		// Both timers start at zero, so the first Update ends the visible phase at once and begins
		// a hidden one.
		if (this.delay <= 0f)
		{
			this.blinkTimer -= num;
			if (this.blinkTimer <= 0f)
			{
				this.delay = RandomHelper.NextFloat(1f, 5f);
				this.blinkTimer = 0.2f;
			}
		}
		else
		{
			this.delay -= num;
		}
		base.Update(num);
	}

	public override void Draw(float alpha, SpriteBatch spriteBatch)
	{
		if (this.delay <= 0f)
		{
			DrawRequest request = this.Params;
			// The alpha tint goes on a copy, so the stored Params keep full white.
			request.Tint = Color.White * alpha;
			spriteBatch.Draw(request.Texture, request.Position, request.SourceRect, request.Tint, request.Rotation, request.Offset, request.Origin, SpriteEffects.None, 0f);
		}
	}
};
