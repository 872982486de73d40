using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Storage;
using Vertex2 = Microsoft.Xna.Framework.Vector2;
using FloodedRenderEngine.ContentPipeline;
using BombAvoiderData;
using FloodedRenderEngine.SceneItems;
using FloodedRenderEngine;
using Microsoft.Xna.Framework.Content;

namespace BombAvoiderData
{
    /// <summary>
    /// Class holding and featuring all ConvexHulls of in a GamePlayScene.
    /// </summary>
    public class ConvexHulls : List<ConvexHull>
    {

        /// <summary>
        /// Loads content on the graphics device.
        /// </summary>
        public void LoadContent(GraphicsDevice graphicsDevice)
        {
            // The hull draw state lives in static members, so this call covers every hull in every
            // list and must come before the first Draw.
            ConvexHull.InitializeStaticMembers(graphicsDevice);
        }
        /// <summary>
        /// Draws all ConvexHulls in this list. (draws the shadow for each ConvexHull)
        /// </summary>
        /// <param name="lightSource">Position of the lightsource.</param>
        /// <param name="spriteBatch">SpriteBatch to be used.</param>
        /// <param name="camera">The camera.</param>
        public void Draw(LightSource lightSource, SpriteBatch spriteBatch, Camera camera)
        {
            GraphicsDevice graphicsDevice = spriteBatch.GraphicsDevice;
            // Each hull casts its own shadow from the same light. An empty list draws nothing.
            foreach (ConvexHull currentConvexHull in this)
            {
                currentConvexHull.DrawShadows(lightSource, graphicsDevice, camera);
            }
        }
        /// <summary>
        /// Removes all ConvexHulls in this list.
        /// </summary>
        public void Clean()
        {
            this.Clear();
        }
        /// <summary>
        /// Clones the List.
        /// </summary>
        /// <returns>Cloned list.</returns>
        public object Clone()
        {
            // This is a shallow copy: the new list holds the same ConvexHull objects, so changing
            // a hull through either list shows in both.
            ConvexHulls cln = new ConvexHulls();
            cln.AddRange(this);
            return cln;
        }
        /// <summary>
        /// Type reader for the ConvexHulls class.
        /// </summary>
        public class ConvexHullsReader : ContentTypeReader<ConvexHulls>
        {
            protected override ConvexHulls Read(ContentReader input, ConvexHulls existingInstance)
            {
                ConvexHulls instance = existingInstance;
                if (instance == null)
                {
                    instance = new ConvexHulls();
                }
                // A reused instance is emptied first, so a reload replaces its hulls instead of
                // adding to them.
                instance.Clear();
                instance.AddRange(input.ReadObject<List<ConvexHull>>());
                return instance;
            }
        }
    }
}
