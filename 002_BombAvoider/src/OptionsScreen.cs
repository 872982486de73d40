/*
 * Keeps game-wide settings and saved progress for the signed-in gamer. Static fields hold display
 * and input settings, a selected index with a one-based label, a sound volume rounded to one
 * decimal with its label, and a counter whose shown value moves step by step toward a target. Each
 * instance holds the main menu and option item lists, save entries keyed by gamer tag and then by
 * name, and lists of save summaries for each option key. SaveSlots is created only in Initialize2,
 * so that method has to run before the save methods are used. WriteState and ReadState then
 * serialize both maps and the Hud's state in one fixed order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework;

internal sealed class OptionsScreen : SaveableGameComponent
{
    /// <summary>
    /// Passed to StartSession by Initialize2 as the profile key for the session.
    /// </summary>
    public static string ProfileKey = StringTable.a(68829972);

    public static float BaseHeight = 240f;

    /// <summary>
    /// Set by SetBaseResolution and never above 1.
    /// </summary>
    public static float ScaleFactor2;

    public static ControlScheme ActiveMode = 0;

    public static bool IsTutorialShown = false;

    public static bool IsFullscreen = false;

    public static bool IsInvertedAxis = false;

    public static int SelectedIndex = 0;

    /// <summary>
    /// One-based text form of SelectedIndex. SetSelectedIndex rebuilds it only when the index
    /// changes.
    /// </summary>
    public static string SelectedLabel = StringTable.a(68828991);

    public static float Offset = 0f;

    public static FloodedRenderEngine.Material ShallowMaterial = null;

    public static FloodedRenderEngine.Material DeepMaterial = null;

    private static float soundVolume = 1f;

    public static bool HasLoaded = false;

    public static string VolumeLabel = StringTable.a(68830048);

    /// <summary>
    /// The value the counter is heading for. displayedValue is what GetDisplayedText currently
    /// shows, and displayedText caches its string.
    /// </summary>
    private static int target = 0;

    private static int displayedValue = 0;

    private static string displayedText = StringTable.a(68828991);

    /// <summary>
    /// Gamer tag, then entry name, then SaveEntry. GetCurrentSaves reads the inner map for
    /// GamerTag.
    /// </summary>
    public Dictionary<string, Dictionary<string, SaveEntry>> SaveSlots;

    /// <summary>
    /// Option key, then a list of save summaries. The constructor creates one list for each
    /// OptionItems key. ReadState indexes this map directly, so a key in the stream that is not
    /// among the options throws, and the catch there ends the read.
    /// </summary>
    public Dictionary<string, List<SaveSummary>> Records;

    public List<MenuItem> MainMenuItems;

    public List<MenuItem> OptionItems;

    public OptionsScreen(Microsoft.Xna.Framework.Game game)
        : base(game)
    {
        SaveableGameComponent.IsLocked = false;
        this.MainMenuItems = new List<OptionsScreen.MenuItem>();
        // Each entry takes its key and title from StringTable. Any field an initializer leaves out
        // keeps the MenuItem defaults: Index -1, Tag -1, Rotation -π/2, and false flags.
        this.MainMenuItems.Add(new MenuItem
        {
            Key = StringTable.a(68813290),
            Title = StringTable.a(68830560),
            IsSelectable = false,
            IsActive = true
        });
        this.MainMenuItems.Add(new MenuItem
        {
            Key = StringTable.a(68817413),
            Title = StringTable.a(68830582),
            IsSelectable = false
        });
        this.MainMenuItems.Add(new MenuItem
        {
            Key = StringTable.a(68821689),
            Title = StringTable.a(68830540),
            IsSelectable = false
        });
        this.MainMenuItems.Add(new MenuItem
        {
            Key = StringTable.a(68821637),
            Title = StringTable.a(68830559),
            IsSelectable = false
        });
        this.MainMenuItems.Add(new MenuItem
        {
            Key = StringTable.a(68820306),
            Title = StringTable.a(68829882),
            IsSelectable = false,
            Rotation = 0f
        });
        this.MainMenuItems.Add(new MenuItem
        {
            Key = StringTable.a(68821648),
            Title = StringTable.a(68829835),
            IsSelectable = false
        });
        this.MainMenuItems.Add(new MenuItem
        {
            Key = StringTable.a(68813018),
            Title = StringTable.a(68829851),
            IsSelectable = false,
            Rotation = 1.5707964f
        });
        this.MainMenuItems.Add(new MenuItem
        {
            Key = StringTable.a(68821659),
            Title = StringTable.a(68829933),
            IsSelectable = false,
            IsActive = true,
            IsHidden = true
        });
        this.MainMenuItems.Add(new MenuItem
        {
            Key = StringTable.a(68821735),
            Title = StringTable.a(68829888),
            IsSelectable = true
        });
        this.MainMenuItems.Add(new MenuItem
        {
            Key = StringTable.a(68819842),
            Title = StringTable.a(68829906),
            IsSelectable = true,
            Index = 1
        });
        this.MainMenuItems.Add(new MenuItem
        {
            Key = StringTable.a(68821746),
            Title = StringTable.a(68829732),
            IsSelectable = true
        });
        this.MainMenuItems.Add(new MenuItem
        {
            Key = StringTable.a(68812838),
            Title = StringTable.a(68829748),
            IsSelectable = true
        });
        this.MainMenuItems.Add(new MenuItem
        {
            Key = StringTable.a(68812861),
            Title = StringTable.a(68829697),
            IsSelectable = true,
            IsActive = true
        });
        this.MainMenuItems.Add(new MenuItem
        {
            Key = StringTable.a(68819853),
            Title = StringTable.a(68829906),
            IsSelectable = true,
            Index = 2
        });
        this.MainMenuItems.Add(new MenuItem
        {
            Key = StringTable.a(68821757),
            Title = StringTable.a(68829710),
            IsSelectable = true,
            Rotation = 3.1415927f
        });
        this.MainMenuItems.Add(new MenuItem
        {
            Key = StringTable.a(68821705),
            Title = StringTable.a(68829723),
            IsSelectable = true
        });
        this.MainMenuItems.Add(new MenuItem
        {
            Key = StringTable.a(68812849),
            Title = StringTable.a(68829798),
            IsSelectable = true
        });
        this.MainMenuItems.Add(new MenuItem
        {
            Key = StringTable.a(68817700),
            Title = StringTable.a(68829815),
            IsSelectable = true,
            IsActive = true,
            IsLocked = true
        });
        this.MainMenuItems.Add(new MenuItem
        {
            Key = StringTable.a(68817785),
            Title = StringTable.a(68829769),
            IsSelectable = true,
            Rotation = 3.1415927f,
            IsLocked = true
        });
        this.MainMenuItems.Add(new MenuItem
        {
            Key = StringTable.a(68821717),
            Title = StringTable.a(68829784),
            IsSelectable = true
        });
        this.MainMenuItems.Add(new MenuItem
        {
            Key = StringTable.a(68821537),
            Title = StringTable.a(68830127),
            IsSelectable = true,
            IsHidden = true,
            Rotation = 3.1415927f
        });
        this.MainMenuItems.Add(new MenuItem
        {
            Key = StringTable.a(68819568),
            Title = StringTable.a(68830081),
            IsSelectable = true,
            IsHidden = true
        });
        this.OptionItems = new List<OptionsScreen.MenuItem>();
        // The option items each carry Value 1 and a distinct Tag from 4 to 7.
        this.OptionItems.Add(new MenuItem
        {
            Key = StringTable.a(68830096),
            Title = StringTable.a(68830181),
            IsSelectable = false,
            Value = 1f,
            Index = 0,
            IsActive = true,
            Tag = 4
        });
        this.OptionItems.Add(new MenuItem
        {
            Key = StringTable.a(68830194),
            Title = StringTable.a(68830149),
            IsSelectable = true,
            Value = 1f,
            Index = 1,
            IsActive = true,
            Tag = 5
        });
        this.OptionItems.Add(new MenuItem
        {
            Key = StringTable.a(68830160),
            Title = StringTable.a(68829989),
            IsSelectable = true,
            Value = 1f,
            Index = 2,
            IsActive = true,
            Tag = 6
        });
        this.OptionItems.Add(new MenuItem
        {
            Key = StringTable.a(68830002),
            Title = StringTable.a(68829959),
            IsSelectable = true,
            Value = 1f,
            Index = 2,
            IsActive = true,
            Tag = 7
        });
        // One empty summary list per option key. Dictionary.Add throws if two option items share a
        // key.
        this.Records = new Dictionary<string, List<SaveSummary>>();
        foreach (OptionsScreen.MenuItem item in this.OptionItems)
        {
            this.Records.Add(item.Key, new List<SaveSummary>());
        }
    }

    /// <summary>
    /// Returns the shared component instance cast to this type. The cast throws if Instance holds a
    /// different component type.
    /// </summary>
    public static OptionsScreen Reset()
    {
        return (OptionsScreen)SaveableGameComponent.Instance;
    }

    public static int GetSelectedIndex()
    {
        return OptionsScreen.SelectedIndex;
    }

    /// <summary>
    /// Example: index 0 gives the label "1". Passing the current index changes nothing.
    /// </summary>
    public static void SetSelectedIndex(int index)
    {
        if (index != OptionsScreen.SelectedIndex)
        {
            OptionsScreen.SelectedIndex = index;
            OptionsScreen.SelectedLabel = (OptionsScreen.SelectedIndex + 1).ToString();
        }
    }

    public static float GetSoundVolume()
    {
        return OptionsScreen.soundVolume;
    }

    /// <summary>
    /// The new volume is compared with the stored value before rounding. It is then rounded through
    /// decimal to one place, with ties going to the even digit, so 0.75 is stored as 0.8. The label
    /// is rebuilt from the rounded value.
    /// </summary>
    public static void SetSoundVolume(float volume)
    {
        if (volume != OptionsScreen.soundVolume)
        {
            OptionsScreen.soundVolume = (float)Math.Round((decimal)volume, 1);
            OptionsScreen.VolumeLabel = StringTable.a(68830060) + OptionsScreen.soundVolume.ToString(StringTable.a(68830069));
        }
    }

    /// <summary>
    /// Throws KeyNotFoundException if GamerTag has no slot. Initialize2 and the end of ReadState
    /// both make sure one exists.
    /// </summary>
    public Dictionary<string, OptionsScreen.SaveEntry> GetCurrentSaves()
    {
        return this.SaveSlots[this.GamerTag];
    }

    /// <summary>
    /// The passed dictionary itself is stored, so later changes the caller makes to it show up in
    /// SaveSlots.
    /// </summary>
    public void SetCurrentSaves(Dictionary<string, OptionsScreen.SaveEntry> saves)
    {
        if (!this.SaveSlots.ContainsKey(this.GamerTag))
        {
            this.SaveSlots.Add(this.GamerTag, new Dictionary<string, OptionsScreen.SaveEntry>());
        }
        this.SaveSlots[this.GamerTag] = saves;
    }

    /// <summary>
    /// A nonzero value only moves the target, leaving GetDisplayedText to step toward it. Zero
    /// snaps the shown value and its cached text straight to 0.
    /// </summary>
    public static void SetTarget(int value)
    {
        OptionsScreen.target = value;
        if (value == 0)
        {
            OptionsScreen.target = 0;
            OptionsScreen.displayedValue = OptionsScreen.target;
            OptionsScreen.displayedText = IntFormatCache.ToText(OptionsScreen.displayedValue);
        }
    }

    public static int GetTarget()
    {
        return OptionsScreen.target;
    }

    /// <summary>
    /// Each call moves the shown value one step toward the target and clamps it so it never
    /// overshoots. Going up, the step is 1000 while the gap is over 10000, then 100 above a gap of
    /// 1000, then 10 above a gap of 100, then 2. Going down, the step is 100 above a gap of 200, 50
    /// above a gap of 100, then 2. Example: from 0 to 1250, three steps of 100 reach 300, 85 steps
    /// of 10 reach 1150, and 50 steps of 2 reach 1250.
    /// </summary>
    public static string GetDisplayedText()
    {
        if (OptionsScreen.displayedValue != OptionsScreen.GetTarget())
        {
            if (OptionsScreen.displayedValue > OptionsScreen.GetTarget())
            {
                // Target minus shown value is negative here, so this test means the shown value is
                // more than 200 above the target.
                if (OptionsScreen.GetTarget() - OptionsScreen.displayedValue < (int)(-200f))
                {
                    OptionsScreen.displayedValue = Math.Max(OptionsScreen.GetTarget(), OptionsScreen.displayedValue - 100);
                }
                else
                {
                    if (OptionsScreen.GetTarget() - OptionsScreen.displayedValue < (int)(-100f))
                    {
                        OptionsScreen.displayedValue = Math.Max(OptionsScreen.GetTarget(), OptionsScreen.displayedValue - 50);
                    }
                    else
                    {
                        OptionsScreen.displayedValue = Math.Max(OptionsScreen.GetTarget(), OptionsScreen.displayedValue - 2);
                    }
                }
            }
            else
            {
                if (OptionsScreen.GetTarget() - OptionsScreen.displayedValue > 10000)
                {
                    OptionsScreen.displayedValue = Math.Min(OptionsScreen.GetTarget(), OptionsScreen.displayedValue + 1000);
                }
                else
                {
                    if (OptionsScreen.GetTarget() - OptionsScreen.displayedValue > 1000)
                    {
                        OptionsScreen.displayedValue = Math.Min(OptionsScreen.GetTarget(), OptionsScreen.displayedValue + 100);
                    }
                    else
                    {
                        if (OptionsScreen.GetTarget() - OptionsScreen.displayedValue > 100)
                        {
                            OptionsScreen.displayedValue = Math.Min(OptionsScreen.GetTarget(), OptionsScreen.displayedValue + 10);
                        }
                        else
                        {
                            OptionsScreen.displayedValue = Math.Min(OptionsScreen.GetTarget(), OptionsScreen.displayedValue + 2);
                        }
                    }
                }
            }
            // The text is rebuilt only on calls where the value moved; otherwise the cached string
            // is returned.
            OptionsScreen.displayedText = OptionsScreen.displayedValue.ToString();
        }
        return OptionsScreen.displayedText;
    }

    /// <summary>
    /// Takes the gamertag of the signed-in gamer at ActivePlayerIndex and resets the Hud's current
    /// state. It builds SaveSlots with an empty slot for that tag before StartSession. ReadState
    /// clears SaveSlots without creating it, so the map must already exist whenever state is read.
    /// </summary>
    public void Initialize2(Microsoft.Xna.Framework.Storage.StorageDevice device, Microsoft.Xna.Framework.Content.ContentManager content)
    {
        this.GamerTag = ((Microsoft.Xna.Framework.GamerServices.Gamer)Microsoft.Xna.Framework.GamerServices.Gamer.SignedInGamers[(PlayerIndex)SaveableGameComponent.ActivePlayerIndex]).Gamertag;
        MainGame.Hud.ResetCurrent();
        this.SaveSlots = new Dictionary<string, Dictionary<string, OptionsScreen.SaveEntry>>();
        this.SaveSlots.Add(this.GamerTag, new Dictionary<string, OptionsScreen.SaveEntry>());
        this.StartSession(device, content, OptionsScreen.ProfileKey);
    }

    public override void OnBeforeLoad()
    {
        // EffectFactory is set before the base load step runs.
        SaveableGameComponent.EffectFactory = 0.5f;
        base.OnBeforeLoad();
    }

    /// <summary>
    /// Stores the base resolution, sets the default folder and the scale values, and passes the
    /// resolution on to DrawingManager. ScaleHd is the width over 1920, so a width of 1280 gives
    /// about 0.667. ScaleFactor2 is the height divided by 1.5 times the height of three menu items
    /// with margins plus one row, capped at 1. Returns a copy of the stored resolution.
    /// </summary>
    public static Point SetBaseResolution(int width, int height)
    {
        SaveableGameComponent.BaseResolution = new Point(width, height);
        Point point = new Point(SaveableGameComponent.BaseResolution.X, SaveableGameComponent.BaseResolution.Y);
        SaveableGameComponent.DefaultFolder = StringTable.a(68812891);
        SaveableGameComponent.ScaleHd = SaveableGameComponent.BaseResolution.X / 1920f;
        SaveableGameComponent.ScaleFactor = 1f;
        SaveableGameComponent.ScaleX = 1f;
        float num = (MenuBase.ItemSize.Y + MenuBase.ItemMargin.Y) * 3f + MenuBase.RowHeight;
        OptionsScreen.ScaleFactor2 = Math.Min(1f, SaveableGameComponent.BaseResolution.Y / (num * 1.5f));
        FloodedRenderEngine.Drawing.DrawingManager.NativeResolution = SaveableGameComponent.BaseResolution;
        return point;
    }

    /// <summary>
    /// Writes, after the base state: the gamer-tag count; for each tag, its entry count and each
    /// entry's name and score; then the Hud state; then the option count; and for each option key,
    /// the summary count and each summary's name, path, level, modified ticks and loaded flag.
    /// ReadState reads this same order. Any exception is swallowed, which leaves the stream cut off
    /// at the point of failure.
    /// </summary>
    protected override void WriteState(System.IO.BinaryWriter writer)
    {
        base.WriteState(writer);
        try
        {
            List<string> list = this.SaveSlots.Keys.ToList<string>();
            writer.Write(list.Count);
            foreach (string str in list)
            {
                writer.Write(str);
                List<SaveEntry> list2 = this.SaveSlots[str].Values.ToList<SaveEntry>();
                writer.Write(list2.Count);
                foreach (SaveEntry entry in list2)
                {
                    writer.Write(entry.Name);
                    writer.Write(entry.Score);
                }
            }
            MainGame.Hud.Save(writer);
            writer.Write(this.OptionItems.Count);
            foreach (MenuItem item in this.OptionItems)
            {
                List<SaveSummary> list3 = this.Records[item.Key];
                writer.Write(item.Key);
                writer.Write(list3.Count);
                foreach (SaveSummary summary in list3)
                {
                    writer.Write(summary.Name);
                    writer.Write(summary.FilePath);
                    writer.Write(summary.Level);
                    writer.Write(summary.LastModified.Ticks);
                    writer.Write(summary.IsLoaded);
                }
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// Mirrors WriteState field for field after clearing SaveSlots. A repeated gamer tag merges
    /// into the existing slot, but a repeated entry name under one tag throws in Dictionary.Add. A
    /// throw stops reading and is swallowed, so everything read before it is kept.
    /// </summary>
    protected override void ReadState(System.IO.BinaryReader reader)
    {
        base.ReadState(reader);
        this.SaveSlots.Clear();
        try
        {
            int count = 0;
            int playerCount = reader.ReadInt32();
            for (int i = 0; i < playerCount; i++)
            {
                string gamerTag = reader.ReadString();
                if (!this.SaveSlots.ContainsKey(gamerTag))
                {
                    this.SaveSlots.Add(gamerTag, new Dictionary<string, SaveEntry>());
                }
                count = reader.ReadInt32();
                for (int j = 0; j < count; j++)
                {
                    string name = reader.ReadString();
                    int score = reader.ReadInt32();
                    this.SaveSlots[gamerTag].Add(name, new SaveEntry
                    {
                        Name = name,
                        Score = score
                    });
                }
            }
            MainGame.Hud.Load(reader);
            int recordCount = reader.ReadInt32();
            for (int k = 0; k < recordCount; k++)
            {
                string key = reader.ReadString();
                count = reader.ReadInt32();
                // Only keys present in the stream are cleared and refilled. Option keys missing
                // from the stream keep whatever lists they already had.
                this.Records[key].Clear();
                for (int l = 0; l < count; l++)
                {
                    string name = reader.ReadString();
                    string filePath = reader.ReadString();
                    int level = reader.ReadInt32();
                    long ticks = reader.ReadInt64();
                    bool isLoaded = reader.ReadBoolean();
                    this.Records[key].Add(new SaveSummary(null)
                    {
                        Name = name,
                        FilePath = filePath,
                        Level = level,
                        IsLoaded = isLoaded,
                        LastModified = new DateTime(ticks)
                    });
                }
            }
        }
        catch
        {
        }
        // Runs even after a failed read, so GetCurrentSaves still finds a slot for the current
        // gamer.
        if (!this.SaveSlots.ContainsKey(this.GamerTag))
        {
            this.SaveSlots.Add(this.GamerTag, new Dictionary<string, SaveEntry>());
        }
    }

    protected override void OnLoaded()
    {
        base.OnLoaded();
    }

    /// <summary>
    /// A plain data holder for one menu entry. Index and Tag default to -1 and Rotation to -π/2
    /// unless an initializer sets them.
    /// </summary>
    public sealed class MenuItem
    {
        public string Key;

        public string Title;

        public float Value;

        public int Index = -1;

        public int Tag = -1;

        public float Rotation = -1.5707964f;

        public bool IsSelectable;

        public bool IsActive;

        public bool IsHidden;

        public bool IsLocked;

        public MenuItem()
        {
        }
    }

    /// <summary>
    /// One name and score pair. WriteState and ReadState store exactly these two fields.
    /// </summary>
    public sealed class SaveEntry
    {
        public string Name;

        public int Score;

        public SaveEntry()
        {
        }
    }
}
