using System;
using System.Collections.Generic;
using System.Linq;
using BombAvoider;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

/// <summary>
/// Levels played in the running game: each starts as the level select starts one, through the
/// loading screen, and is driven with the pad.
/// </summary>
[Collection("Game")]
public class GameplayTests
{
    private const float Frame = 1f / 60f;

    private readonly GameHarness game;

    public GameplayTests(GameHarness game)
    {
        this.game = game;
    }

    private void ToMenu()
    {
        // Whatever an earlier test left open is closed once loaded, when a profile is up.
        if (this.game.Screen<MainMenuScreen>() == null && OptionsScreen.Reset() != null && OptionsScreen.Reset().IsReady() && GameWorld.Player != null)
        {
            this.game.Until(() => BombAvoiderGame.mainScene.GetScreens().All(screen => screen.IsContentLoaded()));
            this.Leave();
        }
        this.game.ToMainMenu();
    }

    private GameWorld Play(Func<OptionsScreen, OptionsScreen.MenuItem> level, GameMode mode, bool withWaves = false)
    {
        this.ToMenu();
        this.game.Do(() =>
        {
            BombAvoiderGame.mainScene.ExitScreens(true);
            OptionsScreen.MenuItem item = level(OptionsScreen.Reset());
            BombAvoiderGame.mainScene.AddScreen(new LevelTransitionScreen(item, item.Value, mode, Difficulty.Easy, -1, false));
        });
        this.game.Until(() => this.game.Screen<GameWorld>() != null && this.game.Screen<GameWorld>().IsActive(), 600);
        // No waves: what a test checks is not disturbed by enemies' bombs.
        if (!withWaves)
        {
            this.game.Do(() => GameWorld.AttackWaves.Clear());
        }
        this.Dismiss();
        return this.game.Screen<GameWorld>();
    }

    private void Leave()
    {
        this.game.Axis(GameHarness.RightTrigger, 0f);
        this.game.Axis(GameHarness.LeftStickX, 0f);
        this.game.Do(() =>
        {
            GameWorld.Player.Deactivate(false);
            BombAvoiderGame.mainScene.ExitScreens(true);
            BombAvoiderGame.mainScene.AddScreen(new MainMenuScreen());
        });
    }

    /// <summary>Presses A until no message waits for the player.</summary>
    private void Dismiss()
    {
        int frame = 0;
        this.game.Until(() =>
        {
            frame++;
            this.game.Hold(Buttons.A, frame % 20 < 10);
            return frame % 20 == 10 && GameWorld.Notifications.ActiveCount == 0;
        }, 1200);
        this.game.Hold(Buttons.A, false);
    }

    /// <summary>Waits out the start countdown, after which the car takes the pad.</summary>
    private void WaitForStart()
    {
        this.game.Frames(200);
    }

    /// <summary>Plays the first level with nothing saved for it yet; gives its key.</summary>
    private string PlayUnsavedFirstLevel()
    {
        string key = null;
        this.ToMenu();
        this.game.Do(() =>
        {
            key = OptionsScreen.Reset().MainMenuItems[0].Key;
            OptionsScreen.Reset().GetCurrentSaves().Remove(key);
        });
        this.Play(profile => profile.MainMenuItems[0], GameMode.mPlayMenu);
        return key;
    }

    [Fact]
    public void ALevelDrivenToItsMapEndIsWonAndItsStarsAreSaved()
    {
        string key = this.PlayUnsavedFirstLevel();

        // The car starts facing up; it turns right and drives into the end trigger.
        this.game.Axis(GameHarness.RightTrigger, 1f);
        this.game.Until(() =>
        {
            this.game.Axis(GameHarness.LeftStickX, GameWorld.Player.GetRotation() < 1.4f ? 1f : 0f);
            return GameWorld.IsLevelComplete;
        }, 1200);
        this.game.Axis(GameHarness.RightTrigger, 0f);
        this.game.Axis(GameHarness.LeftStickX, 0f);

        this.game.Until(() => this.game.Screen<GameWorld>() == null && this.game.Screen<MainMenuScreen>() != null, 1500);
        this.game.Do(() => Assert.InRange(OptionsScreen.Reset().GetCurrentSaves()[key].Score, 1, 3));
    }

