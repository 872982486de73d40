/*
 * Holds game-wide settings in static fields and saves or loads them as one binary file in a
 * SaveStorage container; subclasses add their own data through ReadState and WriteState.
 * StartSession must run first. It records the device and content manager, resets session flags,
 * loads the file and only then sets the ready flag that TrySave and Update check. A save can be
 * deferred: TrySave with immediate false only sets IsSaveRequested, and Update later performs
 * pending loads and saves while the device is connected. Load does nothing once IsLoaded is set,
 * until Reset or StartSession clears it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FloodedRenderEngine;
using FloodedRenderEngine.Drawing;
using FloodedRenderEngine.SceneItems;
using FloodedRenderEngine.SceneItems.TileGridClasses;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using System.IO;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Storage;
using System.Text.RegularExpressions;

/// <summary>
/// Used for management settings stuff, as well as assisting in saving and loading Profile files.
/// </summary>
public abstract class SaveableGameComponent : GameComponent
{
    #region Variables
    public static bool IsLoading;
    public static bool HasSaveData;
    public static bool IsSaveSuspended;
    public static bool IsDebugMode;
    public static bool IsDataLoaded;
    public static bool IsMusicEnabled;
    public static bool IsSfxEnabled;
    public static Point BaseResolution;

    public string GamerTag;

    public static bool IsMessageShowing;
    public static int ActivePlayerIndex;
    public static bool IsSessionActive;
    public static bool IsDemoMode;

    protected ContentManager Content;
    public StorageDevice Storage;

    /// <summary>
    /// Each constructor call overwrites this, so it holds the most recently built component.
    /// </summary>
    public static SaveableGameComponent Instance;

    protected bool IsSaveRequested;
    protected bool IsLoadRequested;

    /// <summary>
    /// Invoked with a null sender at the end of each Load that gets past the IsLoaded check.
    /// </summary>
    private EventHandler<EventArgs> loadedHandler;

    /// <summary>
    /// Set once a no-device prompt completes. After that TrySave shows no further prompt until
    /// StartSession clears it.
    /// </summary>
    private bool messageBoxClosed;
    private bool promptSuppressed;
    /// <summary>
    /// False until StartSession finishes. TrySave and Update return at once while it is false.
    /// </summary>
    private bool isReady;

    public static bool IsTrialModeActive = false;
    public static bool IsNetworkPaused = false;
    public static bool IsBusy = false;
    public static bool IsInputEnabled = true;
    public static bool IsLocked = false;

    public static string CurrentSlotName = StringTable.a(68830079);
    public static string DefaultFolder = StringTable.a(68812891);
    public static string StatsFileName = StringTable.a(68830034);

    /// <summary>
    /// Written first in every save; Load reads that slot only to advance the stream.
    /// </summary>
    public static int MaxScore = 1000;
    public static int MaxCoins = 1000;
    public static int MaxTime = 1000;

    public static float MusicVolume = 1f;
    public static float EffectFactory = 1f;
    public static float ScaleX = 1f;
    public static float ScaleHd = 1f;
    public static float ScaleFactor = 1f;
    public static float Brightness = 1f;
    /// <summary>
    /// Load clamps the saved value into [0.8, 1], so a stored 0.5 comes back as 0.8.
    /// </summary>
    public static float Contrast = 0.9f;

    public static bool IsLoaded = false;

    public static string DefaultProfile = StringTable.a(68830046);
    /// <summary>
    /// StartSession sets this to empty; every SaveStorage this class creates is rooted here.
    /// </summary>
    protected static string BasePath = string.Empty;

    #endregion
	
	#region Initialize

    public SaveableGameComponent(Game g)
        : base(g)
    {
        Instance = this;
        this.isReady = false;
        // Trial mode is read once, when the component is constructed.
        IsTrialModeActive = Guide.IsTrialMode;
        IsLoaded = false;
    }

    /// <summary>
    /// Marks the component as not ready and the settings as not loaded.
    /// </summary>
    public void Reset()
    {
		this.isReady = false;
		IsLoaded = false;
	}

    #endregion

    #region LoadContent

	public virtual void OnBeforeLoad()
	{
	}

    #endregion
	
	#region Save Settings

    public void Load(SaveStorage container)
    {
        this.Load(container, false);
    }

	public void Load(SaveStorage container, bool force)
    {
        if (IsLoaded)
            return;

        bool disposeContainerWhenFinished = true; // Make sure once we create it, that it gets destroyed

        // A container passed in by the caller is left open for the caller to close. Only one
        // created here is closed at the end.
        if (container == null)
            container = new SaveStorage(BasePath);
        else
            disposeContainerWhenFinished = false;

        string filename = Path.Combine(container.ContainerName, StringTable.a(68829356));

        // This flag becomes true only when every read, including ReadState, has finished. A
        // missing file or any exception leaves it false, yet loading still counts as done.
        IsDataLoaded = false;

        if (container.FileExists(filename))
        {
            // Any exception while opening or reading is swallowed. Settings read before the
            // failure keep their new values and the rest keep their old ones.
            try
            {
                using (Stream stream = container.OpenFile(filename, FileMode.Open))
                {
                    using (BinaryReader savedPlayerSettings = new BinaryReader(stream))
                    {
                        // The leading score is read only to advance the stream; the order must
                        // match the writes in Save exactly.
                        savedPlayerSettings.ReadInt32();
                        IsSfxEnabled = savedPlayerSettings.ReadBoolean();
                        IsMusicEnabled = savedPlayerSettings.ReadBoolean();

                        MusicVolume = savedPlayerSettings.ReadSingle();
                        EffectFactory = savedPlayerSettings.ReadSingle();
                        Contrast = MathHelper.Clamp(savedPlayerSettings.ReadSingle(), 0.8f, 1f);

                        // Subclass data follows the fixed header, so ReadState must read exactly
                        // what WriteState wrote, in the same order.
                        ReadState(savedPlayerSettings);

                        savedPlayerSettings.Close();
                        stream.Close();

                        IsDataLoaded = true;
                    }
                }
            }
            catch
            {

            }

        }

        if (disposeContainerWhenFinished)
            container.CloseContainer();

        // OnLoaded and the handlers run whether the file was missing, unreadable or read in full.
        OnLoaded();
        IsLoaded = true;

        if (loadedHandler != null)
            loadedHandler(null, EventArgs.Empty);
    }

    public void AddLoadedHandler(EventHandler<EventArgs> handler)
    {
        loadedHandler += handler;
    }

    public void RemoveLoadedHandler(EventHandler<EventArgs> handler)
    {
        loadedHandler -= handler;
    }

    protected virtual void OnLoaded()
    {

    }

    protected virtual void ReadState(BinaryReader reader)
    {

    }

    public void Save(SaveStorage container)
    {
        this.Save(container, false);
    }

    public void Save(SaveStorage container, bool force)
    {
        bool disposeContainerWhenFinished = true;

        if (container == null)
            container = new SaveStorage(BasePath);
        else
            disposeContainerWhenFinished = false;

        string filename = Path.Combine(container.ContainerName, StringTable.a(68829356));

        try
        {
            // Any existing file is deleted so the new one is created from scratch.
            if (container.FileExists(filename))
                container.DeleteFile(filename);

            // Open a storage container for saving a profile
            using (Stream stream = container.CreateFile(filename))
            {
                using (BinaryWriter writer = new BinaryWriter(stream))
                {
                    // Layout is one int, two bools and three floats, then the subclass state. Load
                    // reads the same sequence.
                    writer.Write(MaxScore);
                    writer.Write(IsSfxEnabled);
                    writer.Write(IsMusicEnabled);

                    // Volumes are clamped into [0, 1] on write, so 1.3 is stored as 1. Contrast is
                    // written as is and clamped only on load.
                    writer.Write(Math.Max(0f, Math.Min(1f, MusicVolume)));
                    writer.Write(Math.Max(0f, Math.Min(1f, EffectFactory)));
                    writer.Write(Contrast);

                    WriteState(writer);

                    writer.Close();
                    stream.Close();
                }
            }
        }
        finally
        {
            // An owned container is closed even when writing throws; the exception still reaches
            // the caller.
            if (disposeContainerWhenFinished)
                container.CloseContainer();
        }
    }

    protected virtual void WriteState(BinaryWriter writer)
    {

    }

    /// <summary>
    /// No container is passed, so Save creates and closes its own under BasePath.
    /// </summary>
    public void RequestSave(bool immediate)
    {
        this.TrySave(null, immediate, false);
    }

    public void TrySave(SaveStorage container, bool immediate, bool force)
    {
        if (!this.isReady)
            return;

        // A deferred save only sets the flag; Update performs it on a later frame.
        if (!immediate)
        {
            this.IsSaveRequested = true;
            return;
        }

        // With a connected device the save runs now. A thrown exception keeps IsSaveRequested set
        // and shows a warning, unless a message is already showing.
        if (Storage != null && Storage.IsConnected)
        {
            try
            {
                this.Save(container, force);
                this.IsSaveRequested = false;
            }
            catch
            {
                // A failed save warns the player as a missing device does.
                if (!IsMessageShowing)
                    ShowMessage(StringTable.a(68829312), StringTable.a(68829342));
            }
        }
        else
        {
            try
            {
                // The no-device prompt appears only when the Guide is hidden, no message is
                // showing, no earlier prompt has completed and prompts are not suppressed. Errors
                // from the Guide are swallowed.
                if (!Guide.IsVisible && !IsMessageShowing && !this.messageBoxClosed && !this.promptSuppressed)
                {
                    Guide.BeginShowMessageBox((PlayerIndex)ActivePlayerIndex, StringTable.a(68829312), StringTable.a(68829342), new List<string> { StringTable.a(68825933) }, 0, MessageBoxIcon.Alert, new AsyncCallback(OnMessageBoxClosed), null);
                }
            }
            catch
            {
            }
        }
    }

    /// <summary>
    /// Only StartSession clears the flag this sets.
    /// </summary>
    protected void OnMessageBoxClosed(IAsyncResult result)
    {
        if (result.IsCompleted)
            this.messageBoxClosed = true;
    }

    /// <summary>
    /// Resets the base resolution to 1280×720, which gives ScaleX 1 and ScaleHd 1280/1920 ≈ 0.667,
    /// and returns a copy of that point.
    /// </summary>
    public static Point SetBaseResolution(int width, int height)
    {
        BaseResolution = new Point(1280, 720);
        ScaleX = BaseResolution.X / 1280f;
        Point a = new Point(BaseResolution.X, BaseResolution.Y);

        DefaultFolder = StringTable.a(68812891);
        ScaleFactor = 1f;
        ScaleHd = BaseResolution.X / 1920f;
        return a;
    }

    #endregion


	#region Utilities
	
	/// <summary>
	/// Returns the first item that passes the test, cast with as. The result is null when nothing
	/// matches or when the match is not a GameComponent.
	/// </summary>
	public static GameComponent FindFirst<T>(IEnumerable<T> collection, SaveableGameComponent.ItemMatcher<T> test) where T : class
	{
		foreach (T r in collection)
		{
			if (test(r))
			{
				return r as GameComponent;
			}
		}
		return null;
	}
    #endregion

    #region Device and Player Function

    public virtual void ShowMessage(string detail)
    {
        ShowMessage(StringTable.a(68829193), detail);
    }

    /// <summary>
    /// Does nothing when the Guide is already visible. The box has one button and no callback, so
    /// IsMessageShowing is not changed here.
    /// </summary>
    public virtual void ShowMessage(string header, string detail)
    {
		if (!Guide.IsVisible)
		{
			Guide.BeginShowMessageBox(header, detail, new List<string> { StringTable.a(68825933) }, 0, MessageBoxIcon.None, null, null);
		}
	}

    /// <summary>
    /// The first signed-in gamer at that index wins; with none, a fixed table string is returned.
    /// </summary>
    public string GetGamertag( PlayerIndex index)
    {
        string result = StringTable.a(68829201);
        foreach (SignedInGamer gam in Gamer.SignedInGamers)
        {
            if (gam.PlayerIndex == index)
            {
                result = gam.Gamertag;
                break;
            }
        }
        return result;
    }

    /// <summary>
    /// Nulls sort after non-nulls and higher Level comes first. Levels 5 and 3 give -1, so
    /// List.Sort puts 5 before 3; equal levels give 0.
    /// </summary>
    public static int CompareByPriority(SaveSummary x, SaveSummary y)
    {
        if (x == null)
        {
            if (y == null)
            {
                return 0;
            }

            return 1;
        }

        if (y == null)
        {
            return -1;
        }

        if (x.Level > y.Level)
            return -1;

        if (y.Level > x.Level)
            return 1;


        return 0;

    }

    #endregion

    #region Component function

    public override void Initialize()
	{
		base.Initialize();
	}

	/// <summary>
	/// The order matters: flags are reset, the device is stored and the file is loaded before
	/// isReady becomes true. Any exception from the load is swallowed and the session is still
	/// marked ready.
	/// </summary>
	public void StartSession(StorageDevice d, ContentManager c, string path)
    {
        IsLoaded = false;

		Content = c;
		CurrentSlotName = path;
		IsInputEnabled = false;

		IsLoading = false;
		HasSaveData = false;
		IsMessageShowing = false;

        Storage = d;
        this.messageBoxClosed = false;
        this.promptSuppressed = false;

	    BasePath = string.Empty;
        IsInputEnabled = true;

        // ActivePlayerIndex must name a signed-in gamer before this call.
        GamerTag = Gamer.SignedInGamers[(PlayerIndex)ActivePlayerIndex].Gamertag;

        IsLoading = false;
        HasSaveData = true;

        // Volumes reset to 1 first, so a missing or unreadable file leaves them at full.
        EffectFactory = 1f;
        MusicVolume = 1f;
        IsSessionActive = true;

        OnBeforeLoad();

        try
        {
            // Load receives this container and leaves it open, so the container is closed
            // explicitly below.
            SaveStorage container = new SaveStorage(BasePath);
            Load(container);

			this.IsLoadRequested = false;

            container.CloseContainer();
        }
        catch (System.Exception)
        {

        }

        this.isReady = true;
    }

    /// <summary>
    /// Returns false when the word matches the table pattern and true otherwise. A new Regex is
    /// built on each call.
    /// </summary>
    public static bool IsUnsafeName(string word)
    {
        Regex regex = new Regex(StringTable.a(68829289));
        if (regex.IsMatch(word))
        {
            return false;
        }
        return true;
    }

    public static bool IsUnsafePath(string word)
    {
        Regex regex = new Regex(StringTable.a(68829619));
        if (regex.IsMatch(word))
        {
            return false; 
        }
        return true ;
    }
	
	public bool IsReady()
	{
         return this.isReady;
    }


    public override void Update(GameTime gameTime)
    {
        if (!this.isReady)
            return;

        // Without a device, or with a disconnected one, both requests are dropped rather than kept
        // for later.
        if (this.IsSaveRequested | IsLoadRequested)
        {
            if (Storage != null && !Storage.IsConnected)
            {
                IsLoadRequested = false;
                this.IsSaveRequested = false;

            }

            if (Storage == null)
            {
                IsLoadRequested = false;
                this.IsSaveRequested = false;
            }
            else if (Storage.IsConnected)
            {
                try
                {
                    SaveStorage container = new SaveStorage(BasePath);

                    try
                    {
                        // The load runs first and clears its flag, so a save can follow in the
                        // same frame. A load request after a finished load does nothing until
                        // IsLoaded is cleared.
                        if (IsLoadRequested)
                        {
                            Load(container);
                            IsLoadRequested = false;
                        }

                        if (IsSaveRequested && !IsLoadRequested)
                        {
                            this.Save(container);
                            this.IsSaveRequested = false;
                        }

                    }
                    catch (System.Exception)
                    {
                        // A failed save is dropped and the player warned, as with no device.
                        this.IsSaveRequested = false;
                        ShowMessage(StringTable.a(68829312), StringTable.a(68829342));
                    }

                    // If creating the container throws, both requests stay set and the next Update
                    // tries again.
                    container.CloseContainer();
                }
                catch (System.Exception)
                {

                }
            }
        }

        base.Update(gameTime);
    }

    #endregion
    

	/// <summary>
	/// The predicate type that FindFirst applies to each item.
	/// </summary>
	public delegate bool ItemMatcher<T>(T item);
}
