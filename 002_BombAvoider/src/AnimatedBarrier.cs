/*
 * Swinging barrier made of a static physics rectangle and two sprites, a flap and its mount, taken
 * from the shallow material sheet. The constructor sizes the body from the flap tile and places
 * both sprites. Open and Close switch the body's collision on or off. Update reads that enabled
 * flag each frame to swing the flap a quarter turn away from its rest angle, or back toward it.
 * Draw copies the flap's rotation onto the mount so the two turn together, and subclasses read the
 * state through IsOpen.
 */
using System;
using FloodedRenderEngine;
using FloodedRenderEngine.SceneItems;
using FloodedRenderEngine.SceneItems.TileGridClasses;
using FarseerPhysics;
using FarseerPhysics.Common;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Factories;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

internal abstract class AnimatedBarrier : GameObject
{
	private Body body;
	private DrawRequest flapSprite;
	private DrawRequest mountSprite;
	/// <summary>
	/// Flap rotation fixed at construction: 0, or -π/2 when rotated. Update keeps the flap within a
	/// quarter turn of it.
	/// </summary>
	private float restRotation;
	/// <summary>
	/// Chooses the swing direction: true swings toward restRotation + π/2, false toward
	/// restRotation - π/2.
	/// </summary>
	private bool swingsPositive;

	protected bool IsOpen;


	public AnimatedBarrier(Vector2 location, bool rotated, bool swingsPositive)
	{
		this.swingsPositive = swingsPositive;
		Rectangle sourceRectangle = OptionsScreen.ShallowMaterial.GetTileByName(StringTable.a(68815315)).SourceRectangle;
		this.flapSprite = default(DrawRequest);
		Vector2 position = location;
		if (rotated)
		{
			// Pixel sizes are divided by 16 to get physics units, the same scale used for the body
			// position below. When rotated, the tile's width and height are swapped and the flap
			// is drawn a quarter turn counter-clockwise.
			this.body = BodyFactory.CreateRectangle(BombAvoiderGame.physicsWorld, (float)sourceRectangle.Height / 16f, (float)sourceRectangle.Width / 16f, 1f, Vector2.Zero);
			this.flapSprite.Rotation = -1.57079637f;
			position.X -= (float)sourceRectangle.Height * 0.45f;
		}
		else
		{
			this.body = BodyFactory.CreateRectangle(BombAvoiderGame.physicsWorld, (float)sourceRectangle.Width / 16f, (float)sourceRectangle.Height / 16f, 1f, Vector2.Zero);
			position.Y -= (float)sourceRectangle.Height * 0.45f;
		}
		// The body is centred on the unshifted location, while the sprites use the shifted copy.
		this.body.Position = new Vector2(location.X / 16f, location.Y / 16f);
		this.body.BodyType = BodyType.Static;
		this.body.CollisionCategories = Category.Cat30;
		this.body.Restitution = 0.7f;
		this.flapSprite.Texture = OptionsScreen.ShallowMaterial.Texture;
		this.flapSprite.SourceRect = new Rectangle?(sourceRectangle);
		this.flapSprite.Offset = new Vector2((float)sourceRectangle.Width * 0.5f, (float)sourceRectangle.Height * 0.05f);
		this.flapSprite.IsLayered = false;
		this.flapSprite.Position = position;
		this.flapSprite.Tint = Color.White;
		// This is passed to SpriteBatch.Draw as the scale argument, so (1,1) draws the tile at its
		// pixel size.
		this.flapSprite.Origin = new Vector2(1f);
		// The mount sits 3 px left of and 3 px below the flap's draw position.
		position.X -= 3f;
		position.Y += 3f;
		sourceRectangle = OptionsScreen.ShallowMaterial.GetTileByName(StringTable.a(68815137)).SourceRectangle;
		this.mountSprite = default(DrawRequest);
		this.mountSprite.Texture = OptionsScreen.ShallowMaterial.Texture;
		this.mountSprite.SourceRect = new Rectangle?(sourceRectangle);
		this.mountSprite.Offset = new Vector2((float)sourceRectangle.Width * 0.5f, (float)sourceRectangle.Height * 0.05f);
		this.mountSprite.IsLayered = false;
		this.mountSprite.Position = position;
		this.mountSprite.Tint = Color.White;
		this.mountSprite.Origin = new Vector2(1f);
		this.restRotation = this.flapSprite.Rotation;
		this.IsOpen = true;
		base.IsEnabled = true;
	}


	public void Close()
	{
		this.body.Enabled = false;
		this.IsOpen = false;
	}


	public void Open()
	{
		this.body.Enabled = true;
		this.IsOpen = true;
	}


	/// <summary>
	/// Turns the flap at 1.5 rad/s and clamps at the target, so a full quarter turn takes about
	/// 1.05 s. For example, swinging positive from rest 0 with elapsed 0.016, the rotation goes 0,
	/// 0.024, 0.048 and so on until it stops at 1.5708. A disabled body swings the flap out; an
	/// enabled one brings it back to restRotation.
	/// </summary>
	public override void Update(float elapsed)
	{
		if (!this.body.Enabled)
		{
			if (this.swingsPositive)
			{
				this.flapSprite.Rotation = Math.Min(this.restRotation + 1.57079637f, this.flapSprite.Rotation + elapsed * 1.5f);
				return;
			}
			this.flapSprite.Rotation = Math.Max(this.restRotation - 1.57079637f, this.flapSprite.Rotation - elapsed * 1.5f);
			return;
		}
		else
		{
			if (this.swingsPositive)
			{
				this.flapSprite.Rotation = Math.Max(this.restRotation, this.flapSprite.Rotation - elapsed * 1.5f);
				return;
			}
			this.flapSprite.Rotation = Math.Min(this.restRotation, this.flapSprite.Rotation + elapsed * 1.5f);
			return;
		}
	}


	public override void Draw(float elapsed, SpriteBatch spriteBatch)
	{
		// The mount takes the flap's rotation each frame so both turn together; it is drawn first,
		// then the flap.
		this.mountSprite.Rotation = this.flapSprite.Rotation;
		spriteBatch.Draw(this.mountSprite.Texture, this.mountSprite.Position, this.mountSprite.SourceRect, this.mountSprite.Tint, this.mountSprite.Rotation, this.mountSprite.Offset, this.mountSprite.Origin, SpriteEffects.None, 0f);
		spriteBatch.Draw(this.flapSprite.Texture, this.flapSprite.Position, this.flapSprite.SourceRect, this.flapSprite.Tint, this.flapSprite.Rotation, this.flapSprite.Offset, this.flapSprite.Origin, SpriteEffects.None, 0f);
	}


	/// <summary>
	/// Turns collision off only when the body exists and has fixtures, so after Reset the flap
	/// swings out on later updates. IsOpen is not changed here.
	/// </summary>
	public override void Reset()
	{
		if (this.body != null && this.body.FixtureList != null)
		{
			this.body.Enabled = false;
		}
	}
}