    [Fact]
    public void AWonLevelEarnsItsAwardWhoseBannerShowsAndStaysAfterARestart()
    {
        // The second level, which no other test wins: its award has index 2.
        Color banner = Color.Transparent;
        this.Play(profile => profile.MainMenuItems[1], GameMode.mPlayMenu);

        // The clear trigger's way to win.
        this.game.Do(() => GameWorld.Player.Finish());
        this.game.Until(() => this.game.Screen<GameWorld>() == null, 1500);
        this.game.Frames(60);
        this.game.Do(() =>
        {
            // The banner slides up at the bottom centre of the frame; this is its right end.
            Color[] pixel = new Color[1];
            FloodedRenderEngine.Drawing.DrawingManager.RenderTargetManager.GetTexture(FloodedRenderEngine.Drawing.RenderTargetInstance.HighRes).GetData(0, new Rectangle(SaveableGameComponent.BaseResolution.X / 2 + 160, SaveableGameComponent.BaseResolution.Y - 5, 1, 1), pixel, 0, 1);
            banner = pixel[0];
        });
        Assert.Equal(new Color(85, 109, 31), banner);

        this.game.Until(() => this.game.Screen<MainMenuScreen>() != null && this.game.Screen<MainMenuScreen>().GetScreenState() == ScreenState.Active);
        // The menu's pages load for a moment first, as a player looks at them.
        this.game.Frames(120);
        this.game.Press(Buttons.B);
        this.game.Until(() => this.game.Screen<TitleScreen>() != null && this.game.Screen<MainMenuScreen>() == null);
        this.game.ToMainMenu();
        this.game.Do(() => Assert.True(MainGame.Hud.IsUnlocked(AchievementId.Award02)));
    }

    [Fact]
    public void TheLevelsWavesBringEnemiesWhoseBombsHurtTheCar()
    {
        this.Play(profile => profile.MainMenuItems[1], GameMode.mPlayMenu, true);

        this.game.Until(() => GameWorld.EnemySpawner.Any(enemy => enemy.IsActive), 1800);
        this.game.Until(() => GameWorld.Player.Health < 100f, 1800);
        this.Leave();
    }

    [Fact]
    public void ADestroyedCarLosesTheLevelWithoutStars()
    {
        string key = this.PlayUnsavedFirstLevel();

        this.game.Do(() => GameWorld.Player.ApplyDamage(100f));

        this.game.Until(() => this.game.Screen<GameWorld>() == null && this.game.Screen<MainMenuScreen>() != null, 600);
        this.game.Do(() => Assert.False(OptionsScreen.Reset().GetCurrentSaves().ContainsKey(key)));
    }

    [Fact]
    public void AStageEndsWithItsScoreRankedOnItsLeaderboard()
    {
        List<SaveSummary> records = null;
        this.ToMenu();
        this.game.Do(() =>
        {
            records = OptionsScreen.Reset().Records[OptionsScreen.Reset().OptionItems[0].Key];
            records.Clear();
            records.Add(new SaveSummary(new HighScoreEntry { PlayerName = "earlier", Score = 3 }));
        });
        this.Play(profile => profile.OptionItems[0], GameMode.Campaign);

        this.game.Do(() =>
        {
            OptionsScreen.SetTarget(7);
            GameWorld.Player.ApplyDamage(100f);
        });

        this.game.Until(() => this.game.Screen<GameWorld>() == null && this.game.Screen<LevelSelectScreen>() != null && this.game.Screen<LevelSelectScreen>().GetScreenState() == ScreenState.Active, 600);
        Assert.Equal(new[] { 7, 3 }, records.Select(record => record.Level));
        Assert.Equal(OptionsScreen.Reset().GamerTag, records[0].Name);
        this.Leave();
    }

