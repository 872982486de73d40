/*
 * Turns a text map source into a MapContent, which MapWriter then writes out for Map's reader.
 * Setting lines fill the header fields, and each object line adds one MapObjectContent in file
 * order. Once a ground line is seen, every later non-blank line is read as ground digits. Line
 * breaks are not kept, so rows come from Map's reader at (MapDimensions.X * 2) cells a row.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content.Pipeline;

namespace BombAvoiderData.Pipeline
{
    /// <summary>
    /// Reads a map source, one setting a line:
    ///   name TEXT / type MAPTYPE / tilesize W H / dimensions X Y / texture TEXT / start X Y
    ///   object CLASS X Y PROPERTIES...   (one line for each placed object)
    ///   ground                           (then one line of digits for each row of half-tile cells)
    /// </summary>
    [ContentImporter(".map", DisplayName = "Map Importer", DefaultProcessor = "PassThroughProcessor")]
    public class MapImporter : ContentImporter<MapContent>
    {
        public override MapContent Import(string filename, ContentImporterContext context)
        {
            MapContent map = new MapContent();
            List<int> ground = new List<int>();
            bool inGround = false;
            foreach (string line in File.ReadAllLines(filename))
            {
                if (line.Trim().Length == 0)
                {
                    continue;
                }
                // After the ground line, every non-blank line is ground data, so all settings must
                // come before it.
                if (inGround)
                {
                    foreach (char cell in line.Trim())
                    {
                        // Each character becomes its digit value; for example, the row "012" adds
                        // 0, 1 and 2 in that order.
                        ground.Add(cell - '0');
                    }
                    continue;
                }
                string[] parts = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                switch (parts[0])
                {
                    case "name": map.Name = parts[1]; break;
                    case "type": map.MapType = parts[1]; break;
                    case "tilesize": map.TileSize = new Point(Int(parts[1]), Int(parts[2])); break;
                    case "dimensions": map.MapDimensions = new Point(Int(parts[1]), Int(parts[2])); break;
                    case "texture": map.TextureName = parts[1]; break;
                    // The start is parsed as whole numbers even though it is stored as a Vector2.
                    case "start": map.PlayerStart = new Vector2(Int(parts[1]), Int(parts[2])); break;
                    // Tokens from the fifth onward are rejoined with single spaces; for example,
                    // "object TouchTrigger 100 200 64 32" gives the properties "64 32".
                    case "object":
                        map.MapObjects.Add(new MapObjectContent
                        {
                            Name = parts[1],
                            MapPosition = new Vector2(Int(parts[2]), Int(parts[3])),
                            ObjectProperties = string.Join(" ", parts, 4, parts.Length - 4)
                        });
                        break;
                    case "ground": inGround = true; break;
                    default: throw new InvalidContentException("Unknown map setting: " + parts[0]);
                }
            }
            map.GroundMaterialBlocks = ground.ToArray();
            return map;
        }

        static int Int(string text)
        {
            // Invariant culture keeps number parsing the same whatever the build machine's locale
            // is.
            return int.Parse(text, CultureInfo.InvariantCulture);
        }
    }
}
