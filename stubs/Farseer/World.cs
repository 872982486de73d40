// Stand-in for the Farseer Physics Engine (no registry serves it): the world, its step, overlap
// tests, the collision callback and the queries. Own plain code: boxes and convex polygons
// tested by separating axes, pairs reported once when they start touching, solid pairs pushed
// apart, semi-implicit Euler integration.
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using FarseerPhysics.Collision;
using FarseerPhysics.Dynamics.Contacts;
using FarseerPhysics.Dynamics.Joints;

namespace FarseerPhysics.Dynamics
{
    public class World
    {
        internal readonly List<Body> Bodies = new List<Body>();
        internal int NextFixtureId;
        private readonly List<Joint> joints = new List<Joint>();
        private readonly Vector2 gravity;
        // Pairs now touching, and whether their handlers let them collide (false: pass through).
        private readonly Dictionary<(Fixture, Fixture), bool> touching = new Dictionary<(Fixture, Fixture), bool>();

        public World(Vector2 gravity)
        {
            this.gravity = gravity;
        }

        public void AddJoint(Joint joint)
        {
            joints.Add(joint);
        }

        internal void Forget(Body body)
        {
            List<(Fixture, Fixture)> gone = new List<(Fixture, Fixture)>();
            foreach ((Fixture, Fixture) key in touching.Keys)
            {
                if (key.Item1.Body == body || key.Item2.Body == body)
                {
                    gone.Add(key);
                }
            }
            foreach ((Fixture, Fixture) key in gone)
            {
                touching.Remove(key);
            }
        }

        private List<Fixture> LiveFixtures()
        {
            List<Fixture> list = new List<Fixture>();
            foreach (Body b in Bodies.ToArray())
            {
                if (b.Enabled)
                {
                    list.AddRange(b.FixtureList);
                }
            }
            return list;
        }

        // Calls back every enabled fixture whose bounds overlap the box, until it returns false.
        public void QueryAABB(Func<Fixture, bool> callback, ref AABB aabb)
        {
            foreach (Fixture f in LiveFixtures())
            {
                if (f.Body.Enabled && f.Bounds().Overlaps(aabb) && !callback(f))
                {
                    return;
                }
            }
        }

        // The fixture containing the point (a solid one before a sensor), or null.
        public Fixture TestPoint(Vector2 point)
        {
            Fixture sensor = null;
            foreach (Fixture f in LiveFixtures())
            {
                if (!Contains(f.WorldPoints(), point))
                {
                    continue;
                }
                // This stub prefers a solid fixture over a sensor. Farseer's TestPoint gives the
                // first fixture found that holds the point, whether it is a sensor or not.
                if (!f.Body.IsSensor)
                {
                    return f;
                }
                if (sensor == null)
                {
                    sensor = f;
                }
            }
            return sensor;
        }

        public void Step(float dt)
        {
            // With a zero or negative step, this stub returns before any contact search, so no
            // OnCollision is raised. Farseer still updates contacts on such a step and only skips
            // solving.
            if (dt <= 0f)
            {
                return;
            }
            List<Touch> contacts = FindContacts();
            // This stub has no continuous collision or time-of-impact pass. A fast body can pass
            // through a thin one within a single step, where Farseer would stop it.
            List<Body> moving = Bodies.FindAll(b => b.Enabled && b.BodyType == BodyType.Dynamic);
            foreach (Body b in moving)
            {
                Vector2 accel = b.Force * b.InvMass + (b.IgnoreGravity ? Vector2.Zero : gravity);
                b.LinearVelocity = (b.LinearVelocity + accel * dt) / (1f + dt * b.LinearDamping);
                b.AngularVelocity = b.FixedRotation ? 0f : b.AngularVelocity / (1f + dt * b.AngularDamping);
            }
            foreach (Body b in Bodies)
            {
                b.Force = Vector2.Zero;
            }

            List<Joint> live = joints.FindAll(j => j.BodyA.Enabled && j.BodyB.Enabled);
            contacts.RemoveAll(c => !c.A.Body.Enabled || !c.B.Body.Enabled);
            foreach (Joint j in live)
            {
                j.Begin();
            }
            foreach (Touch c in contacts)
            {
                c.Begin();
            }
            for (int i = 0; i < Math.Max(1, Settings.VelocityIterations); i++)
            {
                foreach (Joint j in live)
                {
                    j.SolveVelocity(dt);
                }
                foreach (Touch c in contacts)
                {
                    c.SolveVelocity();
                }
            }
            foreach (Body b in moving)
            {
                b.Position += b.LinearVelocity * dt;
                b.Rotation += b.AngularVelocity * dt;
            }
            for (int i = 0; i < Math.Max(1, Settings.PositionIterations); i++)
            {
                foreach (Joint j in live)
                {
                    j.SolvePosition();
                }
                foreach (Touch c in contacts)
                {
                    c.SolvePosition();
                }
            }
        }

