/*
 * Wraps a scene actor as a movable platform. A PlatformController is attached to the actor's
 * physics body and enabled at construction, MoveTo passes a destination to that controller, and
 * Position reads the actor's current position.
 */
using XEngine;
using JigLibX.Physics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace XEnginePhysicsGame
{
    public class Platform : XComponent
    {
        public XActor Actor;
        public Vector3 Position { get { return Actor.Position; } }
        private PlatformController controller;

        public Platform(XMain X, Vector3 Position, XActor Actor)
            : base(X)
        {
            this.Actor = Actor;
            this.controller = new PlatformController(this.Actor.PhysicsBody.PhysicsBody);
            this.controller.EnableController();
        }

        public void MoveTo(Vector3 Position)
        {
            controller.Move(Position);
        }
        
    }
}
