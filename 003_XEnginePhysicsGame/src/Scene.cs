/*
 * Builds and tears down a level's physics objects. Load must run first: it loads the ball, target
 * and platform models once through a resource group, and AddObject reuses them for every ball,
 * checkpoint or platform it creates. LoadLevel adds the level mesh. Every component created here
 * is kept in items so that Clear can disable and drop them all at once.
 */
using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

using XEngine;

using JigLibX;
using JigLibX.Math;
using JigLibX.Geometry;
using JigLibX.Physics;
using JigLibX.Collision;
using JigLibX.Vehicles;
using JigLibX.Utils;

namespace XEnginePhysicsGame
{
    public class Scene
    {
        private XMain X;
        private Game1 Parent;

        private XModel ball_model;
        private XModel target_model;
        private XModel platform_model;

        private List<XComponent> items = new List<XComponent>();

        public enum ObjectType { Ball, Checkpoint, Platform };

        public Ball Ball;

        public Scene(XMain X, Game1 Parent)
        {
            this.X = X;
            this.Parent = Parent;
        }

        public void Load()
        {
            XResourceGroup Group = new XResourceGroup(X);

            ball_model = new XModel(X, "Content\\Models\\Sphere_1");
            Group.AddComponent(ball_model);

            target_model = new XModel(X, "Content\\Models\\Target");
            Group.AddComponent(target_model);

            platform_model = new XModel(X, "Content\\Models\\Platform1");
            Group.AddComponent(platform_model);

            Group.Load();
        }

        public void LoadLevel(int Level)
        {
            // Level 2 loads Content\\Models\\Levels\\Level2; this model is loaded directly with
            // the parent's content manager, not through the resource group.
            XModel model = new XModel(X, "Content\\Models\\Levels\\Level" + Level.ToString());
            model.Load(Parent.Content);

            // The very large mass keeps the level mesh from being moved noticeably by collisions.
            XActor actor = new XActor(X, new TriangleMeshObject(model, Matrix.Identity, Vector3.Zero), model, Vector3.One, Vector3.Zero, Vector3.Zero, 100000000f);

            items.Add(actor);
            // Both the actor and the model go into items, so Clear disables each of them.
            items.Add(model);
        }

        public XComponent AddObject(ObjectType Type, Vector3 Position, Vector3 Rotation)
        {
            // Rotation is given in degrees: Y is yaw, X is pitch and Z is roll.
            Matrix rotation = Matrix.CreateFromYawPitchRoll(MathHelper.ToRadians(Rotation.Y), MathHelper.ToRadians(Rotation.X), MathHelper.ToRadians(Rotation.Z)); 

            if (Type == ObjectType.Ball)
            {
                XActor actor = new XActor(X, new SphereObject(1.9f, rotation, Position), ball_model, new Vector3(1.0f), Vector3.Zero, Vector3.Zero, 3000f);
                Ball Ball = new Ball(X, actor, Parent);

                items.Add(Ball);
                return Ball;
            }
            else if (Type == ObjectType.Checkpoint)
            {
                XActor actor = new XActor(X, new TriangleMeshObject(target_model, rotation, Position), target_model, Vector3.One, Vector3.Zero, Vector3.Zero, 1000f);

                Target Target = new Target(X, actor, this, Position);

                items.Add(Target);
                return Target;
            }
            else if (Type == ObjectType.Platform)
            {
                // The 24 by 1 by 24 box uses the identity orientation and ignores the given
                // rotation.
                XActor actor = new XActor(X, new BoxObject(new Vector3(24, 1, 24), Matrix.Identity, Position), platform_model, Vector3.One, Vector3.Zero, Vector3.Zero, 100000000f);

                Platform Platform = new Platform(X, Position, actor);

                items.Add(Platform);
                return Platform;
            }

            // Reached only for a value outside the three enum members.
            return null;
        }

        public void Clear()
        {
            // Removal waits for a second loop because changing items during the foreach would
            // throw.
            List<XComponent> remove = new List<XComponent>();

            foreach (XComponent component in items)
            {

                component.Disable();
                remove.Add(component);
            }

            foreach (XComponent component in remove)
            {
                items.Remove(component);
            }
        }
    }
}
