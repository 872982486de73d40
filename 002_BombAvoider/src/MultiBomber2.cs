/*
 * Turret-based enemy that shows a red line from where it started to its target, keeps two particle
 * emitters ahead of and behind it along its heading, and fires smoke bombs through its
 * Battlefield. The constructor taking a Battlefield builds sprites, line, emitters and firing
 * settings through ConstructLightAvoider. Initialize resets per-run counters and records the start
 * position. Update2 fades the line and moves the emitters, and Draw paints the line before the
 * base sprite. Deactivate returns the matching SpawnZones index to AttackWaveList.AvailableZones.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using FloodedRenderEngine;
using FloodedRenderEngine.SceneManager;
using FloodedRenderEngine.SceneItems.TileGridClasses;
using FloodedRenderEngine.RenderItems;
using BombAvoider;

class MultiBomber2 : Turret
{
    protected Battlefield Spawner;
    /// <summary>
    /// Two emitters placed by Update2; left null when the constructor that skips
    /// ConstructLightAvoider is used.
    /// </summary>
    protected PersonalParticleEmittor[] Emitters;
    protected Vector2[] EmitterOffsets;
    protected bool IsIdle;
    private DrawRequest ConeSight;
    /// <summary>
    /// Fade factor for the line's tint, held between 0 and 1 by Update2.
    /// </summary>
    private float ShipDetectBeginTime;
    /// <summary>
    /// Position captured in Initialize; it is the line's start and is used to find this unit's
    /// SpawnZones entry.
    /// </summary>
    private Vector2 Assessment_Position;
    protected string BodyTileName = Strings.Tiles.Planes.MultiBomberBuilding;
    protected string HighlightTileName = Strings.Tiles.Planes.MultiBomberBuildingShadow;

    #region Constructors

    /// <summary>
    /// Builds no sprites, emitters or line; ConstructLightAvoider is not called here.
    /// </summary>
    public MultiBomber2(Vector2 Position, Vector2 Destination, VehicleModel VehicleType)
        : base(Position, Destination, VehicleType)
    {
    }

    public MultiBomber2(Battlefield Gamescene, Vector2 Position, Vector2 Destination)
        : base(Position, Destination, VehicleModel.MultiBomber)
    {
        Spawner = Gamescene;
        ConstructLightAvoider();
    }

    #endregion

    #region Construct

    protected void ConstructLightAvoider()
    {
        MaterialTile mTile = OptionsScreen.ShallowMaterial.GetTileByName(BodyTileName);

        TileIndex = mTile.TileIndex;

        // Offset is half the tile size, so the sprite is centered on its position.
        BodySprite.Offset = new Vector2(mTile.SourceRectangle.Width, mTile.SourceRectangle.Height) * 0.5f;
        BodySprite.SourceRect = mTile.SourceRectangle;

        mTile = OptionsScreen.ShallowMaterial.GetTileByName(HighlightTileName);

        ShadowSprite.Offset = new Vector2(mTile.SourceRectangle.Width, mTile.SourceRectangle.Height) * 0.5f;
        ShadowSprite.SourceRect = mTile.SourceRectangle;

        ShadowSprite.Tint = Color.White * 0.20f;

        ShadowSprite.Origin = new Vector2(2f, 2f);

        mTile = OptionsScreen.ShallowMaterial.GetTileByName(Strings.Tiles.Generics.White_Soft_16x16);

        ConeSight = new DrawRequest();
        ConeSight.Texture = OptionsScreen.ShallowMaterial.Texture;
        ConeSight.IsLayered = false;
        ConeSight.Origin = new Vector2(3f, 3f);
        ConeSight.Rotation = 0f;
        ConeSight.Tint = Color.Red * 0.5f;
        // The line is stretched in Draw; this Offset centers the tile so it rotates around its
        // middle.
        ConeSight.Offset = new Vector2(mTile.SourceRectangle.Width, mTile.SourceRectangle.Height) * 0.5f;
        ConeSight.SourceRect = mTile.SourceRectangle;

        mTile = OptionsScreen.ShallowMaterial.GetTileByName(Strings.Tiles.Tractor.Wheel);

        TargetMarker.Offset = new Vector2((float)mTile.SourceRectangle.Width * 0.5f, (float)mTile.SourceRectangle.Height * 0.5f);
        TargetMarker.SourceRect = mTile.SourceRectangle;

        Emitters = new PersonalParticleEmittor[2];
        Emitters[0] = new PersonalParticleEmittor(60f, ParticleEffectManager.GetParticleSystem(2), Position, Vector2.Zero, false);
        Emitters[1] = new PersonalParticleEmittor(60f, ParticleEffectManager.GetParticleSystem(2), Position, Vector2.Zero, false);

        EmitterOffsets = new Vector2[2];

        EmitterOffsets[0] = new Vector2(30f, 30f);
        EmitterOffsets[1] = new Vector2(-30f, -30f);

        // Bursts of 40 shots, 0.2 seconds apart, with VolleyCount 0.
        BurstSize = 40;
        VolleyCount = 0;

        ShotInterval = 0.2f;

        BurstRemaining = BurstSize;
        VolleysRemaining = VolleyCount;
        // Range equals the map's width in pixels: tile width times the number of tiles across.
        EngageRange = GameWorld.CurrentMap.TileSize.X * GameWorld.CurrentMap.MapDimensions.X;
        BaseSpeed = 600f;

        IsIdle = true;

        DirectAim = true;
    }

    #endregion

    #region Initialize

    /// <summary>
    /// Method: Initialize
    /// Purpose: Initializes the values for the multi bomber
    /// </summary>
    public override void Initialize(Vector2 Position, Vector2 Destination)
    {
        base.Initialize(Position, Destination);

        // Guards instances from the three-argument constructor, whose Emitters stay null.
        if (Emitters != null && Emitters[0] != null)
            for (int i = 0; i < Emitters.Length; i++)
                Emitters[i].Reset(Position);

        // Angle from AngleBetween plus a quarter turn.
        Heading = AngleMath.AngleBetween(Destination, Position) + MathHelper.PiOver2;

        BurstRemaining = BurstSize;
        VolleysRemaining = VolleyCount;
        ShipDetectBeginTime = 0f;

        Assessment_Position = Position;
    }

    #endregion

    #region Update

    /// <summary>
    /// Method : Update2
    /// Purpose: Updates the elements of the Plane
    /// </summary>
    public override void Update2(float timestep)
    {
        base.Update2(timestep);

        if (IsDone || Vector2.Distance(this.Position, Target) < 200f)
        {
            // Fades out at 4 per second once done or within 200 pixels of the target, and in at 2
            // per second otherwise. A full fade-in takes 0.5 s and a full fade-out 0.25 s.
            ShipDetectBeginTime = Math.Max(0f, ShipDetectBeginTime - timestep * 4f);
        }
        else
			ShipDetectBeginTime = Math.Min(1f, ShipDetectBeginTime + timestep * 2f);
    
		Vector2 relativePosition = new Vector2(1f, 0f);
		Matrix rotationMatrix = Matrix.CreateRotationZ(Heading);
		// Unit vector (cos Heading, sin Heading).
		Vector2 rotatedRelativePosition = Vector2.Transform(relativePosition, rotationMatrix);

		for (int i = 0; i < Emitters.Length; i++)
		{
			// Component-wise scaling by (30,30) and (−30,−30) puts the emitters 30 pixels ahead of
			// and behind the unit along the heading. At Heading 0 they sit at Position + (30,0)
			// and Position + (−30,0).
			Vector2 enginerelativePosition = new Vector2(rotatedRelativePosition.X * EmitterOffsets[i].X,
														 rotatedRelativePosition.Y * EmitterOffsets[i].Y);

			Emitters[i].Position = Position + enginerelativePosition;

			Emitters[i].Update(timestep);
		}
    }

    #endregion

    #region Draw


    /// <summary>
    /// Empty override, so no off-screen marker is drawn for this unit.
    /// </summary>
    protected override void DrawOffscreenMarker(float timestep, SpriteBatch RenderTarget)
    {
    }


    public override bool Draw(float timestep, SpriteBatch RenderTarget)
    {
        Vector2 from, to;

        ClipSegmentToBounds(Assessment_Position, Target, out from, out to);

        ConeSight.Tint = Color.Red * 0.5f * ShipDetectBeginTime;
        // SpriteBatch.Draw takes origin before scale, so Offset is the pivot and this Origin is
        // the scale: X stretched by the segment length, Y by 3.
        ConeSight.Origin = new Vector2(Vector2.Distance(from, to), 3f);
        // Midpoint of the clipped segment; with the pivot at the tile center, the stretched tile
        // lies centered between the two ends.
        ConeSight.Position = new Vector2(from.X + ((to.X - from.X) / 2f), from.Y + ((to.Y - from.Y) / 2f));
        ConeSight.Rotation = AngleMath.AngleBetween(from, to);

        RenderTarget.Draw(ConeSight.Texture, ConeSight.Position, ConeSight.SourceRect, ConeSight.Tint,
            ConeSight.Rotation, ConeSight.Offset, ConeSight.Origin,
            SpriteEffects.None, 0);

        return base.Draw(timestep, RenderTarget);
    }

    protected override void Fire()
    {
        // Each shot spawns one smoke bomb at the unit's own position and heading.
        Spawner.Spawn(this.Position, Heading, ProjectileKind.SmokeBomb);
    }
    #endregion

    #region Privates

    private void SearchForMasksForDeletion()
    {

        int indextoDelete = -1;

        for (int i = 0; i < AttackWaveList.SpawnZones.Count; i++)
        {
            // && binds tighter than ||, so this matches an entry whose endpoints are (start,
            // target) in either order. Comparison is exact, so only identical coordinates match.
            if ((AttackWaveList.SpawnZones[i][0].X == Assessment_Position.X) &&
                (AttackWaveList.SpawnZones[i][0].Y == Assessment_Position.Y) &&
                (AttackWaveList.SpawnZones[i][1].X == Target.X) &&
                (AttackWaveList.SpawnZones[i][1].Y == Target.Y) ||
                            (AttackWaveList.SpawnZones[i][1].X == Assessment_Position.X) &&
                (AttackWaveList.SpawnZones[i][1].Y == Assessment_Position.Y) &&
                (AttackWaveList.SpawnZones[i][0].X == Target.X) &&
                (AttackWaveList.SpawnZones[i][0].Y == Target.Y))
            {
                indextoDelete = i;
                break;
            }
        }

        // Only the first match is returned, and it is never added to AvailableZones twice.
        if (indextoDelete >= 0)
        {
            if (!AttackWaveList.AvailableZones.Contains(indextoDelete))
            {
                AttackWaveList.AvailableZones.Add(indextoDelete);
            }
        }
    }

    public override void Deactivate()
    {
        // Releases the matching zone before the base deactivation runs.
        SearchForMasksForDeletion();
        base.Deactivate();
    }

    #endregion
}
