/*
 * Simulates and draws a four-wheeled player car in a Farseer physics world. A chassis body is
 * joined to two steerable front wheels by motorised revolute joints and to two rear wheels locked
 * by zero-travel prismatic joints. UpdatePhysics reads either a direction vector (attract mode or
 * scripted driving) or the gamepad and turns it into a steering target and a drive force on the
 * front wheels. It then applies ground-material grip from the current map and runs the start
 * countdown, nitro, slip, tyre tracks, dust, exhaust, engine sounds and the exit sequence after
 * the level completes. Draw renders everything from the same bodies, the constructor ends by
 * calling Reset, BeginCountdown restarts the start sequence, and Deactivate or Retire release the
 * sound handles and, outside attract mode, stop the car.
 */
using System;

/// <summary>
/// Physics bodies live in world units, and every conversion to or from screen pixels multiplies or
/// divides by 16, so a pixel position of (160, 320) is (10, 20) on the bodies.
/// </summary>
internal sealed class PlayerVehicle
{
	/// <summary>
	/// Cleared by Deactivate outside attract mode; while false, UpdatePhysics does nothing and Draw
	/// shows only the tyre tracks.
	/// </summary>
	public bool IsActive;

	/// <summary>
	/// Set once Health falls to zero or below; it blocks further damage and makes the next driving
	/// update call Retire.
	/// </summary>
	private bool isDestroyed;

	/// <summary>
	/// Starts at 100 from Reset; Draw scales the health bar fill by this value and tints it from
	/// red at 0 to green at 100.
	/// </summary>
	public float Health;

	/// <summary>
	/// Gain of the steering motors: each update the front joints turn at (steerAngle − joint angle)
	/// times this value; the vehicle kind overrides the default.
	/// </summary>
	private float steeringResponse = 5.5f;

	/// <summary>
	/// Peak drive force before the boost multiplier and trigger amount are applied; set per vehicle
	/// kind in the constructor.
	/// </summary>
	private float enginePower = 350f;

	/// <summary>
	/// Signed force applied along each front wheel's local Y axis: positive from the left trigger,
	/// negative from the right trigger or direction input.
	/// </summary>
	private float driveForce;

	/// <summary>
	/// Target angle in radians for the front-wheel joints, recomputed every driving update from the
	/// steering input.
	/// </summary>
	private float steerAngle;

	private FarseerPhysics.Dynamics.Body frontLeftWheel;

	private FarseerPhysics.Dynamics.Body frontRightWheel;

	private FarseerPhysics.Dynamics.Body rearLeftWheel;

	private FarseerPhysics.Dynamics.Body rearRightWheel;

	private FarseerPhysics.Dynamics.Body chassis;

	/// <summary>
	/// The front joints carry the steering motors; the rear wheels use prismatic joints with both
	/// limits at zero, which hold them fixed to the chassis.
	/// </summary>
	private FarseerPhysics.Dynamics.Joints.RevoluteJoint frontLeftJoint;

	private FarseerPhysics.Dynamics.Joints.RevoluteJoint frontRightJoint;

	private Microsoft.Xna.Framework.Vector2 startPosition = new Microsoft.Xna.Framework.Vector2(10f, 10f);

	/// <summary>
	/// Wheel positions relative to the chassis centre in world units; the constructor and Reset
	/// place each wheel at chassis position plus its offset, which also fixes the front joint
	/// anchors.
	/// </summary>
	private Microsoft.Xna.Framework.Vector2 rearLeftOffset = new Microsoft.Xna.Framework.Vector2(-1.3f, 1.6f);

	private Microsoft.Xna.Framework.Vector2 rearRightOffset = new Microsoft.Xna.Framework.Vector2(1.3f, 1.6f);

	private Microsoft.Xna.Framework.Vector2 frontLeftOffset = new Microsoft.Xna.Framework.Vector2(-1.3f, -1.7f);

	private Microsoft.Xna.Framework.Vector2 frontRightOffset = new Microsoft.Xna.Framework.Vector2(1.3f, -1.7f);

	private DrawRequest bodySprite;

	private DrawRequest shadowSprite;

	private DrawRequest wheelSprite;

	/// <summary>
	/// Fade level from 0 to 1 applied to the sprites by SetOpacity; Reset zeroes it and
	/// UpdatePhysics raises it while the car is inside the map.
	/// </summary>
	private float opacity;

	/// <summary>
	/// Object launched when the exit sequence completes; Deactivate deactivates it if one exists.
	/// </summary>
	private ArcingProjectile projectile;

	/// <summary>
	/// Exit hatch progress from 0 (doors closed) to 1 (open); it rises at one unit per second after
	/// the level completes and falls back once launched.
	/// </summary>
	private float exitProgress;

	private TrailRenderer tireTracks;

	/// <summary>
	/// Vehicle kind chosen at construction; it picks the body tile, engine power and steering gain.
	/// </summary>
	private Difficulty kind;

	private FloodedRenderEngine.PersonalParticleEmittor exhaustEmitter;

	private FloodedRenderEngine.PersonalParticleEmittor dustEmitter;

	private FloodedRenderEngine.PersonalParticleEmittor nitroEmitter;

	/// <summary>
	/// Source rectangles for the hatch and its glow, drawn over the body only while the level is
	/// complete.
	/// </summary>
	private Microsoft.Xna.Framework.Rectangle hatchRect;

	private Microsoft.Xna.Framework.Rectangle hatchGlowRect;

	/// <summary>
	/// Alpha of the hatch glow, raised at 5 per second during the exit sequence and lowered at the
	/// same rate otherwise.
	/// </summary>
	private float glowAlpha;

	/// <summary>
	/// Seconds left in the start countdown; until it reaches zero the car gets no drive force and
	/// the update returns before the slip, track, sound and particle work.
	/// </summary>
	private float countdown;

	/// <summary>
	/// Seconds to wait before the countdown starts ticking; BeginCountdown sets it to 1.
	/// </summary>
	private float startDelay;

	/// <summary>
	/// Seconds during which exhaust particles are emitted once the driving update runs past the
	/// countdown.
	/// </summary>
	private float exhaustTime;

	/// <summary>
	/// True only on the map whose name matches one table entry; with drag active, every wheel then
	/// gets an extra force opposing its velocity.
	/// </summary>
	private bool hasDragGround;

	/// <summary>
	/// Boost reserve from 0 to 1; boost can start only when it equals exactly 1.
	/// </summary>
	public float NitroCharge;

	/// <summary>
	/// Seconds that must pass without boosting before NitroCharge refills; reset to 3 while
	/// boosting and by ResetBoost.
	/// </summary>
	private float nitroRechargeDelay;

	private bool isBoosting;

	private DrawRequest healthBarBack;

	private DrawRequest healthBarFill;

	private SoundManager.SoundHandle engineSound;

	private SoundManager.SoundHandle idleSound;

	private SoundManager.SoundHandle skidSound;

	private SoundManager.SoundHandle boostSound;

	private SoundManager.SoundHandle startSound;

	/// <summary>
	/// Smoothed engine load used for engine pitch, the engine and idle volume mix, nitro drain and
	/// nitro particles; it chases targetSlip at 1.5 per second.
	/// </summary>
	public float SlipAmount;

	/// <summary>
	/// Where each wheel last left a tyre mark, indexed front-left, front-right, rear-left,
	/// rear-right.
	/// </summary>
	private Microsoft.Xna.Framework.Vector2[] lastTrackPositions = new Microsoft.Xna.Framework.Vector2[4];

	/// <summary>
	/// Cache key for speedText, so the string is rebuilt only when the whole-number speed changes.
	/// </summary>
	private int lastSpeed;

	private string speedText;

	private ParticlePool particles;

	/// <summary>
	/// Set once the exit projectile has been launched, after which exitProgress winds back down
	/// instead of launching again; Finish clears it.
	/// </summary>
	private bool hasLaunched;

	private float targetSlip;

	private bool isSkidding;

	/// <summary>
	/// Remaining teleport effect time; while above zero the driving update returns early, and Draw
	/// lowers it at 4 per second and draws the sprites at 1 + half of it in scale.
	/// </summary>
	private float teleportTime;

