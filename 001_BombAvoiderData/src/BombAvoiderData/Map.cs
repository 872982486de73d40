using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;

namespace BombAvoiderData
{
    /// <summary>
    /// A level's map, loaded from compiled content. Each level the game offers has one, built from
    /// Content/Maps/KEY.map and loaded as "Maps/" + the level's OptionsScreen.MenuItem.Key, e.g.
    /// content.Load&lt;Map&gt;("Maps/68813290") for the first campaign entry. Name is that key for
    /// the campaign maps, as the game compares it with the key's string id, but for levels 12, 15,
    /// 16 and 21, named level12 to level21 as their wave alerts compare them; the four endless
    /// stages are named level2 to level5 in OptionItems order, as the endless waves pick by
    /// those names.
    /// </summary>
    public class Map : ContentObject
    {
        public class MapReader : ContentTypeReader<Map>
        {
            /// <summary>
            /// Fields are read in the order they were written at build time, so this order must
            /// match the writer. GroundMaterialBlockTiles is not stored: it is laid out from
            /// GroundMaterialBlocks after reading.
            /// </summary>
            protected override Map Read(ContentReader input, Map existingInstance)
            {
                Map map = existingInstance;
                if (map == null)
                {
                    map = new Map();
                }

                map.Name = input.ReadString();
                map.mapType = (MapTypes)input.ReadObject<int>();
                map.tileSize = input.ReadObject<Point>();
                map.mapDimensions = input.ReadObject<Point>();
                map.textureName = input.ReadString();
                map.playerStart = input.ReadObject<Vector2>();
                map.groundMaterialBlocks = input.ReadObject<int[]>();
                map.mapObjects = input.ReadObject<List<MapObject>>();
                int width = map.mapDimensions.X * 2;
                map.groundMaterialBlockTiles = new int[width, map.mapDimensions.Y * 2];
                for (int i = 0; i < map.groundMaterialBlocks.Length; i++)
                {
                    map.groundMaterialBlockTiles[i % width, i / width] = map.groundMaterialBlocks[i];
                }
                return map;
            }
        }

        string name;
        MapTypes mapType;
        Point tileSize;
        Point mapDimensions;
        string textureName;
        Vector2 playerStart;
        int[] groundMaterialBlocks;
        int[,] groundMaterialBlockTiles;
        List<MapObject> mapObjects;

        #region properties
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        /// <summary>
        /// How the level ends: c at the map-end trigger, d after three laps through the open exit,
        /// Volcano at a clear trigger, BOSS in the boss's finale, Endless never; the other maps end
        /// when their attack waves run out.
        /// </summary>
        public MapTypes MapType
        {
            get { return mapType; }
            set { mapType = value; }
        }

        /// <summary>
        /// Pixels per tile.
        /// </summary>
        public Point TileSize
        {
            get { return tileSize; }
            set { tileSize = value; }
        }

        /// <summary>
        /// The map's size in tiles; in pixels it is MapDimensions * TileSize.
        /// </summary>
        public Point MapDimensions
        {
            get { return mapDimensions; }
            set { mapDimensions = value; }
        }

        /// <summary>
        /// The ground texture's asset name; the player's dust follows it.
        /// </summary>
        public string TextureName
        {
            get { return textureName; }
            set { textureName = value; }
        }

        /// <summary>
        /// Where the player's vehicle starts, in pixels.
        /// </summary>
        public Vector2 PlayerStart
        {
            get { return playerStart; }
            set { playerStart = value; }
        }

        /// <summary>
        /// The ground material of each half-tile cell, row by row, (MapDimensions.X * 2) cells a
        /// row: 0 loose, 1 slippery, 2 drag. The game reads it through GroundMaterialBlockTiles
        /// only when it holds more than 10 cells.
        /// </summary>
        public int[] GroundMaterialBlocks
        {
            get { return groundMaterialBlocks; }
            set { groundMaterialBlocks = value; }
        }

        /// <summary>
        /// GroundMaterialBlocks by cell, [x, y].
        /// </summary>
        [ContentSerializerIgnore]
        public int[,] GroundMaterialBlockTiles
        {
            get { return groundMaterialBlockTiles; }
        }

        /// <summary>
        /// The objects the map places: Name is the game class that builds each one (MapEndTrigger,
        /// TouchTrigger, PlayerContactFilter, ...), MapPosition its centre in pixels, and
        /// ObjectProperties the rest of that class's constructor arguments, separated by spaces
        /// (a size is "width height").
        /// </summary>
        public List<MapObject> MapObjects
        {
            get { return mapObjects; }
            set { mapObjects = value; }
        }
        #endregion

        /// <summary>
        /// The steps from one tile to another, moving up, down, left or right.
        /// </summary>
        public static int StepDistance(Point from, Point to)
        {
            return Math.Abs(to.X - from.X) + Math.Abs(to.Y - from.Y);
        }

        /// <summary>
        /// The steps from a tile to the end tile of a path search.
        /// </summary>
        public int StepDistanceToEnd(Point tile, Point end)
        {
            return StepDistance(tile, end);
        }

        /// <summary>
        /// The tiles a path may step to from tile: its neighbours up, down, left and right that lie
        /// inside the map. The map holds no blocked tiles (obstacles are physics objects), so the
        /// path finder's retry level and flag change nothing here.
        /// </summary>
        public IEnumerable<Point> OpenMapTiles(Point tile, int level, bool flag)
        {
            List<Point> tiles = new List<Point>();
            Point[] steps = { new Point(0, -1), new Point(1, 0), new Point(0, 1), new Point(-1, 0) };
            foreach (Point step in steps)
            {
                Point next = new Point(tile.X + step.X, tile.Y + step.Y);
                if (next.X >= 0 && next.Y >= 0 && next.X < mapDimensions.X && next.Y < mapDimensions.Y)
                {
                    tiles.Add(next);
                }
            }
            return tiles;
        }
    }
}
