using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Xunit;

/// <summary>
/// The content built from 002_BombAvoider/Content.mgcb is copied beside the tests as it is beside
/// the game.
/// </summary>
public class ContentTests
{
    [Fact]
    public void SoundEffectScreenLoadsTheSoundBank()
    {
        ContentManager content = new ContentManager(new GameServiceContainer(), "Content");
        SoundEffectScreen.Show("Services/Data.txt", content);
        // Only a key whose sound was loaded gives a handle; the first and the last loaded are asked.
        Assert.NotNull(SoundManager.PlayPersistent(default(SoundCue), StringTable.a(68817443), false, false));
        Assert.NotNull(SoundManager.PlayPersistent(default(SoundCue), StringTable.a(68820859), false, false));
        Assert.Null(SoundManager.PlayPersistent(default(SoundCue), "not a sound", false, false));
    }
}
