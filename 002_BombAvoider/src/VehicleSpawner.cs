/*
 * Pools and runs every spawned vehicle. The spawner is itself the master list, and it also keeps
 * faction sub-lists that hold the same instances for drawing. AddVehicle first reuses an inactive
 * vehicle of the requested model and only constructs a new one when none is idle. Update advances
 * the shared Battlefield and then each active vehicle, recounting SpawnCount and Progress every
 * frame. Teardown runs as Remove to flag everything done, then DisposeVehicles, then Dispose to
 * empty the lists.
 */
using System.Collections.Generic;
using BombAvoider;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

/// <summary>
/// Vehicle manager class to handle many different types of vehicles for decoy
/// </summary>
internal sealed class VehicleSpawner : List<Turret>
{
    /// <summary>
    /// Battlefield shared by the vehicles
    /// </summary>
    private Battlefield entityFactory;

    /// <summary>
    /// Actor pool for aid planes
    /// </summary>
    private ActorPool actorPool;

    /// <summary>
    /// Projectile list for mine planes
    /// </summary>
    private ProjectileList projectileList;

    /// <summary>
    /// list of all badguy vehicles
    /// </summary>
    private List<Turret> badguyVehicles;

    /// <summary>
    /// list of all goodguy vehicles
    /// </summary>
    private List<Turret> goodguyVehicles;

    /// <summary>
    /// Counting of active vehicles
    /// </summary>
    public int SpawnCount;

    /// <summary>
    /// Counting of vehicles that became inactive
    /// </summary>
    public int ActiveCount;

    /// <summary>
    /// Formation points shared by all vehicles
    /// </summary>
    public static List<Vector2> FormationPoints;

    /// <summary>
    /// Number of vehicles updated in the last frame
    /// </summary>
    public float Progress;

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="spriteList">sprite list for the battlefield</param>
    /// <param name="actorPool">actor pool</param>
    /// <param name="projectileList">projectile list</param>
    public VehicleSpawner(SpriteList spriteList,
                          ActorPool actorPool,
                          ProjectileList projectileList)
    {
        this.SpawnCount = 0;
        // The Battlefield is created and owned here, and the same instance is passed to every
        // vehicle type constructed with entityFactory, so all of their shots live in one place.
        this.entityFactory = new Battlefield(spriteList);
        this.actorPool = actorPool;
        this.projectileList = projectileList;

        // FormationPoints is static, so constructing another spawner replaces the list for every
        // existing vehicle as well.
        FormationPoints = new List<Vector2>();

        this.badguyVehicles = new List<Turret>();
        this.goodguyVehicles = new List<Turret>();
    }

    /// <summary>
    /// Add vehicle to manager from given parameters
    /// </summary>
    /// <param name="position">pos</param>
    /// <param name="originDir">dir</param>
    /// <param name="vehicleModel">the type of vehicle</param>
    public void AddVehicle(Vector2 position, Vector2 originDir, BombAvoider.VehicleModel vehicleModel)
    {
        // Defaults aimed to false, so a snow mine plane added through this overload always gets
        // SetSuppressed(false).
        AddVehicle(position, originDir, vehicleModel, false);
    }