	public PlayerVehicle(ParticlePool particlePool, Microsoft.Xna.Framework.Vector2 position, Difficulty vehicleKind)
	{
		particles = particlePool;
		kind = vehicleKind;
		// Converts the pixel spawn point to world units; Reset at the end repeats this placement.
		startPosition = position / 16f;
		chassis = new FarseerPhysics.Dynamics.Body(BombAvoiderGame.physicsWorld);
		chassis.BodyType = FarseerPhysics.Dynamics.BodyType.Dynamic;
		chassis.LinearDamping = 1f;
		chassis.AngularDamping = 1f;
		chassis.Position = startPosition;
		chassis.UserData = this;
		// All five bodies share collision category Cat6.
		chassis.CollisionCategories = FarseerPhysics.Dynamics.Category.Cat6;
		frontLeftWheel = new FarseerPhysics.Dynamics.Body(BombAvoiderGame.physicsWorld);
		frontLeftWheel.BodyType = FarseerPhysics.Dynamics.BodyType.Dynamic;
		frontLeftWheel.Position = startPosition + frontLeftOffset;
		frontLeftWheel.CollisionCategories = FarseerPhysics.Dynamics.Category.Cat6;
		frontRightWheel = new FarseerPhysics.Dynamics.Body(BombAvoiderGame.physicsWorld);
		frontRightWheel.BodyType = FarseerPhysics.Dynamics.BodyType.Dynamic;
		frontRightWheel.Position = startPosition + frontRightOffset;
		frontRightWheel.CollisionCategories = FarseerPhysics.Dynamics.Category.Cat6;
		rearLeftWheel = new FarseerPhysics.Dynamics.Body(BombAvoiderGame.physicsWorld);
		rearLeftWheel.BodyType = FarseerPhysics.Dynamics.BodyType.Dynamic;
		rearLeftWheel.Position = startPosition + rearLeftOffset;
		rearLeftWheel.CollisionCategories = FarseerPhysics.Dynamics.Category.Cat6;
		rearRightWheel = new FarseerPhysics.Dynamics.Body(BombAvoiderGame.physicsWorld);
		rearRightWheel.BodyType = FarseerPhysics.Dynamics.BodyType.Dynamic;
		rearRightWheel.Position = startPosition + rearRightOffset;
		rearRightWheel.CollisionCategories = FarseerPhysics.Dynamics.Category.Cat6;
		// Both health bar layers reuse one tile; Draw tells them apart by tint and by the scale it
		// sets each frame.
		Microsoft.Xna.Framework.Rectangle healthBarRect = OptionsScreen.ShallowMaterial.GetTileByName(StringTable.Get(68820477)).SourceRectangle;
		healthBarBack = new DrawRequest
		{
			Texture = OptionsScreen.ShallowMaterial.Texture,
			Tint = Microsoft.Xna.Framework.Color.Black * 0.7f,
			Origin = new Microsoft.Xna.Framework.Vector2(102f, 7f),
			SourceRect = healthBarRect
		};
		healthBarFill = new DrawRequest
		{
			Texture = OptionsScreen.ShallowMaterial.Texture,
			Tint = Microsoft.Xna.Framework.Color.Black * 0.7f,
			Origin = new Microsoft.Xna.Framework.Vector2(102f, 7f),
			SourceRect = healthBarRect
		};
		hatchRect = OptionsScreen.ShallowMaterial.GetTileByName(StringTable.Get(68829093)).SourceRectangle;
		hatchGlowRect = OptionsScreen.ShallowMaterial.GetTileByName(StringTable.Get(68829117)).SourceRectangle;
		// The chassis outline is a 3 by 5 world-unit box (48 by 80 pixels) centred on the body
		// origin.
		FarseerPhysics.Common.Vertices vertices = new FarseerPhysics.Common.Vertices();
		Microsoft.Xna.Framework.Vector2 corner = Microsoft.Xna.Framework.Vector2.Zero + new Microsoft.Xna.Framework.Vector2(-1.5f, -2.5f);
		vertices.Add(corner);
		corner = Microsoft.Xna.Framework.Vector2.Zero + new Microsoft.Xna.Framework.Vector2(1.5f, -2.5f);
		vertices.Add(corner);
		corner = Microsoft.Xna.Framework.Vector2.Zero + new Microsoft.Xna.Framework.Vector2(-1.5f, 2.5f);
		vertices.Add(corner);
		corner = Microsoft.Xna.Framework.Vector2.Zero + new Microsoft.Xna.Framework.Vector2(1.5f, 2.5f);
		vertices.Add(corner);
		FarseerPhysics.Collision.Shapes.PolygonShape chassisShape = new FarseerPhysics.Collision.Shapes.PolygonShape(vertices, 1f);
		chassis.CreateFixture(chassisShape);
		// Each wheel gets its own 0.4 by 1 world-unit box (about 6 by 16 pixels) with density 1.
		vertices = new FarseerPhysics.Common.Vertices();
		corner = Microsoft.Xna.Framework.Vector2.Zero + new Microsoft.Xna.Framework.Vector2(-0.2f, -0.5f);
		vertices.Add(corner);
		corner = Microsoft.Xna.Framework.Vector2.Zero + new Microsoft.Xna.Framework.Vector2(0.2f, -0.5f);
		vertices.Add(corner);
		corner = Microsoft.Xna.Framework.Vector2.Zero + new Microsoft.Xna.Framework.Vector2(-0.2f, 0.5f);
		vertices.Add(corner);
		corner = Microsoft.Xna.Framework.Vector2.Zero + new Microsoft.Xna.Framework.Vector2(0.2f, 0.5f);
		vertices.Add(corner);
		FarseerPhysics.Collision.Shapes.PolygonShape frontLeftShape = new FarseerPhysics.Collision.Shapes.PolygonShape(vertices, 1f);
		frontLeftWheel.CreateFixture(frontLeftShape);
		vertices = new FarseerPhysics.Common.Vertices();
		corner = Microsoft.Xna.Framework.Vector2.Zero + new Microsoft.Xna.Framework.Vector2(-0.2f, -0.5f);
		vertices.Add(corner);
		corner = Microsoft.Xna.Framework.Vector2.Zero + new Microsoft.Xna.Framework.Vector2(0.2f, -0.5f);
		vertices.Add(corner);
		corner = Microsoft.Xna.Framework.Vector2.Zero + new Microsoft.Xna.Framework.Vector2(-0.2f, 0.5f);
		vertices.Add(corner);
		corner = Microsoft.Xna.Framework.Vector2.Zero + new Microsoft.Xna.Framework.Vector2(0.2f, 0.5f);
		vertices.Add(corner);
		FarseerPhysics.Collision.Shapes.PolygonShape frontRightShape = new FarseerPhysics.Collision.Shapes.PolygonShape(vertices, 1f);
		frontRightWheel.CreateFixture(frontRightShape);
		vertices = new FarseerPhysics.Common.Vertices();
		corner = Microsoft.Xna.Framework.Vector2.Zero + new Microsoft.Xna.Framework.Vector2(-0.2f, -0.5f);
		vertices.Add(corner);
		corner = Microsoft.Xna.Framework.Vector2.Zero + new Microsoft.Xna.Framework.Vector2(0.2f, -0.5f);
		vertices.Add(corner);
		corner = Microsoft.Xna.Framework.Vector2.Zero + new Microsoft.Xna.Framework.Vector2(-0.2f, 0.5f);
		vertices.Add(corner);
		corner = Microsoft.Xna.Framework.Vector2.Zero + new Microsoft.Xna.Framework.Vector2(0.2f, 0.5f);
		vertices.Add(corner);
		FarseerPhysics.Collision.Shapes.PolygonShape rearLeftShape = new FarseerPhysics.Collision.Shapes.PolygonShape(vertices, 1f);
		rearLeftWheel.CreateFixture(rearLeftShape);
		vertices = new FarseerPhysics.Common.Vertices();
		corner = Microsoft.Xna.Framework.Vector2.Zero + new Microsoft.Xna.Framework.Vector2(-0.2f, -0.5f);
		vertices.Add(corner);
		corner = Microsoft.Xna.Framework.Vector2.Zero + new Microsoft.Xna.Framework.Vector2(0.2f, -0.5f);
		vertices.Add(corner);
		corner = Microsoft.Xna.Framework.Vector2.Zero + new Microsoft.Xna.Framework.Vector2(-0.2f, 0.5f);
		vertices.Add(corner);
		corner = Microsoft.Xna.Framework.Vector2.Zero + new Microsoft.Xna.Framework.Vector2(0.2f, 0.5f);
		vertices.Add(corner);
		FarseerPhysics.Collision.Shapes.PolygonShape rearRightShape = new FarseerPhysics.Collision.Shapes.PolygonShape(vertices, 1f);
		rearRightWheel.CreateFixture(rearRightShape);
		// Anchoring at the chassis-local point of the wheel's current position keeps the wheel
		// where it was placed; the motor, capped at 100 torque, is what turns it toward
		// steerAngle.
		frontLeftJoint = new FarseerPhysics.Dynamics.Joints.RevoluteJoint(chassis, chassis.GetLocalPoint(frontLeftWheel.Position), frontLeftWheel, Microsoft.Xna.Framework.Vector2.Zero);
		frontLeftJoint.MotorEnabled = true;
		frontLeftJoint.MaxMotorTorque = 100f;
		BombAvoiderGame.physicsWorld.AddJoint(frontLeftJoint);
		frontRightJoint = new FarseerPhysics.Dynamics.Joints.RevoluteJoint(chassis, chassis.GetLocalPoint(frontRightWheel.Position), frontRightWheel, Microsoft.Xna.Framework.Vector2.Zero);
		frontRightJoint.MotorEnabled = true;
		frontRightJoint.MaxMotorTorque = 100f;
		BombAvoiderGame.physicsWorld.AddJoint(frontRightJoint);
		// Zero upper and lower limits leave no travel along the X axis, so each rear wheel stays
		// locked at its offset.
		FarseerPhysics.Dynamics.Joints.PrismaticJoint rearLeftJoint = new FarseerPhysics.Dynamics.Joints.PrismaticJoint(chassis, rearLeftWheel, rearLeftOffset, Microsoft.Xna.Framework.Vector2.Zero, new Microsoft.Xna.Framework.Vector2(1f, 0f))
		{
			LimitEnabled = true,
			UpperLimit = 0f,
			LowerLimit = 0f
		};
		BombAvoiderGame.physicsWorld.AddJoint(rearLeftJoint);
		FarseerPhysics.Dynamics.Joints.PrismaticJoint rearRightJoint = new FarseerPhysics.Dynamics.Joints.PrismaticJoint(chassis, rearRightWheel, rearRightOffset, Microsoft.Xna.Framework.Vector2.Zero, new Microsoft.Xna.Framework.Vector2(1f, 0f))
		{
			LimitEnabled = true,
			UpperLimit = 0f,
			LowerLimit = 0f
		};
		BombAvoiderGame.physicsWorld.AddJoint(rearRightJoint);
		tireTracks = new TrailRenderer();
		exitProgress = 0f;
		string textureName = null;
		// Each listed kind sets its own power, steering gain and body tile; any other value keeps
		// the field defaults of 5.5 and 350.
		switch (kind)
		{
		case Difficulty.Scooter:
			steeringResponse = 15.5f;
			enginePower = 250f;
			textureName = StringTable.Get(68826505);
			break;
		case Difficulty.Buggy:
			enginePower = 350f;
			steeringResponse = 15.5f;
			textureName = StringTable.Get(68829079);
			break;
		case Difficulty.Dune:
			steeringResponse = 15.5f;
			enginePower = 450f;
			textureName = StringTable.Get(68829158);
			break;
		}
		bodySprite = new DrawRequest
		{
			Texture = OptionsScreen.ShallowMaterial.Texture,
			SourceRect = OptionsScreen.ShallowMaterial.GetTileByName(textureName).SourceRectangle,
			IsLayered = false,
			Origin = new Microsoft.Xna.Framework.Vector2(1f),
			Rotation = 0f,
			Tint = Microsoft.Xna.Framework.Color.White
		};
		// Offset is half the tile size and is passed as the sprite origin in the Draw calls, so
		// each sprite rotates about its centre.
		bodySprite.Offset = new Microsoft.Xna.Framework.Vector2((float)bodySprite.SourceRect.Value.Width * 0.5f, (float)bodySprite.SourceRect.Value.Height * 0.5f);
		shadowSprite = new DrawRequest
		{
			Texture = OptionsScreen.ShallowMaterial.Texture,
			SourceRect = OptionsScreen.ShallowMaterial.GetTileByName(StringTable.Get(68829173)).SourceRectangle,
			IsLayered = false,
			Origin = new Microsoft.Xna.Framework.Vector2(1f),
			Rotation = 0f,
			Tint = Microsoft.Xna.Framework.Color.White
		};
		shadowSprite.Offset = new Microsoft.Xna.Framework.Vector2((float)shadowSprite.SourceRect.Value.Width * 0.5f, (float)shadowSprite.SourceRect.Value.Height * 0.5f);
		wheelSprite = new DrawRequest
		{
			Texture = OptionsScreen.ShallowMaterial.Texture,
			SourceRect = OptionsScreen.ShallowMaterial.GetTileByName(StringTable.Get(68829131)).SourceRectangle,
			IsLayered = false,
			Origin = new Microsoft.Xna.Framework.Vector2(1f),
			Rotation = 0f,
			Tint = Microsoft.Xna.Framework.Color.White
		};
		wheelSprite.Offset = new Microsoft.Xna.Framework.Vector2((float)wheelSprite.SourceRect.Value.Width * 0.5f, (float)wheelSprite.SourceRect.Value.Height * 0.5f);
		// Emitters start at the chassis pixel position; UpdatePhysics moves and updates them each
		// frame.
		exhaustEmitter = new FloodedRenderEngine.PersonalParticleEmittor(20f, FloodedRenderEngine.SceneManager.ParticleEffectManager.GetParticleSystem(12), chassis.Position * 16f, Microsoft.Xna.Framework.Vector2.Zero, false);
		// The dust particle system is picked by substring from the lower-cased map texture name,
		// with the last branch as the fallback.
		string mapTexture = GameWorld.CurrentMap.TextureName.ToLower();
		if (mapTexture.Contains(StringTable.Get(68829148)))
		{
			dustEmitter = new FloodedRenderEngine.PersonalParticleEmittor(20f, FloodedRenderEngine.SceneManager.ParticleEffectManager.GetParticleSystem(10), chassis.Position * 16f, Microsoft.Xna.Framework.Vector2.Zero, false);
		}
		else if (mapTexture.Contains(StringTable.Get(68828969)))
		{
			dustEmitter = new FloodedRenderEngine.PersonalParticleEmittor(20f, FloodedRenderEngine.SceneManager.ParticleEffectManager.GetParticleSystem(9), chassis.Position * 16f, Microsoft.Xna.Framework.Vector2.Zero, false);
		}
		else if (mapTexture.Contains(StringTable.Get(68813303)) || mapTexture.Contains(StringTable.Get(68828980)))
		{
			dustEmitter = new FloodedRenderEngine.PersonalParticleEmittor(20f, FloodedRenderEngine.SceneManager.ParticleEffectManager.GetParticleSystem(11), chassis.Position * 16f, Microsoft.Xna.Framework.Vector2.Zero, false);
		}
		else
		{
			dustEmitter = new FloodedRenderEngine.PersonalParticleEmittor(20f, FloodedRenderEngine.SceneManager.ParticleEffectManager.GetParticleSystem(8), chassis.Position * 16f, Microsoft.Xna.Framework.Vector2.Zero, false);
		}
		hasDragGround = false;
		if (GameWorld.CurrentMap.Name == StringTable.Get(68820306))
		{
			hasDragGround = true;
		}
		nitroEmitter = new FloodedRenderEngine.PersonalParticleEmittor(60f, FloodedRenderEngine.SceneManager.ParticleEffectManager.GetParticleSystem(13), chassis.Position * 16f, Microsoft.Xna.Framework.Vector2.Zero, false);
		// Looping engine, idle and skid handles plus a one-shot start sound; the countdown and
		// skid logic start and pause them, and Deactivate drops them.
		engineSound = SoundManager.PlayPersistent(SoundCue.Effects, StringTable.Get(68820545), true, true);
		idleSound = SoundManager.PlayPersistent(SoundCue.Effects, StringTable.Get(68820911), true, true);
		skidSound = SoundManager.PlayPersistent(SoundCue.Effects, StringTable.Get(68820749), true, true);
		startSound = SoundManager.PlayPersistent(SoundCue.Effects, StringTable.Get(68817000), false, true);
		// Reset must come last because it calls SetOpacity, which tints the sprites created above.
		Reset(position);
	}

