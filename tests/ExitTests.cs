using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;

/// <summary>
/// Exit ends the game's process, so it is tried on the game started as its own program, with the
/// virtual pad driven through a FIFO as the README tells a player.
/// </summary>
public class ExitTests
{
	private readonly string storage = Path.Combine(Path.GetTempPath(), "bombavoider-exit-" + Guid.NewGuid().ToString("N"));

	private readonly List<string> output = new List<string>();

	[Fact]
	public void ExitOnTheTitlePageEndsTheGameAndSavesAndTheNextStartFindsTheProfile()
	{
		try
		{
			this.StartThenExit();
			string profile = Directory.GetFiles(this.storage, "68829356", SearchOption.AllDirectories).Single();
			// A contrast that no fresh profile has, as a player's own setting (after the two volumes).
			using (FileStream file = File.OpenWrite(profile))
			{
				file.Position = 14;
				file.Write(BitConverter.GetBytes(0.8f), 0, 4);
			}

			DateTime edited = File.GetLastWriteTimeUtc(profile);
			Thread.Sleep(1000);

			this.StartThenExit();
			Assert.True(File.GetLastWriteTimeUtc(profile) > edited, "Exit did not save.");
			Assert.Equal(0.8f, BitConverter.ToSingle(File.ReadAllBytes(profile), 14));
		}
		finally
		{
			Directory.Delete(this.storage, true);
		}
	}

	/// <summary>Starts the game, goes from the title to the main menu, then to the title page's Exit.</summary>
	private void StartThenExit()
	{
		string pad = Path.Combine(Path.GetTempPath(), "bombavoider-pad-" + Guid.NewGuid().ToString("N"));
		Process.Start("mkfifo", pad).WaitForExit();
		string game = typeof(BombAvoiderGame).Assembly.Location;
		ProcessStartInfo start = new ProcessStartInfo("dotnet", "\"" + game + "\"") { WorkingDirectory = Path.GetDirectoryName(game), RedirectStandardOutput = true };
		start.Environment["DOTNET_STARTUP_HOOKS"] = typeof(VirtualPad).Assembly.Location;
		start.Environment["VIRTUAL_PAD"] = pad;
		start.Environment["XNA_STORAGE_ROOT"] = this.storage;
		lock (this.output)
		{
			this.output.Clear();
		}
		using (Process process = Process.Start(start))
		{
			process.OutputDataReceived += (sender, e) => { lock (this.output) { this.output.Add(e.Data); } };
			process.BeginOutputReadLine();
			try
			{
				// Opening the FIFO waits for the game's pad to open it too.
				using (StreamWriter moves = new StreamWriter(pad) { AutoFlush = true })
				{
					// Start signs in and goes on, once the title has faded in.
					for (int i = 0; i < 60 && !this.Shown("MainMenuScreen"); i++)
					{
						moves.WriteLine("press Start");
						Thread.Sleep(1000);
					}
					Assert.True(this.Shown("MainMenuScreen"), "no main menu: " + string.Join(", ", this.output));
					// The pages load for a moment. A new game opens on the play page; right goes
					// through a page's buttons, then on to the next page's first. The title page's
					// buttons stand two a row, Exit last.
					Thread.Sleep(4000);
					foreach (string move in new[] { "DPadRight", "DPadRight", "DPadRight", "DPadDown", "DPadRight", "A" })
					{
						moves.WriteLine("press " + move);
						Thread.Sleep(1000);
					}
				}
				Assert.True(process.WaitForExit(60000), "the game did not end: " + string.Join(", ", this.output));
			}
			finally
			{
				if (!process.HasExited)
				{
					process.Kill();
				}
				File.Delete(pad);
			}
		}
	}

	private bool Shown(string screen)
	{
		lock (this.output)
		{
			return this.output.Contains("screen " + screen);
		}
	}
}
