/*
 * Stores named model assets and named actors; Draw loads each actor's model through its model name
 * and draws it with the actor's scale, rotation and position.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace XnaEngine2
{
    public class XActor
    {
        public Vector3 Position;
        // Degrees about each axis.
        public Vector3 Rotation;
        public Vector3 Scale = Vector3.One;
        public string Model;

        public Matrix Turn
        {
            // In this row-vector order, the X rotation applies first, then Y, then Z.
            get { return Matrix.CreateRotationX(MathHelper.ToRadians(Rotation.X)) * Matrix.CreateRotationY(MathHelper.ToRadians(Rotation.Y)) * Matrix.CreateRotationZ(MathHelper.ToRadians(Rotation.Z)); }
        }
    }

    public static class XScene
    {
        static Dictionary<string, string> Models = new Dictionary<string, string>();
        static Dictionary<string, XActor> Actors = new Dictionary<string, XActor>();

        public static void AddModel(string Name, string Asset)
        {
            Models[Name] = Asset;
        }
        public static void AddActor(string Name, string ModelName)
        {
            Actors[Name] = new XActor { Model = ModelName };
        }
        public static XActor Actor(string Name)
        {
            return Actors[Name];
        }
        public static void Reset()
        {
            Models.Clear();
            Actors.Clear();
        }
        internal static void Draw(Matrix View, Matrix Projection)
        {
            foreach (XActor actor in Actors.Values)
            {
                // Actor.Model is a key into Models, which gives the asset name; an actor whose
                // model name was never added throws here.
                Model model = XE2.game.Content.Load<Model>(Models[actor.Model]);
                // The inner foreach casts each effect, so every effect must be a BasicEffect.
                foreach (ModelMesh mesh in model.Meshes)
                    foreach (BasicEffect effect in mesh.Effects)
                        effect.EnableDefaultLighting();
                // Scales first, then rotates, then moves the model into place.
                model.Draw(Matrix.CreateScale(actor.Scale) * actor.Turn * Matrix.CreateTranslation(actor.Position), View, Projection);
            }
        }
    }
}