	public float GetOpacity()
	{
		return opacity;
	}

	public void SetOpacity(float value)
	{
		// Wheels stay at 70% of the body's alpha; the health bar fill is tinted in Draw instead.
		opacity = value;
		bodySprite.Tint = Microsoft.Xna.Framework.Color.White * opacity;
		shadowSprite.Tint = Microsoft.Xna.Framework.Color.White * opacity;
		wheelSprite.Tint = Microsoft.Xna.Framework.Color.White * 0.7f * opacity;
		healthBarBack.Tint = Microsoft.Xna.Framework.Color.Black * opacity;
	}

	public float GetSpriteHeight()
	{
		return bodySprite.SourceRect.Value.Height;
	}

	public Difficulty GetKind()
	{
		return kind;
	}

	public int GetSpeedMph()
	{
		if (chassis != null)
		{
			// Velocity length times 47²/1609: a speed of 10 world units per second gives 10 × 2209
			// / 1609 ≈ 13.7, truncated to 13; returns 0 when there is no chassis.
			return (int)(chassis.LinearVelocity.Length() * 47f * 47f / 1609f);
		}
		return 0;
	}

	public string GetSpeedText()
	{
		// A new string is formatted only when the integer speed differs from the cached one; right
		// after Reset the cache holds 0, so the reset text stays until the speed reads 1 or more.
		if (lastSpeed != GetSpeedMph())
		{
			speedText = IntFormatCache.ToText(GetSpeedMph());
			lastSpeed = GetSpeedMph();
		}
		return speedText;
	}

	public Microsoft.Xna.Framework.Vector2 GetPixelPosition()
	{
		return chassis.Position * 16f;
	}

	public Microsoft.Xna.Framework.Vector2 GetPixelVelocity()
	{
		return chassis.LinearVelocity * 16f;
	}

	public void SetPixelVelocity(Microsoft.Xna.Framework.Vector2 velocity)
	{
		// Takes pixels per second and stores world units per second.
		chassis.LinearVelocity = velocity / 16f;
	}

	public float GetRotation()
	{
		return chassis.Rotation;
	}

	public void SetRotation(float rotation)
	{
		chassis.Rotation = rotation;
	}

	public void Reset(Microsoft.Xna.Framework.Vector2 position)
	{
		// Restores every per-run value the driving logic depends on: full health, empty nitro with
		// a 3-second recharge delay, a 2-second countdown with no start delay, and 0.8 seconds of
		// exhaust.
		IsActive = true;
		isDestroyed = false;
		Health = 100f;
		NitroCharge = 0f;
		nitroRechargeDelay = 3f;
		isBoosting = false;
		exitProgress = 0f;
		SlipAmount = 0f;
		lastSpeed = 0;
		speedText = StringTable.Get(68828991);
		countdown = 2f;
		exhaustTime = 0.8f;
		startDelay = 0f;
		// Moves the chassis and each wheel to its offset in world units, but leaves velocities and
		// rotations untouched.
		Microsoft.Xna.Framework.Vector2 physicsPosition = new Microsoft.Xna.Framework.Vector2(position.X / 16f, position.Y / 16f);
		chassis.Position = physicsPosition;
		frontLeftWheel.Position = physicsPosition + frontLeftOffset;
		frontRightWheel.Position = physicsPosition + frontRightOffset;
		rearLeftWheel.Position = physicsPosition + rearLeftOffset;
		rearRightWheel.Position = physicsPosition + rearRightOffset;
		// Starting fully transparent lets UpdatePhysics fade the car in once it is inside the map.
		SetOpacity(0f);
	}

