using System;
using System.Threading;
using BombAvoider;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using FarseerPhysics.Dynamics;

public sealed class BombAvoiderGame : Game
{
    private GraphicsDeviceManager graphics;
    public static World physicsWorld;
    public static MainGame mainScene;

    volatile bool mLoadData;
    bool mReceivedData;

    // What to fade-in when the game loads...
    float mFade;
    bool mUserPaused;

    public BombAvoiderGame()
    {
        SaveableGameComponent.MaxScore = 1100;

        graphics = new GraphicsDeviceManager(this);
        Content.RootDirectory = "Content";

        OptionsScreen.SetBaseResolution(1280, 720);

        graphics.PreferredBackBufferWidth = SaveableGameComponent.BaseResolution.X;
        graphics.PreferredBackBufferHeight = SaveableGameComponent.BaseResolution.Y;

        // Marks the game busy when the player's own music holds the media player.
        if (!MediaPlayer.GameHasControl)
        {
            SaveableGameComponent.IsBusy = true;
        }

        mLoadData = false;

        // Add the gamers components
        Components.Add(new GamerServicesComponent(this));

        mUserPaused = false;
        mReceivedData = false;
        mFade = 0.0f;
    }

    private void executeBackgroundLoad()
    {
        Components.Add(new OptionsScreen(this));
        SoundEffectScreen.Show("Services/Data.txt", Content);

        // Setup the physics engine
        physicsWorld = new World(new Vector2(0, 0));

        mainScene = new MainGame(this);
        Components.Add(mainScene);

        // Set last, so Draw keeps fading until every component has been added.
        mLoadData = true;
    }

    protected override void OnActivated(object sender, EventArgs args)
    {
        // Read on every activation because trial status can change while the game runs.
        SaveableGameComponent.IsTrialModeActive = Microsoft.Xna.Framework.GamerServices.Guide.IsTrialMode;

        base.OnActivated(sender, args);
    }

    protected override void OnExiting(object sender, ExitingEventArgs args)
    {
        if (OptionsScreen.Reset() != null)
        {
            // Saves on exit, showing a message while the save runs.
            SaveableGameComponent.IsMessageShowing = true;
            ((SaveableGameComponent)OptionsScreen.Reset()).RequestSave(true);
        }

        base.OnExiting(sender, args);
    }

    /// <summary>
    /// Allows the game to perform any initialization it needs to before starting to run.
    /// This is where it can query for any required services and load any non-graphic
    /// related content.  Calling base.Initialize will enumerate through any components
    /// and initialize them as well.
    /// </summary>
    protected override void Initialize()
    {
        base.Initialize();
    }

    /// <summary>
    /// LoadContent will be called once per game and is the place to load
    /// all of your content.
    /// </summary>
    protected override void LoadContent()
    {
        // move the work to the update cycle for fast deplyment...
    }

    /// <summary>
    /// UnloadContent will be called once per game and is the place to unload
    /// all content.
    /// </summary>
    protected override void UnloadContent()
    {
    }

    /// <summary>
    /// Allows the game to run logic such as updating the world,
    /// checking for collisions, gathering input, and playing audio.
    /// </summary>
    /// <param name="gameTime">Provides a snapshot of timing values.</param>
    protected override void Update(GameTime gameTime)
    {
        ThreadStart start = null;

        // Defer the load untill the first update...
        if (!mLoadData && !mReceivedData && mUserPaused)
        {
            mReceivedData = true;
            if (start == null)
            {
                start = new ThreadStart(executeLoad);
            }
            new Thread(start).Start();
        }

        // The loader thread adds to the component lists that base.Update and base.Draw walk, so
        // they are left alone from its start until it sets mLoadData.
        if (mLoadData || !mReceivedData)
        {
            base.Update(gameTime);
        }
    }

    /// <summary>
    /// This is called when the game should draw itself.
    /// </summary>
    /// <param name="gameTime">Provides a snapshot of timing values.</param>
    protected override void Draw(GameTime gameTime)
    {
        if (!mLoadData)
        {
            // Runs from 0 to 1 over 2.5 seconds at 0.4 per second.
            mFade = Math.Min(1.0f, mFade + (float)gameTime.ElapsedGameTime.TotalSeconds * 0.4f);

            Color skyC = Color.Black;
            // Fades black to green by the halfway point, then back to black, so the clear colour
            // is black again when loading takes long.
            if (mFade < 0.5f)
            {
                skyC = Color.Lerp(Color.Black, new Color(54, 62, 16), mFade * 2);
            }
            else
            {
                skyC = Color.Lerp(new Color(54, 62, 16), Color.Black, (mFade - 0.5f) * 2);
            }
            GraphicsDevice.Clear(skyC);
            mUserPaused = true;
        }

        if (mLoadData || !mReceivedData)
        {
            base.Draw(gameTime);
        }
    }

    private void executeLoad()
    {
        executeBackgroundLoad();
    }
}
