/*
 * Builds a physics sandbox through the XEngine static helpers and then drives it each frame from
 * keyboard and mouse input. Initialize registers two cameras, a player and a group of models, then
 * builds a car, terrain, a hanging chain of boxes, a box pyramid and a smoke particle system.
 * These objects are linked only by numeric ids, so Update must use the same ids. Update turns
 * input into camera motion, car control, fired boxes, smoke toggling and camera switching. Draw
 * passes rendering to the engine.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using XEngine;

namespace WindowsGame1
{
    public class Game1 : Game
    {
        GraphicsDeviceManager graphics;
        /// <summary>
        /// Actor id returned by XActors.Add for the box that smoke is emitted from.
        /// </summary>
        int SmokeBoxNum;
        bool smoke = true;

        public Game1()
        {
            graphics = new GraphicsDeviceManager(this);
            // With a variable time step and no vsync, Update runs as often as it can, so the smoke
            // emitted once per Update grows with frame rate.
            IsFixedTimeStep = false;
            graphics.SynchronizeWithVerticalRetrace = false;
        }

        protected override void Initialize()
        {
            X.Initialize(this, graphics);

            XGameState.SetFont("Content\\spritefont1");
            XGameState.ToggleFrameRate();

            // Update casts these ids to the matching camera types, so ids and types must stay
            // paired.
            XCameras.Add(1, XCameras.CameraType.FirstPerson);
            XCameras.Add(2, XCameras.CameraType.Chase);
            ((XChaseCamera)XCameras.Get(2)).Reset();

            XPlayers.AddPlayer(1, 1);

            XResources.AddGroup(1);
            XModels.Add(1, "Content\\Box", 1);
            XModels.Add(2, "Content\\Terrain", 1);
            XModels.Add(3, "Content\\StaticMesh", 1);
            XModels.Add(4, "Content\\Car", 1);
            XModels.Add(5, "Content\\Wheel", 1);
            XResources.LoadGroup(1);

            // The car is built from models 4 and 5 after LoadGroup, placed at (-5,-13,5), and is
            // later reached as XPhysics.Car(1).
            XPhysics.AddCar(XModels.Get(4).model, XModels.Get(5).model, true, true, 30.0f, 5.0f, 4.7f, 5.0f, 0.2f, 0.4f, 0.05f, 0.45f, 0.3f, 1, 520.0f, X.physicsSystem.Gravity.Length(), new Vector3(-5, -13, 5), Matrix.Identity);

            XActors.Add(2, XActors.ObjectType.Terrain, new Vector3(0), Matrix.Identity, new Vector3(1));
            XActors.Add(3, XActors.ObjectType.StaticMesh, new Vector3(0, 20, -45), Matrix.Identity, Vector3.One);
            SmokeBoxNum = XActors.Add(1, XActors.ObjectType.Dynamic, new Vector3(-20, 0, 0), Matrix.Identity, Vector3.One);

            List<int> BoxNums = new List<int>();
            // Each box sits one unit right and one unit down from the previous one, from (10,25,0)
            // to (34,1,0). The first box is immovable, so the chain hangs from it.
            for (int i = 0; i < 25; i++)
            {
                int BoxNum = XActors.Add(1, XActors.ObjectType.Dynamic, new Vector3(10 + i, 25 - i, 0), Matrix.Identity, Vector3.One);
                if (i == 0) XActors.Get(BoxNum).PhysicsObject.PhysicsBody.Immovable = true;
                BoxNums.Add(BoxNum);
            }
            // Starting at 1 keeps BoxNums[i - 1] valid and joins each neighbouring pair, giving 24
            // joints.
            for (int i = 1; i < 25; i++)
            {
                XPhysics.AddHingeJoint(BoxNums[i - 1], BoxNums[i], Vector3.Backward, new Vector3(0.5f, -0.5f, 0), 1.0f, 90.0f, 90.0f, 0.2f, 0.2f);
            }

            // Row i holds 10 - i boxes, shifted half a unit per row and 1.01 higher, for 55 boxes
            // in total. Row 0 spans x 0..9 at y -14, and row 1 spans x 0.5..8.5 at y -12.99.
            for (int i = 0; i < 10; i++)
                for (int j = i; j < 10; j++)
                {
                    XActors.Add(1, XActors.ObjectType.Dynamic, new Vector3(j - 0.5f * i, i * 1.01f - 14, 25), Matrix.Identity, Vector3.One);
                }

            SetupParticleSystem();

            base.Initialize();
        }

        protected override void LoadContent()
        {
            X.LoadContent();
        }

        protected override void Update(GameTime gameTime)
        {
            X.Update(gameTime);

            if (XInput.Keyboard.KeyDown(Keys.Escape)) XGameState.Quit();

            ((XFirstPersonCamera)XCameras.Get(1)).Rotate(-XInput.Mouse.Delta.X * 2, -XInput.Mouse.Delta.Y * 2, 0);

            // W and S move along Z, with W giving -1, and A and D move along X. Opposite keys held
            // together cancel to zero.
            Vector3 Movement = new Vector3();
            if (XInput.Keyboard.KeyDown(Keys.W)) Movement.Z += -1;
            if (XInput.Keyboard.KeyDown(Keys.S)) Movement.Z += 1;
            if (XInput.Keyboard.KeyDown(Keys.A)) Movement.X += -1;
            if (XInput.Keyboard.KeyDown(Keys.D)) Movement.X += 1;
            ((XFirstPersonCamera)XCameras.Get(1)).Move(Movement);

            ((XChaseCamera)XCameras.Get(2)).ChaseTargetPosition = XPhysics.Car(1).Car.Chassis.Body.Position;
            ((XChaseCamera)XCameras.Get(2)).ChaseTargetDirection = XPhysics.Car(1).Car.Chassis.Body.Orientation.Forward;
            ((XChaseCamera)XCameras.Get(2)).Up = XPhysics.Car(1).Car.Chassis.Body.Orientation.Up;

            // When both arrows are held, Up wins and gives 1. Down alone gives -1, and neither
            // gives 0.
            if (XInput.Keyboard.KeyDown(Keys.Up) || XInput.Keyboard.KeyDown(Keys.Down))
            {
                if (XInput.Keyboard.KeyDown(Keys.Up)) XPhysics.Car(1).Car.Accelerate = 1;
                else XPhysics.Car(1).Car.Accelerate = -1;
            }
            else XPhysics.Car(1).Car.Accelerate = 0;
            // Left takes priority over Right, in the same way as Up over Down.
            if (XInput.Keyboard.KeyDown(Keys.Left) || XInput.Keyboard.KeyDown(Keys.Right))
            {
                if (XInput.Keyboard.KeyDown(Keys.Left)) XPhysics.Car(1).Car.Steer = 1;
                else XPhysics.Car(1).Car.Steer = -1;
            }
            else XPhysics.Car(1).Car.Steer = 0;

            // Spawns a mass-3 box at the camera and launches it toward the camera target at 30
            // units per second.
            if (XInput.Mouse.ButtonPressed(XMouse.Buttons.Left) == true)
            {
                int ActorNum = XActors.Add(1, XActors.ObjectType.Dynamic, XPlayers.Get(1).Camera.Position, Matrix.Identity, new Vector3(1));
                XActors.Get(ActorNum).PhysicsObject.SetMass(3);
                XActors.Get(ActorNum).PhysicsObject.PhysicsBody.Velocity = Vector3.Normalize(XPlayers.Get(1).Camera.Target - XPlayers.Get(1).Camera.Position) * 30;
            }

            if (XInput.Keyboard.KeyPressed(Keys.Enter) == true) smoke = !smoke;
            // Any camera other than camera 1 switches the player to camera 1.
            if (XInput.Keyboard.KeyPressed(Keys.RightShift) == true)
            {
                if (XPlayers.Get(1).Camera == XCameras.Get(1)) XPlayers.Get(1).Camera = XCameras.Get(2);
                else XPlayers.Get(1).Camera = XCameras.Get(1);
            }

            // Adds one particle per Update, with zero velocity, at the smoke box's current
            // position.
            if (smoke) XParticles.System(1).AddParticle(XActors.Get(SmokeBoxNum).Position, Vector3.Zero);

            base.Update(gameTime);
        }

        protected override void Draw(GameTime gameTime)
        {
            X.Draw(gameTime);
            base.Draw(gameTime);
        }

        void SetupParticleSystem()
        {
            XParticleSettings settings = new XParticleSettings();

            settings.TextureName = "Content\\Smoke";
            // At one particle per Update and 3.5 s lifetimes, 700 slots cover up to 200 updates
            // per second.
            settings.MaxParticles = 700;

            settings.Duration = System.TimeSpan.FromSeconds(3.5f);

            settings.MinHorizontalVelocity = 0;
            settings.MaxHorizontalVelocity = 6;
            settings.MinVerticalVelocity = 4.5f;
            settings.MaxVerticalVelocity = 10;

            settings.Gravity = new Vector3(-10, -5, 0);

            settings.EndVelocity = 0.75f;

            settings.MinRotateSpeed = -1f;
            settings.MaxRotateSpeed = 1f;

            settings.MinStartSize = 4;
            settings.MaxStartSize = 5;

            settings.MinEndSize = 7;
            settings.MaxEndSize = 8;

            // Registers the settings as system 1, which Update emits into.
            XParticles.AddSystem(1, settings, 1);
        }
    }
}
