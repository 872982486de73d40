/*
 * A single-plane bomber enemy built on Turret. The constructor that takes a battlefield stores it
 * and calls IsSuppressed. IsSuppressed resolves the body, shadow and marker tiles by name from the
 * shallow material, creates two particle emitters and sets the firing and movement tuning. The
 * other constructor does none of this. Update2 keeps the emitters 30 units ahead of and behind the
 * craft along its heading. Fire drops a standard projectile at the current position through the
 * battlefield.
 */
using BombAvoider;
using FloodedRenderEngine;
using FloodedRenderEngine.SceneItems.TileGridClasses;
using Microsoft.Xna.Framework;

internal class Bomber : Turret
{
	protected Battlefield battlefield;

	private PersonalParticleEmittor frontEmitter;

	private PersonalParticleEmittor rearEmitter;

	protected string bodyTileName = StringTable.Get(68827664);

	protected string shadowTileName = StringTable.Get(68817543);

	protected string markerTileName = StringTable.Get(68827705);

	protected float baseSpeed = 600f;

	public Bomber(Vector2 position, Vector2 direction, VehicleModel model) : base(position, direction, model)
	{
	}

	public Bomber(Battlefield battlefield, Vector2 position, Vector2 direction) : base(position, direction, VehicleModel.SingleBomber)
	{
		this.battlefield = battlefield;
		this.IsSuppressed();
	}

	protected void IsSuppressed()
	{
		MaterialTile tileByName = OptionsScreen.ShallowMaterial.GetTileByName(this.bodyTileName);
		this.TileIndex = tileByName.TileIndex;
		// Offsets are half the source size, so sprites draw and rotate around their centres.
		this.BodySprite.Offset = new Vector2((float)tileByName.SourceRectangle.Width, (float)tileByName.SourceRectangle.Height) * 0.5f;
		this.BodySprite.SourceRect = new Rectangle?(tileByName.SourceRectangle);
		tileByName = OptionsScreen.ShallowMaterial.GetTileByName(this.shadowTileName);
		this.ShadowSprite.Offset = new Vector2((float)tileByName.SourceRectangle.Width, (float)tileByName.SourceRectangle.Height) * 0.5f;
		this.ShadowSprite.SourceRect = new Rectangle?(tileByName.SourceRectangle);
		this.ShadowSprite.Tint = Color.White * 0.2f;
		tileByName = OptionsScreen.ShallowMaterial.GetTileByName(this.markerTileName);
		this.TargetMarker.Offset = new Vector2((float)tileByName.SourceRectangle.Width * 0.5f, (float)tileByName.SourceRectangle.Height * 0.5f);
		this.TargetMarker.SourceRect = new Rectangle?(tileByName.SourceRectangle);
		this.frontEmitter = new PersonalParticleEmittor(60f, SceneManager.ParticleEffectManager.GetParticleSystem(2), this.Position, Vector2.Zero, false);
		this.rearEmitter = new PersonalParticleEmittor(60f, SceneManager.ParticleEffectManager.GetParticleSystem(2), this.Position, Vector2.Zero, false);
		this.BurstSize = 1;
		this.VolleyCount = 0;
		this.ShotInterval = 0.15f;
		// The counters start full, so the first burst is available at once; Initialize refills
		// them when the object is reused.
		this.BurstRemaining = this.BurstSize;
		this.VolleysRemaining = this.VolleyCount;
		this.BaseSpeed = this.baseSpeed;
		this.EngageRange = 140f;
		this.TurnRate = 1f;
		// Both distances scale with speed: at 600, retreat is 540 and re-engage is 780.
		this.RetreatDistance = this.BaseSpeed * 0.9f;
		this.ReengageDistance = this.BaseSpeed * 1.3f;
	}

	public override void Initialize(Vector2 position, Vector2 direction)
	{
		base.Initialize(position, direction);
		// Emitters exist only when IsSuppressed has run, which happens through the battlefield
		// constructor.
		if (this.frontEmitter != null)
		{
			this.frontEmitter.Reset(position);
			this.rearEmitter.Reset(position);
		}
		this.BurstRemaining = this.BurstSize;
		this.VolleysRemaining = this.VolleyCount;
	}

	public override void Update2(float elapsedTime)
	{
		base.Update2(elapsedTime);
		Vector2 vector = new Vector2(1f, 0f);
		Matrix matrix = Matrix.CreateRotationZ(this.Heading);
		// Rotating the unit X vector by the heading gives the facing direction. For example, a
		// heading of π/2 gives (0, 1), which puts the front emitter 30 units along Y.
		Vector2 vector2 = Vector2.Transform(vector, matrix);
		Vector2 vector3 = new Vector2(vector2.X * 30f, vector2.Y * 30f);
		Vector2 vector4 = new Vector2(vector2.X * -30f, vector2.Y * -30f);
		this.frontEmitter.Position = this.Position + vector3;
		this.frontEmitter.Update(elapsedTime);
		this.rearEmitter.Position = this.Position + vector4;
		this.rearEmitter.Update(elapsedTime);
	}

	protected override void Fire()
	{
		this.battlefield.Spawn(this.Position, this.Heading, ProjectileKind.Standard);
	}
}