	public void ResetBoost()
	{
		nitroRechargeDelay = 3f;
		NitroCharge = 0f;
	}

	public void ApplyDamage(float amount)
	{
		// Damage is ignored on an inactive or already destroyed car, so the destruction burst can
		// only happen once.
		if (IsActive && !isDestroyed)
		{
			float damage = amount;
			// Rumble scales with damage: 25 damage gives 0.5 on Y and 0.25 on X.
			GameWorld.Rumble[SaveableGameComponent.ActivePlayerIndex].Y = damage * 0.02f;
			GameWorld.Rumble[SaveableGameComponent.ActivePlayerIndex].X = damage * 0.01f;
			Health -= damage;
			if (Health <= 0f)
			{
				// On destruction each wheel spawns particle kind 1 and the chassis spawns kinds 2
				// through 11; the car is retired on the next driving update.
				particles.Spawn(frontLeftWheel.Position * 16f, 1);
				particles.Spawn(frontRightWheel.Position * 16f, 1);
				particles.Spawn(rearLeftWheel.Position * 16f, 1);
				particles.Spawn(rearRightWheel.Position * 16f, 1);
				for (int i = 1; i < 11; i++)
				{
					particles.Spawn(chassis.Position * 16f, i + 1);
				}
				isDestroyed = true;
				GameWorld.ScreenShake = 4f;
				GameWorld.Rumble[SaveableGameComponent.ActivePlayerIndex].X = 2f;
			}
		}
	}

	public void BeginCountdown()
	{
		// Restarts the start sequence with one second of delay before the two-second countdown,
		// and pauses the engine loops until the countdown ends.
		startDelay = 1f;
		countdown = 2f;
		exhaustTime = 0.8f;
		engineSound.Pause();
		idleSound.Pause();
	}

	/// <summary>
	/// Keeps only the part of the wheel's centre velocity that lies along its local Y axis,
	/// removing sideways slide: a wheel moving at (3, 4) whose Y axis points along (0, 1) ends with
	/// velocity (0, 4).
	/// </summary>
	private void KillLateralVelocity(FarseerPhysics.Dynamics.Body wheel)
	{
		Microsoft.Xna.Framework.Vector2 localPoint = new Microsoft.Xna.Framework.Vector2(0f, 0f);
		Microsoft.Xna.Framework.Vector2 velocity = wheel.GetLinearVelocityFromLocalPoint(localPoint);
		FarseerPhysics.Common.Transform transform = default(FarseerPhysics.Common.Transform);
		wheel.GetTransform(ref transform);
		Microsoft.Xna.Framework.Vector2 forward = transform.q.GetYAxis();
		forward = Microsoft.Xna.Framework.Vector2.Multiply(forward, Microsoft.Xna.Framework.Vector2.Dot(velocity, forward));
		wheel.LinearVelocity = forward;
	}

	public void Finish()
	{
		// Clearing hasLaunched with the level marked complete makes the next UpdatePhysics run the
		// exit sequence from the start.
		hasLaunched = false;
		GameWorld.IsLevelComplete = true;
	}

	public void Update(float elapsed)
	{
		// Drives with a zero direction: outside attract mode this reads the gamepad, while in
		// attract mode the car gets no throttle or steering.
		UpdatePhysics(elapsed, Microsoft.Xna.Framework.Vector2.Zero);
	}

