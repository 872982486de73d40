/*
 * Scout enemy that never fires. Once the player comes within 700 pixels while moving faster than
 * 5, it posts a notification and calls in seven bombers from edge positions. It follows
 * MultiBomber2's layout: ConstructLightAvoider sets sprites, emitters and a detection marker, and
 * Initialize records the start position. Update2 fades the marker and moves the emitters, and
 * Deactivate returns the matching SpawnZones index. IsDone ends scouting once the alarm is raised
 * or the target is reached, and also fades the marker out.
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

sealed class Scout2 : Turret
{
    protected Battlefield Spawner;
    protected PersonalParticleEmittor[] Emitters;
    protected Vector2[] EmitterOffsets;
    protected bool IsIdle;
    /// <summary>
    /// Marker drawn around the scout at twice the player-detection range, faded by
    /// ShipDetectBeginTime.
    /// </summary>
    private DrawRequest ConeSight;
    private float ShipDetectBeginTime;
    private Vector2 Assessment_Position;
    protected string BodyTileName = Strings.Tiles.Planes.MultiBomberBuilding;
    protected string HighlightTileName = Strings.Tiles.Planes.MultiBomberBuildingShadow;

    #region Constructor

    public Scout2(Vector2 Position, Vector2 Destination, VehicleModel VehicleType)
        : base(Position, Destination, VehicleType)
    {
    }

    /// <summary>
    /// Only this constructor runs ConstructLightAvoider; the other leaves Emitters and ConeSight
    /// unset.
    /// </summary>
    public Scout2(Battlefield GameScene, Vector2 Position, Vector2 Destination)
        : base(Position, Destination, VehicleModel.Scout)
    {
        Spawner = GameScene;
        ConstructLightAvoider();
    }

    #endregion

    #region Construct

    protected void ConstructLightAvoider()
    {
        MaterialTile mTile = OptionsScreen.ShallowMaterial.GetTileByName(BodyTileName);

        TileIndex = mTile.TileIndex;

        BodySprite.Offset = new Vector2(mTile.SourceRectangle.Width, mTile.SourceRectangle.Height) * 0.5f;
        BodySprite.SourceRect = mTile.SourceRectangle;

        mTile = OptionsScreen.ShallowMaterial.GetTileByName(HighlightTileName);

        ShadowSprite.Offset = new Vector2(mTile.SourceRectangle.Width, mTile.SourceRectangle.Height) * 0.5f;
        ShadowSprite.SourceRect = mTile.SourceRectangle;

        ShadowSprite.Tint = Color.White * 0.20f;

        ShadowSprite.Origin = new Vector2(2f, 2f);

        mTile = OptionsScreen.ShallowMaterial.GetTileByName(Strings.Tiles.War.Tank_White_128_128);

        ConeSight = new DrawRequest();
        ConeSight.Texture = OptionsScreen.ShallowMaterial.Texture;
        ConeSight.IsLayered = false;
        ConeSight.Origin = new Vector2(3f, 3f);
        ConeSight.Rotation = 0f;
        ConeSight.Tint = Color.Red * 0.5f;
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

        // BurstSize 0 together with an empty Fire means the scout shoots nothing.
        BurstSize = 0;
        VolleyCount = 0;

        ShotInterval = 0.2f;

        BurstRemaining = BurstSize;
        VolleysRemaining = VolleyCount;

        // Also the arrival distance: Update2 sets IsDone once the target is within 100 pixels.
        EngageRange = 100f;
        BaseSpeed = 600f;

        IsIdle = true;

        DirectAim = true;
    }

    #endregion

    #region Initialize

    /// <summary>
    /// Method: Initialize
    /// Purpose: Initializes the values for Scout
    /// </summary>
    public override void Initialize(Vector2 Position, Vector2 Destination)
    {
        base.Initialize(Position, Destination);

        // Guards instances from the three-argument constructor, whose Emitters stay null.
        if (Emitters != null && Emitters[0] != null)
            for (int i = 0; i < Emitters.Length; i++)
                Emitters[i].Reset(Position);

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
        // Checked before the alarm test, so a scout already at its target never raises the alarm.
        if (Vector2.Distance(this.Target, this.Position) <= this.EngageRange)
        {
            IsDone = true;
        }

        // The alarm needs the player within 700 pixels, this scout not yet done, and player speed
        // above 5, so a stationary player never triggers it.
        if (Vector2.Distance(GameWorld.Player.GetPixelPosition(), this.Position) <= 700f)
        {
            if (IsDone == false)
            {
                if (GameWorld.Player.GetPixelVelocity().Length() > 5f)
                {
                    GameWorld.Notifications.Add(new MenuButton(Strings.RadioEffects.Paper_Shuffling1, 6f, ExplosionKind));

                    // Set before the spawns so the alarm fires at most once per run.
                    IsDone = true;

                    float x = 0f, y = 0f;

                    // Each PickEdgePosition call overwrites x and y, giving every bomber its own
                    // edge position. Four SingleBomber and three TripleBomber are added, each with
                    // a zero destination.
                    GameWorld.AttackWaves.PickEdgePosition(ref x, ref y);

                    GameWorld.EnemySpawner.AddVehicle(new Vector2(x, y), Vector2.Zero, VehicleModel.SingleBomber);
                    GameWorld.AttackWaves.PickEdgePosition(ref x, ref y);

                    GameWorld.EnemySpawner.AddVehicle(new Vector2(x, y), Vector2.Zero, VehicleModel.SingleBomber);
                    GameWorld.AttackWaves.PickEdgePosition(ref x, ref y);

                    GameWorld.EnemySpawner.AddVehicle(new Vector2(x, y), Vector2.Zero, VehicleModel.SingleBomber);
                    GameWorld.AttackWaves.PickEdgePosition(ref x, ref y);

                    GameWorld.EnemySpawner.AddVehicle(new Vector2(x, y), Vector2.Zero, VehicleModel.SingleBomber);
                    GameWorld.AttackWaves.PickEdgePosition(ref x, ref y);

                    GameWorld.EnemySpawner.AddVehicle(new Vector2(x, y), Vector2.Zero, VehicleModel.TripleBomber);
                    GameWorld.AttackWaves.PickEdgePosition(ref x, ref y);

                    GameWorld.EnemySpawner.AddVehicle(new Vector2(x, y), Vector2.Zero, VehicleModel.TripleBomber);
                    GameWorld.AttackWaves.PickEdgePosition(ref x, ref y);

                    GameWorld.EnemySpawner.AddVehicle(new Vector2(x, y), Vector2.Zero, VehicleModel.TripleBomber);
                }
            }
        }

        // Runs after the alarm checks, so the base logic already sees any IsDone set this frame.
        base.Update2(timestep);


        if (IsDone || Vector2.Distance(this.Position, Target) < 200f)
        {
            // Out at 4 per second when done or within 200 pixels of the target, in at 2 per second
            // otherwise, held between 0 and 1.
            ShipDetectBeginTime = Math.Max(0f, ShipDetectBeginTime - timestep * 4f);
        }
        else
            ShipDetectBeginTime = Math.Min(1f, ShipDetectBeginTime + timestep * 2f);

        Vector2 relativePosition = new Vector2(1f, 0f);
        Matrix rotationMatrix = Matrix.CreateRotationZ(Heading);
        Vector2 rotatedRelativePosition = Vector2.Transform(relativePosition, rotationMatrix);


        for (int i = 0; i < Emitters.Length; i++)
        {
            Vector2 enginerelativePosition = new Vector2(rotatedRelativePosition.X * EmitterOffsets[i].X,
                                                         rotatedRelativePosition.Y * EmitterOffsets[i].Y);

            // Emitters sit 30 pixels ahead of and behind the scout along Heading, from
            // component-wise scaling of (cos, sin).
            Emitters[i].Position = Position + enginerelativePosition;

            Emitters[i].Update(timestep);
        }
    }

    #endregion

    #region Draw

    protected override void DrawOffscreenMarker(float timestep, SpriteBatch RenderTarget)
    {
        // Unlike MultiBomber2, this keeps the base off-screen marker.
        base.DrawOffscreenMarker(timestep, RenderTarget);
    }


    public override bool Draw(float timestep, SpriteBatch RenderTarget)
    {
        ConeSight.Tint = Color.Red * 0.5f * ShipDetectBeginTime;
        // This value fills SpriteBatch.Draw's scale slot. The one-argument Vector2 sets both axes
        // to 1400 / source width, so the marker is 1400 pixels across, twice the 700-pixel alarm
        // range; for a 128-wide tile the scale is about 10.94.
        ConeSight.Origin = new Vector2(1f / ConeSight.SourceRect.Value.Width * 700f * 2f);
        // Centered on the scout, since Offset is half the tile and serves as the draw origin.
        ConeSight.Position = this.Position;

        RenderTarget.Draw(ConeSight.Texture, ConeSight.Position, ConeSight.SourceRect, ConeSight.Tint,
            ConeSight.Rotation, ConeSight.Offset, ConeSight.Origin,
            SpriteEffects.None, 0);

        return base.Draw(timestep, RenderTarget);
    }

    /// <summary>
    /// Empty, so this unit never spawns projectiles.
    /// </summary>
    protected override void Fire()
    {
    }

    #endregion

    #region Privates

    private void SearchForMasksForDeletion()
    {

        int indextoDelete = -1;

        for (int i = 0; i < AttackWaveList.SpawnZones.Count; i++)
        {
            // Matches an entry whose two endpoints are the start position and the target in either
            // order, using exact float equality.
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

        // Returns the index to AvailableZones once, skipping it if already listed.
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