        private bool MayTouch(Body a, Body b)
        {
            if (a == b || !a.Enabled || !b.Enabled)
            {
                return false;
            }
            if (a.BodyType != BodyType.Dynamic && b.BodyType != BodyType.Dynamic)
            {
                return false;
            }
            if ((a.CollisionCategories & b.CollidesWith) == 0 || (b.CollisionCategories & a.CollidesWith) == 0)
            {
                return false;
            }
            foreach (Joint j in joints)
            {
                if ((j.BodyA == a && j.BodyB == b) || (j.BodyA == b && j.BodyB == a))
                {
                    return false;
                }
            }
            return true;
        }

        // Reports pairs that start touching to both bodies' handlers; returns the solid pairs.
        // Fixtures are swept in order of their left edges, so only neighbours in x are tested.
        private List<Touch> FindContacts()
        {
            List<Touch> solid = new List<Touch>();
            HashSet<(Fixture, Fixture)> still = new HashSet<(Fixture, Fixture)>();
            List<Fixture> fixtures = LiveFixtures();
            Dictionary<Fixture, Vector2[]> points = new Dictionary<Fixture, Vector2[]>();
            Dictionary<Fixture, AABB> bounds = new Dictionary<Fixture, AABB>();
            foreach (Fixture f in fixtures)
            {
                points[f] = f.WorldPoints();
                bounds[f] = f.Bounds();
            }
            fixtures.Sort((x, y) => bounds[x].LowerBound.X.CompareTo(bounds[y].LowerBound.X));
            for (int i = 0; i < fixtures.Count; i++)
            {
                for (int j = i + 1; j < fixtures.Count && bounds[fixtures[j]].LowerBound.X <= bounds[fixtures[i]].UpperBound.X; j++)
                {
                    Fixture fa = fixtures[i];
                    Fixture fb = fixtures[j];
                    if (fa.Id > fb.Id)
                    {
                        Fixture swap = fa;
                        fa = fb;
                        fb = swap;
                    }
                    Body a = fa.Body;
                    Body b = fb.Body;
                    if (!bounds[fa].Overlaps(bounds[fb]) || !MayTouch(a, b) || !Overlap(points[fa], points[fb], out _, out _, out Vector2 at))
                    {
                        continue;
                    }
                    (Fixture, Fixture) key = (fa, fb);
                    if (!touching.TryGetValue(key, out bool collide))
                    {
                        Contact contact = new Contact();
                        bool okA = a.Handle(fa, fb, contact);
                        bool okB = b.Handle(fb, fa, contact);
                        if (!a.Enabled || !b.Enabled)
                        {
                            continue;   // a handler switched one off
                        }
                        collide = okA && okB;
                        touching[key] = collide;
                    }
                    still.Add(key);
                    if (collide && !a.IsSensor && !b.IsSensor)
                    {
                        // This stub keeps a single averaged point per solid pair. Farseer's
                        // manifold can hold two points, which resists turning about the contact.
                        solid.Add(new Touch(fa, fb, at));
                    }
                }
            }
            touching.Keys.Where(k => !still.Contains(k)).ToList().ForEach(k => touching.Remove(k));
            return solid;
        }

