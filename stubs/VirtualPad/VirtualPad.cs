// Stand-in for a gamepad (Xbox layout), where none exists: SDL's virtual joystick, driven by the
// tests or, in the game started by README.md's command, by the moves written to a FIFO.
using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using Microsoft.Xna.Framework.Input;

/// <summary>
/// SDL's virtual joystick, which MonoGame reports as a connected Xbox pad: the stand-in for a pad
/// where none exists. It lives in the game's own process, as SDL's devices do.
/// </summary>
public sealed class VirtualPad
{
	[DllImport("libSDL2-2.0.so.0")]
	private static extern int SDL_JoystickAttachVirtual(int type, int axes, int buttons, int hats);

	[DllImport("libSDL2-2.0.so.0")]
	private static extern IntPtr SDL_JoystickOpen(int index);

	[DllImport("libSDL2-2.0.so.0")]
	private static extern int SDL_JoystickSetVirtualButton(IntPtr joystick, int button, byte value);

	[DllImport("libSDL2-2.0.so.0")]
	private static extern int SDL_JoystickSetVirtualAxis(IntPtr joystick, int axis, short value);

	[DllImport("libSDL2-2.0.so.0")]
	private static extern uint SDL_WasInit(uint flags);

	/// <summary>SDL's game-controller order of the pad's buttons.</summary>
	private static readonly Buttons[] Order =
	{
		Buttons.A, Buttons.B, Buttons.X, Buttons.Y, Buttons.Back, Buttons.BigButton, Buttons.Start,
		Buttons.LeftStick, Buttons.RightStick, Buttons.LeftShoulder, Buttons.RightShoulder,
		Buttons.DPadUp, Buttons.DPadDown, Buttons.DPadLeft, Buttons.DPadRight,
	};

	public const int LeftStickX = 0, LeftStickY = 1, LeftTrigger = 4, RightTrigger = 5;

	private readonly IntPtr joystick;

	/// <summary>Attaches the pad; SDL's joysticks must be running (the game has started).</summary>
	public VirtualPad()
	{
		this.joystick = SDL_JoystickOpen(SDL_JoystickAttachVirtual(1, 6, Order.Length, 0));
	}

	public void Hold(Buttons button, bool down)
	{
		SDL_JoystickSetVirtualButton(this.joystick, Array.IndexOf(Order, button), (byte)(down ? 1 : 0));
	}

	/// <summary>Sets a stick or trigger axis, from -1 to 1 (triggers 0 to 1).</summary>
	public void Axis(int axis, float value)
	{
		// SDL reads a trigger from released at -32768 to pressed at 32767.
		int raw = axis == LeftTrigger || axis == RightTrigger ? (int)(value * 65535f) - 32768 : (int)(value * 32767f);
		// SDL's stick Y grows downwards; XNA's grows upwards.
		SDL_JoystickSetVirtualAxis(this.joystick, axis, (short)(axis == LeftStickY ? -raw : raw));
	}

	/// <summary>
	/// Waits on a thread of its own until the game has started SDL's joysticks, attaches the pad,
	/// then carries out each line written to the given file (a FIFO, made with mkfifo):
	/// "hold A", "release A", "press Start", "axis 5 1" (axis number, value).
	/// </summary>
	public static void DriveFrom(string path)
	{
		Thread thread = new Thread(() =>
		{
			while (SDL_WasInit(0x200) == 0)
			{
				Thread.Sleep(100);
			}
			VirtualPad pad = new VirtualPad();
			Console.WriteLine("virtual pad attached; reading " + path);
			Thread watcher = new Thread(() =>
			{
				// Tells each screen that comes on top, so whoever writes the moves knows where the game is.
				// This assembly does not reference the game: BombAvoiderGame.mainScene.GetScreens() by name.
				FieldInfo scene = Assembly.GetEntryAssembly().GetType("BombAvoiderGame").GetField("mainScene");
				MethodInfo getScreens = scene.FieldType.GetMethod("GetScreens");
				string shown = null;
				while (true)
				{
					Thread.Sleep(100);
					object[] screens = new object[0];
					try
					{
						// The game's own thread changes the list meanwhile: a copy taken as it grows fails.
						object manager = scene.GetValue(null);
						screens = manager == null ? screens : (object[])getScreens.Invoke(manager, BindingFlags.DoNotWrapExceptions, null, null, null);
					}
					catch (ArgumentException)
					{
					}
					string top = screens.Length == 0 || screens[screens.Length - 1] == null ? null : screens[screens.Length - 1].GetType().Name;
					if (top != null && top != shown)
					{
						shown = top;
						Console.WriteLine("screen " + top);
					}
				}
			});
			watcher.IsBackground = true;
			watcher.Start();
			while (true)
			{
				foreach (string line in File.ReadLines(path))
				{
					string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
					if (words.Length == 3 && words[0] == "axis")
					{
						pad.Axis(int.Parse(words[1]), float.Parse(words[2], System.Globalization.CultureInfo.InvariantCulture));
					}
					else if (words.Length == 2)
					{
						Buttons button = Enum.Parse<Buttons>(words[1]);
						pad.Hold(button, words[0] != "release");
						if (words[0] == "press")
						{
							Thread.Sleep(400);
							pad.Hold(button, false);
						}
					}
				}
			}
		});
		thread.IsBackground = true;
		thread.Start();
	}
}

/// <summary>
/// With DOTNET_STARTUP_HOOKS naming this assembly and VIRTUAL_PAD naming a FIFO, the game started
/// by the README's command gets the virtual pad (see README, "Playing without a pad").
/// </summary>
public static class StartupHook
{
	public static void Initialize()
	{
		// The variables reach `dotnet run` itself too; only the game gets the pad.
		string path = Environment.GetEnvironmentVariable("VIRTUAL_PAD");
		if (path != null && Assembly.GetEntryAssembly().GetName().Name == "BombAvoider")
		{
			VirtualPad.DriveFrom(path);
		}
	}
}