	public void UpdatePhysics(float elapsed, Microsoft.Xna.Framework.Vector2 inputDirection)
	{
		if (!IsActive)
		{
			return;
		}
		// Boost multiplies the drive force by 3.5.
		float powerScale = 1f;
		if (isBoosting)
		{
			powerScale = 3.5f;
		}
		float leftTrigger = 0f;
		float rightTrigger = 0f;
		float steerInput = 0f;
		bool hasDirection = false;
		if (inputDirection.Length() > 0f)
		{
			hasDirection = true;
		}
		// Fades in at 2 per second, so from 0 the car is opaque after 0.5 seconds, but only
		// outside attract mode and while the chassis pixel position lies strictly inside the map
		// area.
		if (opacity < 1f && !GameWorld.IsAttractMode() && GetPixelPosition().X > 0f && GetPixelPosition().X < (float)GameWorld.CurrentMap.MapDimensions.X * (float)GameWorld.CurrentMap.TileSize.X && GetPixelPosition().Y > 0f && GetPixelPosition().Y < (float)GameWorld.CurrentMap.MapDimensions.Y * (float)GameWorld.CurrentMap.TileSize.Y)
		{
			SetOpacity(Math.Min(1f, opacity + elapsed * 2f));
		}
		bool boostPressed = false;
		bool isHandbraking = false;
		// Exit sequence: on a volcano map the projectile launches at once and drag is turned off;
		// otherwise the glow rises, exitProgress climbs over one second with particle bursts above
		// 0.85, and the projectile launches when it reaches exactly 1.
		if (GameWorld.IsLevelComplete)
		{
			if (hasLaunched)
			{
				exitProgress = Math.Max(0f, exitProgress - elapsed);
			}
			else if (GameWorld.CurrentMap.MapType == BombAvoiderData.MapTypes.Volcano)
			{
				// The launch angle is the negated chassis rotation plus a full turn.
				projectile = new ArcingProjectile(GetPixelPosition(), 0f - GetRotation() + (float)Math.PI * 2f, Microsoft.Xna.Framework.Vector2.Zero);
				GameWorld.GameObjects.Add(projectile);
				GameWorld.IsDragActive = false;
				hasLaunched = true;
			}
			else
			{
				glowAlpha = Math.Min(1f, glowAlpha + elapsed * 5f);
				if (exitProgress != 1f)
				{
					exitProgress = Math.Min(1f, exitProgress + elapsed);
					if (exitProgress == 1f)
					{
						projectile = new ArcingProjectile(GetPixelPosition(), 0f - GetRotation() + (float)Math.PI * 2f, Microsoft.Xna.Framework.Vector2.Zero);
						GameWorld.GameObjects.Add(projectile);
						hasLaunched = true;
					}
					else if (exitProgress > 0.85f)
					{
						FloodedRenderEngine.ParticleSystem particleSystem = FloodedRenderEngine.SceneManager.ParticleEffectManager.GetParticleSystem(7);
						for (int i = 0; i < 10; i++)
						{
							particleSystem.AddParticle(new Microsoft.Xna.Framework.Vector3(GetPixelPosition(), 0f), Microsoft.Xna.Framework.Vector3.Zero);
						}
					}
				}
			}
		}
		else
		{
			if (glowAlpha > 0f)
			{
				glowAlpha = Math.Max(0f, glowAlpha - elapsed * 5f);
			}
		}
		// While complete, the chassis and wheels are held still every frame and the engine loop
		// fades with camera distance while the idle loop takes over.
		if (GameWorld.IsLevelComplete)
		{
			Microsoft.Xna.Framework.Vector2 vector = (chassis.LinearVelocity = Microsoft.Xna.Framework.Vector2.Zero);
			chassis.AngularVelocity = 0f;
			rearRightWheel.LinearVelocity = vector;
			frontRightWheel.LinearVelocity = vector;
			rearLeftWheel.LinearVelocity = vector;
			frontLeftWheel.LinearVelocity = vector;
			frontLeftJoint.MotorSpeed = 0f;
			frontRightJoint.MotorSpeed = 0f;
			engineSound.SetVolumeScale(0f);
			idleSound.SetVolumeScale(0.6f);
			float cameraDistance = Microsoft.Xna.Framework.Vector2.Distance(GetPixelPosition(), GameWorld.Camera.Position);
			float volumeFalloff = 1f;
			if (cameraDistance > 0f)
			{
				// Falloff is 1 within 100 pixels of the camera and drops by 0.00066 per pixel
				// beyond that: at 600 pixels it is 1 − 0.33 = 0.67, reaching 0 at about 1615.
				volumeFalloff = Math.Min(1f, 1f - Math.Min(1f, (cameraDistance - 100f) * 0.00066f));
			}
			engineSound.SetVolumeScale(Math.Max(0f, Math.Min(1f, SlipAmount * 10f) * 0.3f * volumeFalloff));
			// Idle volume is non-zero only when SlipAmount is below 0.1: at 0.05 it is (0.05 × 10)
			// × 0.6 = 0.3 before falloff.
			idleSound.SetVolumeScale(Math.Max(0f, Math.Min(1f, (1f - SlipAmount - 0.9f) * 10f)) * 0.6f * volumeFalloff);
		}
		else
		{
			// A teleport freezes all driving until Draw has run teleportTime down to zero.
			if (teleportTime > 0f)
			{
				return;
			}
			// Default angular damping while driving; direction mode raises it to 10 further down.
			chassis.AngularDamping = 3f;
			if (GameWorld.IsAttractMode() || hasDirection)
			{
				Microsoft.Xna.Framework.Vector2 direction = inputDirection;
				if (direction.Length() > 0f)
				{
					// Both angles are wrapped to ±π and measured so they can be compared directly;
					// currentAngle is the chassis rotation negated.
					float targetAngle = Microsoft.Xna.Framework.MathHelper.WrapAngle((float)Math.Atan2(0f - direction.Y, direction.X) + (float)Math.PI / 2f);
					float currentAngle = Microsoft.Xna.Framework.MathHelper.WrapAngle(0f - GetRotation() + (float)Math.PI * 3f);
					if (targetAngle != currentAngle)
					{
						// Attract mode steers at half the wrapped error when within 0.8 rad, and
						// player direction mode steers at 0.8 times the error within 1 rad;
						// otherwise full lock is applied the shorter way round, after lifting
						// targetAngle by 2π when it is smaller. Example: target 0.5 and current
						// 0.2 in direction mode give −0.24.
						if (GameWorld.IsAttractMode() && Microsoft.Xna.Framework.MathHelper.WrapAngle(Math.Abs(targetAngle - currentAngle)) < 0.8f)
						{
							steerInput = (0f - Microsoft.Xna.Framework.MathHelper.WrapAngle(targetAngle - currentAngle)) / 2f;
						}
						else if (!GameWorld.IsAttractMode() && Math.Abs(targetAngle - currentAngle) < 1f)
						{
							steerInput = (0f - (targetAngle - currentAngle)) * 0.8f;
						}
						else
						{
							if (targetAngle < currentAngle)
							{
								targetAngle += Microsoft.Xna.Framework.MathHelper.ToRadians(360f);
							}
							steerInput = ((!(targetAngle - currentAngle < Microsoft.Xna.Framework.MathHelper.ToRadians(180f))) ? 1 : (-1));
						}
					}
				}
				// Direction input always throttles at half the right-trigger range.
				if (inputDirection != Microsoft.Xna.Framework.Vector2.Zero)
				{
					rightTrigger = 0.5f;
				}
			}
			// Gamepad path: the left trigger drives one way, the right trigger the other, the left
			// stick X steers, X requests boost and A acts as a handbrake.
			if (!GameWorld.IsAttractMode() && !hasDirection)
			{
				Microsoft.Xna.Framework.Input.GamePadState gamePad = Microsoft.Xna.Framework.Input.GamePad.GetState((Microsoft.Xna.Framework.PlayerIndex)SaveableGameComponent.ActivePlayerIndex);
				leftTrigger = gamePad.Triggers.Left;
				rightTrigger = gamePad.Triggers.Right;
				steerInput = gamePad.ThumbSticks.Left.X;
				if (gamePad.IsButtonDown(Microsoft.Xna.Framework.Input.Buttons.X))
				{
					boostPressed = true;
				}
				// A cuts the throttle, and counts as a handbrake only above 1.5 world units per
				// second, so at a standstill it just stops throttling.
				if (gamePad.IsButtonDown(Microsoft.Xna.Framework.Input.Buttons.A))
				{
					rightTrigger = 0f;
					if (chassis.LinearVelocity.Length() > 1.5f)
					{
						isHandbraking = true;
					}
				}
			}
			if (hasDirection)
			{
				if (rightTrigger == 0f)
				{
					chassis.LinearVelocity = Microsoft.Xna.Framework.Vector2.Zero;
				}
				// With no steering demand the chassis stops rotating at once.
				if (steerInput == 0f)
				{
					chassis.AngularVelocity = 0f;
				}
				chassis.AngularDamping = 10f;
			}
			if (isHandbraking)
			{
				// The handbrake is cancelled when the travel direction, measured against the
				// chassis heading, is more than π − 1 (about 2.14 rad) away; since WrapAngle keeps
				// the value within ±π, the 4.14 bound always holds.
				float slideAngle = Microsoft.Xna.Framework.MathHelper.WrapAngle((float)Math.Atan2(chassis.LinearVelocity.Y, chassis.LinearVelocity.X) + (float)Math.PI / 2f);
				slideAngle = Microsoft.Xna.Framework.MathHelper.WrapAngle(slideAngle - GetRotation());
				if (Math.Abs(slideAngle) < 4.141593f && Math.Abs(slideAngle) > 2.1415927f)
				{
					isHandbraking = false;
				}
			}
			// The left trigger takes priority: any left-trigger value gives a positive force and
			// ignores the right trigger. With power 350 and boost, a full left trigger gives 350 ×
			// 3.5 = 1225.
			driveForce = ((leftTrigger > 0f) ? (enginePower * powerScale * leftTrigger) : ((0f - enginePower) * powerScale * rightTrigger));
			// Steering range per unit of input is π/18 (10°) while boosting, π/2.25 (80°) in
			// direction mode and π/9 (20°) on the gamepad.
			if (isBoosting)
			{
				steerAngle = (float)Math.PI / 18f * steerInput;
			}
			else if (hasDirection)
			{
				steerAngle = (float)Math.PI / 2.25f * steerInput;
			}
			else
			{
				steerAngle = (float)Math.PI * 0.11111111f * steerInput;
			}
			// Each wheel's material comes from a grid of half-tile cells; wheels outside the grid,
			// on index 0 in either axis, or on maps with 10 or fewer material blocks read as
			// material 0.
			int looseWheels = 0;
			int frontLeftMaterial = 0;
			int frontRightMaterial = 0;
			int rearLeftMaterial = 0;
			int rearRightMaterial = 0;
			if (GameWorld.CurrentMap.GroundMaterialBlocks.Length > 10)
			{
				Microsoft.Xna.Framework.Point halfTile = new Microsoft.Xna.Framework.Point(GameWorld.CurrentMap.TileSize.X / 2, GameWorld.CurrentMap.TileSize.Y / 2);
				// The cell index is the wheel's pixel position divided by half the tile size: with
				// 32-pixel tiles, a wheel at world X 10 (160 pixels) lands in column 10.
				Microsoft.Xna.Framework.Point frontLeftCell = new Microsoft.Xna.Framework.Point((int)(frontLeftWheel.Position.X * 16f / (float)halfTile.X), (int)(frontLeftWheel.Position.Y * 16f / (float)halfTile.Y));
				if (frontLeftCell.X > 0 && frontLeftCell.X < GameWorld.CurrentMap.MapDimensions.X * 2 && frontLeftCell.Y > 0 && frontLeftCell.Y < GameWorld.CurrentMap.MapDimensions.Y * 2)
				{
					frontLeftMaterial = GameWorld.CurrentMap.GroundMaterialBlockTiles[frontLeftCell.X, frontLeftCell.Y];
				}
				Microsoft.Xna.Framework.Point frontRightCell = new Microsoft.Xna.Framework.Point((int)(frontRightWheel.Position.X * 16f / (float)halfTile.X), (int)(frontRightWheel.Position.Y * 16f / (float)halfTile.Y));
				if (frontRightCell.X > 0 && frontRightCell.X < GameWorld.CurrentMap.MapDimensions.X * 2 && frontRightCell.Y > 0 && frontRightCell.Y < GameWorld.CurrentMap.MapDimensions.Y * 2)
				{
					frontRightMaterial = GameWorld.CurrentMap.GroundMaterialBlockTiles[frontRightCell.X, frontRightCell.Y];
				}
				Microsoft.Xna.Framework.Point rearLeftCell = new Microsoft.Xna.Framework.Point((int)(rearLeftWheel.Position.X * 16f / (float)halfTile.X), (int)(rearLeftWheel.Position.Y * 16f / (float)halfTile.Y));
				if (rearLeftCell.X > 0 && rearLeftCell.X < GameWorld.CurrentMap.MapDimensions.X * 2 && rearLeftCell.Y > 0 && rearLeftCell.Y < GameWorld.CurrentMap.MapDimensions.Y * 2)
				{
					rearLeftMaterial = GameWorld.CurrentMap.GroundMaterialBlockTiles[rearLeftCell.X, rearLeftCell.Y];
				}
				Microsoft.Xna.Framework.Point rearRightCell = new Microsoft.Xna.Framework.Point((int)(rearRightWheel.Position.X * 16f / (float)halfTile.X), (int)(rearRightWheel.Position.Y * 16f / (float)halfTile.Y));
				if (rearRightCell.X > 0 && rearRightCell.X < GameWorld.CurrentMap.MapDimensions.X * 2 && rearRightCell.Y > 0 && rearRightCell.Y < GameWorld.CurrentMap.MapDimensions.Y * 2)
				{
					rearRightMaterial = GameWorld.CurrentMap.GroundMaterialBlockTiles[rearRightCell.X, rearRightCell.Y];
				}
			}
			// Material rules per wheel: 0 counts toward looseWheels and removes sideways velocity;
			// 1 leaves the wheel free to slide sideways; 2 adds a drag force of 10.5 times
			// velocity and removes sideways velocity; any other value only removes sideways
			// velocity.
			if (frontLeftMaterial == 0)
			{
				looseWheels++;
				KillLateralVelocity(frontLeftWheel);
			}
			else if (frontLeftMaterial != 1)
			{
				if (frontLeftMaterial == 2)
				{
					frontLeftWheel.ApplyForce(-frontLeftWheel.LinearVelocity * 10.5f);
				}
				KillLateralVelocity(frontLeftWheel);
			}
			if (frontRightMaterial == 0)
			{
				looseWheels++;
				KillLateralVelocity(frontRightWheel);
			}
			else if (frontRightMaterial != 1)
			{
				if (frontRightMaterial == 2)
				{
					frontRightWheel.ApplyForce(-frontRightWheel.LinearVelocity * 10.5f);
				}
				KillLateralVelocity(frontRightWheel);
			}
			// Rear wheels keep their sideways velocity while handbraking, which lets the back of
			// the car slide.
			if (rearLeftMaterial == 0)
			{
				looseWheels++;
				if (!isHandbraking)
				{
					KillLateralVelocity(rearLeftWheel);
				}
			}
			else if (rearLeftMaterial != 1)
			{
				if (rearLeftMaterial == 2)
				{
					rearLeftWheel.ApplyForce(-rearLeftWheel.LinearVelocity * 10.5f);
				}
				if (!isHandbraking)
				{
					KillLateralVelocity(rearLeftWheel);
				}
			}
			if (rearRightMaterial == 0)
			{
				looseWheels++;
				if (!isHandbraking)
				{
					KillLateralVelocity(rearRightWheel);
				}
			}
			else if (rearRightMaterial != 1)
			{
				if (rearRightMaterial == 2)
				{
					rearRightWheel.ApplyForce(-rearRightWheel.LinearVelocity * 10.5f);
				}
				if (!isHandbraking)
				{
					KillLateralVelocity(rearRightWheel);
				}
			}
			// Extra drag of 5.5 times velocity on every wheel while this map's drag is active.
			if (hasDragGround && GameWorld.IsDragActive)
			{
				frontRightWheel.ApplyForce(-frontRightWheel.LinearVelocity * 5.5f);
				frontLeftWheel.ApplyForce(-frontLeftWheel.LinearVelocity * 5.5f);
				rearRightWheel.ApplyForce(-rearRightWheel.LinearVelocity * 5.5f);
				rearLeftWheel.ApplyForce(-rearLeftWheel.LinearVelocity * 5.5f);
			}
			// startDelay counts down first; then the countdown runs from 2 to 0, unless
			// SkipCountdown is set with no active notifications, which jumps straight to 0 and
			// starts the engine loops.
			if (startDelay <= 0f)
			{
				if (GameWorld.SkipCountdown && countdown == 2f && GameWorld.Notifications.ActiveCount == 0)
				{
					countdown = 0f;
					engineSound.Start();
					idleSound.Start();
				}
				else
				{
					// Exact equality with 2 holds only on the first countdown tick (as long as
					// elapsed is above zero), so the start sound plays once and any boost is
					// cancelled.
					if (countdown == 2f)
					{
						startSound.Start();
						boostPressed = false;
						isBoosting = false;
					}
					if (countdown > 0f)
					{
						countdown = Math.Max(0f, countdown - elapsed);
						if (countdown == 0f)
						{
							// Reaching zero gives a rumble kick and starts the engine and idle
							// loops.
							GameWorld.Rumble[SaveableGameComponent.ActivePlayerIndex] = new Microsoft.Xna.Framework.Vector2(0.99f, 0.5f);
							if (engineSound != null)
							{
								engineSound.Start();
								idleSound.Start();
							}
						}
					}
				}
			}
			else
			{
				startDelay -= elapsed;
			}
			// Drive force reaches the front wheels only once the countdown is over.
			if (countdown <= 0f)
			{
				float damping = 1f;
				float force = driveForce;
				FarseerPhysics.Common.Transform transform = default(FarseerPhysics.Common.Transform);
				frontLeftWheel.GetTransform(ref transform);
				// Material 1 under a front wheel below 200 pixels per second of chassis speed
				// costs 0.002 per missing pixel: at 50 the penalty is 0.3, cutting chassis damping
				// by 0.3 and this wheel's force to 0.4 of driveForce. Both front wheels subtract
				// from the same damping.
				if (frontLeftMaterial == 1)
				{
					float frontLeftSpeed = GetPixelVelocity().Length();
					if (frontLeftSpeed < 200f)
					{
						float frontLeftPenalty = 0.002f * (200f - frontLeftSpeed);
						damping -= frontLeftPenalty;
						force *= 1f - frontLeftPenalty * 2f;
					}
				}
				// Force acts along the wheel's own Y axis, so it follows the steering angle.
				Microsoft.Xna.Framework.Vector2 frontLeftForce = transform.q.GetYAxis() * force;
				force = driveForce;
				FarseerPhysics.Common.Transform transform2 = default(FarseerPhysics.Common.Transform);
				frontRightWheel.GetTransform(ref transform2);
				if (frontRightMaterial == 1)
				{
					float frontRightSpeed = GetPixelVelocity().Length();
					if (frontRightSpeed < 200f)
					{
						float frontRightPenalty = 0.002f * (200f - frontRightSpeed);
						damping -= frontRightPenalty;
						force *= 1f - frontRightPenalty * 2f;
					}
				}
				Microsoft.Xna.Framework.Vector2 frontRightForce = transform2.q.GetYAxis() * force;
				chassis.LinearDamping = damping;
				frontLeftWheel.ApplyForce(frontLeftForce);
				frontRightWheel.ApplyForce(frontRightForce);
			}
			else
			{
				chassis.LinearDamping = 1f;
			}
			// Steering runs even during the countdown: each motor speed is the angle error times
			// steeringResponse, so a target of 0.35 rad with the joint at 0.1 and gain 15.5 gives
			// 3.875 rad/s.
			float angleError = steerAngle - frontLeftJoint.JointAngle;
			frontLeftJoint.MotorSpeed = angleError * steeringResponse;
			angleError = steerAngle - frontRightJoint.JointAngle;
			frontRightJoint.MotorSpeed = angleError * steeringResponse;
			// A destroyed car is retired here, after the motor update and before any sound or
			// effect work.
			if (isDestroyed)
			{
				Retire();
				return;
			}
			if (countdown > 0f)
			{
				return;
			}
			// Load is half the larger trigger plus speed × 0.01, the speed part capped at 0.5.
			// Below 0.3 the target is load × 5; from 0.3 up it is 0.7 + 1.5 × (load − the lower
			// edge of its band). Full throttle at speed 20 gives load 0.7 and target 0.7.
			float chassisSpeed = chassis.LinearVelocity.Length();
			float load = Math.Max(leftTrigger, rightTrigger) * 0.5f + Math.Min(0.5f, chassisSpeed * 0.01f);
			targetSlip = ((load < 0.3f) ? (load * 5f) : ((!(load < 0.5f)) ? ((!(load < 0.7f)) ? ((!(load < 0.9f)) ? (0.7f + (load - 0.9f) * 1.5f) : (0.7f + (load - 0.7f) * 1.5f)) : (0.7f + (load - 0.5f) * 1.5f)) : (0.7f + (load - 0.3f) * 1.5f)));
			// SlipAmount moves toward the target by at most 1.5 per second in either direction.
			if (targetSlip > SlipAmount)
			{
				SlipAmount = Math.Min(targetSlip, SlipAmount + elapsed * 1.5f);
			}
			else if (targetSlip < SlipAmount)
			{
				SlipAmount = Math.Max(targetSlip, SlipAmount - elapsed * 1.5f);
			}
			// A wheel lays a new mark once it has moved more than 0.3125 world units (5 pixels)
			// from its last one; marks on material 1 are drawn at 0.3 alpha.
			float trackSpacing = 0.3125f;
			if (Microsoft.Xna.Framework.Vector2.Distance(lastTrackPositions[0], frontLeftWheel.Position) > trackSpacing)
			{
				float frontLeftTrackAlpha = 1f;
				if (frontLeftMaterial == 1)
				{
					frontLeftTrackAlpha = 0.3f;
				}
				tireTracks.AddMark(frontLeftWheel.Position, frontLeftWheel.Rotation, frontLeftTrackAlpha);
				lastTrackPositions[0] = frontLeftWheel.Position;
			}
			if (Microsoft.Xna.Framework.Vector2.Distance(lastTrackPositions[1], frontRightWheel.Position) > trackSpacing)
			{
				float frontRightTrackAlpha = 1f;
				if (frontRightMaterial == 1)
				{
					frontRightTrackAlpha = 0.3f;
				}
				tireTracks.AddMark(frontRightWheel.Position, frontRightWheel.Rotation, frontRightTrackAlpha);
				lastTrackPositions[1] = frontRightWheel.Position;
			}
			if (Microsoft.Xna.Framework.Vector2.Distance(lastTrackPositions[2], rearLeftWheel.Position) > trackSpacing)
			{
				float rearLeftTrackAlpha = 1f;
				if (rearLeftMaterial == 1)
				{
					rearLeftTrackAlpha = 0.3f;
				}
				tireTracks.AddMark(rearLeftWheel.Position, rearLeftWheel.Rotation, rearLeftTrackAlpha);
				lastTrackPositions[2] = rearLeftWheel.Position;
			}
			if (Microsoft.Xna.Framework.Vector2.Distance(lastTrackPositions[3], rearRightWheel.Position) > trackSpacing)
			{
				float rearRightTrackAlpha = 1f;
				if (rearRightMaterial == 1)
				{
					rearRightTrackAlpha = 0.3f;
				}
				tireTracks.AddMark(rearRightWheel.Position, rearRightWheel.Rotation, rearRightTrackAlpha);
				lastTrackPositions[3] = rearRightWheel.Position;
			}
			// Sound work is skipped once Deactivate has dropped the handles; engine pitch is half
			// of SlipAmount, and the volumes use the same camera falloff as the completed-level
			// branch.
			if (engineSound != null)
			{
				engineSound.SetPitch(SlipAmount * 0.5f);
				float cameraDistance = Microsoft.Xna.Framework.Vector2.Distance(GetPixelPosition(), GameWorld.Camera.Position);
				float volumeFalloff = 1f;
				if (cameraDistance > 0f)
				{
					volumeFalloff = Math.Min(1f, 1f - Math.Min(1f, (cameraDistance - 100f) * 0.00066f));
				}
				engineSound.SetVolumeScale(Math.Max(0f, Math.Min(1f, SlipAmount * 10f) * 0.3f * volumeFalloff));
				idleSound.SetVolumeScale(Math.Max(0f, Math.Max(0f, Math.Min(1f, (1f - SlipAmount - 0.9f) * 10f)) * 0.6f * volumeFalloff));
				// Skidding needs at least two wheels on material 0 plus either the handbrake or a
				// pixel speed over 300 with a steer angle beyond 0.3 rad; the skid loop fades in
				// and out at 2 per second and is paused once silent.
				if (looseWheels >= 2 && (chassis.LinearVelocity.Length() * 16f > 300f && Math.Abs(steerAngle) > 0.3f || isHandbraking))
				{
					dustEmitter.Resume();
					if (!isSkidding)
					{
						skidSound.Start();
						isSkidding = true;
					}
					if (skidSound.GetVolumeScale() < 1f)
					{
						skidSound.SetVolumeScale(Math.Max(0f, Math.Min(1f, skidSound.GetVolumeScale() + elapsed * 2f)));
					}
				}
				else
				{
					if (isSkidding)
					{
						isSkidding = false;
					}
					dustEmitter.Stop();
					if (skidSound.GetVolumeScale() == 0f)
					{
						skidSound.Pause();
					}
					else
					{
						skidSound.SetVolumeScale(Math.Max(0f, skidSound.GetVolumeScale() - elapsed * 2f));
					}
				}
			}
			// Dust follows the chassis and inherits half its pixel velocity; the Resume and Stop
			// calls above decide whether it emits.
			dustEmitter.Position = chassis.Position * 16f;
			dustEmitter.Velocity = chassis.LinearVelocity * 16f * 0.5f;
			dustEmitter.Update(elapsed);
			// Exhaust is placed 37 times the rotated (0.4, 1) vector from the centre and moves at
			// 30 pixels per second along the rotated Y axis; its emitter runs at five times real
			// time.
			if (exhaustTime > 0f)
			{
				exhaustTime -= elapsed;
				Microsoft.Xna.Framework.Vector2 exhaustDirection = new Microsoft.Xna.Framework.Vector2(0.4f, 1f);
				Microsoft.Xna.Framework.Matrix rotation = Microsoft.Xna.Framework.Matrix.CreateRotationZ(chassis.Rotation);
				Microsoft.Xna.Framework.Vector2 rotated = Microsoft.Xna.Framework.Vector2.Transform(exhaustDirection, rotation);
				Microsoft.Xna.Framework.Vector2 exhaustOffset = new Microsoft.Xna.Framework.Vector2(rotated.X * 37f, rotated.Y * 37f);
				exhaustDirection = new Microsoft.Xna.Framework.Vector2(0f, 1f);
				rotation = Microsoft.Xna.Framework.Matrix.CreateRotationZ(chassis.Rotation);
				rotated = Microsoft.Xna.Framework.Vector2.Transform(exhaustDirection, rotation);
				Microsoft.Xna.Framework.Vector2 exhaustVelocity = new Microsoft.Xna.Framework.Vector2(rotated.X * 30f, rotated.Y * 30f);
				exhaustEmitter.Velocity = exhaustVelocity;
				exhaustEmitter.Position = chassis.Position * 16f + exhaustOffset;
				exhaustEmitter.Update(elapsed * 5f);
			}
			// Boost drains 2 × SlipAmount per second, so at SlipAmount 0.85 a full tank lasts
			// about 0.59 seconds; it holds the recharge delay at 3 and returns early, skipping the
			// recharge and nitro stop below.
			if (isBoosting)
			{
				NitroCharge = Math.Max(0f, NitroCharge - 2f * SlipAmount * elapsed);
				nitroRechargeDelay = 3f;
				if (NitroCharge == 0f)
				{
					isBoosting = false;
				}
				Microsoft.Xna.Framework.Vector2 nitroDirection = new Microsoft.Xna.Framework.Vector2(0.3f, 1f);
				Microsoft.Xna.Framework.Matrix nitroRotation = Microsoft.Xna.Framework.Matrix.CreateRotationZ(chassis.Rotation);
				nitroDirection = Microsoft.Xna.Framework.Vector2.Transform(nitroDirection, nitroRotation);
				Microsoft.Xna.Framework.Vector2 nitroOffset = new Microsoft.Xna.Framework.Vector2(nitroDirection.X * 37f, nitroDirection.Y * 37f);
				nitroEmitter.Position = chassis.Position * 16f + nitroOffset;
				nitroEmitter.Update(elapsed);
				if (SlipAmount > 0.35f)
				{
					nitroEmitter.Resume();
				}
				else
				{
					nitroEmitter.Stop();
				}
				return;
			}
			else if (NitroCharge == 1f && boostPressed)
			{
				isBoosting = true;
				if (boostSound == null)
				{
					boostSound = SoundManager.PlayPersistent(SoundCue.Effects, StringTable.Get(68817286), false, true);
				}
				if (boostSound != null)
				{
					boostSound.Start();
				}
			}
			// After 3 seconds without boosting the tank refills at 0.1 per second, so an empty
			// tank is full again 10 seconds later.
			nitroRechargeDelay -= elapsed;
			if (nitroRechargeDelay < 0f && NitroCharge < 1f)
			{
				NitroCharge = Math.Min(1f, NitroCharge + 0.1f * elapsed);
			}
			nitroEmitter.Stop();
		}
	}

