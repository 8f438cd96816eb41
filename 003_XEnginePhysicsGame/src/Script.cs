/*
 * Holds the level scripting. Script counts a three-second lead-in, calls Start, then times the run
 * until End and feeds that time to the HUD timer. Level1Script builds the first level's ball,
 * checkpoints, lift platform and trigger boxes, and resets the ball when it falls. MenuScript sets
 * up a scene with the HUD hidden and the menu open. BallController keeps the ball's body from
 * freezing, and Target springs an actor toward a checkpoint.
 */
using XEngine;
using Microsoft.Xna.Framework;

namespace XEnginePhysicsGame
{
    public class Script
    {
        private bool finished;
        internal Game1 Game;
        internal XMain X;
        internal float Time = 0, StartTime = 0;
        internal bool started = false;

        public Script(XMain X, Game1 Game)
        {
            this.Game = Game;
            this.X = X;
        }

        public virtual void Init()
        {
        }

        public virtual void Reset()
        { 
        }

        public virtual void Start()
        {
        }

        public virtual void End()
        {
            this.finished = true;
        }

        public virtual void Update(GameTime gameTime)
        {
            // Before the start, only StartTime grows; after End, Time stops growing but is still
            // pushed to the HUD, so the display holds the final time.
            if (!finished && started)
                Time += (float)gameTime.ElapsedGameTime.TotalSeconds;
            else if (!started)
                StartTime += (float)gameTime.ElapsedGameTime.TotalSeconds;

            // Once StartTime reaches 3 seconds, Start runs exactly once, and that frame skips the
            // HUD write.
            if (StartTime >= 3 && !started)
            {
                Start();
                started = true;
            }
            else
            {
                Game.hud.timer.Time = Time;
            }
        }
    }

    public class MenuScript : Script
    {
        Platform Platform;
        Ball Ball;

        public MenuScript(XMain X, Game1 Parent)
            : base(X, Parent)
        {
        }

        public override void Init()
        {
            // There is no Clear here, unlike Level1Script.Init, so objects already in the scene
            // stay.
            this.Game.scene.LoadLevel(1);

            this.Ball = (Ball)this.Game.scene.AddObject(Scene.ObjectType.Ball, new Vector3(0, 4.73f, 0.0f), new Vector3(0));
            this.Game.scene.Ball = this.Ball;

            this.Platform = (Platform)this.Game.scene.AddObject(Scene.ObjectType.Platform, new Vector3(110.15f, 36.82f, -166.58f), new Vector3(0));
            this.Game.hud.countdown.Display = false;
            this.Game.hud.timer.Display = false;
            this.Game.menus.Open();
        }
    }

    public class BallController : JigLibX.Physics.Controller
    {
        JigLibX.Physics.Body body;
        Game1 game;

        public BallController(Game1 Game, JigLibX.Physics.Body body)
        {
            this.body = body;
            this.game = Game;
        }

        public override void UpdateController(float dt)
        {
            // Reapplied on every controller update, keeping the ball's body from being frozen by
            // JigLibX when it comes to rest.
            body.AllowFreezing = false;
        }
    }
    
    public class Level1Script : Script
    {
        Platform Platform;
        XCubeTriggerVolume Platform_Trigger, Platform_Reset_Trigger, Finish_Trigger;
        Target Start_Target, End_Target;
        Ball Ball;

        public Level1Script(XMain X, Game1 Parent)
            : base(X, Parent)
        {
        }

