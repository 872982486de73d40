using System.Collections.Generic;
using System.Linq;
using BombAvoiderData;
using Microsoft.Xna.Framework;
using Xunit;

[Collection("Game")]
public class MapTests
{
    private readonly GameHarness game;

    public MapTests(GameHarness game)
    {
        this.game = game;
    }

    /// <summary>
    /// Each level the menu offers loads its map as GameWorld loads it, through the game's own
    /// content manager; the map holds its start, and what its type needs to end.
    /// </summary>
    [Fact]
    public void EveryLevelLoadsItsMapWithAStartAndWhatItsTypeNeedsToEnd()
    {
        this.game.ToMainMenu();
        this.game.Do(() =>
        {
            OptionsScreen profile = OptionsScreen.Reset();
            foreach (OptionsScreen.MenuItem level in profile.MainMenuItems.Concat(profile.OptionItems))
            {
                Map map = BombAvoiderGame.mainScene.GetContent().Load<Map>("Maps/" + level.Key);
                Rectangle bounds = new Rectangle(0, 0, map.MapDimensions.X * map.TileSize.X, map.MapDimensions.Y * map.TileSize.Y);
                Assert.True(bounds.Contains(map.PlayerStart), level.Key);
                Assert.Equal(map.GroundMaterialBlocks.Length, map.GroundMaterialBlockTiles.Length);
                List<string> objects = map.MapObjects.Select(mapObject => mapObject.Name + " " + mapObject.ObjectProperties).ToList();
                switch (map.MapType)
                {
                    case MapTypes.c:
                        Assert.Contains(objects, mapObject => mapObject.StartsWith("MapEndTrigger"));
                        break;
                    case MapTypes.d:
                        // The exit opens at the touch trigger; each of the three laps needs a contact.
                        Assert.Contains(objects, mapObject => mapObject.StartsWith("TouchTrigger"));
                        Assert.Equal(3, objects.Count(mapObject => mapObject.StartsWith("PlayerContactFilter")));
                        Assert.Contains(objects, mapObject => mapObject.StartsWith("MapEndTrigger"));
                        break;
                    case MapTypes.Volcano:
                        Assert.Contains(objects, mapObject => mapObject.EndsWith("ClearRadioButton"));
                        break;
                    case MapTypes.BOSS:
                        // The boss's finale ends it.
                        Assert.Contains(objects, mapObject => mapObject.StartsWith("SpawnPoint") && mapObject.Contains("BossUFO"));
                        break;
                    case MapTypes.Endless:
                        Assert.Contains(level, profile.OptionItems);
                        break;
                    default:
                        // Ends when its attack waves run out.
                        Assert.Equal(MapTypes.All, map.MapType);
                        break;
                }
            }
        });
    }
}
