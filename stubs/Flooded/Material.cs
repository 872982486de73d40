// Stands in for FloodedRenderEngine's Material and MaterialTile (the maker's engine): a texture
// atlas with named tiles, read from a plain text file under the content root:
//   lines that are blank or start with '#' are skipped;
//   the first other line is the texture's asset name;
//   each further line is a tile: <name> <x> <y> <width> <height> (pixels in that texture).
// A name the file does not hold gets a placeholder tile covering the whole texture.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using FloodedRenderEngine.SceneItems.TileGridClasses;

namespace FloodedRenderEngine
{
	public class Material
	{
		public Texture2D Texture;
		public List<MaterialTile> Tiles = new List<MaterialTile>();
		private readonly Dictionary<string, MaterialTile> tilesByName = new Dictionary<string, MaterialTile>();

		public static Material LoadMaterial(ContentManager content, string path)
		{
			Material material = new Material();
			using (StreamReader reader = new StreamReader(TitleContainer.OpenStream(Path.Combine(content.RootDirectory, path))))
			{
				string line;
				while ((line = reader.ReadLine()) != null)
				{
					line = line.Trim();
					if (line.Length == 0 || line[0] == '#')
						continue;
					if (material.Texture == null)
					{
						material.Texture = content.Load<Texture2D>(line);
						continue;
					}
					string[] field = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
					material.AddTile(field[0], new Rectangle(Number(field[1]), Number(field[2]), Number(field[3]), Number(field[4])));
				}
			}
			return material;
		}

		// Screens build their sprites on loading threads, hence the lock.
		public MaterialTile GetTileByName(string name)
		{
			lock (tilesByName)
			{
				MaterialTile tile;
				if (!tilesByName.TryGetValue(name, out tile))
					tile = AddTile(name, Texture.Bounds);
				return tile;
			}
		}

		private MaterialTile AddTile(string name, Rectangle source)
		{
			MaterialTile tile = new MaterialTile(Tiles.Count, source);
			Tiles.Add(tile);
			tilesByName[name] = tile;
			return tile;
		}

		private static int Number(string text)
		{
			return int.Parse(text, CultureInfo.InvariantCulture);
		}
	}
}

namespace FloodedRenderEngine.SceneItems.TileGridClasses
{
	public class MaterialTile
	{
		public Rectangle SourceRectangle { get; }
		public int TileIndex { get; }

		internal MaterialTile(int tileIndex, Rectangle sourceRectangle)
		{
			TileIndex = tileIndex;
			SourceRectangle = sourceRectangle;
		}
	}
}