	public void DisableCollisions()
	{
		// Clearing CollidesWith on all five bodies lets the car pass through everything until
		// EnableCollisions restores collisions with all categories.
		frontLeftWheel.CollidesWith = FarseerPhysics.Dynamics.Category.None;
		frontRightWheel.CollidesWith = FarseerPhysics.Dynamics.Category.None;
		rearLeftWheel.CollidesWith = FarseerPhysics.Dynamics.Category.None;
		rearRightWheel.CollidesWith = FarseerPhysics.Dynamics.Category.None;
		chassis.CollidesWith = FarseerPhysics.Dynamics.Category.None;
	}

	public void EnableCollisions()
	{
		frontLeftWheel.CollidesWith = FarseerPhysics.Dynamics.Category.All;
		frontRightWheel.CollidesWith = FarseerPhysics.Dynamics.Category.All;
		rearLeftWheel.CollidesWith = FarseerPhysics.Dynamics.Category.All;
		rearRightWheel.CollidesWith = FarseerPhysics.Dynamics.Category.All;
		chassis.CollidesWith = FarseerPhysics.Dynamics.Category.All;
	}

	public void Teleport(Microsoft.Xna.Framework.Vector2 position, float rotation, float duration)
	{
		// Puts the chassis and all four wheels on the same point with the same rotation, not at
		// their offsets, and starts the effect that Draw winds down.
		chassis.Position = position / 16f;
		chassis.Rotation = rotation;
		rearLeftWheel.Rotation = rotation;
		rearLeftWheel.Position = position / 16f;
		rearRightWheel.Rotation = rotation;
		rearRightWheel.Position = position / 16f;
		frontLeftWheel.Rotation = rotation;
		frontLeftWheel.Position = position / 16f;
		frontRightWheel.Rotation = rotation;
		frontRightWheel.Position = position / 16f;
		teleportTime = duration;
		shadowSprite.Tint = Microsoft.Xna.Framework.Color.White * opacity;
	}

