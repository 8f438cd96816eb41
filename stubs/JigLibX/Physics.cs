// Stand-in for JigLibX (not served by any registry): bodies, controllers and the physics system,
// handing the simulation to Jitter2.
using System;
using System.Collections.Generic;
using Jitter2;
using Jitter2.Dynamics;
using JigLibX.Collision;
using JigLibX.Geometry;
using JigLibX.Math;
using Microsoft.Xna.Framework;

namespace JigLibX.Physics
{
    public class PhysicsSystem
    {
        // The system that new bodies, controllers and joints join.
        public static PhysicsSystem CurrentPhysicsSystem;
        public World World = new World();
        internal List<Body> Bodies = new List<Body>();
        internal List<Controller> Controllers = new List<Controller>();

        public PhysicsSystem()
        {
            CurrentPhysicsSystem = this;
        }
        public Vector3 Gravity
        {
            get { return World.Gravity.ToXna(); }
            set { World.Gravity = value.ToJitter(); }
        }
        // One step: the controllers first, then Jitter2; the contacts are read after it, at the
        // bodies' new positions, so a body that has moved away no longer counts as touching.
        public void Integrate(float dt)
        {
            foreach (Controller controller in Controllers.ToArray())
                controller.UpdateController(dt);
            World.Step(dt, false);
            foreach (Body body in Bodies)
            {
                body.Collisions.Clear();
                foreach (Arbiter arbiter in body.Rigid.Contacts)
                {
                    arbiter.Handle.Data.UpdatePosition();
                    if (arbiter.Handle.Data.UsageMask != 0)
                        body.Collisions.Add(new CollisionInfo { Body0 = (Body)arbiter.Body1.Tag, Body1 = (Body)arbiter.Body2.Tag });
                }
            }
        }
    }

    public class Body
    {
        internal RigidBody Rigid;
        PhysicsSystem System;
        public List<CollisionInfo> Collisions = new List<CollisionInfo>();

        public Body(Primitive Shape)
        {
            System = PhysicsSystem.CurrentPhysicsSystem;
            Rigid = System.World.CreateRigidBody();
            Rigid.Tag = this;
            Rigid.AddShapes(Shape.Shapes(), Shape is TriangleMesh ? MassInertiaUpdateMode.Preserve : MassInertiaUpdateMode.Update);
            // Bodies lose no speed of their own accord.
            Rigid.Damping = (0, Rigid.Damping.Item2);
            System.Bodies.Add(this);
        }
        public Vector3 Position
        {
            get { return Rigid.Position.ToXna(); }
            set { Rigid.Position = value.ToJitter(); }
        }
        // Places the body at rest.
        public void MoveTo(Vector3 Position, Matrix Orientation)
        {
            this.Position = Position;
            this.Orientation = Orientation;
            if (!Immovable)
            {
                Velocity = Vector3.Zero;
                AngularVelocity = Vector3.Zero;
            }
        }
        public Matrix Orientation
        {
            get { return Rigid.Orientation.ToXna(); }
            set { Rigid.Orientation = value.ToJitter(); }
        }
        public Vector3 Velocity
        {
            get { return Rigid.Velocity.ToXna(); }
            set { Rigid.Velocity = value.ToJitter(); }
        }
        public Vector3 AngularVelocity
        {
            get { return Rigid.AngularVelocity.ToXna(); }
            set { Rigid.AngularVelocity = value.ToJitter(); }
        }
        public float Mass
        {
            get { return Rigid.Mass; }
        }
        public void SetMass(float Mass)
        {
            if (!Immovable)
                Rigid.SetMassInertia(Mass);
        }
        public bool Immovable
        {
            get { return Rigid.MotionType == MotionType.Static; }
            set { Rigid.MotionType = value ? MotionType.Static : MotionType.Dynamic; }
        }
        // A body that may not freeze never goes to sleep.
        public bool AllowFreezing
        {
            set { Rigid.DeactivationTime = value ? TimeSpan.FromSeconds(1) : TimeSpan.MaxValue; }
        }
        public bool ApplyGravity
        {
            set { Rigid.AffectedByGravity = value; }
        }
        public void AddWorldForce(Vector3 Force)
        {
            Rigid.AddForce(Force.ToJitter());
        }
        public void AddWorldTorque(Vector3 Torque)
        {
            Rigid.Torque += Torque.ToJitter();
            Rigid.SetActivationState(true);
        }
        // The impulse is in the body's frame: turned back to the world, it changes the velocity
        // by Impulse / Mass.
        public void ApplyBodyImpulse(Vector3 Impulse)
        {
            Velocity += Vector3.Transform(Impulse, Orientation) / Mass;
            Rigid.SetActivationState(true);
        }
        public void DisableBody()
        {
            System.Bodies.Remove(this);
            System.World.Remove(Rigid);
        }
    }

    // Joins two bodies about an axis through Position (from body A), each way at most its angle in
    // degrees.
    public class HingeJoint
    {
        public HingeJoint(Body BodyA, Body BodyB, Vector3 Axis, Vector3 Position, float HalfWidth, float FwdAngle, float BckAngle, float SidewaysSlack, float Damping)
        {
            new Jitter2.Dynamics.Constraints.HingeJoint(PhysicsSystem.CurrentPhysicsSystem.World, BodyA.Rigid, BodyB.Rigid, (BodyA.Position + Position).ToJitter(), Axis.ToJitter(), Jitter2.Dynamics.Constraints.AngularLimit.FromDegree(-BckAngle, FwdAngle), Jitter2.Dynamics.Constraints.JointDrive.None);
        }
    }

    public abstract class Controller
    {
        // Called once per physics step, before the step.
        public virtual void UpdateController(float dt)
        {
        }
        public void EnableController()
        {
            PhysicsSystem.CurrentPhysicsSystem.Controllers.Add(this);
        }
    }
}