        // Separating-axis test of two convex counter-clockwise polygons. On overlap: the normal
        // from a to b along which they overlap least, that depth, and a point in the overlap.
        internal static bool Overlap(Vector2[] a, Vector2[] b, out Vector2 normal, out float depth, out Vector2 point)
        {
            normal = Vector2.Zero;
            depth = float.MaxValue;
            point = Vector2.Zero;
            foreach (Vector2[] poly in new Vector2[][] { a, b })
            {
                for (int i = 0; i < poly.Length; i++)
                {
                    Vector2 edge = poly[(i + 1) % poly.Length] - poly[i];
                    Vector2 axis = new Vector2(edge.Y, -edge.X);
                    if (axis == Vector2.Zero)
                    {
                        continue;
                    }
                    axis.Normalize();
                    Span(a, axis, out float minA, out float maxA);
                    Span(b, axis, out float minB, out float maxB);
                    float o = Math.Min(maxA, maxB) - Math.Max(minA, minB);
                    if (o <= 0f)
                    {
                        return false;
                    }
                    if (o < depth)
                    {
                        depth = o;
                        normal = axis;
                    }
                }
            }
            Vector2 ca = Centre(a);
            Vector2 cb = Centre(b);
            if (Vector2.Dot(cb - ca, normal) < 0f)
            {
                normal = -normal;
            }
            // The corners of each inside the other, averaged; the midpoint if none is.
            Vector2 sum = Vector2.Zero;
            int n = 0;
            foreach (Vector2 p in a)
            {
                if (Contains(b, p))
                {
                    sum += p;
                    n++;
                }
            }
            foreach (Vector2 p in b)
            {
                if (Contains(a, p))
                {
                    sum += p;
                    n++;
                }
            }
            point = n > 0 ? sum / n : (ca + cb) / 2f;
            return true;
        }

        private static void Span(Vector2[] poly, Vector2 axis, out float min, out float max)
        {
            min = float.MaxValue;
            max = float.MinValue;
            foreach (Vector2 p in poly)
            {
                float d = Vector2.Dot(p, axis);
                min = Math.Min(min, d);
                max = Math.Max(max, d);
            }
        }

        private static Vector2 Centre(Vector2[] poly)
        {
            Vector2 sum = Vector2.Zero;
            foreach (Vector2 p in poly)
            {
                sum += p;
            }
            return sum / poly.Length;
        }

        internal static bool Contains(Vector2[] poly, Vector2 point)
        {
            for (int i = 0; i < poly.Length; i++)
            {
                if (Body.Cross(poly[(i + 1) % poly.Length] - poly[i], point - poly[i]) < 0f)
                {
                    return false;
                }
            }
            return true;
        }

        // A solid touching pair: stops the bodies approaching and pushes them out of each other.
        private sealed class Touch
        {
            private const float Slop = 0.01f;
            internal readonly Fixture A;
            internal readonly Fixture B;
            private readonly Vector2 point;
            private Vector2 normal;
            private Vector2 rA;
            private Vector2 rB;
            private float mass;
            private float bounce;
            private float impulse;

            internal Touch(Fixture a, Fixture b, Vector2 point)
            {
                A = a;
                B = b;
                this.point = point;
            }

            private float Approach()
            {
                return Vector2.Dot(
                    B.Body.LinearVelocity + Body.Perp(B.Body.AngularVelocity, rB)
                    - A.Body.LinearVelocity - Body.Perp(A.Body.AngularVelocity, rA), normal);
            }

            internal void Begin()
            {
                Overlap(A.WorldPoints(), B.WorldPoints(), out normal, out _, out _);
                rA = point - A.Body.Position;
                rB = point - B.Body.Position;
                float ca = Body.Cross(rA, normal);
                float cb = Body.Cross(rB, normal);
                float k = A.Body.InvMass + B.Body.InvMass + A.Body.InvInertia * ca * ca + B.Body.InvInertia * cb * cb;
                mass = k > 0f ? 1f / k : 0f;
                float v = Approach();
                bounce = v < -1f ? -Math.Max(A.Body.Restitution, B.Body.Restitution) * v : 0f;
                impulse = 0f;
            }

            internal void SolveVelocity()
            {
                float total = Math.Max(0f, impulse + (bounce - Approach()) * mass);
                Vector2 p = normal * (total - impulse);
                impulse = total;
                A.Body.Push(-p, rA);
                B.Body.Push(p, rB);
            }

            internal void SolvePosition()
            {
                if (!Overlap(A.WorldPoints(), B.WorldPoints(), out Vector2 n, out float depth, out _))
                {
                    return;
                }
                float m = A.Body.InvMass + B.Body.InvMass;
                if (depth <= Slop || m <= 0f)
                {
                    return;
                }
                Vector2 p = n * (0.8f * (depth - Slop) / m);
                // This stub shifts both bodies at their origins, so overlap is removed without
                // turning either one. It moves 80% of the depth beyond a 0.01 slop. Farseer
                // corrects at the contact points, which can turn the bodies, and uses a smaller
                // fraction and slop.
                A.Body.Shift(-p, Vector2.Zero);
                B.Body.Shift(p, Vector2.Zero);
            }
        }
    }
}