    /// <summary>
    /// Add vehicle to manager from given parameters
    /// </summary>
    /// <param name="position">position</param>
    /// <param name="originDir">direction</param>
    /// <param name="vehicleModel">vehicle model type</param>
    /// <param name="aimed">aimed mine plane?</param>
    public void AddVehicle(Vector2 position,
                           Vector2 originDir,
                           VehicleModel vehicleModel,
                           bool aimed)
    {
        // This is incremented on every call, including reuse and models that create nothing.
        // Update resets it to its own count, so the value only holds until the next frame.
        SpawnCount++;

        // Scans in list order and takes the first idle vehicle whose model matches. A reused
        // vehicle is already in its faction list, which is why this path returns without adding it
        // anywhere.
        foreach (Turret v in this)
        {
            if (!v.IsActive && v.Vehicle == vehicleModel)
            {
                v.Initialize(position, originDir);

                // Only a non-aimed snow mine plane gets its suppression cleared. An aimed one, and
                // every other model, keeps whatever suppression state it had when it went idle.
                if (vehicleModel == VehicleModel.MineSnowPlane && !aimed)
                {
                    v.SetSuppressed(false);
                }
                return;
            }
        }

        Turret vehicle = null;

        // Bombers, helicopters, formations, the tank, the hover jet, the scout and the boss get
        // the shared battlefield. The aid plane gets the actor pool, mine planes get the
        // projectile list, and the drop-off planes and the canon install helicopter get only
        // position and direction.
        switch (vehicleModel)
        {
            case BombAvoider.VehicleModel.SingleBomber:
                {
                    vehicle = new Bomber(entityFactory, position, originDir);
                    break;
                }

            case BombAvoider.VehicleModel.SingleBomberSnow:
                {
                    vehicle = new SnowBomber(entityFactory, position, originDir);
                    break;
                }

            case BombAvoider.VehicleModel.SingleBomberDesert:
                {
                    vehicle = new DesertBomber(entityFactory, position, originDir);
                    break;
                }

            case BombAvoider.VehicleModel.SingleBomberSpace:
                {
                    vehicle = new BomberPlane(entityFactory, position, originDir);
                    break;
                }

            case BombAvoider.VehicleModel.DoubleBomberSnow:
                {
                    vehicle = new SnowDoubleBomber(entityFactory, position, originDir);
                    break;
                }

            case BombAvoider.VehicleModel.DoubleBomberDesert:
                {
                    vehicle = new DesertDoubleBomber(entityFactory, position, originDir);
                    break;
                }

            case BombAvoider.VehicleModel.TripleBomber:
                {
                    vehicle = new TripleBomberVehicle(entityFactory, position, originDir);
                    break;
                }

            case BombAvoider.VehicleModel.TripleBomberSnow:
                {
                    vehicle = new SnowTripleBomber(entityFactory, position, originDir);
                    break;
                }

            case BombAvoider.VehicleModel.TripleBomberDesert:
                {
                    vehicle = new DesertBomber2(entityFactory, position, originDir);
                    break;
                }

            case BombAvoider.VehicleModel.TripleBomberSpace:
                {
                    vehicle = new BomberEnemy(entityFactory, position, originDir);
                    break;
                }

            case BombAvoider.VehicleModel.QuadBomberDesert:
                {
                    vehicle = new DesertQuadBomber(entityFactory, position, originDir);
                    break;
                }

            case BombAvoider.VehicleModel.QuadBomberSpace:
                {
                    vehicle = new SpaceQuadBomber(entityFactory, position, originDir);
                    break;
                }

            case BombAvoider.VehicleModel.MultiBomber:
                {
                    vehicle = new MultiBomber2(entityFactory, position, originDir);
                    break;
                }

            case BombAvoider.VehicleModel.MultiBomberSnow:
                {
                    vehicle = new SnowBomberVehicle(entityFactory, position, originDir);
                    break;
                }

            case BombAvoider.VehicleModel.MultiBomberDesert:
                {
                    vehicle = new DesertMultiBomber(entityFactory, position, originDir);
                    break;
                }

            case BombAvoider.VehicleModel.MultiBomberSpace:
                {
                    vehicle = new MultiBomberEnemy(entityFactory, position, originDir);
                    break;
                }

            case BombAvoider.VehicleModel.HeavyBomberSpace:
                {
                    vehicle = new HeavyBomber(entityFactory, position, originDir);
                    break;
                }

            case BombAvoider.VehicleModel.HoverJetDesert:
                {
                    vehicle = new HoverJetEnemy(entityFactory, position, originDir);
                    break;
                }

            case BombAvoider.VehicleModel.Helicopter:
                {
                    vehicle = new HelicopterEnemy(entityFactory, position, originDir);
                    break;
                }

            case BombAvoider.VehicleModel.HelicopterDesert:
                {
                    vehicle = new DesertHelicopter(entityFactory, position, originDir);
                    break;
                }

            case BombAvoider.VehicleModel.HelicopterSnow:
                {
                    vehicle = new SnowHelicopter(entityFactory, position, originDir);
                    break;
                }

            case BombAvoider.VehicleModel.HelicopterSpace:
                {
                    vehicle = new SpaceHelicopter(entityFactory, position, originDir);
                    break;
                }

            case BombAvoider.VehicleModel.TankDesert:
                {
                    vehicle = new TankEnemy(entityFactory, position, originDir);
                    break;
                }

            case BombAvoider.VehicleModel.SpeedBomberDesert:
                {
                    vehicle = new DesertSpeedBomber(entityFactory, position, originDir);
                    break;
                }

            case BombAvoider.VehicleModel.SpeedBomberSpace:
                {
                    vehicle = new SpeedBomberVehicle(entityFactory, position, originDir);
                    break;
                }

            case BombAvoider.VehicleModel.TripleFormation:
                {
                    vehicle = new TripleFormationVehicle(entityFactory, position, originDir);
                    break;
                }

            case BombAvoider.VehicleModel.TripleFormationSnow:
                {
                    vehicle = new SnowFormation(entityFactory, position, originDir);
                    break;
                }

            case BombAvoider.VehicleModel.TripleFormationDesert:
                {
                    vehicle = new DesertFormation(entityFactory, position, originDir);
                    break;
                }

            case BombAvoider.VehicleModel.TripleFormationSpace:
                {
                    vehicle = new TripleFormationSpaceVehicle(entityFactory, position, originDir);
                    break;
                }

            case BombAvoider.VehicleModel.AidPlane:
                {
                    vehicle = new AidPlane2(actorPool, position, originDir);
                    break;
                }

            case BombAvoider.VehicleModel.MinePlane:
                {
                    vehicle = new MinePlaneEntity(projectileList, position, originDir);
                    break;
                }

            case BombAvoider.VehicleModel.MineSnowPlane:
                {
                    vehicle = new MineSnowAircraft(projectileList, position, originDir);
                    break;
                }

            case BombAvoider.VehicleModel.MineDesertPlane:
                {
                    vehicle = new MineDesertVehicle(projectileList, position, originDir);
                    break;
                }

            case BombAvoider.VehicleModel.MineSpacePlane:
                {
                    vehicle = new SpaceMinePlane(projectileList, position, originDir);
                    break;
                }

            case BombAvoider.VehicleModel.DropOffPlane:
                {
                    vehicle = new DropOffPlane2(position, originDir);
                    break;
                }

            case BombAvoider.VehicleModel.DropOffSpacePlane:
                {
                    vehicle = new DropOffPlane3(position, originDir);
                    break;
                }

            case BombAvoider.VehicleModel.CanonInstallHelicopter:
                {
                    vehicle = new Helicopter2(position, originDir);
                    break;
                }

            case BombAvoider.VehicleModel.SingleBomberOwn:
                {
                    vehicle = new DualEmitterBomber(entityFactory, position, originDir);
                    break;
                }

            case BombAvoider.VehicleModel.BossUFO:
                {
                    vehicle = new BossUfo(entityFactory, position, originDir);
                    break;
                }

            case BombAvoider.VehicleModel.Scout:
                {
                    vehicle = new Scout2(entityFactory, position, originDir);
                    break;
                }
        }

        // The vehicle is still null here when the model matched no case, and in that case nothing
        // is added.
        if (vehicle != null)
        {
            // The vehicle is added to the master list first, so this[Count - 1] below refers to
            // the vehicle just created.
            Add(vehicle);

            // The faction is read from the constructed vehicle. Any faction other than Badguy goes
            // to the goodguy list, which is the list that gets drawn together with the
            // battlefield.
            if (vehicle.Faction == Turret.FactionKind.Badguy)
            {
                badguyVehicles.Add(vehicle);
            }
            else
            {
                goodguyVehicles.Add(vehicle);
            }

            if (vehicleModel == VehicleModel.MineSnowPlane && !aimed)
            {
                this[this.Count - 1].SetSuppressed(false);
            }
        }
    }

