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

    /// <summary>Presses A, as a player lets the messages go, until no message waits for the player.</summary>
    private void Dismiss()
    {
        this.LettingMessagesGo(() => GameWorld.Notifications.ActiveCount == 0, 1200);
    }

    /// <summary>Presses A every third of a second until the condition holds with A up.</summary>
    private void LettingMessagesGo(Func<bool> condition, int frames)
    {
        int frame = 0;
        this.game.Until(() =>
        {
            frame++;
            this.game.Hold(Buttons.A, frame % 20 < 10);
            return frame % 20 >= 10 && condition();
        }, frames);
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

    /// <summary>
    /// Drives the car with the pad, full throttle, steering towards a point, until the condition
    /// holds; then lets go of the pad.
    /// </summary>
    private void DriveTo(Vector2 target, Func<bool> condition, int frames = 1200)
    {
        this.game.Axis(GameHarness.RightTrigger, 1f);
        this.game.Until(() =>
        {
            // The car's rotation is 0 facing up and grows clockwise.
            Vector2 way = target - GameWorld.Player.GetPixelPosition();
            float turn = MathHelper.WrapAngle((float)Math.Atan2(way.X, -way.Y) - GameWorld.Player.GetRotation());
            this.game.Axis(GameHarness.LeftStickX, MathHelper.Clamp(turn * 3f, -1f, 1f));
            return condition();
        }, frames);
        this.game.Axis(GameHarness.RightTrigger, 0f);
        this.game.Axis(GameHarness.LeftStickX, 0f);
    }

    /// <summary>Where the level's map places its nth object of the given class.</summary>
    private static Vector2 Placed(string name, int nth = 0)
    {
        return GameWorld.CurrentMap.MapObjects.Where(mapObject => mapObject.Name == name).ElementAt(nth).MapPosition;
    }

    [Fact]
    public void ALevelDrivenToItsMapEndIsWonAndItsStarsAreSaved()
    {
        string key = this.PlayUnsavedFirstLevel();
        Vector2 start = Vector2.Zero;
        this.game.Do(() =>
        {
            // The level's heading: the first level's car faces left, towards its map end.
            Assert.Equal(OptionsScreen.Reset().MainMenuItems[0].Rotation, GameWorld.Player.GetRotation(), 3);
            start = GameWorld.Player.GetPixelPosition();
        });
        this.WaitForStart();

        // The throttle moves it, the stick turns it.
        this.game.Axis(GameHarness.RightTrigger, 1f);
        this.game.Axis(GameHarness.LeftStickX, 1f);
        this.game.Frames(40);
        this.game.Do(() =>
        {
            Assert.True(start.X - GameWorld.Player.GetPixelPosition().X > 30f);
            Assert.True(GameWorld.Player.GetRotation() > OptionsScreen.Reset().MainMenuItems[0].Rotation + 0.3f);
        });
        this.DriveTo(Placed("MapEndTrigger"), () => GameWorld.IsLevelComplete);

        this.game.Until(() => this.game.Screen<GameWorld>() == null && this.game.Screen<MainMenuScreen>() != null, 1500);
        this.game.Do(() => Assert.InRange(OptionsScreen.Reset().GetCurrentSaves()[key].Score, 1, 3));
    }

    [Fact]
    public void AWonLevelEarnsItsAwardWhoseBannerShowsAndStaysAfterARestart()
    {
        // The second level, which no other test wins: its award has index 2.
        this.Play(profile => profile.MainMenuItems[1], GameMode.mPlayMenu);

        // The clear trigger's way to win.
        this.game.Do(() => GameWorld.Player.Finish());
        this.game.Until(() => this.game.Screen<GameWorld>() == null, 1500);
        // The banner that shows is the award's own.
        this.game.Do(() => Assert.Equal((int)AchievementId.Award02, ((List<int>)typeof(BombAvoider.MessageBanner).GetField("pending", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(MainGame.Hud))[0]));

        this.game.Until(() => this.game.Screen<MainMenuScreen>() != null && this.game.Screen<MainMenuScreen>().GetScreenState() == ScreenState.Active);
        // The menu's pages load for a moment first, as a player looks at them.
        this.game.Frames(120);
        this.game.Press(Buttons.B);
        this.game.Until(() => this.game.Screen<TitleScreen>() != null && this.game.Screen<MainMenuScreen>() == null);
        this.game.ToMainMenu();
        this.game.Do(() => Assert.True(MainGame.Hud.IsUnlocked(AchievementId.Award02)));
    }

    /// <summary>The sound handles that SoundManager keeps alive while they are stopped: the loops.</summary>
    private static int KeptSounds()
    {
        System.Collections.IList sounds = (System.Collections.IList)typeof(SoundManager).GetField("mControlers", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null);
        return sounds.Cast<object>().Count(sound => ((SoundManager.SoundHandle)sound.GetType().GetField("sound").GetValue(sound)).isLooped);
    }

    [Fact]
    public void TheLevelsWavesBringEnemiesWhoseBombsHurtTheCarAndQuittingLeavesNoLoopingSound()
    {
        int kept = 0;
        this.ToMenu();
        this.game.Do(() => kept = KeptSounds());
        this.Play(profile => profile.MainMenuItems[1], GameMode.mPlayMenu, true);

        this.game.Until(() => GameWorld.EnemySpawner.Any(enemy => enemy.IsActive), 1800);
        this.game.Until(() => GameWorld.Player.Health < 100f, 1800);

        this.Pause();
        this.game.Press(Buttons.DPadRight);
        this.game.Press(Buttons.DPadRight);
        this.game.Press(Buttons.A);
        this.game.Until(() => this.game.Screen<GameWorld>() == null && this.game.Screen<MainMenuScreen>() != null, 600);
        this.game.Frames(2);
        this.game.Do(() => Assert.Equal(kept, KeptSounds()));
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
    public void ABombersBlastDamagesAndPushesTheCarInsideItsRadiusOnly()
    {
        this.Play(profile => profile.MainMenuItems[0], GameMode.mPlayMenu);
        this.WaitForStart();
        Vector2 start = Vector2.Zero;
        // A bomber drops its bomb as it nears the point it is sent to: here 500 px from the car.
        this.game.Do(() =>
        {
            start = GameWorld.Player.GetPixelPosition();
            GameWorld.EnemySpawner.AddVehicle(start + new Vector2(0f, -900f), start + new Vector2(0f, -400f), VehicleModel.SingleBomber);
        });
        this.game.Until(() => GameWorld.EnemySpawner[0].IsDone, 600);
        this.game.Frames(120);
        this.game.Do(() =>
        {
            Assert.Equal(100f, GameWorld.Player.Health);
            Assert.True(GameWorld.Player.GetPixelVelocity().Length() < 1f);
        });

        // One sent to a point just past the car drops it beside the car.
        float health = 100f;
        Vector2 push = Vector2.Zero;
        this.game.Do(() => GameWorld.EnemySpawner.AddVehicle(start + new Vector2(900f, 0f), start + new Vector2(-90f, 0f), VehicleModel.SingleBomber));
        this.game.Until(() =>
        {
            health = GameWorld.Player.Health;
            push = Vector2.Max(push, -GameWorld.Player.GetPixelVelocity());
            return health < 100f;
        }, 600);
        this.game.Frames(5);
        this.game.Do(() => push = Vector2.Max(push, -GameWorld.Player.GetPixelVelocity()));
        Assert.InRange(health, 0f, 99f);
        Assert.True(push.X > 50f, "pushed " + push);
        this.Leave();
    }

    [Fact]
    public void TheAidPlanesPickupHealsTheCarThatTouchesItOnce()
    {
        this.Play(profile => profile.MainMenuItems[0], GameMode.mPlayMenu);
        this.WaitForStart();
        this.game.Do(() =>
        {
            GameWorld.Player.Health = 30f;
            GameWorld.EnemySpawner.AddVehicle(GameWorld.Player.GetPixelPosition() + new Vector2(0f, -900f), GameWorld.Player.GetPixelPosition(), VehicleModel.AidPlane);
        });
        this.game.Until(() => GameWorld.Player.Health > 30f, 600);
        this.game.Frames(60);
        this.game.Do(() => Assert.Equal(80f, GameWorld.Player.Health));
        this.Leave();
    }

    [Fact]
    public void AMapsSpawnTriggerBringsItsBombersWhenTheCarTouchesIt()
    {
        this.Play(profile => profile.MainMenuItems[0], GameMode.mPlayMenu);
        this.WaitForStart();
        Func<int> bombers = () => GameWorld.EnemySpawner.Count(enemy => enemy.IsActive && enemy.Vehicle == VehicleModel.SingleBomber);
        this.game.Frames(60);
        this.game.Do(() => Assert.Equal(0, bombers()));

        this.DriveTo(Placed("SpawnTriggerFilter"), () => bombers() > 0);
        this.game.Do(() => Assert.Equal(2, bombers()));
        this.Leave();
    }

    [Fact]
    public void AMapsGateStopsASlowCarAndABoostingCarShattersIt()
    {
        // The sixth level's door, to punch through.
        this.Play(profile => profile.MainMenuItems[5], GameMode.mPlayMenu);
        this.WaitForStart();
        MovingGate gate = null;
        float gateX = 0f;
        this.game.Do(() =>
        {
            gate = GameWorld.GameObjects.OfType<MovingGate>().Single();
            gateX = Placed("MovingGate").X;
        });
        this.game.Axis(GameHarness.RightTrigger, 0.4f);
        this.game.Frames(240);
        this.game.Axis(GameHarness.RightTrigger, 0f);
        this.game.Do(() =>
        {
            Assert.True(GameWorld.Player.GetPixelPosition().X > gateX, "passed the gate");
            Assert.True(gate.IsEnabled);
        });

        // Back up, then boost into it.
        this.game.Axis(GameHarness.LeftTrigger, 1f);
        this.game.Frames(90);
        this.game.Axis(GameHarness.LeftTrigger, 0f);
        this.game.Frames(60);
        this.game.Do(() => GameWorld.Player.NitroCharge = 1f);
        this.game.Hold(Buttons.X, true);
        this.game.Axis(GameHarness.RightTrigger, 1f);
        // The debris as it first flies.
        List<Vector2> debris = new List<Vector2>();
        this.game.Until(() =>
        {
            if (debris.Count == 0)
            {
                foreach (TileParticle piece in (EffectPool)typeof(MovingGate).GetField("effects", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(gate))
                {
                    debris.Add((Vector2)typeof(TileParticle).GetField("position", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(piece));
                }
            }
            return !gate.IsEnabled && GameWorld.Player.GetPixelPosition().X < gateX - 100f;
        }, 300);
        this.game.Hold(Buttons.X, false);
        // It is spread along the gate, which is not rotated: along X.
        Assert.True(debris.Max(piece => piece.X) - debris.Min(piece => piece.X) > 2f * (debris.Max(piece => piece.Y) - debris.Min(piece => piece.Y)));
        this.Leave();
    }

    [Fact]
    public void TheBossLevelsTriggersBringTheBossWhoseFinaleEndsInTheCredits()
    {
        this.Play(profile => profile.MainMenuItems[21], GameMode.mPlayMenu);
        this.WaitForStart();
        // The first trigger calls in the cannon helicopter, which lands on the car with its cargo.
        this.DriveTo(Placed("SpawnTriggerFilter"), () => GameWorld.EnemySpawner.Any(enemy => enemy.IsActive && enemy is Helicopter2));
        this.LettingMessagesGo(() => GameWorld.Da, 1200);
        // The second brings the boss, whose finale, once it is seen, ends in the credits.
        this.DriveTo(Placed("SpawnTriggerFilter", 1), () => GameWorld.EnemySpawner.Any(enemy => enemy.IsActive && enemy is BossUfo));
        this.LettingMessagesGo(() => this.game.Screen<CreditsScreen>() != null && this.game.Screen<CreditsScreen>().GetScreenState() == ScreenState.Active, 3600);
        this.game.Press(Buttons.B);
        this.game.Until(() => this.game.Screen<CreditsScreen>() == null, 600);
    }

    [Fact]
    public void AFormationFliesFromWhereItSpawnsAndARouteKeptOnOneTargetIsFound()
    {
        this.Play(profile => profile.MainMenuItems[0], GameMode.mPlayMenu);
        this.WaitForStart();
        System.Reflection.BindingFlags hidden = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
        TripleFormationVehicle formation = null;
        this.game.Do(() =>
        {
            GameWorld.EnemySpawner.AddVehicle(GameWorld.Player.GetPixelPosition() + new Vector2(0f, -900f), GameWorld.Player.GetPixelPosition(), VehicleModel.TripleFormation);
            formation = GameWorld.EnemySpawner.OfType<TripleFormationVehicle>().Single();
        });
        this.game.Frames(10);
        this.game.Do(() =>
        {
            Vector2 position = (Vector2)typeof(Turret).GetField("Position", hidden).GetValue(formation);
            Assert.All((Vector2[])typeof(TripleFormationVehicle).GetField("TrailPoints", hidden).GetValue(formation), point => Assert.InRange(Vector2.Distance(point, position), 0f, 150f));
        });

        // A route to a tile by the map's far corner, asked for again each frame while it is searched.
        PathFinder finder = null;
        this.game.Do(() => finder = new PathFinder());
        this.game.Until(() =>
        {
            finder.SetTarget(new Point(1, 1));
            return finder.Advance(Frame);
        }, 600);
        this.game.Do(() => Assert.Equal(new Vector2(GameWorld.CurrentMap.TileSize.X, GameWorld.CurrentMap.TileSize.Y) * 1.5f, finder.waypoints.Last()));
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
    public void TheBattlefieldReusesASpentBombOfTheSameKind()
    {
        this.Play(profile => profile.MainMenuItems[0], GameMode.mPlayMenu);
        this.game.Do(() =>
        {
            Battlefield field = new Battlefield(new SpriteList());
            field.Spawn(new Vector2(-500f, -500f), 0f, ProjectileKind.Standard);
            field[0].Deactivate();
            field.Spawn(new Vector2(-500f, -500f), 0f, ProjectileKind.Standard);
            Assert.Single(field);
            Assert.True(field[0].IsActive);
        });
        this.Leave();
    }
}
