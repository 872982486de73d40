/*
 * Enemy vehicle drawn as three bodies that trail its position in a triangle, each dropping a sea
 * mine when it fires. Update2 first picks a target speed and heading from the vehicle's state. It
 * heads away when its wave is over, when it is done, or when the player is inactive; otherwise it
 * counts Health down, fires bursts and steers toward the player. It then moves the vehicle, drags
 * the three TrailPoints toward anchors around it, and keeps six wake emitters, two per body,
 * beside them. Fire spawns mines through the Battlefield given to the constructor, and Draw
 * renders a shadow and a body at each trail point.
 */
using System;
using BombAvoider;
using FloodedRenderEngine;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Factories;
using FarseerPhysics.Common;
using FloodedRenderEngine.SceneItems;
using FloodedRenderEngine.SceneItems.TileGridClasses;
using FloodedRenderEngine.Drawing.FloodedEffects;
using FloodedRenderEngine.SceneManager;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

internal class TripleFormationVehicle : Turret
{
	/// <summary>
	/// Battlefield through which Fire spawns mines; set only by the Battlefield constructor.
	/// </summary>
	protected Battlefield shooter;

	private PersonalParticleEmittor wakeEmitter1;
	private PersonalParticleEmittor wakeEmitter2;
	private PersonalParticleEmittor wakeEmitter3;
	private PersonalParticleEmittor wakeEmitter4;
	private PersonalParticleEmittor wakeEmitter5;
	private PersonalParticleEmittor wakeEmitter6;

	/// <summary>
	/// Positions of the three drawn bodies: index 0 is pulled ahead of Position, and indices 1 and
	/// 2 to its sides.
	/// </summary>
	protected Vector2[] TrailPoints = new Vector2[3];

	protected string BodyTileName = StringTable.a(68822271);
	protected string GlowTileName = StringTable.a(68822228);
	protected string ShadowTileName = StringTable.a(68822064);


	/// <summary>
	/// Only the model is passed on. shooter, the sprites' tiles and the wake emitters stay unset,
	/// which the null check in Initialize allows for.
	/// </summary>
	public TripleFormationVehicle(Vector2 position, Vector2 target, VehicleModel model) : base(position, target, model)
	{
	}


	public TripleFormationVehicle(Battlefield battlefield, Vector2 position, Vector2 target) : base(position, target, VehicleModel.TripleFormation)
	{
		this.shooter = battlefield;
		this.IsSuppressed();
	}


	/// <summary>
	/// Hides the base member of the same name and configures tiles, emitters, and firing and motion
	/// values. The tile named by GlowTileName goes into ShadowSprite at 20% white, and the one
	/// named by ShadowTileName goes into TargetMarker.
	/// </summary>
	protected new void IsSuppressed()
	{
		MaterialTile tile = OptionsScreen.ShallowMaterial.GetTileByName(this.BodyTileName);
		this.TileIndex = tile.TileIndex;
		this.BodySprite.Offset = new Vector2((float)tile.SourceRectangle.Width, (float)tile.SourceRectangle.Height) * 0.5f;
		this.BodySprite.SourceRect = new Rectangle?(tile.SourceRectangle);
		tile = OptionsScreen.ShallowMaterial.GetTileByName(this.GlowTileName);
		this.ShadowSprite.Offset = new Vector2((float)tile.SourceRectangle.Width, (float)tile.SourceRectangle.Height) * 0.5f;
		this.ShadowSprite.SourceRect = new Rectangle?(tile.SourceRectangle);
		this.ShadowSprite.Tint = Color.White * 0.2f;
		tile = OptionsScreen.ShallowMaterial.GetTileByName(this.ShadowTileName);
		this.TargetMarker.Offset = new Vector2((float)tile.SourceRectangle.Width * 0.5f, (float)tile.SourceRectangle.Height * 0.5f);
		this.TargetMarker.SourceRect = new Rectangle?(tile.SourceRectangle);
		this.wakeEmitter1 = new PersonalParticleEmittor(60f, ParticleEffectManager.GetParticleSystem(2), this.Position, Vector2.Zero, false);
		this.wakeEmitter2 = new PersonalParticleEmittor(60f, ParticleEffectManager.GetParticleSystem(2), this.Position, Vector2.Zero, false);
		this.wakeEmitter3 = new PersonalParticleEmittor(60f, ParticleEffectManager.GetParticleSystem(2), this.Position, Vector2.Zero, false);
		this.wakeEmitter4 = new PersonalParticleEmittor(60f, ParticleEffectManager.GetParticleSystem(2), this.Position, Vector2.Zero, false);
		this.wakeEmitter5 = new PersonalParticleEmittor(60f, ParticleEffectManager.GetParticleSystem(2), this.Position, Vector2.Zero, false);
		this.wakeEmitter6 = new PersonalParticleEmittor(60f, ParticleEffectManager.GetParticleSystem(2), this.Position, Vector2.Zero, false);
		this.BurstSize = 2;
		this.VolleyCount = 0;
		this.ShotInterval = 0.3f;
		// Starts with a full burst of BurstSize shots and VolleyCount extra volleys, so total shots are BurstSize * (VolleyCount +
		// 1): 2 * 1 = 2 here.
		this.BurstRemaining = this.BurstSize;
		this.VolleysRemaining = this.VolleyCount;
		this.EngageRange = 100f;
		this.Acceleration = 750f;
		this.BaseSpeed = 800f;
		// With BaseSpeed 800 these are 600 and 1040.
		this.RetreatDistance = this.BaseSpeed * 0.75f;
		this.ReengageDistance = this.BaseSpeed * 1.3f;
		this.TurnRate = 1.5f;
	}