	public void DrawShadow(float elapsed, Microsoft.Xna.Framework.Vector2 position, float rotation, float depth, Microsoft.Xna.Framework.Graphics.SpriteBatch spriteBatch)
	{
		// Draws shadow and body at a given pixel position and rotation instead of the physics
		// state, with the same teleport scale; wheels, hatch and health bar are left out.
		shadowSprite.Position = position + new Microsoft.Xna.Framework.Vector2(-5f, 5f);
		shadowSprite.Rotation = rotation + (float)Math.PI;
		// Shadow alpha is 1 − teleportTime, so it fades in as the effect ends.
		shadowSprite.Tint = Microsoft.Xna.Framework.Color.White * (1f - teleportTime);
		shadowSprite.Origin = new Microsoft.Xna.Framework.Vector2(1f + 0.5f * teleportTime);
		// In these Draw calls Offset is passed as the origin and Origin as the scale.
		spriteBatch.Draw(shadowSprite.Texture, shadowSprite.Position, shadowSprite.SourceRect, shadowSprite.Tint, shadowSprite.Rotation, shadowSprite.Offset, shadowSprite.Origin, Microsoft.Xna.Framework.Graphics.SpriteEffects.None, 0f);
		bodySprite.Position = position;
		bodySprite.Rotation = rotation + (float)Math.PI;
		bodySprite.Origin = new Microsoft.Xna.Framework.Vector2(1f + 0.5f * teleportTime);
		spriteBatch.Draw(bodySprite.Texture, bodySprite.Position, bodySprite.SourceRect, bodySprite.Tint, bodySprite.Rotation, bodySprite.Offset, bodySprite.Origin, Microsoft.Xna.Framework.Graphics.SpriteEffects.None, 0f);
	}

