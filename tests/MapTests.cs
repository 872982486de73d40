using System;
using System.IO;
using System.Linq;
using BombAvoiderData;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using FloodedRenderEngine.Helpers;
using Xunit;

public class MapTests
{
    /// <summary>
    /// The keys of OptionsScreen.MainMenuItems (level1 to level22), then of its OptionItems (the
    /// endless stages), as StringTable gives them.
    /// </summary>
    static readonly string[] CampaignKeys =
    {
        "68813290", "68817413", "68821689", "68821637", "68820306", "68821648", "68813018",
        "68821659", "68821735", "68819842", "68821746", "68812838", "68812861", "68819853",
        "68821757", "68821705", "68812849", "68817700", "68817785", "68821717", "68821537",
        "68819568",
    };
    static readonly string[] EndlessKeys = { "68830096", "68830194", "68830160", "68830002" };

    public static TheoryData<string, string> Levels()
    {
        TheoryData<string, string> levels = new TheoryData<string, string>();
        foreach (string key in CampaignKeys)
        {
            levels.Add(key, key);
        }
        for (int i = 0; i < EndlessKeys.Length; i++)
        {
            levels.Add(EndlessKeys[i], "level" + (i + 2));
        }
        return levels;
    }

    /// <summary>
    /// Loads through Map's reader, with the game's own content manager, from the built content the
    /// game's build copies beside the tests; reading a map needs no graphics device.
    /// </summary>
    static Map Load(string key)
    {
        ContentManager content = new ThreadSafeContentManager(new GameServiceContainer(), Path.Combine(AppContext.BaseDirectory, "Content"));
        return content.Load<Map>("Maps/" + key);
    }

    static int Count(Map map, string className)
    {
        return map.MapObjects.Count(mapObject => mapObject.Name == className);
    }

    [Theory]
    [MemberData(nameof(Levels))]
    public void EveryLevelLoadsItsMapWithAStartAndTheObjectsItsTypeNeeds(string key, string name)
    {
        Map map = Load(key);

        Assert.Equal(name, map.Name);
        Vector2 size = new Vector2(map.MapDimensions.X * map.TileSize.X, map.MapDimensions.Y * map.TileSize.Y);
        Assert.InRange(map.PlayerStart.X, 1f, size.X - 1f);
        Assert.InRange(map.PlayerStart.Y, 1f, size.Y - 1f);
        Assert.Equal(map.MapDimensions.X * 2, map.GroundMaterialBlockTiles.GetLength(0));
        Assert.Equal(map.MapDimensions.Y * 2, map.GroundMaterialBlockTiles.GetLength(1));
        Assert.Equal(map.GroundMaterialBlocks.Length, map.GroundMaterialBlockTiles.Length);
        foreach (MapObject mapObject in map.MapObjects)
        {
            Assert.InRange(mapObject.MapPosition.X, 0f, size.X);
            Assert.InRange(mapObject.MapPosition.Y, 0f, size.Y);
            // Every object these maps place is a sensor whose properties are its size.
            Assert.Equal(2, mapObject.ObjectProperties.Split(' ').Select(int.Parse).Count(length => length > 0));
        }

        switch (map.MapType)
        {
            case MapTypes.c:
                Assert.Equal(1, Count(map, "MapEndTrigger"));
                break;
            case MapTypes.d:
                // The exit opens at the touch trigger; each of the three laps needs a contact.
                Assert.Equal(1, Count(map, "MapEndTrigger"));
                Assert.Equal(1, Count(map, "TouchTrigger"));
                Assert.Equal(3, Count(map, "PlayerContactFilter"));
                break;
            case MapTypes.Endless:
                Assert.Contains(key, EndlessKeys);
                break;
            default:
                // Ends when its attack waves run out.
                Assert.Equal(MapTypes.All, map.MapType);
                Assert.Empty(map.MapObjects);
                break;
        }
    }

    [Fact]
    public void PathStepsStayInsideTheMap()
    {
        Map map = Load(CampaignKeys[0]);

        Assert.Equal(new[] { new Point(1, 0), new Point(0, 1) }, map.OpenMapTiles(new Point(0, 0), 0, false));
        Assert.Equal(4, map.OpenMapTiles(new Point(3, 3), 0, false).Count());
        Assert.Equal(7, Map.StepDistance(new Point(1, 2), new Point(4, 6)));
        Assert.Equal(7, map.StepDistanceToEnd(new Point(4, 6), new Point(1, 2)));
    }
}
