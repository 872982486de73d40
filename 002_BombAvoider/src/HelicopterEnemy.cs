/*
 * A turret-based enemy that flies toward the player, fires projectiles into a shared Battlefield
 * and then retires itself. The Battlefield constructor loads sprites and stats through
 * IsSuppressed, and Initialize restores burst, volley and health on reuse. Each tick, Update2
 * picks one of two modes. In leaving mode it speeds up and despawns once far from the player. In
 * attack mode it drains health over time, turns toward the player and fires within a range. In
 * both modes it then eases speed toward a target and moves. Draw puts the rotor and trail on top
 * of the base drawing.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using FarseerPhysics.Dynamics;
using FloodedRenderEngine.SceneItems.TileGridClasses;
using FloodedRenderEngine;
using BombAvoider;

internal class HelicopterEnemy : Turret
{
	/// <summary>
	/// Spawn target for Fire; only the Battlefield constructor assigns it.
	/// </summary>
	protected Battlefield entities;

	/// <summary>
	/// Leaves entities unset and skips IsSuppressed, so sprites and stats keep whatever the base
	/// and the field initializers set.
	/// </summary>
	public HelicopterEnemy(Vector2 position, Vector2 velocity, VehicleModel model) : base(position, velocity, model)
	{
	}

	public HelicopterEnemy(Battlefield board, Vector2 position, Vector2 velocity) : base(position, velocity, VehicleModel.Helicopter)
	{
		this.entities = board;
		// Field initializers run before any constructor body, so the tile-name fields this reads
		// are already set.
		this.IsSuppressed();
	}

	/// <summary>
	/// Loads sprite rects and sets the stats. BurstSize and VolleyCount are kept so Initialize can restore the
	/// burst and volley counts. Body and shadow pivot at 66% of their height.
	/// </summary>
	protected void IsSuppressed()
	{
		MaterialTile tileByName = OptionsScreen.ShallowMaterial.GetTileByName(this.bodyTile);
		this.TileIndex = tileByName.TileIndex;
		this.BodySprite.Offset = new Vector2((float)tileByName.SourceRectangle.Width * 0.5f, (float)tileByName.SourceRectangle.Height * 0.66f);
		this.BodySprite.SourceRect = new Rectangle?(tileByName.SourceRectangle);
		tileByName = OptionsScreen.ShallowMaterial.GetTileByName(this.shadowTile);
		this.ShadowSprite.Offset = new Vector2((float)tileByName.SourceRectangle.Width * 0.5f, (float)tileByName.SourceRectangle.Height * 0.66f);
		this.ShadowSprite.SourceRect = new Rectangle?(tileByName.SourceRectangle);
		this.ShadowSprite.Tint = Color.White * 0.2f;
		if (this.hasRotor)
		{
			tileByName = OptionsScreen.ShallowMaterial.GetTileByName(this.rotorTile);
			// The rotor and trail are built from scratch rather than taken from the base, because
			// Draw issues them directly. Their Offset is the tile centre, so they spin about their
			// middle.
			this.rotorSprite = default(DrawRequest);
			this.rotorSprite.Texture = OptionsScreen.ShallowMaterial.Texture;
			this.rotorSprite.IsLayered = false;
			this.rotorSprite.Origin = new Vector2(1f);
			this.rotorSprite.Rotation = 0f;
			this.rotorSprite.Tint = Color.White;
			this.rotorSprite.Offset = new Vector2((float)tileByName.SourceRectangle.Width, (float)tileByName.SourceRectangle.Height) * 0.5f;
			this.rotorSprite.SourceRect = new Rectangle?(tileByName.SourceRectangle);
			tileByName = OptionsScreen.ShallowMaterial.GetTileByName(this.trailTile);
			this.trailSprite = default(DrawRequest);
			this.trailSprite.Texture = OptionsScreen.ShallowMaterial.Texture;
			this.trailSprite.IsLayered = false;
			this.trailSprite.Origin = new Vector2(1f);
			this.trailSprite.Rotation = 0f;
			this.trailSprite.Offset = new Vector2((float)tileByName.SourceRectangle.Width, (float)tileByName.SourceRectangle.Height) * 0.5f;
			this.trailSprite.SourceRect = new Rectangle?(tileByName.SourceRectangle);
			this.trailSprite.Tint = Color.White * 0.2f;
		}
		tileByName = OptionsScreen.ShallowMaterial.GetTileByName(this.overlayTile);
		this.TargetMarker.Offset = new Vector2((float)tileByName.SourceRectangle.Width * 0.5f, (float)tileByName.SourceRectangle.Height * 0.5f);
		this.TargetMarker.SourceRect = new Rectangle?(tileByName.SourceRectangle);
		this.BurstSize = 1;
		this.VolleyCount = 0;
		this.ShotInterval = 0.15f;
		base.BurstRemaining = this.BurstSize;
		base.VolleysRemaining = this.VolleyCount;
		this.EngageRange = 325f;
		this.BaseSpeed = 200f;
		this.MaxHealth = 80f;
		this.Health = this.MaxHealth;
		this.TurnRate = 1.2f;
		this.canFire = true;
	}

	public override void Initialize(Vector2 position, Vector2 velocity)
	{
		base.Initialize(position, velocity);
		base.BurstRemaining = this.BurstSize;
		base.VolleysRemaining = this.VolleyCount;
		this.Health = this.MaxHealth;
	}

	public override void Update2(float num)
	{
		// Cleared every tick and set only by the strike branch below, so it marks a strike made in
		// this frame only.
		this.hasStruck = false;
		float targetSpeed;
		// Precedence groups this as (not suppressed and spawn timer expired) or done or player
		// inactive; any of these puts the helicopter in leaving mode, otherwise it attacks.
		if (!this.Suppressed && AttackWaveList.SpawnTimer < 0f || (this.IsDone || !GameWorld.Player.IsActive))
		{
			targetSpeed = this.BaseSpeed * 1.5f;
			this.AlertLevel = Math.Max(0f, this.AlertLevel - num * 2f);
			// Counts toward the target tally once, when the timer first expires; setting IsDone
			// stops it from counting again on later ticks.
			if (!this.Suppressed && AttackWaveList.SpawnTimer < 0f && !this.IsDone)
			{
				this.IsDone = true;
				OptionsScreen.SetTarget(OptionsScreen.GetTarget() + 1);
			}
			// Despawns once it is farther from the player than the base resolution width.
			if (Vector2.Distance(GameWorld.Player.GetPixelPosition(), this.Position) > SaveableGameComponent.BaseResolution.X)
			{
				this.Deactivate();
			}
		}
		else
		{
			this.AlertLevel = Math.Min(1f, this.AlertLevel + num * 2f);
			// Health falls by num every attack tick, so with MaxHealth 80 it goes below zero once
			// the summed num passes 80, and the helicopter then finishes.
			this.Health -= num;
			if (this.Health < 0f)
			{
				// A notification is added only when none is showing, and its text depends on
				// whether ExplosionKind is 0.
				if (GameWorld.Notifications.ActiveCount == 0)
				{
					if (this.ExplosionKind == 0)
					{
						GameWorld.Notifications.Add(new MenuButton(StringTable.Get(68826813), 1.3f, this.ExplosionKind));
					}
					else
					{
						GameWorld.Notifications.Add(new MenuButton(StringTable.Get(68826854), 1.3f, this.ExplosionKind));
					}
				}
				this.IsDone = true;
			}
			Vector2 k = GameWorld.Player.GetPixelPosition();
			// Subtracting a quarter turn matches the movement convention below, where Heading +
			// π/2 is the direction of travel.
			float num3 = (float)Math.Atan2((double)(k.Y - this.Position.Y), (double)(k.X - this.Position.X));
			num3 -= 1.57079637f;
			float delta = AngleMath.AngleDifference(num3, this.Heading);
			targetSpeed = this.BaseSpeed;
			// If the remaining difference fits in this tick's turn step, it is applied whole;
			// otherwise the heading turns by the full step. For example, TurnRate 1.2 and num 0.5
			// give a step of 0.6: a delta of 0.4 lands exactly, a delta of 2 turns 0.6, and a
			// delta of 0 changes nothing.
			bool flag3 = Math.Abs(delta) < 1f * num * this.TurnRate;
			if (flag3)
			{
				this.Heading += MathHelper.Clamp(delta, -1f * num * this.TurnRate, 1f * num * this.TurnRate);
			}
			else if (delta > 0f)
			{
				this.Heading += num * this.TurnRate;
			}
			else if (delta < 0f)
			{
				this.Heading += -num * this.TurnRate;
			}
			float num5 = this.EngageRange;
			float num6 = AngleMath.AngleOfVector(GameWorld.Player.GetPixelVelocity(), AngleMath.Heading.Local);
			float num7 = Math.Abs(AngleMath.AngleDifference(this.Heading + 3.14159274f, num6));
			// The firing range scales with the angle between the reversed heading and the player's
			// velocity. With EngageRange 325, a difference of 0 gives the floor of 81.25, π/2
			// gives 162.5 and π gives the full 325.
			num5 = Math.Max(this.EngageRange * 0.25f, num7 / 3.14159274f * this.EngageRange);
			if (Vector2.Distance(GameWorld.Player.GetPixelPosition(), this.Position) <= num5)
			{
				// FireCooldown drops by num on every attack tick, so shots are spaced at least
				// ShotInterval apart.
				if (this.FireCooldown < 0f)
				{
					if (this.canFire)
					{
						this.Fire();
						base.BurstRemaining--;
						this.FireCooldown = this.ShotInterval;
						// When VolleysRemaining is already zero, this shot ends the run, so VolleyCount of
						// 0 allows exactly one shot.
						if (base.VolleysRemaining <= 0)
						{
							if (!this.Suppressed)
							{
								OptionsScreen.SetTarget(OptionsScreen.GetTarget() + 1);
							}
							this.IsDone = true;
						}
						else
						{
							base.VolleysRemaining--;
						}
					}
					else
					{
						// Without canFire, a point strike takes the place of a projectile. A point
						// EngageRange ahead along the heading gets three particles, and the player
						// takes 5 damage only if within half its sprite height of that point and
						// the physics test there hits the player's body.
						this.hasStruck = true;
						this.FireCooldown = this.ShotInterval;
						Vector2 value = new Vector2((float)Math.Cos((double)(this.Heading + 1.57079637f)), (float)Math.Sin((double)(this.Heading + 1.57079637f)));
						value.Normalize();
						this.strikePoint = this.Position + value * this.EngageRange;
						ParticleSystem particleSystem = SceneManager.ParticleEffectManager.GetParticleSystem(7);
						int i = 0;
						while (i < 3)
						{
							particleSystem.AddParticle(new Vector3(this.strikePoint, 0f), Vector3.Zero);
							i++;
						}
						if (Vector2.Distance(GameWorld.Player.GetPixelPosition(), this.strikePoint) < GameWorld.Player.GetSpriteHeight() * 0.5f)
						{
							// The point is divided by 16 to match the physics world's coordinate
							// scale before the test.
							Fixture fixture = BombAvoiderGame.physicsWorld.TestPoint(this.strikePoint / 16f);
							if (fixture != null && fixture.Body != null && fixture.Body.UserData is PlayerVehicle)
							{
								GameWorld.Player.ApplyDamage(5f);
							}
						}
					}
				}
				// While the player is in range the target speed is zero, so the helicopter hovers
				// while attacking.
				targetSpeed = 0f;
			}
			this.FireCooldown -= num;
		}
		// Speed moves toward the target by at most BaseSpeed per unit of num. Going from 0 to the
		// leaving speed of 300 therefore takes a summed num of 1.5.
		if (targetSpeed > this.CurrentSpeed)
		{
			this.CurrentSpeed = Math.Min(targetSpeed, this.CurrentSpeed + num * this.BaseSpeed);
		}
		else
		{
			if (targetSpeed < this.CurrentSpeed)
			{
				this.CurrentSpeed = Math.Max(targetSpeed, this.CurrentSpeed - num * this.BaseSpeed);
			}
		}
		Vector2 value2 = new Vector2((float)Math.Cos((double)(this.Heading + 1.57079637f)), (float)Math.Sin((double)(this.Heading + 1.57079637f)));
		value2.Normalize();
		this.Velocity = value2 * this.CurrentSpeed;
		this.Position += this.Velocity * num;
		// The rotor angle advances 60 per unit of num. It drives the rotor and trail rotation and,
		// when wobbling, the body's drawn heading.
		this.rotorAngle += num * 60f;
	}

	protected override void Fire()
	{
		this.entities.Spawn(this.Position, this.Heading, ProjectileKind.Helicopter);
	}

	public override bool Draw(float alpha, SpriteBatch spriteBatch)
	{
		bool visible;
		// The body is drawn with a heading taken from the rotor angle, then the real heading is
		// restored, so movement is unaffected.
		if (this.isWobbling)
		{
			float c = this.Heading;
			this.Heading = this.rotorAngle * 0.2f;
			visible = base.Draw(alpha, spriteBatch);
			this.Heading = c;
		}
		else
		{
			visible = base.Draw(alpha, spriteBatch);
		}
		// The rotor and trail are drawn only when the base reports the body visible.
		bool flag = visible && this.hasRotor;
		if (flag)
		{
			// The trail sits at (-50, 50) scaled by the shadow's Origin.X from the helicopter's
			// position.
			this.trailSprite.Position = this.Position + new Vector2(-50f * this.ShadowSprite.Origin.X, 50f * this.ShadowSprite.Origin.X);
			this.trailSprite.Rotation = this.rotorAngle;
			spriteBatch.Draw(this.trailSprite.Texture, this.trailSprite.Position, this.trailSprite.SourceRect, this.trailSprite.Tint, this.trailSprite.Rotation, this.trailSprite.Offset, this.trailSprite.Origin, SpriteEffects.None, 0f);
			this.rotorSprite.Position = this.Position;
			this.rotorSprite.Rotation = this.rotorAngle;
			spriteBatch.Draw(this.rotorSprite.Texture, this.rotorSprite.Position, this.rotorSprite.SourceRect, this.rotorSprite.Tint, this.rotorSprite.Rotation, this.rotorSprite.Offset, this.rotorSprite.Origin, SpriteEffects.None, 0f);
		}
		return visible;
	}

	DrawRequest rotorSprite;

	DrawRequest trailSprite;


	protected bool isWobbling;

	float rotorAngle;

	protected bool canFire;

	bool hasStruck;

	Vector2 strikePoint;

	protected string bodyTile = StringTable.Get(68815185);

	protected string shadowTile = StringTable.Get(68820280);

	protected string overlayTile = StringTable.Get(68826791);

	protected string rotorTile = StringTable.Get(68820245);

	protected string trailTile = StringTable.Get(68820336);

	protected bool hasRotor = true;
};
