/*
 * Level-select button that wraps one menu item and draws an icon on top of the base button. It
 * shows a trial icon when the item is selectable and trial mode is on, and otherwise a lock icon
 * when LockState is -1. Both icon textures are static, loaded by the first button built and shared
 * by all buttons after it.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

internal sealed class LevelButton : Button {
  public OptionsScreen.MenuItem Stage;
  public int LockState;
  private static Texture2D lockTexture;
  private static Texture2D trialTexture;

  public LevelButton(OptionsScreen.MenuItem a, bool b, Texture2D c) : base(a.Title, null, c) {
    this.Stage = a;
    // -1 marks a locked stage and 0 an open one. LevelSelectScreen2 treats any value of 0 or more
    // as playable.
    this.LockState = b ? -1 : 0;
    // Only lockTexture is checked, because both textures are always loaded together.
    if (LevelButton.lockTexture == null) {
      LevelButton.lockTexture = ((ScreenManager) BombAvoiderGame.mainScene).GetContent().Load<Texture2D>(StringTable.a(68826027));
      LevelButton.trialTexture = ((ScreenManager) BombAvoiderGame.mainScene).GetContent().Load<Texture2D>(StringTable.a(68825615));
    }
    this.Layout();
  }

  public override void Layout() {
    base.Layout();
  }

  public override void Draw(SpriteBatch a, Vector2 b, float c, bool d) {
    base.Draw(a, b, c, d);
    if (this.Stage.IsSelectable && SaveableGameComponent.IsTrialModeActive) {
      // The icon is centred half a frame height right of and below b, scaled by ScaleFactor2 along
      // with that offset.
      a.Draw(LevelButton.trialTexture, b + new Vector2((float) ((double) this.Frame.Height * 0.5), (float) ((double) this.Frame.Height * 0.5)) * OptionsScreen.ScaleFactor2, new Rectangle?(), Color.White, 0.0f, new Vector2((float) ((double) LevelButton.trialTexture.Width * 0.5), (float) ((double) LevelButton.trialTexture.Height * 0.5)), OptionsScreen.ScaleFactor2, SpriteEffects.None, 0.0f);
    } else {
      if (this.LockState != -1)
        return;
      a.Draw(LevelButton.lockTexture, b + new Vector2((float) ((double) this.Frame.Height * 0.5), (float) ((double) this.Frame.Height * 0.5)) * OptionsScreen.ScaleFactor2, new Rectangle?(), Color.White, 0.0f, new Vector2((float) ((double) LevelButton.lockTexture.Width * 0.5), (float) ((double) LevelButton.lockTexture.Height * 0.5)), OptionsScreen.ScaleFactor2, SpriteEffects.None, 0.0f);
    }
  }
}
