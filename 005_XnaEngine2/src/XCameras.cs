using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace XnaEngine2
{
    public class XCamera
    {
        public Vector3 Position;
        // 0 looks at the origin; 2 follows the actor named by FollowActor.
        public int Mode;
        public string FollowActor;
        public Matrix View;

        // Where a following camera sits, in the followed actor's frame: behind and above it.
        public static readonly Vector3 FollowOffset = new Vector3(0, 50, 150);

        internal void Update()
        {
            Vector3 target = Vector3.Zero, up = Vector3.Up;
            if (Mode == 2)
            {
                XActor actor = XScene.Actor(FollowActor);
                Matrix turn = actor.Turn;
                target = actor.Position;
                up = Vector3.Transform(Vector3.Up, turn);
                Position = target + Vector3.Transform(FollowOffset, turn);
            }
            View = Matrix.CreateLookAt(Position, target, up);
        }
    }

    public static class XCameras
    {
        static Dictionary<string, XCamera> Cameras = new Dictionary<string, XCamera>();
        // The scene is drawn from the camera added first.
        public static XCamera Main;

        public static void AddCamera(string Name)
        {
            Cameras[Name] = new XCamera();
            if (Main == null)
                Main = Cameras[Name];
        }
        public static XCamera Camera(string Name)
        {
            return Cameras[Name];
        }
        public static void Reset()
        {
            Cameras.Clear();
            Main = null;
        }
        internal static void Update()
        {
            foreach (XCamera camera in Cameras.Values)
                camera.Update();
        }
    }
}
