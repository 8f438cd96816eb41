// Stand-in for JigLibX (not served by any registry): reads a model's triangles for a mesh body.
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace JigLibX.Utils
{
    // The triangles come out turning the other way from XNA's clockwise front faces, as Jitter2
    // takes them.
    public static class ModelTriangles
    {
        public static void Extract(Model Model, List<Vector3> Vertices, List<int> Indices)
        {
            Matrix[] bones = new Matrix[Model.Bones.Count];
            Model.CopyAbsoluteBoneTransformsTo(bones);
            foreach (ModelMesh mesh in Model.Meshes)
                foreach (ModelMeshPart part in mesh.MeshParts)
                {
                    int first = Vertices.Count, stride = part.VertexBuffer.VertexDeclaration.VertexStride;
                    Vector3[] positions = new Vector3[part.NumVertices];
                    part.VertexBuffer.GetData(part.VertexOffset * stride, positions, 0, part.NumVertices, stride);
                    foreach (Vector3 position in positions)
                        Vertices.Add(Vector3.Transform(position, bones[mesh.ParentBone.Index]));
                    int count = part.PrimitiveCount * 3;
                    if (part.IndexBuffer.IndexElementSize == IndexElementSize.SixteenBits)
                    {
                        ushort[] indices = new ushort[count];
                        part.IndexBuffer.GetData(part.StartIndex * 2, indices, 0, count);
                        for (int i = 0; i < count; i++)
                            Indices.Add(first + indices[i - i % 3 + 2 - i % 3]);
                    }
                    else
                    {
                        int[] indices = new int[count];
                        part.IndexBuffer.GetData(part.StartIndex * 4, indices, 0, count);
                        for (int i = 0; i < count; i++)
                            Indices.Add(first + indices[i - i % 3 + 2 - i % 3]);
                    }
                }
        }
    }
}
