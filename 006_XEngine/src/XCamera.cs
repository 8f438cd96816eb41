/*
 * Cameras as components that build a view matrix from Position, Target and Up on each read, plus a
 * static helper that draws a model through a camera. Three kinds set those fields: an arcball that
 * orbits a point, a first-person camera turned by angles, and a chase camera that eases each frame
 * towards a spot behind its target.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace XEngine
{
    public class XCamera : XComponent
    {
        public Vector3 Position;
        public Vector3 Target;
        public Vector3 Up = Vector3.Up;

        public XCamera(XMain X) : base(X)
        {
        }
        public Matrix View
        {
            get { return Matrix.CreateLookAt(Position, Target, Up); }
        }
        public Matrix Projection
        {
            // Uses a 45-degree field of view with the viewport's aspect ratio, read afresh each
            // time, and a depth range of 0.1 to 10000.
            get { return Matrix.CreatePerspectiveFieldOfView(MathHelper.PiOver4, X.GraphicsDevice.Viewport.AspectRatio, 0.1f, 10000f); }
        }

        // Draws a model with default lighting as this camera sees it.
        public static void DrawModel(Model model, Matrix World, XCamera Camera)
        {
            foreach (ModelMesh mesh in model.Meshes)
                foreach (BasicEffect effect in mesh.Effects)
                    effect.EnableDefaultLighting();
            model.Draw(World, Camera.View, Camera.Projection);
        }
    }

    // Orbits TargetPosition at a distance, turned by yaw and pitch, each kept within its limits.
    public class XArcBallCamera : XCamera
    {
        float Yaw, Pitch, MinDistance, MaxDistance, MinPitch, MaxPitch, Distance;
        Vector3 target;

        public XArcBallCamera(XMain X) : base(X)
        {
        }
        public void ChangeSettings(float Yaw, float Pitch, float MinDistance, float MaxDistance, float MinPitch, float MaxPitch, float Distance)
        {
            // The limits are stored first so that Place clamps the new pitch and distance against
            // them; before this call every limit is 0, which clamps pitch and distance to 0.
            this.MinDistance = MinDistance;
            this.MaxDistance = MaxDistance;
            this.MinPitch = MinPitch;
            this.MaxPitch = MaxPitch;
            this.Yaw = Yaw;
            this.Pitch = Pitch;
            this.Distance = Distance;
            Place();
        }
        public Vector3 TargetPosition
        {
            get { return target; }
            set { target = value; Place(); }
        }
        public void Rotate(float Yaw, float Pitch)
        {
            this.Yaw += Yaw;
            this.Pitch += Pitch;
            Place();
        }
        public void Zoom(float Distance)
        {
            this.Distance += Distance;
            Place();
        }
        void Place()
        {
            Pitch = MathHelper.Clamp(Pitch, MinPitch, MaxPitch);
            Distance = MathHelper.Clamp(Distance, MinDistance, MaxDistance);
            Target = target;
            // Yaw and pitch are in radians here, and yaw is not clamped. With Yaw and Pitch at 0
            // and Distance at 10, the camera sits at target + (0, 0, 10), looking down -Z at it.
            Position = target + Vector3.Transform(new Vector3(0, 0, Distance), Matrix.CreateFromYawPitchRoll(Yaw, Pitch, 0));
        }
    }
}

namespace XEngine
{
    // Turned by yaw, pitch and roll in degrees; moves along the way it faces.
    public class XFirstPersonCamera : XCamera
    {
        public float Yaw, Pitch, Roll;

        public XFirstPersonCamera(XMain X) : base(X)
        {
            Position = new Vector3(0, 10, 60);
            Place();
        }
        public Matrix Turn
        {
            get { return Matrix.CreateFromYawPitchRoll(MathHelper.ToRadians(Yaw), MathHelper.ToRadians(Pitch), MathHelper.ToRadians(Roll)); }
        }
        public void Rotate(float Yaw, float Pitch, float Roll)
        {
            this.Yaw += Yaw;
            // Only pitch is limited, to ±89 degrees; yaw and roll add up without bound.
            this.Pitch = MathHelper.Clamp(this.Pitch + Pitch, -89f, 89f);
            this.Roll += Roll;
            Place();
        }
        // Movement is in the camera's frame: -Z forward, X to the right.
        public void Move(Vector3 Movement)
        {
            // Turn maps the step into world space: at Yaw 90, a forward step of (0, 0, -1) becomes
            // (-1, 0, 0).
            Position += Vector3.Transform(Movement, Turn);
            Place();
        }
        void Place()
        {
            // Target is one unit ahead and Up turns with the camera, so View follows every change
            // of angle or position.
            Target = Position + Turn.Forward;
            Up = Turn.Up;
        }
    }

    // Follows a target from behind and above, closing a tenth of the way each frame.
    public class XChaseCamera : XCamera, XUpdateable
    {
        public Vector3 ChaseTargetPosition, ChaseTargetDirection = Vector3.Forward;
        public float Distance = 10f, Height = 3f;

        public XChaseCamera(XMain X) : base(X)
        {
        }
        Vector3 Desired
        {
            // With the defaults, a target at the origin facing Vector3.Forward and Up at (0, 1,
            // 0), this gives (0, 3, 10).
            get { return ChaseTargetPosition - ChaseTargetDirection * Distance + Up * Height; }
        }
        public void Reset()
        {
            // Snaps to the desired spot, skipping the easing.
            Position = Desired;
            Target = ChaseTargetPosition;
        }
        public override void Update(GameTime gameTime)
        {
            // Moving from (0, 0, 0) towards (0, 3, 10), the first frame reaches (0, 0.3, 1); the
            // step is per frame, so the pace depends on the frame rate.
            Position = Vector3.Lerp(Position, Desired, 0.1f);
            Target = ChaseTargetPosition;
        }
    }
}