    /// <summary>
    /// Update vehicles
    /// </summary>
    /// <param name="elapsedTime">elapsed time</param>
    public void Update(float elapsedTime)
    {
        // The battlefield advances before any vehicle updates in this frame.
        entityFactory.Update(elapsedTime);
        // SpawnCount and Progress are rebuilt from scratch each frame, while ActiveCount is never
        // reset here and keeps adding up across frames.
        SpawnCount = 0;
        Progress = 0f;

        // Indexed loop over the master list, which also contains idle pooled vehicles; only active
        // ones are processed.
        for (int i = 0; i < this.Count; i++)
        {
            Turret vehicle = this[i];

            if (vehicle.IsActive)
            {
                vehicle.Update2(elapsedTime);

                // Checked after Update2, so a vehicle that finished or became suppressed during
                // this update is not counted.
                if (!vehicle.IsDone && !vehicle.IsSuppressed())
                {
                    SpawnCount++;
                }

                // Only a vehicle that was active before Update2 and inactive after it reaches this
                // point, so each deactivation adds one. Example: three active, unsuppressed
                // vehicles where one deactivates this frame give Progress 3, ActiveCount + 1, and
                // SpawnCount 2 or 3 depending on IsDone.
                if (!vehicle.IsActive && !vehicle.IsSuppressed())
                {
                    ActiveCount++;
                }

                // Counts every vehicle that was active when the frame began, including suppressed
                // ones and ones that just deactivated.
                Progress++;
            }
        }
    }