	public override void Initialize(Vector2 position, Vector2 target)
	{
		base.Initialize(position, target);
		// The emitters exist only after the Battlefield constructor has run.
		if (this.wakeEmitter1 != null)
		{
			this.wakeEmitter1.Reset(position);
			this.wakeEmitter2.Reset(position);
			this.wakeEmitter3.Reset(position);
			this.wakeEmitter4.Reset(position);
			this.wakeEmitter5.Reset(position);
			this.wakeEmitter6.Reset(position);
		}
		// The three bodies start where the vehicle does.
		this.TrailPoints[0] = position;
		this.TrailPoints[1] = position;
		this.TrailPoints[2] = position;
		this.BurstRemaining = this.BurstSize;
		this.VolleysRemaining = this.VolleyCount;
	}


	public override void Update2(float elapsed)
	{
		float targetSpeed = 0f;
		// This branch runs while an unsuppressed vehicle sees AttackWaveList.SpawnTimer below 0,
		// once the vehicle is done, or while the player is inactive. It speeds up to 1.5 ×
		// BaseSpeed (1200) and lets AlertLevel fall at 2 per second.
		if ((!this.Suppressed && AttackWaveList.SpawnTimer < 0f) || this.IsDone || !GameWorld.Player.IsActive)
		{
			targetSpeed = this.BaseSpeed * 1.5f;
			this.AlertLevel = Math.Max(0f, this.AlertLevel - elapsed * 2f);
			// The IsDone guard makes this increment happen only once, and only in the spawn-timer
			// case, not when the player is inactive.
			if (!this.Suppressed && AttackWaveList.SpawnTimer < 0f && !this.IsDone)
			{
				this.IsDone = true;
				OptionsScreen.SetTarget(OptionsScreen.GetTarget() + 1);
			}
			// Deactivates only once it is more than the base resolution's width away from the
			// player.
			if (Vector2.Distance(GameWorld.Player.GetPixelPosition(), this.Position) > SaveableGameComponent.BaseResolution.X)
			{
				this.Deactivate();
			}
		}
		else
		{
			this.AlertLevel = Math.Min(1f, this.AlertLevel + elapsed * 2f);
			// Health counts down as a lifetime in seconds. When it drops below 0, a RoundWin
			// notice is added only if no notification is active, and the vehicle takes the leaving
			// branch on the next update.
			this.Health -= elapsed;
			if (this.Health < 0f)
			{
				if (GameWorld.Notifications.ActiveCount == 0)
				{
					GameWorld.Notifications.Add(new MenuButton(StringTable.a(68826854), 1.3f, MenuButton.ButtonKind.RoundWin));
				}
				this.IsDone = true;
			}
			// While VolleyPause is 0 or more, the vehicle neither fires nor turns; it cruises at
			// BaseSpeed while the pause counts down.
			if (this.VolleyPause < 0f)
			{
				Vector2 playerPosition = GameWorld.Player.GetPixelPosition();
				// Once a burst has begun (BurstRemaining < BurstSize) it finishes regardless of range;
				// only the first shot needs the player within EngageRange.
				if (this.FireCooldown < 0f && this.BurstRemaining > 0 && (this.BurstRemaining < this.BurstSize || Vector2.Distance(playerPosition, this.Position) < this.EngageRange))
				{
					this.Fire();
					this.BurstRemaining--;
					this.FireCooldown = this.ShotInterval;
					// After the last shot of a burst, either a new burst is queued after
					// VolleyDelay or, when no volleys are left, the vehicle is done. With
					// VolleyCount 0 that happens after 2 shots 0.3 s apart.
					if (this.BurstRemaining == 0)
					{
						if (this.VolleysRemaining > 0)
						{
							this.BurstRemaining = this.BurstSize;
							this.VolleysRemaining--;
							this.VolleyPause = this.VolleyDelay;
						}
						else
						{
							// Unsuppressed vehicles add one to OptionsScreen's target count when
							// their last burst ends.
							if (!this.Suppressed)
							{
								OptionsScreen.SetTarget(OptionsScreen.GetTarget() + 1);
							}
							this.IsDone = true;
						}
					}
				}
				// The cooldown falls on every frame outside a pause, so the next shot comes
				// ShotInterval seconds later.
				this.FireCooldown -= elapsed;
				float angleToPlayer = (float)Math.Atan2((double)(playerPosition.Y - this.Position.Y), (double)(playerPosition.X - this.Position.X));
				// Heading 0 means moving along +Y (see the direction vector below), so π/2 is
				// taken off the atan2 angle.
				angleToPlayer -= 1.57079637f;
				if (this.DirectAim)
				{
					targetSpeed = this.BaseSpeed;
					this.Heading = angleToPlayer;
				}
				else
				{
					float angleDelta = AngleMath.AngleDifference(angleToPlayer, this.Heading);
					// If the player is more than 1 rad off the heading and within 1.3 × BaseSpeed
					// (1040 px), the vehicle keeps its heading and speeds up instead of turning.
					if (Math.Abs(angleDelta) > 1f && Vector2.Distance(playerPosition, this.Position) < this.BaseSpeed * 1.3f)
					{
						targetSpeed = this.BaseSpeed * 1.3f;
					}
					else
					{
						targetSpeed = this.BaseSpeed;
						float turnStep = elapsed * this.TurnRate;
						// A gap smaller than one step is closed exactly; otherwise the heading
						// moves one step toward the player. For example, TurnRate 1.5 and elapsed
						// 0.02 give 0.03 rad per frame.
						if (Math.Abs(angleDelta) < 1f * turnStep)
						{
							this.Heading += MathHelper.Clamp(angleDelta, -1f * turnStep, 1f * turnStep);
						}
						else if (angleDelta > 0f)
						{
							this.Heading += turnStep;
						}
						else if (angleDelta < 0f)
						{
							this.Heading += -turnStep;
						}
					}
				}
			}
			else
			{
				this.VolleyPause -= elapsed;
				targetSpeed = this.BaseSpeed;
			}
		}
		// Speed moves toward the target at BaseSpeed per second; from 800 toward 1200 with elapsed
		// 0.1 it becomes 880.
		if (targetSpeed > this.CurrentSpeed)
		{
			this.CurrentSpeed = Math.Min(targetSpeed, this.CurrentSpeed + elapsed * this.BaseSpeed);
		}
		else if (targetSpeed < this.CurrentSpeed)
		{
			this.CurrentSpeed = Math.Max(targetSpeed, this.CurrentSpeed - elapsed * this.BaseSpeed);
		}
		// The travel direction for heading h is (cos(h+π/2), sin(h+π/2)) = (-sin h, cos h), so at
		// h = 0 it is (0, 1).
		Vector2 direction = new Vector2((float)Math.Cos((double)(this.Heading + 1.57079637f)), (float)Math.Sin((double)(this.Heading + 1.57079637f)));
		direction.Normalize();
		this.Velocity = direction * this.CurrentSpeed;
		this.Position += this.Velocity * elapsed;
		// The trail points first move with the vehicle so the formation keeps pace, then each is
		// pulled toward its own anchor.
		this.TrailPoints[0] += this.Velocity * elapsed;
		this.TrailPoints[1] += this.Velocity * elapsed;
		this.TrailPoints[2] += this.Velocity * elapsed;
		Vector2 anchor = this.Position + direction * 90f;
		direction = new Vector2(anchor.X - this.TrailPoints[0].X, anchor.Y - this.TrailPoints[0].Y);
		direction.Normalize();
		// Pull speed is 2.5 times the remaining distance per second, so each point closes on its
		// anchor gradually; 40 px away, it moves at 100 px/s.
		float pull = Vector2.Distance(this.TrailPoints[0], anchor) * 2.5f;
		this.TrailPoints[0] += direction * pull * elapsed;
		// Heading + π gives (-cos h, -sin h), an anchor 70 px to one side of the travel direction;
		// heading - 2π below gives (cos h, sin h), the opposite side. At h = 0, this puts body 1
		// at (-70, 0) and body 2 at (70, 0) relative to Position, with body 0 at (0, 90).
		direction = new Vector2((float)Math.Cos((double)(this.Heading + 3.14159274f)), (float)Math.Sin((double)(this.Heading + 3.14159274f)));
		anchor = this.Position + direction * 70f;
		direction = new Vector2(anchor.X - this.TrailPoints[1].X, anchor.Y - this.TrailPoints[1].Y);
		direction.Normalize();
		pull = Vector2.Distance(this.TrailPoints[1], anchor) * 2.5f;
		this.TrailPoints[1] += direction * pull * elapsed;
		direction = new Vector2((float)Math.Cos((double)(this.Heading - 6.28318548f)), (float)Math.Sin((double)(this.Heading - 6.28318548f)));
		anchor = this.Position + direction * 70f;
		direction = new Vector2(anchor.X - this.TrailPoints[2].X, anchor.Y - this.TrailPoints[2].Y);
		direction.Normalize();
		pull = Vector2.Distance(this.TrailPoints[2], anchor) * 2.5f;
		this.TrailPoints[2] += direction * pull * elapsed;
		Vector2 unitX = new Vector2(1f, 0f);
		Matrix rotation = Matrix.CreateRotationZ(this.Heading);
		// Rotating (1, 0) by Heading gives (cos h, sin h), the sideways axis, so each body gets an
		// emitter 15 px to either side.
		Vector2 side = Vector2.Transform(unitX, rotation);
		Vector2 leftOffset = new Vector2(side.X * 15f, side.Y * 15f);
		Vector2 rightOffset = new Vector2(side.X * -15f, side.Y * -15f);
		this.wakeEmitter1.Position = this.TrailPoints[0] + leftOffset;
		this.wakeEmitter1.Update(elapsed);
		this.wakeEmitter2.Position = this.TrailPoints[0] + rightOffset;
		this.wakeEmitter2.Update(elapsed);
		this.wakeEmitter3.Position = this.TrailPoints[1] + leftOffset;
		this.wakeEmitter3.Update(elapsed);
		this.wakeEmitter4.Position = this.TrailPoints[1] + rightOffset;
		this.wakeEmitter4.Update(elapsed);
		this.wakeEmitter5.Position = this.TrailPoints[2] + leftOffset;
		this.wakeEmitter5.Update(elapsed);
		this.wakeEmitter6.Position = this.TrailPoints[2] + rightOffset;
		this.wakeEmitter6.Update(elapsed);
	}


