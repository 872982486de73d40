/*
 * Builds a two-column menu whose button opens the play-mode level select. OnLoad hands the
 * ContentManager to a ContentLoader and runs its LoadInBackground on a new thread. That thread
 * loads the button texture, wires the button's click to handlePlay, adds the button and then runs
 * the base OnLoad. handlePlay is also registered through AddHandler in the constructor. It exits
 * the cursor's screen and pushes a new LevelSelectScreen.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Threading;
using Microsoft.Xna.Framework.Input;

sealed class SplashScreen : MenuBase
{
    public SplashScreen(string levelContentDialog, CarouselMenu level) 
        : base(levelContentDialog, level)
    {
        this.columns = 2;
        AddHandler(new EventHandler<EventArgs>(handlePlay));
    }

    void handlePlay(object sender, EventArgs e)
    {
        base.cursor.ExitScreen();
        base.cursor.GetScreenManager().AddScreen(new LevelSelectScreen(GameMode.mPlayMenu));
    }

    public override void OnLoad(ContentManager content)
    {
        SplashScreen.ContentLoader content_information2 = new SplashScreen.ContentLoader();
        content_information2.Content = content;
        content_information2.Owner = this;

        new Thread(content_information2.LoadInBackground).Start();
    }

    void executeBackgroundLoad(ContentManager content)
    {
        Button button = null;

        button = new Button(StringTable.Get(68825461), null, content.Load<Texture2D>("button_blue_textures_game_128x128"));
        button.SubscribeClicked(new EventHandler<EventArgs>(handlePlay));
        items.Add(button);

        base.OnLoad(content);
    }

    private sealed class ContentLoader
    {
        public SplashScreen Owner;
        public ContentManager Content;

        public void LoadInBackground()
        {
            Owner.executeBackgroundLoad(Content);
        }
    }
}
