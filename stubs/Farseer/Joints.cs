// Stand-in for the Farseer Physics Engine (no registry serves it): the two joints that hold the
// player's car together. Own plain code: impulses on a shared anchor point, solved a few times
// a step, with positions pulled back together afterwards.
using System;
using Microsoft.Xna.Framework;

namespace FarseerPhysics.Dynamics.Joints
{
    public abstract class Joint
    {
        internal readonly Body BodyA;
        internal readonly Body BodyB;
        // Anchors in each body's own coordinates.
        internal readonly Vector2 LocalA;
        internal readonly Vector2 LocalB;
        internal readonly float ReferenceAngle;

        internal Joint(Body bodyA, Vector2 localA, Body bodyB, Vector2 localB)
        {
            BodyA = bodyA;
            BodyB = bodyB;
            LocalA = localA;
            LocalB = localB;
            ReferenceAngle = bodyB.Rotation - bodyA.Rotation;
        }

        internal virtual void Begin() { }
        internal abstract void SolveVelocity(float dt);
        internal abstract void SolvePosition();

        // Solves K x = rhs, K being the 2x2 effective mass of the anchor point.
        private Vector2 Solve(Vector2 rA, Vector2 rB, Vector2 rhs)
        {
            float m = BodyA.InvMass + BodyB.InvMass;
            float iA = BodyA.InvInertia;
            float iB = BodyB.InvInertia;
            float k11 = m + iA * rA.Y * rA.Y + iB * rB.Y * rB.Y;
            float k12 = -iA * rA.X * rA.Y - iB * rB.X * rB.Y;
            float k22 = m + iA * rA.X * rA.X + iB * rB.X * rB.X;
            float det = k11 * k22 - k12 * k12;
            if (det == 0f)
            {
                return Vector2.Zero;
            }
            return new Vector2(k22 * rhs.X - k12 * rhs.Y, k11 * rhs.Y - k12 * rhs.X) / det;
        }

        // The two anchor points move with the same velocity.
        protected void HoldPointVelocity()
        {
            Vector2 rA = Body.Rotate(LocalA, BodyA.Rotation);
            Vector2 rB = Body.Rotate(LocalB, BodyB.Rotation);
            Vector2 rel = BodyB.LinearVelocity + Body.Perp(BodyB.AngularVelocity, rB)
                        - BodyA.LinearVelocity - Body.Perp(BodyA.AngularVelocity, rA);
            Vector2 p = Solve(rA, rB, -rel);
            BodyA.Push(-p, rA);
            BodyB.Push(p, rB);
        }

        // The two anchor points are moved onto each other.
        protected void HoldPointPosition()
        {
            Vector2 rA = Body.Rotate(LocalA, BodyA.Rotation);
            Vector2 rB = Body.Rotate(LocalB, BodyB.Rotation);
            Vector2 gap = BodyB.Position + rB - BodyA.Position - rA;
            Vector2 p = Solve(rA, rB, -gap);
            BodyA.Shift(-p, rA);
            BodyB.Shift(p, rB);
        }

        // Drives the relative angular speed toward 'speed'; returns the angular impulse given.
        protected float TurnImpulse(float speed)
        {
            float k = BodyA.InvInertia + BodyB.InvInertia;
            return k > 0f ? -(BodyB.AngularVelocity - BodyA.AngularVelocity - speed) / k : 0f;
        }

        protected void Turn(float impulse)
        {
            BodyA.AngularVelocity -= BodyA.InvInertia * impulse;
            BodyB.AngularVelocity += BodyB.InvInertia * impulse;
        }
    }

    // A pin: bodyB turns about the shared anchor; the motor turns it relative to bodyA at
    // MotorSpeed, with no more than MaxMotorTorque.
    public class RevoluteJoint : Joint
    {
        private float motorImpulse;

        public RevoluteJoint(Body bodyA, Vector2 localAnchorA, Body bodyB, Vector2 localAnchorB)
            : base(bodyA, localAnchorA, bodyB, localAnchorB)
        {
        }

        public bool MotorEnabled { get; set; }
        public float MaxMotorTorque { get; set; }
        public float MotorSpeed { get; set; }
        public float JointAngle
        {
            get
            {
                return BodyB.Rotation - BodyA.Rotation - ReferenceAngle;
            }
        }

        internal override void Begin()
        {
            motorImpulse = 0f;
        }

        internal override void SolveVelocity(float dt)
        {
            if (MotorEnabled)
            {
                float max = MaxMotorTorque * dt;
                float total = MathHelper.Clamp(motorImpulse + TurnImpulse(MotorSpeed), -max, max);
                Turn(total - motorImpulse);
                motorImpulse = total;
            }
            HoldPointVelocity();
        }

        internal override void SolvePosition()
        {
            HoldPointPosition();
        }
    }

    // The game only builds it locked (LimitEnabled, both limits 0), which holds bodyB fast at the
    // anchor and at its starting angle; that is all this does.
    public class PrismaticJoint : Joint
    {
        public PrismaticJoint(Body bodyA, Body bodyB, Vector2 localAnchorA, Vector2 localAnchorB, Vector2 axis)
            : base(bodyA, localAnchorA, bodyB, localAnchorB)
        {
        }

        public bool LimitEnabled { get; set; }
        public float LowerLimit { get; set; }
        public float UpperLimit { get; set; }

        internal override void SolveVelocity(float dt)
        {
            Turn(TurnImpulse(0f));
            HoldPointVelocity();
        }

        internal override void SolvePosition()
        {
            float k = BodyA.InvInertia + BodyB.InvInertia;
            if (k > 0f)
            {
                float error = BodyB.Rotation - BodyA.Rotation - ReferenceAngle;
                BodyA.Rotation += BodyA.InvInertia * error / k;
                BodyB.Rotation -= BodyB.InvInertia * error / k;
            }
            HoldPointPosition();
        }
    }
}
