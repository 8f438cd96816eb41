/*
 * Drives a physics body toward a target point with gravity turned off, as a JigLibX controller run
 * each physics step. Move sets the direction and how long to push. UpdateController cancels spin
 * and drift each step and keeps pushing along that direction until the time is used up.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

using JigLibX;
using JigLibX.Math;
using JigLibX.Geometry;
using JigLibX.Physics;
using JigLibX.Collision;
using JigLibX.Vehicles;
using JigLibX.Utils;

namespace XEnginePhysicsGame
{
    public class PlatformController : Controller
    {
        private Body body;
        private float Velocity;
        private float Time;
        private float Passed;
        private Vector3 Direction;

        public PlatformController(Body body)
            : base()
        {
            this.body = body;
            body.ApplyGravity = false;
        }

        public override void UpdateController(float dt)
        {
            body.AllowFreezing = false;

            // Damp out angular motion
            {
                Vector3 raw = body.AngularVelocity * -body.Mass;
                if (!(Single.IsNaN(raw.X) && Single.IsNaN(raw.Y) && Single.IsNaN(raw.Z)))
                    body.AddWorldTorque(raw);
               
            }

            // Damp out linear motion
            {
                Vector3 raw = body.Velocity * -body.Mass;
                if (!(Single.IsNaN(raw.X) && Single.IsNaN(raw.Y) && Single.IsNaN(raw.Z)))
                body.AddWorldForce(raw);
            }

            // Until Move is called, Time is zero, so only the damping acts. The push of mass times
            // 10 against the damping of mass times velocity levels off near speed 10 along
            // Direction.
            if (Passed < Time)
            {
                body.AddWorldForce(Direction * body.Mass * Velocity);
            }

            Passed += dt;
        }

        public void Move(Vector3 MoveTo)
        {
            Direction = Vector3.Normalize(MoveTo - body.Position);

            float Distance = Vector3.Distance(body.Position, MoveTo);

            // A target 30 units away gives 3 seconds of push.
            Time = Distance / 10;
            Velocity = 10;

            Passed = 0;
        }
    }
}
