/*
 * Keeps trail marks in a fixed ring of 1500 preallocated entries. AddMark overwrites the oldest
 * slot and dims the oldest marks. Draw renders each active mark inside the camera bounds using one
 * shared sprite whose tint, position and rotation are rewritten for every mark.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

internal sealed class TrailRenderer
{
	private int nextIndex;

	private TrailMark[] marks;

	private DrawRequest sprite;

	private int fadeCounter;

	public TrailRenderer()
	{
		this.nextIndex = 0;
		this.marks = new TrailMark[1500];
		for (int i = 0; i < 1500; i++)
		{
			this.marks[i] = new TrailMark();
		}
		Rectangle sourceRectangle = OptionsScreen.ShallowMaterial.GetTileByName(StringTable.Get(68830474)).SourceRectangle;
		this.sprite = default(DrawRequest);
		this.sprite.Texture = OptionsScreen.ShallowMaterial.Texture;
		this.sprite.Offset = new Vector2((float)sourceRectangle.Width * 0.5f, (float)sourceRectangle.Height * 0.5f);
		this.sprite.IsLayered = false;
		this.sprite.Origin = new Vector2(1f);
		this.sprite.SourceRect = new Rectangle?(sourceRectangle);
		this.sprite.Rotation = 0f;
		this.sprite.Tint = Color.White * 0.4f;
	}

	public static void LoadContent(ContentManager content)
	{
	}

	public static void UnloadContent()
	{
	}

	public void AddMark(Vector2 position, float rotation, float alpha)
	{
		this.marks[this.nextIndex].IsActive = true;
		// Positions are multiplied by 16 when stored, so callers pass coordinates 16 times smaller
		// than those drawn.
		this.marks[this.nextIndex].Position = position * 16f;
		this.marks[this.nextIndex].Rotation = rotation;
		this.marks[this.nextIndex].Alpha = alpha;
		// New marks start at 0.2 tint, which Draw multiplies by Alpha.
		this.marks[this.nextIndex].Tint = Color.White * 0.2f;
		this.nextIndex++;
		if (this.nextIndex >= 1500)
		{
			this.nextIndex = 0;
		}
		if (this.fadeCounter < 4)
		{
			this.fadeCounter++;
			return;
		}
		// nextIndex − 1500 always wraps back to nextIndex itself, which after the increment is the
		// oldest slot.
		int num = this.nextIndex - 1500;
		if (num < 0)
		{
			num = 1500 + num;
		}
		// The 16 oldest marks get stepped tints, from 0.025 for the oldest four up to 0.15 for the
		// newest four, wrapping past the end of the array.
		for (int i = 0; i < 16; i++)
		{
			if (i < 4)
			{
				this.marks[num].Tint = Color.White * 0.025f;
			}
			else if (i < 8)
			{
				this.marks[num].Tint = Color.White * 0.05f;
			}
			else if (i < 12)
			{
				this.marks[num].Tint = Color.White * 0.1f;
			}
			else if (i < 16)
			{
				this.marks[num].Tint = Color.White * 0.15f;
			}
			num++;
			if (num >= 1500)
			{
				num = 0;
			}
		}
		this.fadeCounter = this.nextIndex;
	}

	public void Draw(float elapsedTime, SpriteBatch spriteBatch)
	{
		// Marks are culled against the camera rectangle padded by half the sprite width times the
		// zoom, so marks straddling an edge still draw.
		float num = (float)this.sprite.SourceRect.Value.Width * 0.5f * GameWorld.Camera.Zoom.X;
		Rectangle boundingRect = GameWorld.Camera.BoundingRect;
		float x = (float)boundingRect.X;
		float y = (float)boundingRect.Y;
		float right = (float)boundingRect.Right;
		float bottom = (float)boundingRect.Bottom;
		for (int i = 0; i < 1500; i++)
		{
			TrailMark mark = this.marks[i];
			if (mark.IsActive)
			{
				Vector2 position = mark.Position;
				if (!((float)x > position.X + num) && !((float)y > position.Y + num) && right >= position.X - num && bottom >= position.Y - num)
				{
					// The shared sprite is rewritten for each mark; SpriteBatch.Draw copies these
					// values when it is called.
					this.sprite.Tint = mark.Tint * mark.Alpha;
					this.sprite.Position = mark.Position;
					this.sprite.Rotation = mark.Rotation;
					spriteBatch.Draw(this.sprite.Texture, this.sprite.Position, this.sprite.SourceRect, this.sprite.Tint, this.sprite.Rotation, this.sprite.Offset, this.sprite.Origin, SpriteEffects.None, 0f);
				}
			}
		}
	}
}