    [Fact]
    public void ABlastDamagesAndPushesTheCarInsideItsRadiusOnly()
    {
        this.Play(profile => profile.MainMenuItems[0], GameMode.mPlayMenu);
        Battlefield field = null;
        Vector2 start = Vector2.Zero;
        this.game.Do(() =>
        {
            start = GameWorld.Player.GetPixelPosition();
            field = new Battlefield(new SpriteList());
            field.Spawn(start + new Vector2(300f, 0f), 0f, ProjectileKind.Bomb);
        });
        this.game.Until(() =>
        {
            field.Update(Frame);
            return !field[0].IsActive;
        }, 120);
        this.game.Do(() =>
        {
            Assert.Equal(100f, GameWorld.Player.Health);
            Assert.True(GameWorld.Player.GetPixelVelocity().Length() < 1f);
        });

        float health = 0f;
        Vector2 push = Vector2.Zero;
        this.game.Do(() => field.Spawn(start + new Vector2(48f, 0f), 0f, ProjectileKind.Bomb));
        this.game.Until(() =>
        {
            field.Update(Frame);
            health = GameWorld.Player.Health;
            push = GameWorld.Player.GetPixelVelocity();
            return !field[0].IsActive;
        }, 120);
        Assert.Single(field);
        Assert.InRange(health, 0f, 99f);
        Assert.True(push.X < -50f, "pushed " + push);
        this.Leave();
    }

    [Fact]
    public void APickupHealsTheCarThatTouchesItOnce()
    {
        this.Play(profile => profile.MainMenuItems[0], GameMode.mPlayMenu);
        ActorPool pool = new ActorPool();
        this.game.Do(() =>
        {
            GameWorld.Player.Health = 30f;
            pool.Spawn(GameWorld.Player.GetPixelPosition());
        });
        this.game.Until(() =>
        {
            pool.Update(Frame);
            return !pool[0].IsActive;
        }, 120);
        this.game.Frames(30);
        this.game.Do(() => Assert.Equal(80f, GameWorld.Player.Health));
        this.Leave();
    }

    [Fact]
    public void AGateStopsASlowCarAndShattersForAFastOne()
    {
        this.Play(profile => profile.MainMenuItems[0], GameMode.mPlayMenu);
        this.WaitForStart();
        MovingGate gate = null;
        float gateY = 0f;
        this.game.Do(() =>
        {
            gateY = GameWorld.Player.GetPixelPosition().Y - 200f;
            gate = new MovingGate(new Vector2(GameWorld.Player.GetPixelPosition().X, gateY), true);
            GameWorld.GameObjects.Add(gate);
        });
        this.game.Axis(GameHarness.RightTrigger, 0.5f);
        this.game.Frames(180);
        this.game.Do(() =>
        {
            Assert.True(GameWorld.Player.GetPixelPosition().Y > gateY, "passed the gate");
            Assert.True(gate.IsEnabled);
            GameWorld.Player.Teleport(GameWorld.Player.GetPixelPosition() + new Vector2(0f, 300f), 0f, 0f);
        });
        this.game.Frames(2);
        this.game.Do(() => GameWorld.Player.SetPixelVelocity(new Vector2(0f, -1000f)));
        this.game.Until(() => !gate.IsEnabled && GameWorld.Player.GetPixelPosition().Y < gateY - 100f, 180);
        this.Leave();
    }

    [Fact]
    public void TheCarMovesUnderThrottleAndTurnsWithSteering()
    {
        this.Play(profile => profile.MainMenuItems[0], GameMode.mPlayMenu);
        this.WaitForStart();
        Vector2 start = Vector2.Zero;
        this.game.Do(() => start = GameWorld.Player.GetPixelPosition());
        this.game.Axis(GameHarness.RightTrigger, 1f);
        this.game.Frames(60);
        this.game.Do(() =>
        {
            Assert.True(start.Y - GameWorld.Player.GetPixelPosition().Y > 50f);
            Assert.InRange(GameWorld.Player.GetRotation(), -0.1f, 0.1f);
        });
        this.game.Axis(GameHarness.LeftStickX, 1f);
        this.game.Frames(60);
        this.game.Do(() => Assert.True(GameWorld.Player.GetRotation() > 0.5f));
        this.Leave();
    }

    /// <summary>Opens the pause menu with Start and waits until it has slid in.</summary>
    private void Pause()
    {
        int frame = 0;
        this.game.Until(() =>
        {
            frame++;
            this.game.Hold(Buttons.Start, frame % 30 < 10);
            return this.game.Screen<PauseMenu>() != null;
        }, 300);
        this.game.Hold(Buttons.Start, false);
        this.game.Until(() => this.game.Screen<PauseMenu>().GetScreenState() == ScreenState.Active);
    }

