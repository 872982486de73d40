// Stand-in for the Farseer Physics Engine (no registry serves it): settings, shapes, vertices,
// transforms, bounding boxes and the rectangle factory the game calls. Own plain code.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using FarseerPhysics.Collision.Shapes;
using FarseerPhysics.Common;
using FarseerPhysics.Dynamics;

namespace FarseerPhysics
{
    public static class Settings
    {
        public static bool EnableDiagnostics;
        public static int VelocityIterations = 8;
        public static int PositionIterations = 3;
    }
}

namespace FarseerPhysics.Controllers
{
    // The game imports this namespace but uses nothing from it.
    internal static class NamespacePlaceholder { }
}

namespace FarseerPhysics.Common
{
    public class Vertices : List<Vector2> { }

    public struct Rot
    {
        public float s;
        public float c;

        public Rot(float angle)
        {
            s = (float)Math.Sin(angle);
            c = (float)Math.Cos(angle);
        }

        public Vector2 GetYAxis()
        {
            return new Vector2(-s, c);
        }
    }

    public struct Transform
    {
        public Vector2 p;
        public Rot q;
    }
}

namespace FarseerPhysics.Collision
{
    public struct AABB
    {
        public Vector2 LowerBound;
        public Vector2 UpperBound;

        public AABB(ref Vector2 min, ref Vector2 max)
        {
            LowerBound = min;
            UpperBound = max;
        }

        internal bool Overlaps(AABB o)
        {
            return LowerBound.X <= o.UpperBound.X && o.LowerBound.X <= UpperBound.X &&
                LowerBound.Y <= o.UpperBound.Y && o.LowerBound.Y <= UpperBound.Y;
        }
    }
}

namespace FarseerPhysics.Collision.Shapes
{
    public abstract class Shape
    {
        internal Vector2[] Points;   // convex, counter-clockwise, in body coordinates
        internal float Density;
    }

    public class PolygonShape : Shape
    {
        // The points may come in any order (the car's come in Z order): they are sorted by angle
        // around their centre, which winds any convex set counter-clockwise.
        public PolygonShape(Vertices vertices, float density)
        {
            Vector2 centre = Vector2.Zero;
            foreach (Vector2 v in vertices)
            {
                centre += v;
            }
            centre /= Math.Max(1, vertices.Count);
            List<Vector2> sorted = new List<Vector2>(vertices);
            sorted.Sort((a, b) => Math.Atan2(a.Y - centre.Y, a.X - centre.X).CompareTo(Math.Atan2(b.Y - centre.Y, b.X - centre.X)));
            Points = sorted.ToArray();
            Density = density;
        }
    }
}

namespace FarseerPhysics.Factories
{
    public static class BodyFactory
    {
        public static Body CreateRectangle(World world, float width, float height, float density, Vector2 position)
        {
            Vertices v = new Vertices();
            v.Add(new Vector2(-width / 2, -height / 2));
            v.Add(new Vector2(width / 2, -height / 2));
            v.Add(new Vector2(width / 2, height / 2));
            v.Add(new Vector2(-width / 2, height / 2));
            Body body = new Body(world) { Position = position };
            body.CreateFixture(new PolygonShape(v, density));
            return body;
        }
    }
}