	public void Draw(float elapsed, Microsoft.Xna.Framework.Graphics.SpriteBatch spriteBatch)
	{
		if (teleportTime > 0f)
		{
			// teleportTime falls at 4 per second here: a Teleport duration of 1 ends after 0.25
			// seconds, with the sprites at 1.5 times their size at the start.
			teleportTime = Math.Max(0f, teleportTime - elapsed * 4f);
			shadowSprite.Origin = new Microsoft.Xna.Framework.Vector2(1f + 0.5f * teleportTime);
			bodySprite.Origin = new Microsoft.Xna.Framework.Vector2(1f + 0.5f * teleportTime);
			wheelSprite.Origin = new Microsoft.Xna.Framework.Vector2(1f + 0.5f * teleportTime);
		}
		// Tyre tracks are drawn even when the car is inactive.
		tireTracks.Draw(elapsed, spriteBatch);
		if (!IsActive)
		{
			return;
		}
		shadowSprite.Position = chassis.Position * 16f + new Microsoft.Xna.Framework.Vector2(-5f, 5f);
		shadowSprite.Rotation = chassis.Rotation + (float)Math.PI;
		spriteBatch.Draw(shadowSprite.Texture, shadowSprite.Position, shadowSprite.SourceRect, shadowSprite.Tint, shadowSprite.Rotation, shadowSprite.Offset, shadowSprite.Origin, Microsoft.Xna.Framework.Graphics.SpriteEffects.None, 0f);
		wheelSprite.Position = frontLeftWheel.Position * 16f;
		wheelSprite.Rotation = frontLeftWheel.Rotation;
		spriteBatch.Draw(wheelSprite.Texture, wheelSprite.Position, wheelSprite.SourceRect, wheelSprite.Tint, wheelSprite.Rotation, wheelSprite.Offset, wheelSprite.Origin, Microsoft.Xna.Framework.Graphics.SpriteEffects.None, 0f);
		wheelSprite.Position = frontRightWheel.Position * 16f;
		wheelSprite.Rotation = frontRightWheel.Rotation;
		spriteBatch.Draw(wheelSprite.Texture, wheelSprite.Position, wheelSprite.SourceRect, wheelSprite.Tint, wheelSprite.Rotation, wheelSprite.Offset, wheelSprite.Origin, Microsoft.Xna.Framework.Graphics.SpriteEffects.None, 0f);
		wheelSprite.Position = rearLeftWheel.Position * 16f;
		wheelSprite.Rotation = rearLeftWheel.Rotation;
		spriteBatch.Draw(wheelSprite.Texture, wheelSprite.Position, wheelSprite.SourceRect, wheelSprite.Tint, wheelSprite.Rotation, wheelSprite.Offset, wheelSprite.Origin, Microsoft.Xna.Framework.Graphics.SpriteEffects.None, 0f);
		wheelSprite.Position = rearRightWheel.Position * 16f;
		wheelSprite.Rotation = rearRightWheel.Rotation;
		spriteBatch.Draw(wheelSprite.Texture, wheelSprite.Position, wheelSprite.SourceRect, wheelSprite.Tint, wheelSprite.Rotation, wheelSprite.Offset, wheelSprite.Origin, Microsoft.Xna.Framework.Graphics.SpriteEffects.None, 0f);
		bodySprite.Position = chassis.Position * 16f;
		// Body and shadow are turned a half turn beyond the chassis rotation; wheels use their own
		// rotation.
		bodySprite.Rotation = chassis.Rotation + (float)Math.PI;
		spriteBatch.Draw(bodySprite.Texture, bodySprite.Position, bodySprite.SourceRect, bodySprite.Tint, bodySprite.Rotation, bodySprite.Offset, bodySprite.Origin, Microsoft.Xna.Framework.Graphics.SpriteEffects.None, 0f);
		if (GameWorld.IsLevelComplete)
		{
			int hatchWidth = 12;
			int hatchHeight = 21;
			// Each door is a 12 by 21 pixel cut of the body tile, taken so both doors slide
			// outward from the centre while shrinking: at exitProgress 0.5 the left door covers
			// −12 to −6 and the right one 6 to 12 pixels from the centre, before rotation.
			int doorWidth = (int)((1f - exitProgress) * (float)hatchWidth);
			Microsoft.Xna.Framework.Rectangle leftDoor = new Microsoft.Xna.Framework.Rectangle((int)bodySprite.SourceRect.Value.X + (int)((float)bodySprite.SourceRect.Value.Width * 0.5f) - hatchWidth + (int)((float)hatchWidth * exitProgress), (int)bodySprite.SourceRect.Value.Y + (int)((float)bodySprite.SourceRect.Value.Height * 0.5f - (float)hatchHeight * 0.8f), doorWidth, hatchHeight);
			Microsoft.Xna.Framework.Rectangle rightDoor = new Microsoft.Xna.Framework.Rectangle((int)bodySprite.SourceRect.Value.X + (int)((float)bodySprite.SourceRect.Value.Width * 0.5f), (int)bodySprite.SourceRect.Value.Y + (int)((float)bodySprite.SourceRect.Value.Height * 0.5f - (float)hatchHeight * 0.8f), doorWidth, hatchHeight);
			spriteBatch.Draw(OptionsScreen.ShallowMaterial.Texture, chassis.Position * 16f, hatchRect, Microsoft.Xna.Framework.Color.White, chassis.Rotation + (float)Math.PI, new Microsoft.Xna.Framework.Vector2(hatchWidth, (float)hatchHeight * 0.8f), new Microsoft.Xna.Framework.Vector2(0.9f, 1f), Microsoft.Xna.Framework.Graphics.SpriteEffects.None, 0f);
			spriteBatch.Draw(OptionsScreen.ShallowMaterial.Texture, chassis.Position * 16f, leftDoor, Microsoft.Xna.Framework.Color.White, chassis.Rotation + (float)Math.PI, new Microsoft.Xna.Framework.Vector2(hatchWidth, (float)hatchHeight * 0.8f), 1f, Microsoft.Xna.Framework.Graphics.SpriteEffects.None, 0f);
			spriteBatch.Draw(OptionsScreen.ShallowMaterial.Texture, chassis.Position * 16f, rightDoor, Microsoft.Xna.Framework.Color.White, chassis.Rotation + (float)Math.PI, new Microsoft.Xna.Framework.Vector2(0f - (float)hatchWidth * exitProgress, (float)hatchHeight * 0.8f), 1f, Microsoft.Xna.Framework.Graphics.SpriteEffects.None, 0f);
			spriteBatch.Draw(OptionsScreen.ShallowMaterial.Texture, chassis.Position * 16f, hatchGlowRect, Microsoft.Xna.Framework.Color.White * glowAlpha, chassis.Rotation + (float)Math.PI, new Microsoft.Xna.Framework.Vector2(hatchWidth, (float)hatchHeight * 0.8f), 1f, Microsoft.Xna.Framework.Graphics.SpriteEffects.None, 0f);
		}
		// Because Origin is passed as the scale, the fill is stretched by Health horizontally and
		// by 5 vertically, so at Health 50 it is half as wide as at 100.
		healthBarBack.Position = chassis.Position * 16f - new Microsoft.Xna.Framework.Vector2(51f, 61f);
		spriteBatch.Draw(healthBarBack.Texture, healthBarBack.Position, healthBarBack.SourceRect, healthBarBack.Tint, healthBarBack.Rotation, healthBarBack.Offset, healthBarBack.Origin, Microsoft.Xna.Framework.Graphics.SpriteEffects.None, 0f);
		healthBarFill.Position = chassis.Position * 16f - new Microsoft.Xna.Framework.Vector2(50f, 60f);
		healthBarFill.Origin = new Microsoft.Xna.Framework.Vector2(1f * Health, 5f);
		// The fill tint goes from red to green by Health/100 and follows opacity; the back's tint
		// is set in SetOpacity.
		healthBarFill.Tint = Microsoft.Xna.Framework.Color.Lerp(Microsoft.Xna.Framework.Color.Red, Microsoft.Xna.Framework.Color.Green, Health * 0.01f) * opacity;
		spriteBatch.Draw(healthBarFill.Texture, healthBarFill.Position, healthBarFill.SourceRect, healthBarFill.Tint, healthBarFill.Rotation, healthBarFill.Offset, healthBarFill.Origin, Microsoft.Xna.Framework.Graphics.SpriteEffects.None, 0f);
	}

	public void Retire()
	{
		// Deactivates and also disables the chassis body.
		Deactivate(false);
	}

	public void Deactivate(bool keepBodyEnabled)
	{
		// Each sound handle has looping turned off, gets Stop only when it reports not playing,
		// and is then dropped. In attract mode the method ends there and the car stays active;
		// otherwise it goes inactive, the chassis is disabled unless keepBodyEnabled is true, and
		// any launched projectile is deactivated.
		if (engineSound != null)
		{
			engineSound.isLooped = false;
			if (!engineSound.IsPlaying())
			{
				engineSound.Stop();
			}
		}
		engineSound = null;
		if (idleSound != null)
		{
			idleSound.isLooped = false;
			if (!idleSound.IsPlaying())
			{
				idleSound.Stop();
			}
		}
		idleSound = null;
		if (skidSound != null)
		{
			skidSound.isLooped = false;
			if (!skidSound.IsPlaying())
			{
				skidSound.Stop();
			}
		}
		skidSound = null;
		if (startSound != null)
		{
			startSound.isLooped = false;
			if (!startSound.IsPlaying())
			{
				startSound.Stop();
			}
		}
		startSound = null;
		if (boostSound != null)
		{
			boostSound.isLooped = false;
			if (!boostSound.IsPlaying())
			{
				boostSound.Stop();
			}
		}
		boostSound = null;
		if (GameWorld.IsAttractMode())
		{
			return;
		}
		IsActive = false;
		if (!keepBodyEnabled)
		{
			chassis.Enabled = false;
		}
		if (projectile != null)
		{
			projectile.Deactivate();
		}
	}
}
