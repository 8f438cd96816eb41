// Stand-in for JigLibX (not served by any registry): the shapes a body is made of, as Jitter2 shapes.
using System.Collections.Generic;
using Jitter2.Collision.Shapes;
using Jitter2.LinearMath;
using JigLibX.Math;
using Microsoft.Xna.Framework;

namespace JigLibX.Geometry
{
    public abstract class Primitive
    {
        internal abstract IEnumerable<RigidBodyShape> Shapes();
    }

    public class Sphere : Primitive
    {
        public float Radius;
        /// <summary>
        /// Centred on the body; JigLibX's Sphere also takes a position.
        /// </summary>
        public Sphere(float Radius)
        {
            this.Radius = Radius;
        }
        internal override IEnumerable<RigidBodyShape> Shapes()
        {
            return new[] { new SphereShape(Radius) };
        }
    }

    public class Box : Primitive
    {
        public Vector3 Sides;
        /// <summary>
        /// Centred on the body, unlike JigLibX's Box, which also takes an orientation and a corner
        /// position.
        /// </summary>
        public Box(Vector3 Sides)
        {
            this.Sides = Sides;
        }
        internal override IEnumerable<RigidBodyShape> Shapes()
        {
            return new[] { new BoxShape(Sides.ToJitter()) };
        }
    }

    public class TriangleMesh : Primitive
    {
        Jitter2.Collision.Shapes.TriangleMesh Mesh;
        public TriangleMesh(List<Vector3> Vertices, List<int> Indices)
        {
            List<JVector> vertices = Vertices.ConvertAll(v => v.ToJitter());
            Mesh = new Jitter2.Collision.Shapes.TriangleMesh(vertices.ToArray(), Indices.ToArray(), true);
        }
        internal override IEnumerable<RigidBodyShape> Shapes()
        {
            return TriangleShape.CreateAllShapes(Mesh);
        }
    }
}
