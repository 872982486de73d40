using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content.Pipeline;
using Microsoft.Xna.Framework.Content.Pipeline.Serialization.Compiler;

namespace BombAvoiderData.Pipeline
{
    /// <summary>
    /// Build-time form of BombAvoiderData.Map. MapType is the MapTypes name; it is written as its
    /// number, counted from the writer's copy of the enum's names.
    /// </summary>
    public class MapContent
    {
        public string Name;
        public string MapType;
        public Point TileSize;
        public Point MapDimensions;
        public string TextureName;
        public Vector2 PlayerStart;
        public int[] GroundMaterialBlocks;
        public List<MapObjectContent> MapObjects = new List<MapObjectContent>();
    }

    /// <summary>
    /// Build-time form of BombAvoiderData.MapObject; the fields it does not set are written as
    /// zero and false.
    /// </summary>
    public class MapObjectContent
    {
        public string Name;
        public Vector2 MapPosition;
        public string ObjectProperties;
    }

    [ContentTypeWriter]
    public class MapWriter : ContentTypeWriter<MapContent>
    {
        /// <summary>
        /// BombAvoiderData.MapTypes in order; its numbers are the positions here.
        /// </summary>
        static readonly string[] MapTypes =
        {
            "All", "CTF", "RACE", "LAPRACE", "CHASE", "FB", "FETCH", "DM", "CLAIM", "RECLAIM",
            "CHECKPOINTFREE", "CLEAN", "DEFENSE", "FLEE", "BOSS", "COLLECT", "CHECKPOINTORDER",
            "c", "d", "o", "Endless", "Escape", "Random", "Volcano",
        };

        protected override void Write(ContentWriter output, MapContent value)
        {
            int mapType = System.Array.IndexOf(MapTypes, value.MapType);
            if (mapType < 0)
            {
                throw new InvalidContentException("Unknown map type: " + value.MapType);
            }
            output.Write(value.Name);
            output.WriteObject(mapType);
            output.WriteObject(value.TileSize);
            output.WriteObject(value.MapDimensions);
            output.Write(value.TextureName);
            output.WriteObject(value.PlayerStart);
            output.WriteObject(value.GroundMaterialBlocks);
            output.WriteObject(value.MapObjects);
        }

        public override string GetRuntimeReader(TargetPlatform targetPlatform)
        {
            return "BombAvoiderData.Map+MapReader, BombAvoiderData";
        }

        public override string GetRuntimeType(TargetPlatform targetPlatform)
        {
            return "BombAvoiderData.Map, BombAvoiderData";
        }
    }

    [ContentTypeWriter]
    public class MapObjectWriter : ContentTypeWriter<MapObjectContent>
    {
        /// <summary>
        /// The order of MapObject's reader: settingID, name, position, respawn, respawn time,
        /// team, properties.
        /// </summary>
        protected override void Write(ContentWriter output, MapObjectContent value)
        {
            output.WriteObject(0);
            output.Write(value.Name);
            output.WriteObject(value.MapPosition);
            output.WriteObject(false);
            output.WriteObject(0);
            output.WriteObject(0);
            output.WriteObject(value.ObjectProperties);
        }

        public override string GetRuntimeReader(TargetPlatform targetPlatform)
        {
            return "BombAvoiderData.MapObject+MapObjectReader, BombAvoiderData";
        }

        public override string GetRuntimeType(TargetPlatform targetPlatform)
        {
            return "BombAvoiderData.MapObject, BombAvoiderData";
        }
    }
}
