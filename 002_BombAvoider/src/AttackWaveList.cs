/*
 * Builds and runs the timed enemy waves for one map. The list holds one WaveGroup per wave and is
 * filled in the constructor from the level name; when GameWorld.xb equals GameMode.a it is filled
 * from the map name instead, and Tick appends a generated group before each new wave. Tick is
 * called every frame with a VehicleSpawner. While the current group still has vehicles to release,
 * Tick passes due entries to SpawnVehicles; once all are out, it waits for the spawner to empty or
 * SpawnTimer to run out, then runs a four-second GroupTimer countdown before moving
 * OptionsScreen's selected index to the next group. SpawnVehicles chooses start and end points by
 * model id, using the static SpawnZones lanes, VehicleSpawner.FormationPoints, PickEdgePosition,
 * or a ring around the player. SpawnZones and AvailableZones are static and rebuilt by the
 * constructor from GameWorld.CurrentMap, so the map must be loaded before an instance is built.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using BombAvoider;

/// <summary>
/// Item i of this list is wave i. The current wave's position is not stored here: it is read and
/// advanced through OptionsScreen.GetSelectedIndex, SelectedIndex and SetSelectedIndex.
/// </summary>
internal sealed class AttackWaveList : List<WaveGroup>
{
	/// <summary>
	/// Compared with CurrentMap.MapType. On this map type, running past the last group resets the
	/// counters and clears the list instead of taking the end path, and the fallback spawn branch
	/// places vehicles around the player rather than outside the map edges.
	/// </summary>
	private const BombAvoiderData.MapTypes LoopingMapType = (BombAvoiderData.MapTypes)14;

	/// <summary>
	/// Counts down by the frame time on every Tick. Each new wave sets it to that group's MaxLimit.
	/// Once it drops below zero, the between-waves phase starts even if vehicles from the current
	/// wave are still alive.
	/// </summary>
	public static float SpawnTimer;

	/// <summary>
	/// Seconds since the current wave started, reset to 0 at every wave start. SpawnVehicles
	/// compares it with each entry's Speed to decide which entries are due.
	/// </summary>
	public float ElapsedTime;

	/// <summary>
	/// Between-waves countdown. It is decremented only inside the between-waves branch of Tick and
	/// is set back to 4 at each group change, so a value of exactly 4 marks the first frame of a
	/// countdown.
	/// </summary>
	public static float GroupTimer;

	/// <summary>
	/// Total vehicles the current group will release, taken from WaveGroup.TotalSize at wave start.
	/// While SpawnedCount is below it, Tick stays on the feeding path.
	/// </summary>
	public int TargetSpawnCount;

	/// <summary>
	/// Non-support vehicles released so far in the current wave. Overflow (support) spawns are not
	/// counted here.
	/// </summary>
	public int SpawnedCount;

	/// <summary>
	/// Each entry is a two-point lane that lies 100 px outside the map at both ends. Lane vehicles
	/// enter at one end and head for the other.
	/// </summary>
	public static List<Vector2[]> SpawnZones;

	/// <summary>
	/// Indices into SpawnZones not yet used in the current group. It is refilled with every index
	/// by the constructor and at each group change, and entries are removed as lane vehicles take
	/// them.
	/// </summary>
	public static List<int> AvailableZones;

	/// <summary>
	/// Pixel distance checked in four directions around a random destination before it is accepted.
	/// </summary>
	private int spawnClearance;

	/// <summary>
	/// Hint text for the level. Only the campaign branch of the constructor assigns it; it is empty
	/// for unmatched level names and levels without a hint.
	/// </summary>
	public string HintText;

	/// <summary>
	/// Earliest Speed among entries of the current group that still have Slot left. It is
	/// float.MaxValue when nothing is pending, so the feeding path of Tick never fires on time
	/// alone.
	/// </summary>
	private float nextSpawnTime;

	/// <summary>
	/// Reads GameWorld.CurrentMap dimensions, so a map must already be loaded. Building a new
	/// instance also replaces the shared SpawnZones and AvailableZones lists.
	/// </summary>
	public AttackWaveList(string levelName)
	{
		this.TargetSpawnCount = 0;
		this.SpawnedCount = 0;
		this.ElapsedTime = 0f;
		this.spawnClearance = 18;
		// Four lanes: the top-left to bottom-right diagonal, the top-right to bottom-left
		// diagonal, a vertical line through the map's centre x, and a horizontal line through its
		// centre y. For a 50×40 tile map with 32 px tiles (1600×1280 px), lane 0 runs from
		// (-100,-100) to (1700,1380) and lane 2 from (800,-100) to (800,1380).
		AttackWaveList.SpawnZones = new List<Vector2[]>();
		AttackWaveList.SpawnZones.Add(new Vector2[]
		{
			new Vector2(-100f, -100f),
			new Vector2((float)(GameWorld.CurrentMap.MapDimensions.X * GameWorld.CurrentMap.TileSize.X + 100), (float)(GameWorld.CurrentMap.MapDimensions.Y * GameWorld.CurrentMap.TileSize.Y + 100))
		});
		AttackWaveList.SpawnZones.Add(new Vector2[]
		{
			new Vector2((float)(GameWorld.CurrentMap.MapDimensions.X * GameWorld.CurrentMap.TileSize.X + 100), -100f),
			new Vector2(-100f, (float)(GameWorld.CurrentMap.MapDimensions.Y * GameWorld.CurrentMap.TileSize.Y + 100))
		});
		AttackWaveList.SpawnZones.Add(new Vector2[]
		{
			new Vector2((float)GameWorld.CurrentMap.MapDimensions.X * (float)GameWorld.CurrentMap.TileSize.X * 0.5f, -100f),
			new Vector2((float)GameWorld.CurrentMap.MapDimensions.X * (float)GameWorld.CurrentMap.TileSize.X * 0.5f, (float)(GameWorld.CurrentMap.MapDimensions.Y * GameWorld.CurrentMap.TileSize.Y + 100))
		});
		AttackWaveList.SpawnZones.Add(new Vector2[]
		{
			new Vector2(-100f, (float)GameWorld.CurrentMap.MapDimensions.Y * (float)GameWorld.CurrentMap.TileSize.Y * 0.5f),
			new Vector2((float)(GameWorld.CurrentMap.MapDimensions.X * GameWorld.CurrentMap.TileSize.X + 100), (float)GameWorld.CurrentMap.MapDimensions.Y * (float)GameWorld.CurrentMap.TileSize.Y * 0.5f)
		});
		// At construction every lane is free, so the first lane vehicles of a group get distinct
		// lanes until all four are taken.
		AttackWaveList.AvailableZones = new List<int>();
		for (int l = 0; l < AttackWaveList.SpawnZones.Count; l++)
		{
			AttackWaveList.AvailableZones.Add(l);
		}
		// This branch keys its opening group on the lower-cased map name, not on levelName. It
		// builds only one group; Tick appends each later group just before the wave that uses it.
		if (GameWorld.xb == GameMode.a)
		{
			Animator u = new MenuPanel("bossattack", 8f, MenuPanel.InfoStyle.a);
			u.AddSprite(GameWorld.Camera.ScreenCenter + new Vector2(75f, 85f), OptionsScreen.DeepMaterial.GetTileByName("book").SourceRectangle, true, OptionsScreen.DeepMaterial.Texture);
			GameWorld.Notifications.Add(u);
			WaveGroup group = new WaveGroup();
			string text = GameWorld.CurrentMap.Name.ToLower();
			// The checks are substring tests taken in order, and the first match wins. A name that
			// matches none of them leaves the group empty, but the group is still added.
			if (text.Contains("level2"))
			{
				group.AddItem(new VehicleSpawn(1, VehicleModel.DoubleBomberDesert));
				group.AddItem(new VehicleSpawn(1, 45f, VehicleModel.DoubleBomberDesert));
			}
			else
			{
				if (text.Contains("level3"))
				{
					group.AddItem(new VehicleSpawn(1, VehicleModel.TripleBomberDesert));
					group.AddItem(new VehicleSpawn(1, 45f, VehicleModel.TripleBomberDesert));
				}
				else
				{
					if (text.Contains("level4"))
					{
						group.AddItem(new VehicleSpawn(1, VehicleModel.QuadBomberDesert));
						group.AddItem(new VehicleSpawn(1, 45f, VehicleModel.QuadBomberDesert));
					}
					else
					{
						if (text.Contains("level5"))
						{
							group.AddItem(new VehicleSpawn(1, VehicleModel.SpeedBomberSpace));
							group.AddItem(new VehicleSpawn(1, 45f, VehicleModel.SpeedBomberSpace));
						}
					}
				}
			}
			// Whatever the map, this branch leaves exactly one group in the list.
			base.Add(group);
		}
		else
		{
			this.HintText = string.Empty;
			string text2;
			// A null or unmatched levelName adds no groups and no notifications and leaves
			// HintText empty. With no groups, the Count > 0 guard in Tick keeps it idle.
			if ((text2 = levelName) != null)
			{
				Animator panel;
				Animator button;
				WaveGroup group;
				switch (text2)
				{
					// Levels with no WaveGroup, such as this one, only queue notifications and a
					// hint. Tick then does nothing for them, because the list stays empty.
					case "level1":
						panel = new MenuPanel("mission1Greece", 10f, MenuPanel.InfoStyle.a);
						GameWorld.Notifications.Add(panel);
						this.HintText = "We have to detect planes near the Granite Mansion. We need to destroy the two bombers circling here. \n\nFollow the arrow around the screen to find hidden bombers, then back to the haven.";
						OptionsScreen.HasLoaded = true;
						break;
					case "level2":
						panel = new MenuPanel("b1dodgebomb", 10f, MenuPanel.InfoStyle.a);
						GameWorld.Notifications.Add(panel);
						if (GameWorld.qa)
						{
							button = new MenuButton("Greenland_mission", 1.8f, MenuButton.ButtonKind.b);
							GameWorld.Notifications.Add(button);
						}
						this.HintText = "We will not leave this place until all bombers are destroyed!";
						// Three groups that grow from one vehicle to three. The groups are added
						// in play order, because Tick walks the list by index.
						group = new WaveGroup();
						group.AddItem(new VehicleSpawn(1, 0f, VehicleModel.SingleBomberOwn));
						base.Add(group);
						group = new WaveGroup();
						group.AddItem(new VehicleSpawn(1, 0f, VehicleModel.SingleBomberOwn));
						group.AddItem(new VehicleSpawn(1, 15f, VehicleModel.SingleBomberOwn));
						base.Add(group);
						group = new WaveGroup();
						group.AddItem(new VehicleSpawn(1, 0f, VehicleModel.SingleBomberOwn));
						group.AddItem(new VehicleSpawn(1, 15f, VehicleModel.SingleBomberOwn));
						group.AddItem(new VehicleSpawn(1, 25f, VehicleModel.SingleBomberOwn));
						base.Add(group);
						break;
					case "level3":
						panel = new MenuPanel("b1thiefA", 9f, MenuPanel.InfoStyle.a);
						GameWorld.Notifications.Add(panel);
						if (GameWorld.qa)
						{
							button = new MenuButton("speak_no_more_alt", 3.5f, MenuButton.ButtonKind.b);
							GameWorld.Notifications.Add(button);
						}
						this.HintText = "There must be more bombers there. Let's go to the mansion and find out.";
						break;
					case "level4":
						panel = new MenuPanel("b1moledown", 8f, MenuPanel.InfoStyle.a);
						GameWorld.Notifications.Add(panel);
						if (GameWorld.qa)
						{
							button = new MenuButton("speak_no_more_alt", 1.8f, MenuButton.ButtonKind.b);
							GameWorld.Notifications.Add(button);
						}
						this.HintText = "There must be something going on here. Let's sneak our way around the mansion and find out.";
						group = new WaveGroup();
						group.AddItem(new VehicleSpawn(2, 0f, VehicleModel.SingleBomber));
						group.AddItem(new VehicleSpawn(1, 15f, VehicleModel.SingleBomber));
						base.Add(group);
						group = new WaveGroup();
						group.AddItem(new VehicleSpawn(2, 0f, VehicleModel.SingleBomber));
						group.AddItem(new VehicleSpawn(2, 15f, VehicleModel.SingleBomber));
						base.Add(group);
						group = new WaveGroup();
						// Overflow entries are not part of the group's own feed. Tick releases
						// them as support vehicles at the start of the countdown that precedes
						// this group, and they do not count toward SpawnedCount.
						group.Overflow.Add(new VehicleSpawn(1, VehicleModel.AidPlane));
						group.AddItem(new VehicleSpawn(3, 0f, VehicleModel.SingleBomber));
						group.AddItem(new VehicleSpawn(1, 0f, VehicleModel.TripleBomber));
						group.AddItem(new VehicleSpawn(1, 15f, VehicleModel.TripleBomber));
						base.Add(group);
						break;
					case "level5":
						panel = new MenuPanel("b1thiefC", 10f, MenuPanel.InfoStyle.a);
						GameWorld.Notifications.Add(panel);
						this.HintText = "We need to destroy two bombers around museum area. Also look out for planes with mines.";
						break;
					case "level6":
						panel = new MenuPanel("b1thiefB", 13f, MenuPanel.InfoStyle.a);
						GameWorld.Notifications.Add(panel);
						if (GameWorld.qa)
						{
							button = new MenuButton("Greenland_mission", 1.8f, MenuButton.ButtonKind.b);
							GameWorld.Notifications.Add(button);
						}
						this.HintText = "We are approaching to the museum. Let me punch through the door for you.";
						group = new WaveGroup();
						group.AddItem(new VehicleSpawn(3, 0f, VehicleModel.TripleBomber));
						group.AddItem(new VehicleSpawn(2, 15f, VehicleModel.SingleBomber));
						base.Add(group);
						group = new WaveGroup();
						group.AddItem(new VehicleSpawn(2, 0f, VehicleModel.SingleBomber));
						group.AddItem(new VehicleSpawn(2, 0f, VehicleModel.TripleBomber));
						group.AddItem(new VehicleSpawn(2, 30f, VehicleModel.SingleBomber));
						group.AddItem(new VehicleSpawn(2, 30f, VehicleModel.TripleBomber));
						group.Overflow.Add(new VehicleSpawn(1, VehicleModel.AidPlane));
						base.Add(group);
						group = new WaveGroup();
						group.AddItem(new VehicleSpawn(4, 0f, VehicleModel.SingleBomber));
						group.AddItem(new VehicleSpawn(4, 20f, VehicleModel.TripleBomber));
						group.AddItem(new VehicleSpawn(1, 35f, VehicleModel.MultiBomber));
						base.Add(group);
						break;
					case "level7":
						panel = new MenuPanel("b4gran1l", 10f, MenuPanel.InfoStyle.a);
						GameWorld.Notifications.Add(panel);
						if (GameWorld.qa)
						{
							button = new MenuButton("speak_no_more_alt", 3.5f, MenuButton.ButtonKind.b);
							GameWorld.Notifications.Add(button);
						}
						this.HintText = "We need to destroy these bombers in order to secure the path for us.";
						break;
					case "level8":
						panel = new MenuPanel("snow_it", 9f, MenuPanel.InfoStyle.a);
						GameWorld.Notifications.Add(panel);
						if (GameWorld.qa)
						{
							button = new MenuButton("speak_no_more_alt", 3.5f, MenuButton.ButtonKind.b);
							GameWorld.Notifications.Add(button);
						}
						this.HintText = string.Empty;
						break;
					case "level9":
						panel = new MenuPanel("b1vikings1", 8f, MenuPanel.InfoStyle.a);
						GameWorld.Notifications.Add(panel);
						if (GameWorld.qa)
						{
							button = new MenuButton("Greenland_mission", 1.8f, MenuButton.ButtonKind.b);
							GameWorld.Notifications.Add(button);
						}
						this.HintText = "Let's find a way to get to the Kings castle on this island. Please avoid the bombers!";
						group = new WaveGroup();
						group.Overflow.Add(new VehicleSpawn(1, VehicleModel.MineSnowPlane));
						group.AddItem(new VehicleSpawn(3, 0f, VehicleModel.DoubleBomberSnow));
						group.AddItem(new VehicleSpawn(2, 20f, VehicleModel.TripleBomberSnow));
						base.Add(group);
						group = new WaveGroup();
						group.Overflow.Add(new VehicleSpawn(1, VehicleModel.AidPlane));
						group.Overflow.Add(new VehicleSpawn(1, VehicleModel.MineSnowPlane));
						group.AddItem(new VehicleSpawn(2, 0f, VehicleModel.TripleBomberSnow));
						group.AddItem(new VehicleSpawn(3, 15f, VehicleModel.DoubleBomberSnow));
						group.AddItem(new VehicleSpawn(1, 30f, VehicleModel.MultiBomberSnow));
						base.Add(group);
						group = new WaveGroup();
						group.Overflow.Add(new VehicleSpawn(1, VehicleModel.AidPlane));
						group.AddItem(new VehicleSpawn(3, 0f, VehicleModel.TripleBomberSnow));
						group.AddItem(new VehicleSpawn(4, 15f, VehicleModel.DoubleBomberSnow));
						group.AddItem(new VehicleSpawn(2, 30f, VehicleModel.MultiBomberSnow));
						base.Add(group);
						break;
					case "level10":
						panel = new MenuPanel("b4blackout", 8f, MenuPanel.InfoStyle.a);
						GameWorld.Notifications.Add(panel);
						if (GameWorld.qa)
						{
							button = new MenuButton("speak_no_more", 3f, MenuButton.ButtonKind.b);
							GameWorld.Notifications.Add(button);
						}
						this.HintText = "We but can't break on the castle! Uncertain, what the evil wants from us! The helps will harass him to leave us alone!";
						break;
					case "level11":
						panel = new MenuPanel("adventure_702_a", 7.5f, MenuPanel.InfoStyle.a);
						GameWorld.Notifications.Add(panel);
						if (GameWorld.qa)
						{
							button = new MenuButton("Greenland_mission", 1.8f, MenuButton.ButtonKind.b);
							GameWorld.Notifications.Add(button);
						}
						this.HintText = "We have found a sub for our journey to Parrot Island.\nWe have little fuel, so let's destroy all the bombers as quickly as possible.";
						group = new WaveGroup();
						group.Overflow.Add(new VehicleSpawn(1, VehicleModel.MineSnowPlane));
						group.AddItem(new VehicleSpawn(6, 0f, VehicleModel.DoubleBomberSnow));
						group.AddItem(new VehicleSpawn(4, 20f, VehicleModel.TripleBomberSnow));
						base.Add(group);
						group = new WaveGroup();
						group.Overflow.Add(new VehicleSpawn(1, VehicleModel.AidPlane));
						group.Overflow.Add(new VehicleSpawn(2, VehicleModel.MineSnowPlane));
						group.AddItem(new VehicleSpawn(3, 0f, VehicleModel.DoubleBomberSnow));
						group.AddItem(new VehicleSpawn(1, 0f, VehicleModel.MultiBomberSnow));
						group.AddItem(new VehicleSpawn(2, 15f, VehicleModel.MultiBomberSnow));
						group.AddItem(new VehicleSpawn(3, 15f, VehicleModel.MultiBomberSnow));
						base.Add(group);
						group = new WaveGroup();
						group.Overflow.Add(new VehicleSpawn(1, VehicleModel.AidPlane));
						group.AddItem(new VehicleSpawn(4, 0f, VehicleModel.DoubleBomberSnow));
						group.AddItem(new VehicleSpawn(4, 0f, VehicleModel.TripleBomberSnow));
						group.AddItem(new VehicleSpawn(1, 0f, VehicleModel.HelicopterSnow));
						group.AddItem(new VehicleSpawn(4, 20f, VehicleModel.TripleFormationSnow));
						base.Add(group);
						break;
					case "level12":
						panel = new MenuPanel("b4borealis", 7.5f, MenuPanel.InfoStyle.a);
						GameWorld.Notifications.Add(panel);
						if (GameWorld.qa)
						{
							button = new MenuButton("Greenland_mission", 1.8f, MenuButton.ButtonKind.b);
							GameWorld.Notifications.Add(button);
						}
						this.HintText = "We need to find weak points in this sub that is being damaged by exploding mines. Watch out for helicopters!";
						group = new WaveGroup();
						group.Overflow.Add(new VehicleSpawn(1, VehicleModel.AidPlane));
						group.AddItem(new VehicleSpawn(10, 0f, VehicleModel.MineSnowPlane));
						group.AddItem(new VehicleSpawn(10, 3f, VehicleModel.MineSnowPlane));
						base.Add(group);
						group = new WaveGroup();
						group.Overflow.Add(new VehicleSpawn(1, VehicleModel.AidPlane));
						group.AddItem(new VehicleSpawn(15, 0f, VehicleModel.MineSnowPlane));
						group.AddItem(new VehicleSpawn(15, 3f, VehicleModel.MineSnowPlane));
						base.Add(group);
						group = new WaveGroup();
						group.AddItem(new VehicleSpawn(1, 0f, VehicleModel.HelicopterSnow));
						group.AddItem(new VehicleSpawn(2, 0f, VehicleModel.DoubleBomberSnow));
						group.AddItem(new VehicleSpawn(1, 10f, VehicleModel.HelicopterSnow));
						group.AddItem(new VehicleSpawn(2, 10f, VehicleModel.DoubleBomberSnow));
						group.AddItem(new VehicleSpawn(2, 30f, VehicleModel.TripleBomberSnow));
						base.Add(group);
						break;
					case "level13":
						panel = new MenuPanel("b5birdisland", 7.5f, MenuPanel.InfoStyle.a);
						GameWorld.Notifications.Add(panel);
						if (GameWorld.qa)
						{
							button = new MenuButton("thewarrior2d", 2f, MenuButton.ButtonKind.b);
							GameWorld.Notifications.Add(button);
						}
						this.HintText = "We have returned to the Parrot Island with chickens and tributes.\nPlease leave us alone; we believe, each of us owes the tributes to the Island.\nOur peace keeping guardian remains silent to this strange practice.\nGood luck!";
						group = new WaveGroup();
						group.Overflow.Add(new VehicleSpawn(1, VehicleModel.AidPlane));
						group.Overflow.Add(new VehicleSpawn(2, VehicleModel.MineDesertPlane));
						group.AddItem(new VehicleSpawn(4, 0f, VehicleModel.DoubleBomberDesert));
						group.AddItem(new VehicleSpawn(3, 15f, VehicleModel.TripleBomberDesert));
						group.AddItem(new VehicleSpawn(3, 20f, VehicleModel.QuadBomberDesert));
						base.Add(group);
						group = new WaveGroup();
						group.Overflow.Add(new VehicleSpawn(1, VehicleModel.AidPlane));
						group.Overflow.Add(new VehicleSpawn(1, VehicleModel.MineDesertPlane));
						group.AddItem(new VehicleSpawn(4, 0f, VehicleModel.TripleFormationDesert));
						group.AddItem(new VehicleSpawn(4, 20f, VehicleModel.QuadBomberDesert));
						group.AddItem(new VehicleSpawn(1, 35f, VehicleModel.SpeedBomberDesert));
						base.Add(group);
						group = new WaveGroup();
						group.AddItem(new VehicleSpawn(4, 0f, VehicleModel.TripleFormationDesert));
						group.AddItem(new VehicleSpawn(2, 15f, VehicleModel.QuadBomberDesert));
						group.AddItem(new VehicleSpawn(4, 35f, VehicleModel.MultiBomberDesert));
						group.AddItem(new VehicleSpawn(2, 35f, VehicleModel.SpeedBomberDesert));
						base.Add(group);
						break;
					case "level14":
						panel = new MenuPanel("b4tribute", 4f, MenuPanel.InfoStyle.a);
						GameWorld.Notifications.Add(panel);
						if (GameWorld.qa)
						{
							button = new MenuButton("speak_no_more", 2f, MenuButton.ButtonKind.b);
							GameWorld.Notifications.Add(button);
						}
						this.HintText = "Those are enough bombs, now I will not dare to leave this place for a while!";
						break;
					case "level15":
						panel = new MenuPanel("jungle_caverns", 3.5f, MenuPanel.InfoStyle.a);
						GameWorld.Notifications.Add(panel);
						if (GameWorld.qa)
						{
							button = new MenuButton("speak_no_more_alt", 1.8f, MenuButton.ButtonKind.b);
							GameWorld.Notifications.Add(button);
						}
						this.HintText = "Okay then! We need to destroy a few bombers and mines around the amazon forest, so it can give us a way to get inside! Watch out for those tanks, they sure can ruin your day!!!";
						group = new WaveGroup();
						group.Overflow.Add(new VehicleSpawn(1, VehicleModel.AidPlane));
						group.Overflow.Add(new VehicleSpawn(2, VehicleModel.MineDesertPlane));
						group.AddItem(new VehicleSpawn(5, 0f, VehicleModel.DoubleBomberDesert));
						group.AddItem(new VehicleSpawn(4, 15f, VehicleModel.TripleBomberDesert));
						group.AddItem(new VehicleSpawn(3, 25f, VehicleModel.QuadBomberDesert));
						base.Add(group);
						group = new WaveGroup();
						group.Overflow.Add(new VehicleSpawn(2, VehicleModel.AidPlane));
						group.Overflow.Add(new VehicleSpawn(2, VehicleModel.MineDesertPlane));
						group.AddItem(new VehicleSpawn(3, 0f, VehicleModel.QuadBomberDesert));
						group.AddItem(new VehicleSpawn(2, 15f, VehicleModel.MultiBomberDesert));
						group.AddItem(new VehicleSpawn(3, 25f, VehicleModel.SpeedBomberDesert));
						group.AddItem(new VehicleSpawn(2, 30f, VehicleModel.MultiBomberDesert));
						base.Add(group);
						group = new WaveGroup();
						group.AddItem(new VehicleSpawn(1, 0f, VehicleModel.TankDesert));
						group.AddItem(new VehicleSpawn(4, 0f, VehicleModel.QuadBomberDesert));
						group.AddItem(new VehicleSpawn(4, 15f, VehicleModel.TripleFormationDesert));
						group.AddItem(new VehicleSpawn(4, 25f, VehicleModel.SpeedBomberDesert));
						base.Add(group);
						break;
					case "level16":
						panel = new MenuPanel("b1thiefD", 4f, MenuPanel.InfoStyle.a);
						GameWorld.Notifications.Add(panel);
						if (GameWorld.qa)
						{
							button = new MenuButton("Greenland_mission", 1.8f, MenuButton.ButtonKind.b);
							GameWorld.Notifications.Add(button);
						}
						this.HintText = "Great! Lets open the door and stop the bombers.";
						group = new WaveGroup();
						group.Overflow.Add(new VehicleSpawn(1, VehicleModel.AidPlane));
						group.Overflow.Add(new VehicleSpawn(2, VehicleModel.MineDesertPlane));
						group.AddItem(new VehicleSpawn(1, 0f, VehicleModel.TankDesert));
						group.AddItem(new VehicleSpawn(5, 0f, VehicleModel.DoubleBomberDesert));
						group.AddItem(new VehicleSpawn(1, 15f, VehicleModel.MultiBomberDesert));
						group.AddItem(new VehicleSpawn(5, 25f, VehicleModel.TripleBomberDesert));
						base.Add(group);
						group = new WaveGroup();
						group.Overflow.Add(new VehicleSpawn(2, VehicleModel.AidPlane));
						group.Overflow.Add(new VehicleSpawn(2, VehicleModel.MineDesertPlane));
						group.AddItem(new VehicleSpawn(1, 0f, VehicleModel.TankDesert));
						group.AddItem(new VehicleSpawn(4, 0f, VehicleModel.TripleBomberDesert));
						group.AddItem(new VehicleSpawn(2, 15f, VehicleModel.MultiBomberDesert));
						group.AddItem(new VehicleSpawn(4, 25f, VehicleModel.QuadBomberDesert));
						group.AddItem(new VehicleSpawn(2, 25f, VehicleModel.SpeedBomberDesert));
						base.Add(group);
						group = new WaveGroup();
						group.AddItem(new VehicleSpawn(2, 0f, VehicleModel.TankDesert));
						group.AddItem(new VehicleSpawn(5, 0f, VehicleModel.QuadBomberDesert));
						group.AddItem(new VehicleSpawn(4, 15f, VehicleModel.MultiBomberDesert));
						group.AddItem(new VehicleSpawn(4, 25f, VehicleModel.TripleFormationDesert));
						group.AddItem(new VehicleSpawn(3, 25f, VehicleModel.SpeedBomberDesert));
						base.Add(group);
						break;
					case "level17":
						if (GameWorld.qa)
						{
							button = new MenuButton("speak_no_more_alt", 2f, MenuButton.ButtonKind.b);
							GameWorld.Notifications.Add(button);
						}
						this.HintText = "We have made it through the Museum. We will soon arrive in jail. We must distract the guards so that we can climb the jail wall. At the top, we will find a bomb disposal kit. \n\nFollow the arrow around the screen to clear the area. Once you have cleared this area, find the five chickens and deliver them to Greece to make caesar salad. \n\nThe bomb disposal kit needs be taken to front of the game.";
						break;
					case "level18":
						panel = new MenuPanel("b1glaciersign", 12f, MenuPanel.InfoStyle.a);
						GameWorld.Notifications.Add(panel);
						if (GameWorld.qa)
						{
							button = new MenuButton("Greenland_mission", 1.8f, MenuButton.ButtonKind.b);
							GameWorld.Notifications.Add(button);
						}
						this.HintText = "Perfect!\n\nWe need to make our way through the mountain toward Parrot Island now. Try to survive in the snow, avoid the bombers and watch out for the magnetic fields!";
						break;
					case "level19":
						panel = new MenuPanel("mission3Greece", 2f, MenuPanel.InfoStyle.a);
						// Unlike most cases, levels 19, 20 and 22 add their button without the
						// GameWorld.qa check.
						button = new MenuButton("speak_no_more_alt", 1.8f, MenuButton.ButtonKind.b);
						GameWorld.Notifications.Add(panel);
						GameWorld.Notifications.Add(button);
						this.HintText = "Well done! Those are enough of bombs. You and I can be free.";
						break;
					case "level20":
						panel = new MenuPanel("b1600foot", 8f, MenuPanel.InfoStyle.a);
						button = new MenuButton("speak_no_more_alt", 1.8f, MenuButton.ButtonKind.b);
						GameWorld.Notifications.Add(panel);
						GameWorld.Notifications.Add(button);
						this.HintText = "Destroy all the bombers to clear the way!";
						group = new WaveGroup();
						group.AddItem(new VehicleSpawn(4, 0f, VehicleModel.QuadBomberSpace));
						group.AddItem(new VehicleSpawn(4, 15f, VehicleModel.SpeedBomberSpace));
						group.AddItem(new VehicleSpawn(2, 15f, VehicleModel.MultiBomberSpace));
						group.AddItem(new VehicleSpawn(2, 30f, VehicleModel.HeavyBomberSpace));
						base.Add(group);
						group = new WaveGroup();
						group.AddItem(new VehicleSpawn(4, 0f, VehicleModel.TripleBomberSpace));
						group.AddItem(new VehicleSpawn(4, 15f, VehicleModel.MultiBomberSpace));
						group.AddItem(new VehicleSpawn(1, 15f, VehicleModel.HelicopterSpace));
						group.AddItem(new VehicleSpawn(3, 20f, VehicleModel.QuadBomberSpace));
						group.AddItem(new VehicleSpawn(3, 30f, VehicleModel.SpeedBomberSpace));
						group.AddItem(new VehicleSpawn(2, 30f, VehicleModel.HeavyBomberSpace));
						base.Add(group);
						group = new WaveGroup();
						group.AddItem(new VehicleSpawn(4, 0f, VehicleModel.SpeedBomberSpace));
						group.AddItem(new VehicleSpawn(4, 0f, VehicleModel.HeavyBomberSpace));
						group.AddItem(new VehicleSpawn(2, 10f, VehicleModel.MultiBomberSpace));
						group.AddItem(new VehicleSpawn(4, 15f, VehicleModel.TripleFormationSpace));
						group.AddItem(new VehicleSpawn(1, 20f, VehicleModel.HelicopterSpace));
						group.AddItem(new VehicleSpawn(4, 30f, VehicleModel.MultiBomberSpace));
						group.AddItem(new VehicleSpawn(3, 30f, VehicleModel.HeavyBomberSpace));
						base.Add(group);
						break;
					case "level21":
						panel = new MenuPanel("space_attack", 9f, MenuPanel.InfoStyle.a);
						GameWorld.Notifications.Add(panel);
						if (GameWorld.qa)
						{
							button = new MenuButton("Greenland_mission", 1.8f, MenuButton.ButtonKind.b);
							GameWorld.Notifications.Add(button);
						}
						// This level sets no HintText, so it keeps the empty value assigned before
						// the switch.
						group = new WaveGroup();
						group.AddItem(new VehicleSpawn(4, 0f, VehicleModel.HeavyBomberSpace));
						group.AddItem(new VehicleSpawn(4, 15f, VehicleModel.SpeedBomberSpace));
						group.AddItem(new VehicleSpawn(2, 15f, VehicleModel.MultiBomberSpace));
						group.AddItem(new VehicleSpawn(5, 30f, VehicleModel.TripleFormationSpace));
						group.AddItem(new VehicleSpawn(1, 30f, VehicleModel.HelicopterSpace));
						group.AddItem(new VehicleSpawn(4, 15f, VehicleModel.MultiBomberSpace));
						base.Add(group);
						group = new WaveGroup();
						group.AddItem(new VehicleSpawn(4, 0f, VehicleModel.QuadBomberSpace));
						group.AddItem(new VehicleSpawn(4, 10f, VehicleModel.MultiBomberSpace));
						group.AddItem(new VehicleSpawn(1, 10f, VehicleModel.HelicopterSpace));
						group.AddItem(new VehicleSpawn(3, 20f, VehicleModel.HeavyBomberSpace));
						group.AddItem(new VehicleSpawn(3, 30f, VehicleModel.SpeedBomberSpace));
						group.AddItem(new VehicleSpawn(1, 35f, VehicleModel.HelicopterSpace));
						group.AddItem(new VehicleSpawn(4, 35f, VehicleModel.TripleFormationSpace));
						base.Add(group);
						// This empty third group is removed by PlayWaveAlert once wave index 1 has
						// finished feeding on level21. Advancing past wave 1 then goes past the
						// end of the list.
						group = new WaveGroup();
						base.Add(group);
						break;
					case "level22":
						panel = new MenuPanel("b1behindbars", 8f, MenuPanel.InfoStyle.a);
						button = new MenuButton("speak_no_more_alt", 4f, MenuButton.ButtonKind.b);
						GameWorld.Notifications.Add(panel);
						GameWorld.Notifications.Add(button);
						this.HintText = "You will know never get away with those numerous crimes. You will eternally rot in jail! Farewell!";
						break;
				}
			}
		}
		// TargetSpawnCount and SpawnedCount both start at 0, so the first Tick already takes the
		// between-waves path. This value caps the wait before that phase begins, unless the
		// spawner-empty shortcut applies first.
		AttackWaveList.SpawnTimer = 2f;
	}

	/// <summary>
	/// Advances the wave state by elapsed seconds. It runs one of two paths: feeding vehicles of
	/// the current group, or counting down and switching to the next group. It must be called every
	/// frame with the same spawner, because it reads and resets spawner.ActiveCount.
	/// </summary>
	public void Tick(float elapsed, VehicleSpawner spawner)
	{
		// Skips all work when the list is empty or the selected index is already past the last
		// group. After the looping-map reset clears the list, this guard stops Tick until groups
		// are added again.
		if (base.Count > OptionsScreen.GetSelectedIndex() && base.Count > 0)
		{
			AttackWaveList.SpawnTimer -= elapsed;
			this.ElapsedTime += elapsed;
			// Feeding path: the current group still has vehicles to release.
			if (this.SpawnedCount < this.TargetSpawnCount)
			{
				// spawner.ActiveCount vehicles are released ahead of their scheduled time, taken
				// in list order. The count is then cleared so the same amount is not released
				// again next frame.
				if (spawner.ActiveCount > 0)
				{
					this.SpawnVehicles(base[OptionsScreen.GetSelectedIndex()].Items, spawner.ActiveCount, spawner);
					spawner.ActiveCount = 0;
				}
				// Releases every entry whose time has come. The return keeps this frame from also
				// starting the between-waves logic.
				if (this.nextSpawnTime <= this.ElapsedTime)
				{
					this.SpawnVehicles(base[OptionsScreen.GetSelectedIndex()].Items, spawner);
					return;
				}
			}
			else
			{
				// Between-waves path. It starts once SpawnTimer has run out, or once the spawner
				// reports no vehicles after the wave has fully fed. The index >= 0 test disables
				// that shortcut before the first wave, leaving only the timer.
				if (AttackWaveList.SpawnTimer < 0f || (spawner.SpawnCount == 0 && OptionsScreen.GetSelectedIndex() >= 0 && this.SpawnedCount >= this.TargetSpawnCount))
				{
					// Runs once per countdown, on its first frame, because GroupTimer is
					// decremented right below and is only reset to 4 when a group change happens.
					if (AttackWaveList.GroupTimer == 4f)
					{
						// Generates the next group, scaled by the current index. For example, on a
						// level2 map at index 4 it adds a MinePlane overflow (4 is even and not
						// above 15), DoubleBomberDesert 6 and 6, TripleBomberDesert 5 and then 4/2
						// = 2. The odd-index, %10 and (i-2)%5 additions do not apply at 4.
						if (GameWorld.xb == GameMode.a)
						{
							WaveGroup group = new WaveGroup();
							string text = GameWorld.CurrentMap.Name.ToLower();
							// Level5 maps use the space mine plane and space helicopter and
							// bomber. Other maps use the desert or default models. Tanks join once
							// the index passes 10, helicopters past 20, and multi bombers past 30.
							if (text.Contains("level5"))
							{
								if (AttackWaveList.GroupTimer == 4f && OptionsScreen.GetSelectedIndex() % 2 == 0 && OptionsScreen.GetSelectedIndex() > 0)
								{
									group.Overflow.Add(new VehicleSpawn(1, VehicleModel.AidPlane));
								}
								if (OptionsScreen.GetSelectedIndex() > 15)
								{
									group.Overflow.Add(new VehicleSpawn(1, VehicleModel.MineSpacePlane));
								}
								else
								{
									if (OptionsScreen.GetSelectedIndex() > 0 && OptionsScreen.GetSelectedIndex() % 2 == 0)
									{
										group.Overflow.Add(new VehicleSpawn(1, VehicleModel.MineSpacePlane));
									}
								}
								if (OptionsScreen.GetSelectedIndex() > 10)
								{
									group.AddItem(new VehicleSpawn(1, 0f, VehicleModel.TankDesert));
								}
								if (OptionsScreen.GetSelectedIndex() > 20)
								{
									group.AddItem(new VehicleSpawn(1, 0f, VehicleModel.HelicopterSpace));
								}
								if (OptionsScreen.GetSelectedIndex() > 30)
								{
									group.AddItem(new VehicleSpawn(1, 0f, VehicleModel.MultiBomberSpace));
								}
							}
							else
							{
								if (AttackWaveList.GroupTimer == 4f && (OptionsScreen.GetSelectedIndex() + 1) % 2 == 0 && OptionsScreen.GetSelectedIndex() > 0)
								{
									group.Overflow.Add(new VehicleSpawn(1, VehicleModel.AidPlane));
								}
								// Past index 15 a mine plane comes every wave; below that, only on
								// even non-zero indices.
								if (OptionsScreen.GetSelectedIndex() > 15)
								{
									group.Overflow.Add(new VehicleSpawn(1, VehicleModel.MinePlane));
								}
								else
								{
									if (OptionsScreen.GetSelectedIndex() > 0 && OptionsScreen.GetSelectedIndex() % 2 == 0)
									{
										group.Overflow.Add(new VehicleSpawn(1, VehicleModel.MinePlane));
									}
								}
								if (OptionsScreen.GetSelectedIndex() > 10)
								{
									group.AddItem(new VehicleSpawn(1, 0f, VehicleModel.TankDesert));
								}
								if (OptionsScreen.GetSelectedIndex() > 20)
								{
									group.AddItem(new VehicleSpawn(1, 0f, VehicleModel.HelicopterDesert));
								}
								if (OptionsScreen.GetSelectedIndex() > 30)
								{
									group.AddItem(new VehicleSpawn(1, 0f, VehicleModel.MultiBomber));
								}
							}
							// Map-specific bulk of the group. Counts grow linearly with the index,
							// so later waves are larger. Integer division makes the halved, fifth
							// and quarter counts round down.
							if (text.Contains("level2"))
							{
								group.AddItem(new VehicleSpawn(OptionsScreen.GetSelectedIndex() + 2, 0f, VehicleModel.DoubleBomberDesert));
								group.AddItem(new VehicleSpawn(OptionsScreen.GetSelectedIndex() + 2, 45f, VehicleModel.DoubleBomberDesert));
								group.AddItem(new VehicleSpawn(OptionsScreen.SelectedIndex + 1, 0f, VehicleModel.TripleBomberDesert));
								if (OptionsScreen.GetSelectedIndex() > 0 && OptionsScreen.GetSelectedIndex() % 2 == 0)
								{
									group.AddItem(new VehicleSpawn(OptionsScreen.GetSelectedIndex() / 2, VehicleModel.TripleBomberDesert));
								}
								if (OptionsScreen.GetSelectedIndex() > 1 && (OptionsScreen.GetSelectedIndex() + 1) % 2 == 0)
								{
									group.AddItem(new VehicleSpawn(OptionsScreen.GetSelectedIndex() / 2, VehicleModel.QuadBomberDesert));
								}
								if (OptionsScreen.GetSelectedIndex() > 9 && OptionsScreen.GetSelectedIndex() % 10 == 0)
								{
									group.AddItem(new VehicleSpawn((OptionsScreen.GetSelectedIndex() - 5) / 5, VehicleModel.SpeedBomberDesert));
								}
								if (OptionsScreen.GetSelectedIndex() > 4 && (OptionsScreen.GetSelectedIndex() - 2) % 5 == 0)
								{
									group.AddItem(new VehicleSpawn(OptionsScreen.GetSelectedIndex() / 5, VehicleModel.HoverJetDesert));
								}
							}
							else
							{
								if (text.Contains("level3"))
								{
									group.AddItem(new VehicleSpawn(OptionsScreen.GetSelectedIndex() + 2, 0f, VehicleModel.TripleBomberDesert));
									group.AddItem(new VehicleSpawn(OptionsScreen.GetSelectedIndex() + 2, 45f, VehicleModel.TripleBomberDesert));
									group.AddItem(new VehicleSpawn(OptionsScreen.SelectedIndex + 1, 0f, VehicleModel.DoubleBomberDesert));
									if (OptionsScreen.GetSelectedIndex() > 0 && OptionsScreen.GetSelectedIndex() % 2 == 0)
									{
										group.AddItem(new VehicleSpawn(OptionsScreen.GetSelectedIndex() / 2, VehicleModel.QuadBomberDesert));
									}
									if (OptionsScreen.GetSelectedIndex() > 1 && (OptionsScreen.GetSelectedIndex() + 1) % 2 == 0)
									{
										group.AddItem(new VehicleSpawn(OptionsScreen.GetSelectedIndex() / 2, VehicleModel.TripleFormationDesert));
									}
									if (OptionsScreen.GetSelectedIndex() > 4 && OptionsScreen.GetSelectedIndex() % 5 == 0)
									{
										group.AddItem(new VehicleSpawn(OptionsScreen.GetSelectedIndex() / 5, VehicleModel.SpeedBomberDesert));
									}
									if (OptionsScreen.GetSelectedIndex() > 3 && (OptionsScreen.GetSelectedIndex() - 2) % 4 == 0)
									{
										group.AddItem(new VehicleSpawn(OptionsScreen.GetSelectedIndex() / 4, VehicleModel.HoverJetDesert));
									}
								}
								else
								{
									if (text.Contains("level4"))
									{
										group.AddItem(new VehicleSpawn(OptionsScreen.SelectedIndex + 2, 0f, VehicleModel.QuadBomberDesert));
										group.AddItem(new VehicleSpawn(OptionsScreen.SelectedIndex + 2, 45f, VehicleModel.QuadBomberDesert));
										group.AddItem(new VehicleSpawn(OptionsScreen.SelectedIndex + 1, 0f, VehicleModel.DoubleBomberDesert));
										if (OptionsScreen.SelectedIndex > 0 && OptionsScreen.SelectedIndex % 2 == 0)
										{
											group.AddItem(new VehicleSpawn(OptionsScreen.SelectedIndex/2, VehicleModel.SpeedBomberDesert));
										}
										if (OptionsScreen.SelectedIndex > 1 && (OptionsScreen.SelectedIndex+1) % 2 == 0)
										{
											group.AddItem(new VehicleSpawn(OptionsScreen.SelectedIndex/2, VehicleModel.QuadBomberDesert));
										}
										if (OptionsScreen.SelectedIndex > 3 && OptionsScreen.SelectedIndex % 4 == 0)
										{
											group.AddItem(new VehicleSpawn(OptionsScreen.SelectedIndex/4, VehicleModel.HoverJetDesert));
										}
									}
									else
									{
										if (text.Contains("level5"))
										{
											group.AddItem(new VehicleSpawn(OptionsScreen.SelectedIndex + 2, 0f, VehicleModel.SpeedBomberSpace));
											group.AddItem(new VehicleSpawn(OptionsScreen.SelectedIndex + 2, 45f, VehicleModel.SpeedBomberSpace));
											group.AddItem(new VehicleSpawn(OptionsScreen.SelectedIndex + 1, 0f, VehicleModel.HeavyBomberSpace));
											if (OptionsScreen.SelectedIndex > 0 && OptionsScreen.SelectedIndex % 2 == 0)
											{
												group.AddItem(new VehicleSpawn(OptionsScreen.SelectedIndex/2, VehicleModel.SpeedBomberSpace));
											}
											if (OptionsScreen.SelectedIndex > 1 && (OptionsScreen.SelectedIndex + 1) % 2 == 0)
											{
												group.AddItem(new VehicleSpawn(OptionsScreen.SelectedIndex/2, VehicleModel.QuadBomberSpace));
											}
											if (OptionsScreen.SelectedIndex > 3 && OptionsScreen.SelectedIndex % 4 == 0)
											{
												group.AddItem(new VehicleSpawn(OptionsScreen.SelectedIndex/4, VehicleModel.HeavyBomberSpace));
											}
										}
									}
								}
							}
							// If the list holds exactly SelectedIndex + 1 groups at this point,
							// the appended group becomes the next wave, and its Overflow is picked
							// up by the step below.
							base.Add(group);
						}
						// Releases the next group's support vehicles during the countdown, before
						// that group becomes current. This is skipped when the player is not
						// active or when the next group has no Overflow.
						if (base.Count > OptionsScreen.SelectedIndex + 1 && base[OptionsScreen.SelectedIndex + 1].Overflow.Count > 0 && GameWorld.Player.IsActive)
						{
							this.SpawnVehicles(base[OptionsScreen.SelectedIndex + 1].Overflow, spawner, true);
						}
						// Skipped before the first wave (index -1), so the opening countdown plays
						// no alert and calls Supplies.Spawn with SpawnInfo.a only after a real
						// wave.
						if (OptionsScreen.SelectedIndex >= 0)
						{
							this.PlayWaveAlert();
							GameWorld.Supplies.Spawn(PooledItemList.SpawnInfo.a);
						}
					}
					AttackWaveList.GroupTimer -= elapsed;
					// Countdown over: switch to the next group.
					if (AttackWaveList.GroupTimer < 0f && base.Count > 0)
					{
						// A fresh list with every lane index again, so the new group's lane
						// vehicles can use all four lanes.
						AttackWaveList.AvailableZones = new List<int>();
						for (int i = 0; i < AttackWaveList.SpawnZones.Count; i++)
						{
							AttackWaveList.AvailableZones.Add(i);
						}
						AttackWaveList.GroupTimer = 4f;
						OptionsScreen.SetSelectedIndex(OptionsScreen.GetSelectedIndex() + 1);
						// Ran past the last group.
						if (OptionsScreen.GetSelectedIndex() >= base.Count)
						{
							// The looping map type resets the index to -1, zeroes all counters and
							// clears the list. With Count then 0, the guard at the top of Tick
							// blocks further work.
							if (GameWorld.CurrentMap.MapType == AttackWaveList.LoopingMapType)
							{
								OptionsScreen.SetSelectedIndex(-1);
								AttackWaveList.SpawnTimer = 0f;
								this.TargetSpawnCount = 0;
								this.SpawnedCount = 0;
								spawner.ActiveCount = 0;
								this.ElapsedTime = 0f;
								base.Clear();
							}
							else
							{
								// On other map types, GameWorld.a(true) is called here unless
								// OptionsScreen.IsTutorialShown is set.
								if (!OptionsScreen.IsTutorialShown)
								{
									GameWorld.a(true);
								}
							}
						}
						else
						{
							// Still inside the list: Supplies.Spawn is called with SpawnInfo.b
							// before the new wave starts.
							GameWorld.Supplies.Spawn(PooledItemList.SpawnInfo.b);
							if (GameWorld.xb == GameMode.b)
							{
								GameWorld.t = true;
							}
						}
						// Runs on every group change, including after the reset or end branch
						// above.
						this.OnWaveStarted();
						// Starts the new wave: it clears the early-release count and the spawned
						// tally, takes the target from TotalSize, and restarts ElapsedTime at 0.
						if (base.Count > 0 && base.Count > OptionsScreen.GetSelectedIndex())
						{
							spawner.ActiveCount = 0;
							this.SpawnedCount = 0;
							// TargetSpawnCount comes from the group's TotalSize, and SpawnedCount is
							// compared against it to tell whether the wave is still feeding.
							this.TargetSpawnCount = base[OptionsScreen.GetSelectedIndex()].TotalSize;
							this.ElapsedTime = 0f;
							// MaxLimit bounds how long this wave may run before the next countdown
							// is forced, even if its vehicles are still alive.
							AttackWaveList.SpawnTimer = base[OptionsScreen.GetSelectedIndex()].MaxLimit;
							// Releases entries due at time 0 right away and sets nextSpawnTime to
							// the earliest remaining entry time.
							this.SpawnVehicles(base[OptionsScreen.GetSelectedIndex()].Items, spawner);
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Per-wave side effects that run at each group change, after the index has been advanced.
	/// </summary>
	private void OnWaveStarted()
	{
		// In trial mode, under the GameWorld.xb == GameMode.a condition, from wave index 5 on, and
		// only when a single screen is open, this pushes a marketplace screen. Its confirm handler
		// is OnMarketplaceConfirmed.
		if (SaveableGameComponent.IsTrialModeActive && GameWorld.xb == GameMode.a && 5 <= OptionsScreen.SelectedIndex && BombAvoiderGame.mainScene.GetScreenCount() == 1)
		{
			MarketplaceScreen marketplace = new MarketplaceScreen();
			marketplace.AddConfirmed(new EventHandler<EventArgs>(this.OnMarketplaceConfirmed));
			BombAvoiderGame.mainScene.AddScreen(marketplace);
		}
		string text;
		if ((text = GameWorld.CurrentMap.Name.ToLower()) != null)
		{
			// An exact name match, unlike the substring tests in the constructor and Tick. Every
			// other map returns here.
			if (!(text == "level2"))
			{
				return;
			}
			if (OptionsScreen.SelectedIndex == 1)
			{
				Animator u = new MenuPanel("b3tail", 4f, MenuPanel.InfoStyle.a);
				u.AddSprite(GameWorld.Camera.ScreenCenter + new Vector2(90f, 100f), OptionsScreen.DeepMaterial.GetTileByName("book").SourceRectangle, true, OptionsScreen.DeepMaterial.Texture);
				GameWorld.Notifications.Add(u);
			}
		}
	}

	/// <summary>
	/// Marketplace confirm handler: closes every screen and opens the main menu.
	/// </summary>
	private void OnMarketplaceConfirmed(object sender, EventArgs e)
	{
		((ScreenManager)BombAvoiderGame.mainScene).ExitAllScreens();
		BombAvoiderGame.mainScene.AddScreen(new MainMenuScreen());
	}

	/// <summary>
	/// Called on the first frame of each countdown, with SelectedIndex still on the wave that just
	/// finished feeding.
	/// </summary>
	private void PlayWaveAlert()
	{
		if (GameWorld.xb == GameMode.a)
		{
			string soundName = null;
			// Next(0, 3) yields 0, 1 or 2, and only 0 and 1 map to a sound, so about one countdown
			// in three is silent.
			int num = RandomHelper.GetRandom().Next(0, 3);
			switch (num)
			{
				case 0:
					soundName = "alert06";
					break;
				case 1:
					soundName = "alert02";
					break;
			}
			if (soundName != null)
			{
				GameWorld.Notifications.Add(new MenuButton(soundName, 0.5f, MenuButton.ButtonKind.b));
			}
		}
		else
		{
			// The campaign branch plays level-specific alerts keyed on the finished wave's index.
			// Other levels and indices play nothing.
			string text;
			if ((text = GameWorld.CurrentMap.Name.ToLower()) != null)
			{
				if (text == "level12")
				{
					if (OptionsScreen.SelectedIndex == 0)
					{
						GameWorld.Notifications.Add(new MenuButton("alert01", 4f, MenuButton.ButtonKind.b));
					}
					else if (OptionsScreen.SelectedIndex == 1)
					{
						GameWorld.Notifications.Add(new MenuButton("level2airbomber", 4f, MenuButton.ButtonKind.b));
					}
				}
				else if (text == "level15")
				{
					if (OptionsScreen.SelectedIndex == 1)
					{
						GameWorld.Notifications.Add(new MenuButton("b4gran2", 4f, MenuButton.ButtonKind.b));
					}
				}
				else if (text == "level16")
				{
					if (OptionsScreen.SelectedIndex == 0)
					{
						GameWorld.Notifications.Add(new MenuButton("Greenland_Alert_00_Incoming", 3.5f, MenuButton.ButtonKind.b));
					}
				}
				else if (text == "level21")
				{
					if (OptionsScreen.SelectedIndex == 1)
					{
						GameWorld.Notifications.Add(new MenuPanel("delay", 11f, MenuPanel.InfoStyle.a));
						// Drops the trailing empty group added for level21, so the countdown ends
						// the level instead of starting an empty wave.
						base.RemoveAt(base.Count - 1);
					}
				}
			}
		}
	}

	/// <summary>
	/// Regular release of entries that are due, with no early-release budget.
	/// </summary>
	private void SpawnVehicles(List<VehicleSpawn> spawns, VehicleSpawner spawner)
	{
		this.SpawnVehicles(spawns, 0, spawner, false);
	}

	/// <summary>
	/// Regular release plus a budget of count vehicles that may leave before their scheduled time.
	/// </summary>
	private void SpawnVehicles(List<VehicleSpawn> spawns, int count, VehicleSpawner spawner)
	{
		this.SpawnVehicles(spawns, count, spawner, false);
	}

	/// <summary>
	/// Support release, used for Overflow lists. It does not touch nextSpawnTime or SpawnedCount.
	/// </summary>
	private void SpawnVehicles(List<VehicleSpawn> spawns, VehicleSpawner spawner, bool isSupport)
	{
		this.SpawnVehicles(spawns, 0, spawner, isSupport);
	}

	/// <summary>
	/// Walks the spawn entries in order. It releases those whose Speed time has been reached, plus
	/// up to count not-yet-due vehicles, and subtracts each release from the entry's Slot, so
	/// entries are consumed in place. Start and end points depend on ModelId, and an explicit
	/// Position or Destination on the entry always wins over the chosen value. For regular calls it
	/// also recomputes nextSpawnTime as the earliest Speed among entries that still have Slot left.
	/// </summary>
	private void SpawnVehicles(List<VehicleSpawn> spawns, int count, VehicleSpawner spawner, bool isSupport)
	{
		if (!isSupport)
		{
			// Cleared before the scan so that only entries still pending after this call set the
			// next time.
			this.nextSpawnTime = float.MaxValue;
		}
		foreach (VehicleSpawn current in spawns)
		{
			// Speed is compared with ElapsedTime, so it acts as the entry's release time. A
			// positive count lets an entry release early even when it is not yet due.
			if (current.Speed <= this.ElapsedTime || count > 0)
			{
				int num = current.Slot;
				// Early release is capped by the remaining budget. With Slot 2, Speed 15,
				// ElapsedTime 3 and count 1, one vehicle leaves, Slot becomes 1, count becomes 0,
				// and nextSpawnTime falls to 15 unless an earlier entry is pending.
				if (current.Speed > this.ElapsedTime)
				{
					num = Math.Min(current.Slot, count);
				}
				for (int i = 0; i < num; i++)
				{
					// Models 29 to 33 fly from left of the map to a free random point inside it.
					if (current.ModelId == 29 || current.ModelId == 30 || current.ModelId == 31 || current.ModelId == 32 || current.ModelId == 33)
					{
						float num2 = 0f;
						float num3 = 0f;
						// Without a given destination, the code draws random points inside the
						// map, inset on each side by the camera's ScreenCenter coordinates, and
						// keeps retrying until one passes the clearance test.
						if (current.Destination == Vector2.Zero)
						{
							bool flag = true;
							while (flag)
							{
								num2 = (float)RandomHelper.GetRandom().Next((int)GameWorld.Camera.ScreenCenter.X, GameWorld.CurrentMap.MapDimensions.X * GameWorld.CurrentMap.TileSize.X - (int)GameWorld.Camera.ScreenCenter.X);
								num3 = (float)RandomHelper.GetRandom().Next((int)GameWorld.Camera.ScreenCenter.Y, GameWorld.CurrentMap.MapDimensions.Y * GameWorld.CurrentMap.TileSize.Y - (int)GameWorld.Camera.ScreenCenter.Y);
								// A point is accepted only when TestPoint returns null for it and
								// for the four points spawnClearance (18) px away up, down, left
								// and right. All five points are divided by 16 before the test.
								if (BombAvoiderGame.physicsWorld.TestPoint(new Vector2(num2, num3) / 16f) == null && BombAvoiderGame.physicsWorld.TestPoint(new Vector2(num2 + (float)this.spawnClearance, num3) / 16f) == null && BombAvoiderGame.physicsWorld.TestPoint(new Vector2(num2 - (float)this.spawnClearance, num3) / 16f) == null && BombAvoiderGame.physicsWorld.TestPoint(new Vector2(num2, num3 + (float)this.spawnClearance) / 16f) == null && BombAvoiderGame.physicsWorld.TestPoint(new Vector2(num2, num3 - (float)this.spawnClearance) / 16f) == null)
								{
									flag = false;
								}
							}
						}
						Vector2 vector = new Vector2(num2, num3);
						// The start is drawn from x in [-1000, 0) and y from 1000 px above to 1000
						// px below the map. When Position is set, the given Destination is used as
						// the target instead of the drawn point.
						if (current.Position == Vector2.Zero)
						{
							num2 = (float)RandomHelper.GetRandom().Next(-1000, 0);
							num3 = (float)RandomHelper.GetRandom().Next(-1000, GameWorld.CurrentMap.MapDimensions.Y * GameWorld.CurrentMap.TileSize.Y + 1000);
						}
						else
						{
							vector = current.Destination;
						}
						Vector2 vector2 = (current.Position != Vector2.Zero) ? current.Position : new Vector2(num2, num3);
						// This branch passes isSupport on; the other model branches below do not.
						spawner.AddVehicle(vector2, vector, (VehicleModel)current.ModelId, isSupport);
					}
					else
					{
						// Model 28 takes the next formation point as its target and enters 150 px
						// beyond the map edge nearest to that point.
						if (current.ModelId == 28)
						{
							try
							{
								Vector2 d3 = Vector2.Zero;
								Vector2 nb = Vector2.Zero;
								// Points are consumed from the front of the shared FormationPoints
								// list. If it is empty, indexing throws
								// ArgumentOutOfRangeException and the catch below swallows it, so
								// no vehicle is added, but the Slot and SpawnedCount updates still
								// run.
								d3 = VehicleSpawner.FormationPoints[0];
								nb = Vector2.Zero;
								VehicleSpawner.FormationPoints.RemoveAt(0);
								float num4 = d3.X;
								float num5 = (float)GameWorld.CurrentMap.MapDimensions.X * (float)GameWorld.CurrentMap.TileSize.X - d3.X;
								float num6 = d3.Y;
								float num7 = (float)GameWorld.CurrentMap.MapDimensions.Y * (float)GameWorld.CurrentMap.TileSize.Y - d3.Y;
								// Nearest edge by distance: left = x, right = width - x, top = y,
								// bottom = height - y. On a 1600×1200 map, the point (200, 900)
								// gives 200, 1400, 900 and 300, so the start is (-150, 900). When
								// no distance is strictly smallest, the bottom edge is used.
								if (num4 < num5 && num4 < num6 && num4 < num7)
								{
									nb = new Vector2(-150f, d3.Y);
								}
								else
								{
									if (num6 < num5 && num6 < num4 && num6 < num7)
									{
										nb = new Vector2(d3.X, -150f);
									}
									else
									{
										if (num5 < num6 && num5 < num4 && num5 < num7)
										{
											nb = new Vector2((float)GameWorld.CurrentMap.MapDimensions.X * (float)GameWorld.CurrentMap.TileSize.X + 150f, d3.Y);
										}
										else
										{
											nb = new Vector2(d3.X, (float)GameWorld.CurrentMap.MapDimensions.Y * (float)GameWorld.CurrentMap.TileSize.Y + 150f);
										}
									}
								}
								spawner.AddVehicle(nb, d3, (VehicleModel)current.ModelId);
							}
							catch (Exception)
							{
							}
						}
						else
						{
							// Models 12 to 15 and 39 fly along a SpawnZones lane, entering at one
							// end and heading for the other.
							if (current.ModelId == 12 || current.ModelId == 13 || current.ModelId == 14 || current.ModelId == 15 || current.ModelId == 39)
							{
								Vector2[] array = null;
								int index;
								// When every lane has been taken in this group, a random lane is
								// reused, copied with both ends moved 2 px left and up so it does
								// not exactly overlap the earlier one.
								if (AttackWaveList.AvailableZones.Count == 0)
								{
									index = RandomHelper.GetRandom().Next(0, AttackWaveList.SpawnZones.Count);
									Vector2[] array2 = AttackWaveList.SpawnZones[index];
									array = new Vector2[]
									{
										new Vector2(array2[0].X - 2f, array2[0].Y - 2f),
										new Vector2(array2[1].X - 2f, array2[1].Y - 2f)
									};
								}
								else
								{
									index = RandomHelper.GetRandom().Next(0, AttackWaveList.AvailableZones.Count);
									array = AttackWaveList.SpawnZones[AttackWaveList.AvailableZones[index]];
									// A lane is reserved only when the entry leaves start or end
									// to be chosen here. Entries with both points fixed do not use
									// up a lane.
									if (current.Position == Vector2.Zero || current.Destination == Vector2.Zero)
									{
										AttackWaveList.AvailableZones.RemoveAt(index);
									}
								}
								// A coin flip picks the direction, so lane 0 may run from
								// (-100,-100) to the far corner or the reverse way.
								index = RandomHelper.GetRandom().Next(0, 2);
								Vector2 d2 = (current.Position != Vector2.Zero) ? current.Position : ((index == 0) ? array[0] : array[1]);
								Vector2 nb2 = (current.Destination != Vector2.Zero) ? current.Destination : ((index == 0) ? array[1] : array[0]);
								spawner.AddVehicle(d2, nb2, (VehicleModel)current.ModelId);
							}
							else
							{
								// All other models start at a random point off the map, or around
								// the player on the looping map type. Their destination stays
								// Vector2.Zero unless the entry sets one.
								float num8 = 0f;
								float num9 = 0f;
								if (current.Position == Vector2.Zero)
								{
									int num10 = RandomHelper.GetRandom().Next(0, 4);
									// Four bands 1000 to 2000 px from the player: 1 to the left, 2
									// at greater Y, 3 at smaller Y, and the default to the right.
									// Each band is 2000 px wide across the other axis.
									if (GameWorld.CurrentMap.MapType == AttackWaveList.LoopingMapType)
									{
										switch (num10)
										{
											case 1:
												num8 = RandomHelper.GetRandom().Next((int)GameWorld.Player.GetPixelPosition().X - 2000, (int)GameWorld.Player.GetPixelPosition().X - 1000);
												num9 = RandomHelper.GetRandom().Next((int)GameWorld.Player.GetPixelPosition().Y - 1000, (int)GameWorld.Player.GetPixelPosition().Y + 1000);
												break;
											case 2:
												num8 = RandomHelper.GetRandom().Next((int)GameWorld.Player.GetPixelPosition().X - 1000, (int)GameWorld.Player.GetPixelPosition().X + 1000);
												num9 = RandomHelper.GetRandom().Next((int)GameWorld.Player.GetPixelPosition().Y + 1000, (int)GameWorld.Player.GetPixelPosition().Y + 2000);
												break;
											case 3:
												num8 = RandomHelper.GetRandom().Next((int)GameWorld.Player.GetPixelPosition().X - 1000, (int)GameWorld.Player.GetPixelPosition().X + 1000);
												num9 = RandomHelper.GetRandom().Next((int)GameWorld.Player.GetPixelPosition().Y - 2000, (int)GameWorld.Player.GetPixelPosition().Y - 1000);
												break;
											default:
												num8 = RandomHelper.GetRandom().Next((int)GameWorld.Player.GetPixelPosition().X + 1000, (int)GameWorld.Player.GetPixelPosition().X + 2000);
												num9 = RandomHelper.GetRandom().Next((int)GameWorld.Player.GetPixelPosition().Y - 1000, (int)GameWorld.Player.GetPixelPosition().Y + 1000);
												break;
										}
									}
									else
									{
										this.PickEdgePosition(ref num8, ref num9);
									}
								}
								Vector2 d4 = (current.Position != Vector2.Zero) ? current.Position : new Vector2(num8, num9);
								// When no destination is given, Vector2.Zero is passed on to
								// AddVehicle.
								Vector2 destination = (current.Destination != Vector2.Zero) ? current.Destination : Vector2.Zero;
								spawner.AddVehicle(d4, destination, (VehicleModel)current.ModelId);
							}
						}
					}
					// Slot counts the vehicles the entry still has to release. It reaches 0 once
					// the entry is used up.
					current.Slot--;
					if (!isSupport)
					{
						// Only regular spawns advance the wave tally and spend the early-release
						// budget. Overflow vehicles therefore never move the wave toward
						// TargetSpawnCount.
						this.SpawnedCount++;
						if (count > 0)
						{
							count--;
						}
					}
				}
			}
			// An entry that still has vehicles left after this pass sets the next wake-up time if
			// it is earlier than the current one. Used-up entries are ignored, so nextSpawnTime
			// stays float.MaxValue once nothing is pending.
			if (!isSupport && this.nextSpawnTime > current.Speed && current.Slot > 0)
			{
				this.nextSpawnTime = current.Speed;
			}
		}
	}

	/// <summary>
	/// Writes a random pixel position in a 1000 px band just outside one of the four map edges into
	/// a and b. Both are first set to 0, so the caller's values are always replaced.
	/// </summary>
	public void PickEdgePosition(ref float a, ref float b)
	{
		a = 0f;
		b = 0f;
		// The side is chosen uniformly: 1 left, 2 beyond the greatest Y, 3 beyond the smallest Y,
		// and 0 (the default) right. Along the edge, each band extends 1000 px past both corners.
		int num = RandomHelper.GetRandom().Next(0, 4);
		switch (num)
		{
			case 1:
				a = (float)RandomHelper.GetRandom().Next(-1000, 0);
				b = (float)RandomHelper.GetRandom().Next(-1000, GameWorld.CurrentMap.MapDimensions.Y * GameWorld.CurrentMap.TileSize.Y + 1000);
				return;
			case 2:
				a = (float)RandomHelper.GetRandom().Next(-1000, GameWorld.CurrentMap.MapDimensions.X * GameWorld.CurrentMap.TileSize.X + 1000);
				// Random.Next excludes its upper bound. On a 1200 px high map, b falls in [1200,
				// 2200) here, so the point never lies inside the map.
				b = (float)RandomHelper.GetRandom().Next(GameWorld.CurrentMap.MapDimensions.Y * GameWorld.CurrentMap.TileSize.Y, GameWorld.CurrentMap.MapDimensions.Y * GameWorld.CurrentMap.TileSize.Y + 1000);
				return;
			case 3:
				a = (float)RandomHelper.GetRandom().Next(-1000, GameWorld.CurrentMap.MapDimensions.X * GameWorld.CurrentMap.TileSize.X + 1000);
				b = (float)RandomHelper.GetRandom().Next(-1000, 0);
				return;
			default:
				a = (float)RandomHelper.GetRandom().Next(GameWorld.CurrentMap.MapDimensions.X * GameWorld.CurrentMap.TileSize.X, GameWorld.CurrentMap.MapDimensions.X * GameWorld.CurrentMap.TileSize.X + 1000);
				b = (float)RandomHelper.GetRandom().Next(-1000, GameWorld.CurrentMap.MapDimensions.Y * GameWorld.CurrentMap.TileSize.Y + 1000);
				return;
		}
	}
}
