/*
 * A static front over one XMain that keys engine objects by integer ids. Initialize builds the
 * XMain, clears every registry in this file and creates the keyboard and mouse components; it
 * needs the game's GraphicsDevice to exist already. Cameras must be added before the players that
 * use them, resource groups before models, and models before actors, since each Add looks up the
 * earlier object. Update and Draw forward to the XMain, and Draw needs a player with id 1.
 */
using System.Collections.Generic;
using JigLibX.Physics;
using JigLibX.Vehicles;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace XEngine
{
    // The engine as one static whole, over one XMain; every registry counts its ids from 1.
    public static class X
    {
        public static Game game;
        public static XMain Main;
        public static PhysicsSystem physicsSystem;

        // The engine's start: every registry begins empty.
        public static void Initialize(Game Game, GraphicsDeviceManager Graphics)
        {
            game = Game;
            // Each call makes a new XMain; components made against an earlier one are no longer
            // updated or drawn.
            Main = new XMain(Game.GraphicsDevice, Game.Services);
            physicsSystem = Main.physicsSystem;
            XGameState.Reset();
            XCameras.Cameras.Clear();
            XPlayers.Players.Clear();
            XResources.Groups.Clear();
            XModels.Models.Clear();
            XActors.Actors.Clear();
            XPhysics.Cars.Clear();
            XParticles.Systems.Clear();
            // Both register themselves in Main.Components, so Main.Update polls them each frame.
            XInput.Keyboard = new XKeyboard(Main);
            XInput.Mouse = new XMouse(Main);
        }
        public static void LoadContent()
        {
            Main.LoadContent();
        }
        public static void Update(GameTime gameTime)
        {
            Main.Update(gameTime);
        }
        // Drawn from player 1's camera, then the frame rate while it is shown.
        public static void Draw(GameTime gameTime)
        {
            // Throws KeyNotFoundException if no player 1 was added.
            Main.Renderer.Draw(gameTime, XPlayers.Get(1).Camera);
            XGameState.DrawFrameRate(gameTime);
        }
    }

    public static class XGameState
    {
        /// <summary>
        /// Must be set after Initialize, since Reset clears it.
        /// </summary>
        public static SpriteFont Font;
        public static bool ShowFrameRate;
        public static int FrameRate;
        static int Frames;
        static double Elapsed;

        internal static void Reset()
        {
            Font = null;
            ShowFrameRate = false;
        }
        public static void SetFont(string Asset)
        {
            Font = X.Main.Content.Load<SpriteFont>(Asset);
        }
        public static void ToggleFrameRate()
        {
            ShowFrameRate = !ShowFrameRate;
        }
        public static void Quit()
        {
            X.game.Exit();
        }
        internal static void DrawFrameRate(GameTime gameTime)
        {
            // Frames are counted even while the rate is hidden, so the rate is ready when
            // ShowFrameRate is switched on.
            Frames++;
            Elapsed += gameTime.ElapsedGameTime.TotalSeconds;
            if (Elapsed >= 1)
            {
                FrameRate = Frames;
                Frames = 0;
                Elapsed -= 1;
            }
            if (!ShowFrameRate || Font == null)
                return;
            // Uses its own Begin and End, after the renderer has finished.
            X.Main.spriteBatch.Begin();
            X.Main.spriteBatch.DrawString(Font, "FPS: " + FrameRate, new Vector2(10, 10), Color.Yellow);
            X.Main.spriteBatch.End();
        }
    }

    public static class XInput
    {
        public static XKeyboard Keyboard;
        public static XMouse Mouse;
    }

    public static class XCameras
    {
        public enum CameraType { FirstPerson, Chase }
        internal static Dictionary<int, XCamera> Cameras = new Dictionary<int, XCamera>();

        public static void Add(int Id, CameraType Type)
        {
            // Any type other than FirstPerson yields a chase camera; reusing an id replaces the
            // entry, but the old camera stays in X.Main.Components.
            Cameras[Id] = Type == CameraType.FirstPerson ? new XFirstPersonCamera(X.Main) : new XChaseCamera(X.Main);
        }
        public static XCamera Get(int Id)
        {
            return Cameras[Id];
        }
    }

    public class XPlayer
    {
        public XCamera Camera;
    }

    public static class XPlayers
    {
        internal static Dictionary<int, XPlayer> Players = new Dictionary<int, XPlayer>();

        public static void AddPlayer(int Id, int CameraId)
        {
            // The camera is looked up once here, so the camera id must already exist, and a later
            // replacement of that id does not reach this player.
            Players[Id] = new XPlayer { Camera = XCameras.Get(CameraId) };
        }
        public static XPlayer Get(int Id)
        {
            return Players[Id];
        }
    }

    public static class XResources
    {
        internal static Dictionary<int, XResourceGroup> Groups = new Dictionary<int, XResourceGroup>();

        public static void AddGroup(int Id)
        {
            Groups[Id] = new XResourceGroup(X.Main);
        }
        public static void LoadGroup(int Id)
        {
            Groups[Id].Load();
        }
    }

    public static class XModels
    {
        internal static Dictionary<int, XModel> Models = new Dictionary<int, XModel>();

        public static void Add(int Id, string Asset, int Group)
        {
            Models[Id] = new XModel(X.Main, Asset);
            // The group id must already exist; the model is handed to the group with AddComponent.
            XResources.Groups[Group].AddComponent(Models[Id]);
        }
        public static XModel Get(int Id)
        {
            return Models[Id];
        }
    }

    public static class XActors
    {
        // Terrain and static meshes are fixed triangle meshes; dynamic actors are boxes.
        public enum ObjectType { Terrain, StaticMesh, Dynamic }
        public static List<XActor> Actors = new List<XActor>();

        public static int Add(int ModelId, ObjectType Type, Vector3 Position, Matrix Orientation, Vector3 Scale)
        {
            XModel model = XModels.Get(ModelId);
            // A dynamic box takes Scale as its side lengths; Orientation and Position place either
            // kind of body.
            PhysicsObject body = Type == ObjectType.Dynamic ? new BoxObject(Scale, Orientation, Position) : new TriangleMeshObject(model, Orientation, Position);
            // Every actor starts at rest with mass 1.
            Actors.Add(new XActor(X.Main, body, model, Scale, Vector3.Zero, Vector3.Zero, 1));
            // The new count is the id: the first actor returns 1, which Get turns back into index
            // 0. Disable does not remove an actor from this list, so ids stay stable.
            return Actors.Count;
        }
        public static XActor Get(int Id)
        {
            return Actors[Id - 1];
        }
    }

    // A car drawn as its model at the chassis and the wheel model at each wheel.
    public class XCar : XComponent, XDrawable
    {
        public Car Car;
        Model CarModel, WheelModel;

        public XCar(XMain X, Car Car, Model CarModel, Model WheelModel) : base(X)
        {
            this.Car = Car;
            this.CarModel = CarModel;
            this.WheelModel = WheelModel;
        }
        public override void Draw(GameTime gameTime, XCamera Camera)
        {
            // The chassis is drawn at its body's orientation and position, without scaling; one
            // wheel model is drawn for each entry of Car.Wheels, using the matrix Car.Wheel gives.
            XCamera.DrawModel(CarModel, Car.Chassis.Body.Orientation * Matrix.CreateTranslation(Car.Chassis.Body.Position), Camera);
            for (int i = 0; i < Car.Wheels.Length; i++)
                XCamera.DrawModel(WheelModel, Car.Wheel(i), Camera);
        }
    }

    public static class XPhysics
    {
        public static List<XCar> Cars = new List<XCar>();

        public static int AddCar(Model CarModel, Model WheelModel, bool FWDrive, bool RWDrive, float maxSteerAngle, float steerRate, float wheelSideFriction, float wheelFwdFriction, float wheelTravel, float wheelRadius, float wheelZOffset, float wheelRestingFrac, float wheelDampingFrac, int wheelNumRays, float driveTorque, float gravity, Vector3 Position, Matrix Orientation)
        {
            Car car = new Car(FWDrive, RWDrive, maxSteerAngle, steerRate, wheelSideFriction, wheelFwdFriction, wheelTravel, wheelRadius, wheelZOffset, wheelRestingFrac, wheelDampingFrac, wheelNumRays, driveTorque, gravity);
            // MoveTo places the chassis body with position and orientation together.
            car.Chassis.Body.MoveTo(Position, Orientation);
            // The XCar registers as a drawable component through its base constructor.
            Cars.Add(new XCar(X.Main, car, CarModel, WheelModel));
            // Ids count from 1 as they do for actors: the first car returns 1 and Car(1) reads
            // index 0.
            return Cars.Count;
        }
        public static XCar Car(int Id)
        {
            return Cars[Id - 1];
        }
        public static void AddHingeJoint(int ActorA, int ActorB, Vector3 Axis, Vector3 Position, float HalfWidth, float FwdAngle, float BckAngle, float SidewaysSlack, float Damping)
        {
            // Both actor ids use the 1-based numbering of XActors.Add.
            new HingeJoint(XActors.Get(ActorA).PhysicsObject.PhysicsBody, XActors.Get(ActorB).PhysicsObject.PhysicsBody, Axis, Position, HalfWidth, FwdAngle, BckAngle, SidewaysSlack, Damping);
        }
    }

    public static class XParticles
    {
        internal static Dictionary<int, XParticleSystem> Systems = new Dictionary<int, XParticleSystem>();

        // The texture loads now, so a system is added after its group has loaded.
        public static void AddSystem(int Id, XParticleSettings Settings, int Group)
        {
            // Settings.TextureName is loaded through X.Main.Content.
            Systems[Id] = new XParticleSystem(X.Main, Settings, X.Main.Content.Load<Texture2D>(Settings.TextureName));
        }
        public static XParticleSystem System(int Id)
        {
            // An unknown id throws KeyNotFoundException, as in the other dictionary registries.
            return Systems[Id];
        }
    }
}
