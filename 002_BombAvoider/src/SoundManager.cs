using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Media;

/// <summary>
/// Allows management of a cued or looped Audio.
/// </summary>
public abstract class SoundManager : IDisposable
{
    #region Fields

    /// <summary>
    /// Keyed by cue name. PlayPersistent and PlayOnce play nothing when the name is not a key.
    /// </summary>
    protected Dictionary<string, SoundEffect> sounds;

    #endregion

    #region Constructors

    protected SoundManager(string name, ContentManager contentManager)
    {
        sounds = new Dictionary<string, SoundEffect>();
    }

    #endregion

    #region Audio Framework

    /// <summary>
    /// Only the manager stored here supplies sounds. While it is null, PlayPersistent returns null
    /// and PlayOnce does nothing.
    /// </summary>
    protected static SoundManager current = null;

    /// <summary>
    /// One listener and one emitter are shared by every 3D sound. Apply3D overwrites the emitter
    /// fields on each call, so they hold one sound's values only during that call.
    /// </summary>
    protected static AudioListener listener = new AudioListener();
    protected static AudioEmitter emitter = new AudioEmitter();

    /// <summary>
    /// Every handle started through this class is kept here so volume and pitch changes reach it.
    /// Entries are removed only in UpdateSounds.
    /// </summary>
    private static List<PlayingSound> mControlers = new List<PlayingSound>();

    public static AudioListener GetListener()
    {   //Returns the current app listener
        return listener;
    }

    public static void SetListener(AudioListener listener)
    {   //Set the current applistener
        SoundManager.listener = listener;
    }

    /// <summary>
    /// Updates the audio volumes depending on settings
    /// </summary>
    public static void ApplyVolume()
    {
        //Set SFX volumes
        foreach (PlayingSound ic in mControlers)
        {
            // EffectFactory is the base volume. The per-sound scale from SetVolumeScale is kept
            // and multiplied in, so a scale of 0.5 with a factor of 0.8 plays at 0.4.
            ic.sound.SetBaseVolume(SaveableGameComponent.EffectFactory);
        }
        //Set Music volume
        if (!SaveableGameComponent.IsBusy && MediaPlayer.State != MediaState.Stopped && MediaPlayer.GameHasControl)
        {
            MediaPlayer.Volume = SaveableGameComponent.MusicVolume;
        }
    }

    /// <summary>
    /// Changes the pitch of all currently playing instances
    /// </summary>
    /// <param name="pitch"></param>
    public static void SetPitchForAll(float pitch)
    {
        foreach (PlayingSound ic in mControlers)
        {
            ic.sound.SetPitch(pitch);
        }
    }

    public static void SetCategory(SoundCue cue)
    {
    }

    public static void ResetCategory(SoundCue cue)
    {
    }

    /// <summary>
    /// Plays a sound effect once
    /// </summary>
    /// <param name="cue">The category of the sound</param>
    /// <param name="cueName">Cue to be played</param>
    public static SoundHandle Play(SoundCue cue, string cueName)
    {
        return Play(cue, cueName, false);
    }

    /// <summary>
    /// Plays a sound effect
    /// </summary>
    /// <param name="cue">The category of the sound</param>
    /// <param name="cueName">Cue to be played</param>
    /// <param name="looped">Whether the Cue should be played as loop or not</param>
    public static SoundHandle Play(SoundCue cue, string cueName, bool looped)
    {
        return PlayPersistent(cue, cueName, looped, false);
    }

    /// <summary>
    /// isActive becomes the handle's isLooped flag, which UpdateSounds reads to keep the entry.
    /// looped only sets looping on the instance. The handle is returned unstarted, so the caller
    /// must call Start.
    /// </summary>
    public static SoundHandle PlayPersistent(SoundCue cue, string cueName, bool looped, bool isActive)
    {
        if (current == null || !current.sounds.ContainsKey(cueName))
        {
            return null;
        }

        PlayingSound ic = new PlayingSound();
        SoundEffectInstance instance = current.sounds[cueName].CreateInstance();
        instance.IsLooped = looped;
        ic.sound.Bind(instance, isActive);
        mControlers.Add(ic);
        return ic.sound;
    }

    public static void PlayOnce(SoundCue cue, string cueName)
    {
        if (current != null && current.sounds.ContainsKey(cueName))
        {
            PlayingSound ic = new PlayingSound();
            ic.sound.Bind(current.sounds[cueName].CreateInstance());
            ic.sound.SetBaseVolume(SaveableGameComponent.EffectFactory);
            ic.sound.Start();
            mControlers.Add(ic);
        }
    }

