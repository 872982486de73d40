/*
 * A Turret subclass that delivers the player: once its position passes Target, Fire teleports the
 * player there. The two-argument constructor configures it through IsSuppressed, which sets
 * sprites from two named tiles, two particle trails and a single-shot burst with no volleys.
 * Update2 detects arrival along the dominant axis of travel, fires once and marks the plane done,
 * while the trails follow 30 units ahead of and behind it. While GameWorld.FxOn is set, Draw also
 * paints the player's shadow with the plane; Fire clears that flag.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;

using FloodedRenderEngine;
using FloodedRenderEngine.SceneItems;
using FloodedRenderEngine.SceneItems.TileGridClasses;
using FloodedRenderEngine.Helpers;

using FarseerPhysics;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Dynamics.Contacts;
using FarseerPhysics.Dynamics.Joints;
using FarseerPhysics.Factories;
using FarseerPhysics.Collision;
using FarseerPhysics.Controllers;
using FarseerPhysics.Collision.Shapes;

internal class DropOffPlane2 : Turret
{
	private PersonalParticleEmittor particleTrail;

	private PersonalParticleEmittor particleTrail2;

	private Microsoft.Xna.Framework.Vector2 lastPosition;

	/// <summary>
	/// Field initializers run before any constructor body, so IsSuppressed already sees these tile
	/// names.
	/// </summary>
	protected string PrimaryTileName = "AchievementIcon";

	protected string SecondaryTileName = "AchievementBorder2";

	public DropOffPlane2(Microsoft.Xna.Framework.Vector2 start, Microsoft.Xna.Framework.Vector2 end, BombAvoider.VehicleModel delivery) : base(start, end, delivery)
	{
	}

	public DropOffPlane2(Microsoft.Xna.Framework.Vector2 start, Microsoft.Xna.Framework.Vector2 end) : base(start, end, BombAvoider.VehicleModel.DropOffPlane)
	{
		this.IsSuppressed();
	}

	/// <summary>
	/// Sets up visuals, trails and firing values. Only the two-argument constructor calls it, so
	/// particleTrail is still null after the three-argument one, which Initialize checks for.
	/// </summary>
	protected void IsSuppressed()
	{
		MaterialTile tile = OptionsScreen.ShallowMaterial.GetTileByName(this.PrimaryTileName);
		this.TileIndex = tile.TileIndex;
		this.BodySprite.Offset = new Microsoft.Xna.Framework.Vector2((float)tile.SourceRectangle.Width, (float)tile.SourceRectangle.Height) * 0.5f;
		this.BodySprite.SourceRect = new Rectangle?(tile.SourceRectangle);
		tile = OptionsScreen.ShallowMaterial.GetTileByName(this.SecondaryTileName);
		this.ShadowSprite.Offset = new Microsoft.Xna.Framework.Vector2((float)tile.SourceRectangle.Width, (float)tile.SourceRectangle.Height) * 0.5f;
		this.ShadowSprite.SourceRect = new Rectangle?(tile.SourceRectangle);
		// The shadow is drawn at 20% opacity.
		this.ShadowSprite.Tint = Microsoft.Xna.Framework.Color.White * 0.2f;
		this.ShadowSprite.Origin = new Microsoft.Xna.Framework.Vector2(2f);
		this.particleTrail = new PersonalParticleEmittor(60f, SceneManager.ParticleEffectManager.GetParticleSystem(2), this.Position, Microsoft.Xna.Framework.Vector2.Zero, false);
		this.particleTrail2 = new PersonalParticleEmittor(60f, SceneManager.ParticleEffectManager.GetParticleSystem(2), this.Position, Microsoft.Xna.Framework.Vector2.Zero, false);
		this.BurstSize = 1;
		this.VolleyCount = 0;
		this.ShotInterval = 0.15f;
		// BurstRemaining starts at 1, which Update2's arrival test requires before it fires.
		this.BurstRemaining = this.BurstSize;
		this.VolleysRemaining = this.VolleyCount;
		this.EngageRange = 0f;
		this.BaseSpeed = 800f;
		this.DirectAim = true;
		this.Suppressed = true;
	}

	/// <summary>
	/// lastPosition keeps the launch point; Update2 compares it with Target to choose the axis to
	/// watch.
	/// </summary>
	public override void Initialize(Microsoft.Xna.Framework.Vector2 position, Microsoft.Xna.Framework.Vector2 direction)
	{
		base.Initialize(position, direction);
		if (this.particleTrail != null)
		{
			this.particleTrail.Reset(position);
			this.particleTrail2.Reset(position);
		}
		this.BurstRemaining = this.BurstSize;
		this.VolleysRemaining = this.VolleyCount;
		this.lastPosition = position;
	}

	public override void Update2(float time)
	{
		base.Update2(time);
		// Arrival test: the axis with the larger start-to-target span is watched, and the plane
		// counts as arrived once its position reaches or passes Target along that axis in the
		// direction of travel. For example, from (0, 0) toward (300, 100), X dominates and Fire
		// runs when Position.X >= 300. Zeroing BurstRemaining afterwards stops it from running
		// again.
		if (this.BurstRemaining > 0 && ((Math.Abs(this.lastPosition.X - this.Target.X) > Math.Abs(this.lastPosition.Y - this.Target.Y) && ((this.Target.X > this.lastPosition.X && this.Position.X >= this.Target.X) || (this.Target.X < this.lastPosition.X && this.Position.X <= this.Target.X))) || (Math.Abs(this.lastPosition.X - this.Target.X) < Math.Abs(this.lastPosition.Y - this.Target.Y) && ((this.Target.Y > this.lastPosition.Y && this.Position.Y >= this.Target.Y) || (this.Target.Y < this.lastPosition.Y && this.Position.Y <= this.Target.Y)))))
		{
			this.Fire();
			this.BurstRemaining = 0;
			this.IsDone = true;
		}
		// Heading rotates the unit X vector onto the flight direction, and the two trails are
		// placed 30 units along it on either side of the plane.
		Microsoft.Xna.Framework.Matrix rotation = Microsoft.Xna.Framework.Matrix.CreateRotationZ(this.Heading);
		Microsoft.Xna.Framework.Vector2 val = new Microsoft.Xna.Framework.Vector2(1f, 0f);
		Microsoft.Xna.Framework.Vector2 val2 = Microsoft.Xna.Framework.Vector2.Transform(val, rotation);
		Microsoft.Xna.Framework.Vector2 val3 = new Microsoft.Xna.Framework.Vector2(val2.X * 30f, val2.Y * 30f);
		Microsoft.Xna.Framework.Vector2 val4 = new Microsoft.Xna.Framework.Vector2(val2.X * -30f, val2.Y * -30f);
		this.particleTrail.Position = this.Position + val3;
		this.particleTrail.Update(time);
		this.particleTrail2.Position = this.Position + val4;
		this.particleTrail2.Update(time);
	}

	/// <summary>
	/// Left empty, so this plane gets no off-screen marker.
	/// </summary>
	protected override void DrawOffscreenMarker(float time, SpriteBatch spriteBatch)
	{
	}

	public override bool Draw(float time, SpriteBatch spriteBatch)
	{
		if (GameWorld.FxOn)
		{
			// Heading plus pi reverses the plane's heading for the shadow, the same angle Fire
			// gives the teleported player.
			GameWorld.Player.DrawShadow(time, this.Position, this.Heading + 3.14159274f, 1f, spriteBatch);
		}
		return base.Draw(time, spriteBatch);
	}

	protected override void Fire()
	{
		// Firing stops Draw rendering the carried player and places the player at the target.
		GameWorld.FxOn = false;
		GameWorld.Player.Teleport(this.Target, this.Heading + 3.14159274f, 1f);
	}
}
