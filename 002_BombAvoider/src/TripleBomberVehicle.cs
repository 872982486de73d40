/*
 * A turret-based vehicle that builds its body, shadow and marker sprites from named tiles. It adds
 * two jet emitters that follow 30 units either side along its heading. IsSuppressed also sets
 * burst-fire and speed values. Each Fire asks the controlling Battlefield to spawn a bomb at its
 * position and heading.
 */
using Microsoft.Xna.Framework;
using BombAvoider;
using FloodedRenderEngine.SceneItems.TileGridClasses;
using FloodedRenderEngine;

internal class TripleBomberVehicle : Turret
{
	protected Battlefield Controller;

	private PersonalParticleEmittor rightJet;
	private PersonalParticleEmittor leftJet;

	/// <summary>
	/// Read by IsSuppressed, so any change must happen before that call.
	/// </summary>
	protected string BodyTileName = StringTable.a(68822998);
	protected string ShadowTileName = StringTable.a(68822830);
	protected string WheelTileName = StringTable.a(68822797);
	
	protected float BaseSpeed2 = 750;

	/// <summary>
	/// This constructor leaves Controller unset and the emitters null, so IsSuppressed and a
	/// controller are needed before Update2 or Fire.
	/// </summary>
	public TripleBomberVehicle(Vector2 position, Vector2 expire, VehicleModel model)
		: base(position, expire, model)
	{
	}

	public TripleBomberVehicle(Battlefield parent, Vector2 pos, Vector2 expire)
		: base(pos, expire, VehicleModel.TripleBomber)
	{
		Controller = parent;
		IsSuppressed();
	}

	protected void IsSuppressed()
	{
		MaterialTile t = OptionsScreen.ShallowMaterial.GetTileByName(BodyTileName);

		TileIndex = t.TileIndex;
		BodySprite.Offset = new Vector2(t.SourceRectangle.Width, t.SourceRectangle.Height) * 0.5f;
		BodySprite.SourceRect = t.SourceRectangle;

		t = OptionsScreen.ShallowMaterial.GetTileByName(ShadowTileName);

		ShadowSprite.Offset = new Vector2(t.SourceRectangle.Width, t.SourceRectangle.Height) * 0.5f;
		ShadowSprite.SourceRect = t.SourceRectangle;
		// The shadow is drawn at 20 percent strength.
		ShadowSprite.Tint = Color.White * 0.2f;

		t = OptionsScreen.ShallowMaterial.GetTileByName(WheelTileName);

		TargetMarker.Offset = new Vector2((float)t.SourceRectangle.Width * 0.5f, (float)t.SourceRectangle.Height * 0.5f);
		TargetMarker.SourceRect = t.SourceRectangle;

		rightJet = new PersonalParticleEmittor(60, SceneManager.ParticleEffectManager.GetParticleSystem(2), Position, Vector2.Zero, false);
		leftJet = new PersonalParticleEmittor(60, SceneManager.ParticleEffectManager.GetParticleSystem(2), Position, Vector2.Zero, false);

		BurstSize = 3;
		VolleyCount = 0;

		ShotInterval = 0.15f;
		// Burst and volley counters start from BurstSize and VolleyCount and are reloaded by Initialize when the
		// vehicle is reused.
		BurstRemaining = BurstSize;
		VolleysRemaining = VolleyCount;

		// With a base of 750, the retreat distance is 637.5 and the re-engage distance is 975.
		BaseSpeed = BaseSpeed2;
		RetreatDistance = BaseSpeed * 0.85f;
		ReengageDistance = BaseSpeed * 1.3f;
		Acceleration = 680;
		EngageRange = 190f;
	}

	public override void Initialize(Vector2 p, Vector2 e)
	{
		base.Initialize(p, e);

		// The emitters exist only after IsSuppressed, so this check lets Initialize run before it.
		if (rightJet != null)
		{
			rightJet.Reset(p);
			leftJet.Reset(p);
		}
		BurstRemaining = BurstSize;
		VolleysRemaining = VolleyCount;
	}

	public override void Update2(float elapsed)
	{
		base.Update2(elapsed);
		Vector2 shootOffsetRight, shootOffsetLeft;

		// (1, 0) rotated by Heading is a unit side vector. At heading 0 the jets sit at +30 and
		// -30 on X; at π/2 they sit at +30 and -30 on Y.
		Vector2 posOffset = new Vector2(1, 0);
		Matrix trans = Matrix.CreateRotationZ(Heading);
		Vector2 transformed = Vector2.Transform(posOffset, trans);

		shootOffsetRight = new Vector2(transformed.X * 30f, transformed.Y * 30f);
		shootOffsetLeft = new Vector2(transformed.X * -30f, transformed.Y * -30f);

		rightJet.Position = Position + shootOffsetRight;
		rightJet.Update(elapsed);

		leftJet.Position = Position + shootOffsetLeft;
		leftJet.Update(elapsed);

	}

	/// <summary>
	/// Bombs are spawned by the controller, not by this vehicle.
	/// </summary>
	protected override void Fire()
	{
		Controller.Spawn(Position, Heading, ProjectileKind.Bomb);
	}
}
