// Stand-in for the Farseer Physics Engine (no registry serves it): bodies, fixtures, filtering
// categories and the collision callback. Own plain code, written from the game's calls.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using FarseerPhysics.Collision;
using FarseerPhysics.Collision.Shapes;
using FarseerPhysics.Common;
using FarseerPhysics.Dynamics.Contacts;

namespace FarseerPhysics.Dynamics.Contacts
{
    // Handed to OnCollision; the game reads nothing from it.
    public class Contact { }
}

namespace FarseerPhysics.Dynamics
{
    /// <summary>
    /// Farseer also has a Kinematic body type, placed between these two; it is absent here, so
    /// Dynamic takes the value 1 instead of 2.
    /// </summary>
    public enum BodyType
    {
        Static,
        Dynamic
    }

    /// <summary>
    /// Farseer's Category names every bit from Cat1 to Cat31; this stub names only three of them,
    /// plus None and All.
    /// </summary>
    [Flags]
    public enum Category
    {
        None = 0,
        Cat2 = 1 << 1,
        Cat6 = 1 << 5,
        Cat30 = 1 << 29,
        All = int.MaxValue,
    }

    // Return false to let the two fixtures pass through each other while they keep touching.
    public delegate bool OnCollisionEventHandler(Fixture fixtureA, Fixture fixtureB, Contact contact);

    public class Fixture
    {
        internal readonly Shape Shape;
        internal readonly int Id;

        internal Fixture(Body body, Shape shape, int id)
        {
            Body = body;
            Shape = shape;
            Id = id;
        }

        public Body Body { get; }

        // Corners in world coordinates.
        internal Vector2[] WorldPoints()
        {
            Vector2[] pts = new Vector2[Shape.Points.Length];
            for (int i = 0; i < pts.Length; i++)
            {
                pts[i] = Body.ToWorld(Shape.Points[i]);
            }
            return pts;
        }

        internal AABB Bounds()
        {
            Vector2 min = new Vector2(float.MaxValue);
            Vector2 max = new Vector2(float.MinValue);
            foreach (Vector2 p in WorldPoints())
            {
                min = Vector2.Min(min, p);
                max = Vector2.Max(max, p);
            }
            return new AABB(ref min, ref max);
        }
    }

    public class Body
    {
        internal readonly World World;
        internal Vector2 Force;
        private float mass = 1f;
        private float inertia;
        private bool enabled = true;

        public Body(World world)
        {
            World = world;
            world.Bodies.Add(this);
        }

        public Vector2 Position { get; set; }
        public float Rotation { get; set; }
        public Vector2 LinearVelocity { get; set; }
        public float AngularVelocity { get; set; }
        public BodyType BodyType { get; set; } = BodyType.Static;
        public Category CollisionCategories { get; set; } = (Category)1;
        public Category CollidesWith { get; set; } = Category.All;
        public bool FixedRotation { get; set; }
        public bool IgnoreGravity { get; set; }
        public bool IsSensor { get; set; }
        public float Friction { get; set; }     // kept; contacts here are frictionless
        public float Restitution { get; set; }
        public float LinearDamping { get; set; }
        public float AngularDamping { get; set; }
        public object UserData { get; set; }

        public bool Awake
        {
            get
            {
                // This stub always returns true and has no setter, so bodies never sleep. In
                // Farseer, an idle body can fall asleep and report false.
                return true;
            }
        }

        public List<Fixture> FixtureList { get; } = new List<Fixture>();
        public event OnCollisionEventHandler OnCollision;

        // A body that is switched off or on forgets what it touched, so a new overlap reports again.
        public bool Enabled
        {
            get
            {
                return enabled;
            }
            set
            {
                if (enabled != value)
                {
                    enabled = value;
                    World.Forget(this);
                }
            }
        }

        public float Mass
        {
            get
            {
                return mass;
            }
            set
            {
                if (mass > 0f)
                {
                    inertia *= value / mass;
                }
                mass = value;
            }
        }

        internal float InvMass
        {
            get
            {
                return BodyType == BodyType.Dynamic && mass > 0f ? 1f / mass : 0f;
            }
        }

        internal float InvInertia
        {
            get
            {
                return BodyType == BodyType.Dynamic && !FixedRotation && inertia > 0f ? 1f / inertia : 0f;
            }
        }

        internal bool Handle(Fixture mine, Fixture other, Contact contact)
        {
            OnCollisionEventHandler h = OnCollision;
            return h == null || h(mine, other, contact);
        }

        // Mass and rotational inertia about the body origin from density x area of every fixture.
        public Fixture CreateFixture(Shape shape)
        {
            Fixture fixture = new Fixture(this, shape, World.NextFixtureId++);
            FixtureList.Add(fixture);
            float m = 0f;
            float i = 0f;
            foreach (Fixture f in FixtureList)
            {
                Vector2[] p = f.Shape.Points;
                for (int k = 0; k < p.Length; k++)
                {
                    Vector2 a = p[k];
                    Vector2 b = p[(k + 1) % p.Length];
                    float cross = a.X * b.Y - a.Y * b.X;
                    m += f.Shape.Density * cross / 2f;
                    i += f.Shape.Density * cross / 12f * (Vector2.Dot(a, a) + Vector2.Dot(a, b) + Vector2.Dot(b, b));
                }
            }
            if (m > 0f)
            {
                mass = m;
                // This stub keeps no centre of mass: the body turns, and reports point velocities,
                // about its origin. Farseer uses the centroid instead. The two agree only for
                // shapes centred on the origin, such as the factory's rectangles.
                inertia = i;
            }
            return fixture;
        }

        public void ApplyForce(Vector2 force)
        {
            Force += force;
        }

        public void ApplyLinearImpulse(ref Vector2 impulse)
        {
            LinearVelocity += impulse * InvMass;
        }

        public void ResetDynamics()
        {
            LinearVelocity = Vector2.Zero;
            AngularVelocity = 0f;
            Force = Vector2.Zero;
        }

        public Vector2 GetLocalPoint(Vector2 worldPoint)
        {
            return Rotate(worldPoint - Position, -Rotation);
        }

        public Vector2 GetLinearVelocityFromLocalPoint(Vector2 localPoint)
        {
            return LinearVelocity + Perp(AngularVelocity, Rotate(localPoint, Rotation));
        }

        public void GetTransform(ref Transform transform)
        {
            transform.p = Position;
            transform.q = new Rot(Rotation);
        }

        internal Vector2 ToWorld(Vector2 local)
        {
            return Position + Rotate(local, Rotation);
        }

        internal static Vector2 Rotate(Vector2 v, float angle)
        {
            float c = (float)Math.Cos(angle);
            float s = (float)Math.Sin(angle);
            return new Vector2(c * v.X - s * v.Y, s * v.X + c * v.Y);
        }

        // w x r for an angular speed w about the z axis.
        internal static Vector2 Perp(float w, Vector2 r)
        {
            return new Vector2(-w * r.Y, w * r.X);
        }

        internal static float Cross(Vector2 a, Vector2 b)
        {
            return a.X * b.Y - a.Y * b.X;
        }

        // Applies an impulse at offset r from the origin (negative to push the other way).
        internal void Push(Vector2 impulse, Vector2 r)
        {
            LinearVelocity += impulse * InvMass;
            AngularVelocity += InvInertia * Cross(r, impulse);
        }

        internal void Shift(Vector2 move, Vector2 r)
        {
            Position += move * InvMass;
            Rotation += InvInertia * Cross(r, move);
        }
    }
}