        public override void Init()
        {
            this.Game.scene.Clear();
            this.Game.scene.LoadLevel(1);

            this.Ball = (Ball)this.Game.scene.AddObject(Scene.ObjectType.Ball, new Vector3(0, 4.73f, 0.0f), new Vector3(0));
            this.Game.scene.Ball = this.Ball;

            this.Start_Target = (Target)this.Game.scene.AddObject(Scene.ObjectType.Checkpoint, new Vector3(0.0f, 0.65f, 0.0f), new Vector3(0f));
            // Start_Target holds the ball on the start checkpoint until Start releases it after
            // the countdown.
            this.Start_Target.Enable(Ball.Actor);
            this.End_Target = (Target)this.Game.scene.AddObject(Scene.ObjectType.Checkpoint, new Vector3(86.15f, 63.3f, -166.55f), new Vector3(0f));

            this.Platform = (Platform)this.Game.scene.AddObject(Scene.ObjectType.Platform, new Vector3(110.15f, 36.82f, -166.58f), new Vector3(0));
            // A box 18 units wide in X and Z around (110.06, 36.9, -166.58), reaching from 1 below
            // to 5 above that point; entering it raises the platform.
            this.Platform_Trigger = new XCubeTriggerVolume(this.X, Ball.Actor, false, new Vector3(110.06f, 36.9f, -166.58f) - new Vector3(9f, 1, 9), new Vector3(110.06f, 36.9f, -166.58f) + new Vector3(9f, 5, 9));
            this.Platform_Trigger.Triggered += new TriggerVolumeEventHandler(Platform_Trigger_Triggered);

            Vector3 resetLocation = new Vector3(150f, 40f, -165);
            // A 40-unit cube centered at (150, 40, -165); Reset's drop point (160, 40, -170) lies
            // inside it.
            this.Platform_Reset_Trigger = new XCubeTriggerVolume(this.X, Ball.Actor, true, resetLocation - new Vector3(20), resetLocation + new Vector3(20));
            this.Platform_Reset_Trigger.Triggered += new TriggerVolumeEventHandler(Platform_Reset_Trigger_Triggered);

            this.Finish_Trigger = new XCubeTriggerVolume(this.X, Ball.Actor, false, End_Target.Position - new Vector3(8), End_Target.Position + new Vector3(8));
            this.Finish_Trigger.Triggered += new TriggerVolumeEventHandler(Finish_Trigger_Triggered);

            Game.hud.countdown.Start();

        }

        void Finish_Trigger_Triggered(object sender, TriggerVolumeEventArgs e)
        {
            this.End_Target.Enable(Ball.Actor);
            this.End();
        }

        void Platform_Reset_Trigger_Triggered(object sender, TriggerVolumeEventArgs e)
        {
            // Returns the lift to its start and clears the platform trigger's triggered field,
            // putting both back to their starting state together.
            this.Platform.MoveTo(new Vector3(110.15f, 36.82f, -166.58f));
            this.Platform_Trigger.triggered = false;
        }

        void Platform_Trigger_Triggered(object sender, TriggerVolumeEventArgs e)
        {
            // Moves relative to the current position, so each firing raises the platform another
            // 26.1 units.
            this.Platform.MoveTo(this.Platform.Position + new Vector3(0, 26.1f, 0));
        }

        public override void Reset()
        {
            Ball.Position = new Vector3(160f, 40.0f, -170f);
            Platform.MoveTo(new Vector3(110.06f, 36.82f, -166.58f));
        }

        public override void Start()
        {
            this.Start_Target.Release();
        }

        public override void Update(GameTime gameTime)
        {
            // Below Y = -70 the ball counts as fallen, and the level is reset before the time
            // update.
            if (Ball.Position.Y < -70f)
                Reset();




            // Clamps per component: X and Z to ±45, Y effectively free. (60, -20, -50) becomes
            // (45, -20, -45); diagonal speed can still reach about 63.6.
            Ball.Velocity = Vector3.Clamp(Ball.Velocity, new Vector3(-45.0f, -100000.0f, -45.0f), new Vector3(45.0f, 100000.0f, 45.0f));


            base.Update(gameTime);
        }

        
    }

    public class Target : XComponent, XUpdateable
    {
        public Vector3 Position;
        Scene scene;
        XActor Actor;
        bool triggered;
        XActor pull;

        public Target(XMain X, XActor Actor, Scene Scene, Vector3 Position) : base (X)
        {
            this.scene = Scene;
            this.Position = Position;
            this.Actor = Actor;
        }

        public void Enable(XActor Pull)
        {
            this.triggered = true;
            this.pull = Pull;
        }

        public void Release()
        {
            triggered = false;
        }

        /// <summary>
        /// Spring-damper pull toward a point 4 units above Position, stepped with semi-implicit
        /// Euler: velocity is updated first, then position from the new velocity, and only position
        /// is written back. For example, with the actor at rest 1 unit above and dt = 1/60, the
        /// force is -1200, acceleration -133.3 and velocity -2.22, so it moves down about 0.037.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            if (triggered)
            {
                float ks = 1200f;
                float kd = 1200f;
                float mass = 9;
                float dt = (float)gameTime.ElapsedGameTime.TotalSeconds;

                Vector3 ball_pos = pull.Position;
                Vector3 target_pos = Position + new Vector3(0, 4, 0);
                Vector3 ball_vel = pull.Velocity;

                Vector3 Lspring = ball_pos - target_pos;
                Vector3 Fspring = -ks * (Lspring) - kd * ball_vel;
                Vector3 a = Fspring / mass;

                ball_vel += a * dt;
                ball_pos += ball_vel * dt;

                pull.Position = ball_pos;
            }


        }



    }
}