	protected override void Fire()
	{
		for (int index = 0; index < this.TrailPoints.Length; index++)
		{
			// One sea mine per trail point, all along the shared heading.
			this.shooter.Spawn(this.TrailPoints[index], base.Heading, ProjectileKind.SeaMine);
		}
	}


	public override bool Draw(float elapsed, SpriteBatch spriteBatch)
	{
		// Off-screen, with the body sprite's height as the margin, only the base draw runs and
		// false is returned.
		if (!GameWorld.Camera.OnScreen(this.Position, (float)this.BodySprite.SourceRect.Value.Height * 1f))
		{
			base.Draw(elapsed, spriteBatch);
			return false;
		}
		for (int index = 0; index < this.TrailPoints.Length; index++)
		{
			// The shadow sits 50 px left and 50 px down per unit of ShadowSprite.Origin.X, which
			// Draw uses as the scale. Each shadow is drawn before its body.
			this.ShadowSprite.Position = this.TrailPoints[index] + new Vector2(-50f * this.ShadowSprite.Origin.X, 50f * this.ShadowSprite.Origin.X);
			this.ShadowSprite.Rotation = base.Heading;
			spriteBatch.Draw(this.ShadowSprite.Texture, this.ShadowSprite.Position, this.ShadowSprite.SourceRect, this.ShadowSprite.Tint, this.ShadowSprite.Rotation, this.ShadowSprite.Offset, this.ShadowSprite.Origin, SpriteEffects.None, 0f);
			this.BodySprite.Position = this.TrailPoints[index];
			this.BodySprite.Rotation = base.Heading;
			spriteBatch.Draw(this.BodySprite.Texture, this.BodySprite.Position, this.BodySprite.SourceRect, this.BodySprite.Tint, this.BodySprite.Rotation, this.BodySprite.Offset, this.BodySprite.Origin, SpriteEffects.None, 0f);
		}
		return true;
	}
}