    /// <summary>
    /// Draw vehicles
    /// </summary>
    /// <param name="side">Side of vehicle</param>
    /// <param name="elapsedTime">elapsed time</param>
    /// <param name="spriteBatch">sprite batch</param>
    public void Draw(Turret.FactionKind side,
                     float elapsedTime,
                     SpriteBatch spriteBatch)
    {
        List<Turret> vehicles = null;

        // The badguy side draws only its vehicles. Any other side draws the battlefield first and
        // then the goodguy vehicles on top, so the battlefield is drawn once per frame only if the
        // caller draws the goodguy side once.
        if (side == Turret.FactionKind.Badguy)
        {
            vehicles = badguyVehicles;
        }
        else
        {
            entityFactory.Draw(elapsedTime, spriteBatch);

            vehicles = goodguyVehicles;
        }

        foreach (Turret vehicle in vehicles)
        {
            // Idle pooled vehicles stay in the faction lists, so this check keeps them from being
            // drawn.
            if (vehicle.IsActive)
            {
                vehicle.Draw(elapsedTime, spriteBatch);
            }
        }
    }

    /// <summary>
    /// Queue all to be removed
    /// </summary>
    public void Remove()
    {
        // Every vehicle, idle ones included, is flagged done but stays in the list. It can still
        // be matched for reuse by AddVehicle if it is not active.
        foreach (Turret vehicle in this)
        {
            vehicle.IsDone = true;
        }

        // The battlefield is updated once more after the flags are set, and then emptied.
        entityFactory.UpdateAll();
        entityFactory.Clear();
    }

    /// <summary>
    /// Dispose each vehicle
    /// </summary>
    public void DisposeVehicles()
    {
        // Each vehicle is disposed but left in all lists; Dispose must follow to drop the
        // references.
        foreach (Turret vehicle in this)
        {
            vehicle.Dispose();
        }

        // Unlike Remove, the battlefield is updated but not cleared here.
        entityFactory.UpdateAll();
    }

    /// <summary>
    /// Clear all vehicle lists
    /// </summary>
    public void Dispose()
    {
        // This clears the inherited master list. The faction lists hold the same instances, so
        // they are cleared separately to drop every reference.
        Clear();

        badguyVehicles.Clear();
        goodguyVehicles.Clear();
    }
}