    /// <summary>
    /// Requires a non-null current manager and a known cueName. Otherwise the lookup throws,
    /// because nothing here checks them.
    /// </summary>
    public static SoundHandle PlayPositional(SoundCue cue, string cueName,
        Vector3 currentPosition, Vector3 currentVelocity)
    {
        PlayingSound ic = new PlayingSound();
        ic.sound.Bind(current.sounds[cueName].CreateInstance());
        ic.sound.SetBaseVolume(SaveableGameComponent.EffectFactory);

        ic.position = currentPosition;
        ic.velocity = currentVelocity;
        ic.is3D = true;

        // 3D values are applied before Start so the sound is placed from its first sample.
        Apply3D(ic);

        ic.sound.Start();
        mControlers.Add(ic);

        return ic.sound;
    }

    /// <summary>
    /// Releases finished sounds that are not kept alive and re-applies the 3d
    /// values of the others. This method is called every frame
    /// </summary>
    public static void UpdateSounds(float elapsedTime)
    {
        int counter = 0;
        // The index advances only when an entry is kept. RemoveAt shifts the next entry into the
        // same index, so it is examined without incrementing.
        while (counter < mControlers.Count)
        {
            PlayingSound ic = mControlers[counter];
            if (ic.sound.IsPlaying())
            {
                if (ic.sound.isLooped)
                {
                    counter++;
                    continue;
                }
                else
                {
                    ic.sound.Release();
                    mControlers.RemoveAt(counter);
                }
            }
            else
            {
                if (ic.is3D)
                {
                    Apply3D(ic);
                }
                counter++;
            }
        }
    }
    #endregion

    #region Member Classes

    public sealed class SoundHandle
    {
        public SoundHandle()
        {
        }

        public bool IsPlaying()
        {   //Checks if the sound effect instance has stopped
            return instance.State == SoundState.Stopped;
        }

        public void SetPitch(float pitch)
        {   //Changes the pitch of a running effect
            instance.Pitch = pitch;
        }

        public void SetBaseVolume(float volume)
        {   //Changes the volume of a running effect
            this.volume = volume;
            // The instance volume is always the local scale times the base volume.
            instance.Volume = currentVolume * this.volume;
        }

        public float GetVolumeScale()
        {   //Supplies the cuurent local volume of this audio effect reference
            return currentVolume;
        }

        public void SetVolumeScale(float newVol)
        {   //Updates the local volume reference based on the current volume
            currentVolume = newVol;
            instance.Volume = currentVolume * volume;
        }

        /// <summary>
        /// Sets all local information about the audio instance
        /// </summary>
        /// <param name="instance"></param>
        public void Bind(SoundEffectInstance instance)
        {
            Bind(instance, false);
        }

        /// <summary>
        /// Rebinding resets the local scale to 1 and the base volume to the current EffectFactory.
        /// </summary>
        public void Bind(SoundEffectInstance instance, bool isActive)
        {
            currentVolume = 1.0f;
            volume = SaveableGameComponent.EffectFactory;

            this.instance = instance;
            this.instance.Volume = currentVolume * volume;

            this.isLooped = isActive;
        }

        /// <summary>
        /// Applies every 3d value of this instance
        /// </summary>
        /// <param name="listener">The AudioListener that should be passed on</param>
        /// <param name="emitter">Some AudioEmitter</param>
        public void ApplyAudio3D(AudioListener listener, AudioEmitter emitter)
        {   //Attenuates the sound effect relative to the given listener and emitter
            instance.Apply3D(listener, emitter);
        }
        public void Start()
        {   //Plays a sound effect
            instance.Play();
        }

        public void Pause()
        {   //Pauses an effect
            instance.Pause();
        }

        public void Stop()
        {   //Stops an effect
            instance.Stop();
        }

        /// <summary>
        /// Disposes the Audio Instance
        /// </summary>
        public void Release()
        {   //Disposes an instance
            // The instance cannot be used after Dispose. isLooped is cleared so the handle is no
            // longer kept alive.
            instance.Dispose();
            isLooped = false;
        }

        private SoundEffectInstance instance;
        private float currentVolume = 1.0f;
        private float volume;
        public bool isLooped;
    }

    private sealed class PlayingSound
    {
        public SoundHandle sound;
        public Vector3 position;
        public Vector3 velocity;
        public bool is3D;

        public PlayingSound()
        {   //Creates a new AudioInstance; provides various methods to manage an instance
            is3D = false;
            sound = new SoundHandle();
        }
    }

    #endregion

    public void Dispose()
    {
    }

    private static void Apply3D(PlayingSound ic)
    {
        emitter.Position = ic.position;
        emitter.Forward = Vector3.Forward;
        emitter.Up = Vector3.Up;
        emitter.Velocity = ic.velocity;

        ic.sound.ApplyAudio3D(listener, emitter);
    }
}
