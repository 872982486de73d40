using System;
using System.IO;
using System.Linq;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

// The game and the sound bank are the process's own statics: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The tests that need the running game share it: one BombAvoiderGame, started as Program starts
/// it, on a thread of its own, under the display that xvfb-run gives. Where no pad exists, SDL's
/// virtual joystick acts as one (Xbox layout), as a player's pad would.
/// </summary>
[CollectionDefinition("Game")]
public class GameCollection : ICollectionFixture<GameHarness>
{
}

public sealed class GameHarness : IDisposable
{
	public const int LeftStickX = VirtualPad.LeftStickX, LeftStickY = VirtualPad.LeftStickY, LeftTrigger = VirtualPad.LeftTrigger, RightTrigger = VirtualPad.RightTrigger;

	public readonly string StorageRoot = Path.Combine(Path.GetTempPath(), "bombavoider-tests-" + Guid.NewGuid().ToString("N"));

	public BombAvoiderGame Game;

	private VirtualPad pad;

	/// <summary>Each screen type that has been on top, in the order the game opened them.</summary>
	public readonly System.Collections.Generic.List<string> Seen = new System.Collections.Generic.List<string>();

	private Func<bool> step;

	private Exception failure;

	private readonly AutoResetEvent stepDone = new AutoResetEvent(false);

	private readonly Thread thread;

	public GameHarness()
	{
		Environment.SetEnvironmentVariable("XNA_STORAGE_ROOT", this.StorageRoot);
		ManualResetEvent started = new ManualResetEvent(false);
		this.thread = new Thread(() =>
		{
			this.Game = new BombAvoiderGame();
			this.pad = new VirtualPad();
			this.Game.Components.Add(new Driver(this));
			started.Set();
			try
			{
				this.Game.Run();
			}
			catch (Exception e)
			{
				this.failure = e;
			}
		});
		this.thread.Start();
		started.WaitOne();
	}

	/// <summary>
	/// Runs step inside the game's Update, once a frame, until it returns true; fails the test
	/// when it throws or has not returned true within the given frames.
	/// </summary>
	public void Until(Func<bool> condition, int frames = 1800)
	{
		int left = frames;
		this.failure = null;
		this.step = () => condition() || --left < 0;
		while (!this.stepDone.WaitOne(1000) && this.thread.IsAlive)
		{
		}
		if (this.failure != null)
		{
			throw new Exception("The game failed while a test waited on it.", this.failure);
		}
		Assert.True(this.thread.IsAlive, "The game has ended.");
		Assert.True(left >= 0, "The game did not get there in " + frames + " frames; it showed " + string.Join(", ", this.Seen) + ".");
	}

	/// <summary>Runs one action inside the game's Update.</summary>
	public void Do(Action action)
	{
		Until(() => { action(); return true; });
	}

	public void Frames(int frames)
	{
		int left = frames;
		Until(() => --left <= 0, frames + 1);
	}

	public void Hold(Buttons button, bool down)
	{
		this.pad.Hold(button, down);
	}

	/// <summary>
	/// Presses and releases a button, a sixth of a second each, as a player does: when the game
	/// runs behind, several updates share one reading of the pad.
	/// </summary>
	public void Press(Buttons button)
	{
		Hold(button, true);
		Frames(10);
		Hold(button, false);
		Frames(10);
	}

	/// <summary>Sets a stick or trigger axis, from -1 to 1 (triggers 0 to 1).</summary>
	public void Axis(int axis, float value)
	{
		this.pad.Axis(axis, value);
	}

	/// <summary>
	/// Brings the game to the main menu as a player does: Start on the title screen signs in a
	/// local profile, picks storage and loads the profile; the menu then loads and slides in.
	/// </summary>
	public void ToMainMenu()
	{
		// Start is pressed once a second until the menu is up: the title takes input only once
		// faded in, and the first press signs in, the next one goes on.
		int frame = 0;
		Until(() =>
		{
			if (Screen<MainMenuScreen>() != null)
			{
				return true;
			}
			frame++;
			Hold(Buttons.Start, frame % 60 < 10);
			return false;
		}, 3600);
		// Released before the menu takes input, or Start would choose its selected button.
		Hold(Buttons.Start, false);
		Until(() => Screen<MainMenuScreen>().GetScreenState() == ScreenState.Active);
		// The menu's pages go on loading on worker threads for a moment, as a player looks at it.
		Frames(120);
	}

	public T Screen<T>() where T : GameScreen
	{
		return BombAvoiderGame.mainScene == null ? null : BombAvoiderGame.mainScene.GetScreens().OfType<T>().LastOrDefault();
	}

	public void Dispose()
	{
		this.step = () => { this.Game.Exit(); return true; };
		this.stepDone.WaitOne(10000);
		this.thread.Join(10000);
		if (Directory.Exists(this.StorageRoot))
		{
			Directory.Delete(this.StorageRoot, true);
		}
	}

	private sealed class Driver : GameComponent
	{
		private readonly GameHarness harness;

		public Driver(GameHarness harness) : base(harness.Game)
		{
			this.harness = harness;
		}

		public override void Update(GameTime gameTime)
		{
			GameScreen top = BombAvoiderGame.mainScene == null ? null : BombAvoiderGame.mainScene.GetScreens().LastOrDefault();
			if (top != null && (this.harness.Seen.Count == 0 || this.harness.Seen[this.harness.Seen.Count - 1] != top.GetType().Name))
			{
				this.harness.Seen.Add(top.GetType().Name);
			}
			Func<bool> current = this.harness.step;
			if (current == null)
			{
				return;
			}
			bool done;
			try
			{
				done = current();
			}
			catch (Exception e)
			{
				this.harness.failure = e;
				done = true;
			}
			if (done)
			{
				this.harness.step = null;
				this.harness.stepDone.Set();
			}
		}
	}
}
