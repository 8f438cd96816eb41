/*
 * Wraps a physics-driven actor as the game's ball. Position, velocity and orientation read and
 * write straight through to the actor. Construction attaches a BallController to the actor's
 * JigLibX body and enables it, so the controller acts from the moment the ball exists.
 */
using XEngine;
using JigLibX.Physics;
using Microsoft.Xna.Framework;

namespace XEnginePhysicsGame
{
    public class Ball : XComponent
    {
        public XActor Actor;
        private BallController controller;

        public Vector3 Position 
        {
            get {
                return this.Actor.Position;
            }
            set
            {
                this.Actor.Position = value;
            }
        }
        
        public Vector3 Velocity 
        {
            get
            {
                return this.Actor.Velocity;
            }
            set
            {
                this.Actor.Velocity = value;
            }
        }

        public Matrix Orientation 
        {
            get
            {
                return this.Actor.Orientation;
            }
            set
            {
                this.Actor.Orientation = value;
            }
        }

        public Ball(XMain X, XActor Actor, Game1 Game)
            : base(X)
        { 
            this.Actor = Actor;
            // The controller is handed the raw JigLibX body behind the actor, not the actor
            // itself.
            this.controller = new BallController(Game, this.Actor.PhysicsBody.PhysicsBody);
            this.controller.EnableController();
        }
    }
}