    [Fact]
    public void ThePauseMenuResumesRestartsAndQuits()
    {
        GameWorld world = this.Play(profile => profile.MainMenuItems[0], GameMode.mPlayMenu);
        this.Pause();
        this.game.Press(Buttons.A);
        this.game.Until(() => this.game.Screen<PauseMenu>() == null && world.IsActive());

        this.Pause();
        this.game.Press(Buttons.DPadRight);
        this.game.Press(Buttons.A);
        this.game.Until(() => this.game.Screen<GameWorld>() != world && BombAvoiderGame.mainScene.GetScreenCount() == 1, 600);

        this.Pause();
        this.game.Press(Buttons.DPadRight);
        this.game.Press(Buttons.DPadRight);
        this.game.Press(Buttons.A);
        this.game.Until(() => this.game.Screen<GameWorld>() == null && this.game.Screen<MainMenuScreen>() != null, 600);
    }

    [Fact]
    public void TheSpawnerBuildsTheClassOfEachVehicleModel()
    {
        this.Play(profile => profile.MainMenuItems[0], GameMode.mPlayMenu);
        string[] classes =
        {
            "Bomber", "SnowBomber", "DesertBomber", "BomberPlane", "SnowDoubleBomber", "DesertDoubleBomber",
            "TripleBomberVehicle", "SnowTripleBomber", "DesertBomber2", "BomberEnemy", "DesertQuadBomber",
            "SpaceQuadBomber", "MultiBomber2", "SnowBomberVehicle", "DesertMultiBomber", "MultiBomberEnemy",
            "HeavyBomber", "HelicopterEnemy", "DesertHelicopter", "SnowHelicopter", "SpaceHelicopter",
            "DesertSpeedBomber", "SpeedBomberVehicle", "TripleFormationVehicle", "SnowFormation",
            "DesertFormation", "TripleFormationSpaceVehicle", "HoverJetEnemy", "TankEnemy", "AidPlane2",
            "MinePlaneEntity", "MineSnowAircraft", "MineDesertVehicle", "SpaceMinePlane", "DropOffPlane2",
            "DropOffPlane3", "Helicopter2", "DualEmitterBomber", "BossUfo", "Scout2",
        };
        this.game.Do(() =>
        {
            SpriteList sprites = new SpriteList();
            VehicleSpawner spawner = new VehicleSpawner(sprites, new ActorPool(), new ProjectileList(sprites));
            foreach (VehicleModel model in Enum.GetValues<VehicleModel>())
            {
                spawner.AddVehicle(new Vector2(-100f, -100f), Vector2.UnitX, model, false);
                Assert.Equal(classes[(int)model], spawner[spawner.Count - 1].GetType().Name);
            }
        });
        this.Leave();
    }

    [Fact]
    public void TheBattlefieldBuildsTheBombOfEachKindAndReusesASpentOne()
    {
        this.Play(profile => profile.MainMenuItems[0], GameMode.mPlayMenu);
        (ProjectileKind, string)[] bombs =
        {
            (ProjectileKind.Standard, "StandardBomb"), (ProjectileKind.Heavy, "HeavyBomb"), (ProjectileKind.Mega, "MegaBomb"),
            (ProjectileKind.ShockWave, "ShockWaveBlast"), (ProjectileKind.BlastMine, "BlastMine"), (ProjectileKind.SpikeMine, "SpikeMine"),
            (ProjectileKind.ProximityMine, "ProximityHazard"), (ProjectileKind.Particle, "ParticleHazard"), (ProjectileKind.Blast, "Obstacle"),
        };
        this.game.Do(() =>
        {
            Battlefield field = new Battlefield(new SpriteList());
            foreach ((ProjectileKind kind, string name) in bombs)
            {
                field.Spawn(new Vector2(-500f, -500f), 0f, kind);
                Assert.Equal(name, field[field.Count - 1].GetType().Name);
                int count = field.Count;
                field[count - 1].Deactivate();
                field.Spawn(new Vector2(-500f, -500f), 0f, kind);
                Assert.Equal(count, field.Count);
            }
        });
        this.Leave();
    }
}
