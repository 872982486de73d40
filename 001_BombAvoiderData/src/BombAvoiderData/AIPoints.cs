/*
 * Keeps the AI points of one road as an ordered list of holders, so a point's neighbours are found
 * by their list position. A dictionary gives direct lookup by number, and a static helper finds a
 * road that two points share.
 */
using System;
using System.Collections.Generic;
using System.Linq;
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
    public class AIPoints : List<AIPointHolder>
    {
        int road;
        public int Road
        {
            get { return road; }
        }
        public AIPoints(int _road)
        {
            road = _road;
        }
        public Dictionary<int, AIPointHolder> aiPointsDictionary = new Dictionary<int, AIPointHolder>();
        public AIPoint getPreviousAIPoint(AIPointHolder currentAIPoint)
        {
            // IndexOf uses the default reference equality of AIPointHolder and scans the list
            // linearly; the first holder has no predecessor, so it yields null.
            int posInList = this.IndexOf(currentAIPoint);
            posInList--;
            if (posInList < 0)
                return null;
            return this[posInList].AIPoint;

        }
        public AIPoint getNextAIPoint(AIPointHolder currentAIPoint)
        {
            int posInList = this.IndexOf(currentAIPoint);
            // There is no wrap-around: the last holder yields null instead of the first point.
            posInList++;
            if (posInList >= this.Count)
                return null;
            return this[posInList].AIPoint;
        }
        public AIPointHolder findbyNr(int _nr)
        {
            // The Dictionary indexer throws KeyNotFoundException when no holder is stored under
            // that number.
            return aiPointsDictionary[_nr];
        }
        /// <summary>
        /// Returns the first value of roads that also appears in roads2, checked in the order of
        /// roads, or -1 if there is none; e.g. {3,5} and {5,3} give 3, and an empty array gives -1.
        /// </summary>
        public static int FindCommonInt(int[] roads, int[] roads2)
        {

            for (int i = 0; i < roads.Length; i++)
            {
                for (int j = 0; j < roads2.Length; j++)
                {
                    if (roads[i] == roads2[j])
                    {
                        return roads[i];
                    }
                }
            }


            return -1;


        }

    }
}
