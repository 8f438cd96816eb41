/*
 * Physics bodies paired with drawn models. PhysicsObject wraps a JigLibX Body built from one shape
 * and has sphere, box and triangle-mesh variants. XActor takes such an object and reads position
 * and orientation back from the body when drawing, so the physics step moves what is drawn.
 */
using System.Collections.Generic;
using JigLibX.Collision;
using JigLibX.Geometry;
using JigLibX.Physics;
using JigLibX.Utils;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace XEngine
{
    // A physics body of one shape, placed and turned.
    public class PhysicsObject
    {
        public Body PhysicsBody;

        public PhysicsObject(Primitive Shape, Matrix Orientation, Vector3 Position)
        {
            PhysicsBody = new Body(Shape);
            PhysicsBody.Orientation = Orientation;
            PhysicsBody.Position = Position;
        }
        public void SetMass(float Mass)
        {
            PhysicsBody.SetMass(Mass);
        }
    }

    public class SphereObject : PhysicsObject
    {
        public SphereObject(float Radius, Matrix Orientation, Vector3 Position) : base(new Sphere(Radius), Orientation, Position)
        {
        }
    }

    public class BoxObject : PhysicsObject
    {
        public BoxObject(Vector3 Sides, Matrix Orientation, Vector3 Position) : base(new Box(Sides), Orientation, Position)
        {
        }
    }

    // A fixed body shaped as the model's triangles.
    public class TriangleMeshObject : PhysicsObject
    {
        public TriangleMeshObject(XModel Model, Matrix Orientation, Vector3 Position) : base(Mesh(Model.model), Orientation, Position)
        {
            // Set after the base constructor has built the body; XActor reads this flag to skip
            // setting velocities.
            PhysicsBody.Immovable = true;
        }
        static Primitive Mesh(Model model)
        {
            List<Vector3> vertices = new List<Vector3>();
            List<int> indices = new List<int>();
            ModelTriangles.Extract(model, vertices, indices);
            return new TriangleMesh(vertices, indices);
        }
    }

    // A model that moves with its physics body.
    public class XActor : XComponent, XDrawable
    {
        /// <summary>
        /// Holds the PhysicsObject, so PhysicsBody.PhysicsBody is the Body itself.
        /// </summary>
        public PhysicsObject PhysicsBody;
        public XModel Model;
        public Vector3 Scale;

        public XActor(XMain X, PhysicsObject PhysicsObject, XModel Model, Vector3 Scale, Vector3 Velocity, Vector3 AngularVelocity, float Mass) : base(X)
        {
            this.PhysicsBody = PhysicsObject;
            this.Model = Model;
            this.Scale = Scale;
            // Mass is set even for immovable bodies.
            PhysicsObject.SetMass(Mass);
            // Only movable bodies are given the starting Velocity and AngularVelocity.
            if (!PhysicsObject.PhysicsBody.Immovable)
            {
                PhysicsObject.PhysicsBody.Velocity = Velocity;
                PhysicsObject.PhysicsBody.AngularVelocity = AngularVelocity;
            }
        }

        public PhysicsObject PhysicsObject
        {
            get { return PhysicsBody; }
        }
        public Vector3 Position
        {
            get { return PhysicsBody.PhysicsBody.Position; }
            // MoveTo with the current Orientation changes the position while keeping the rotation.
            set { PhysicsBody.PhysicsBody.MoveTo(value, Orientation); }
        }
        public Vector3 Velocity
        {
            get { return PhysicsBody.PhysicsBody.Velocity; }
            set { PhysicsBody.PhysicsBody.Velocity = value; }
        }
        public Matrix Orientation
        {
            get { return PhysicsBody.PhysicsBody.Orientation; }
            set { PhysicsBody.PhysicsBody.Orientation = value; }
        }
        // What the body touches since the last physics step.
        public List<CollisionInfo> Collisions
        {
            get { return PhysicsBody.PhysicsBody.Collisions; }
        }

        public override void Draw(GameTime gameTime, XCamera Camera)
        {
            // The Scale field is used only here; the body's shape is fixed when the body is built.
            XCamera.DrawModel(Model.model, Matrix.CreateScale(Scale) * Orientation * Matrix.CreateTranslation(Position), Camera);
        }
        public override void Disable()
        {
            // DisableBody takes the body out of the simulation, and base.Disable then stops the
            // actor from being updated or drawn.
            PhysicsBody.PhysicsBody.DisableBody();
            base.Disable();
        }
    }
}
