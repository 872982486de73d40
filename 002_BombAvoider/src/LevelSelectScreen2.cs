/*
 * Two-column level-select menu. OnLoad starts a worker thread that builds one LevelButton per
 * option item, locking items 1 to 3 until their achievements are unlocked. That thread also hooks
 * each button's click handler and then runs the base OnLoad. A click advances the scene in trial
 * mode, opens a TitleMenuScreen for an unlocked stage and leaves this screen, or shows a message
 * for a locked one.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Threading;

internal sealed class LevelSelectScreen2 : MenuBase {
  public LevelSelectScreen2(string a, CarouselMenu b) : base(a, b) {
    this.columns = 2;
  }

  public override void OnLoad(ContentManager a) {
    // OnLoad returns at once; the buttons and base.OnLoad come later, on the worker thread.
    Thread thread = new Thread(new ThreadStart(new LevelSelectScreen2.LevelLoader() {
      Owner = this,
      Content = a
    }.Run));
    thread.Start();
  }

  private void LoadButtons(ContentManager a) {
    foreach (OptionsScreen.MenuItem item in OptionsScreen.Reset().OptionItems) {
      bool locked = false;
      // Each of items 1, 2 and 3 is tied to one achievement; item 0 and any item past 3 are never
      // locked.
      if (item == OptionsScreen.Reset().OptionItems[1] && !MainGame.Hud.IsUnlocked(AchievementId.QuadBomber) || item == OptionsScreen.Reset().OptionItems[2] && !MainGame.Hud.IsUnlocked(AchievementId.TripleBomber) || item == OptionsScreen.Reset().OptionItems[3] && !MainGame.Hud.IsUnlocked(AchievementId.BombBomber))
        locked = true;
      // Each item's texture path is a fixed prefix plus the item's Key.
      Button button = (Button) new LevelButton(item, locked, a.Load<Texture2D>(StringTable.a(68825873) + item.Key));
      button.SubscribeClicked(new EventHandler<EventArgs>(this.OnButtonClicked));
      this.items.Add(button);
    }
    base.OnLoad(a);
  }

  private void OnButtonClicked(object a, EventArgs b) {
    LevelButton button = (LevelButton) a;
    // The trial check comes first, so in trial mode a selectable stage advances the scene even if
    // it is locked.
    if (SaveableGameComponent.IsTrialModeActive && button.Stage.IsSelectable) {
      BombAvoiderGame.mainScene.ShowNextScene();
    } else {
      if (button.LockState >= 0) {
        this.cursor.GetScreenManager().AddScreen((GameScreen) new TitleMenuScreen(button.Stage));
        this.cursor.ExitScreen();
      } else {
        OptionsScreen.Reset().ShowMessage(StringTable.a(68825763));
        return;
      }
    }
  }

  /// <summary>
  /// Carries the screen and content manager into the thread, because ThreadStart takes no
  /// arguments.
  /// </summary>
  private sealed class LevelLoader {
    public LevelSelectScreen2 Owner;
    public ContentManager Content;

    public void Run() {
      this.Owner.LoadButtons(this.Content);
    }
  }
}
