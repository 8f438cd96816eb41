/*
 * Hosts the XNA game loop for a physics ball game. Initialize builds the engine, camera, scene,
 * input, HUD and menus, and LoadContent loads them and starts the level script. Each Update
 * advances the engine, then the script, then input. Drawing goes through the engine's renderer
 * with the arc-ball camera.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using XEngine;

namespace XEnginePhysicsGame
{
    public class Game1 : Microsoft.Xna.Framework.Game
    {
        public GraphicsDeviceManager graphics;
        XMain X;
        public XArcBallCamera Camera;
        public Scene scene;
        public InputProcessor input;
        public HUD hud;
        public MenuManager menus;

        Dictionary<string, Script> levels = new Dictionary<string, Script>();
        Script script;
        XCamera cam;
        
        public Game1()
            : base()
        {
            this.graphics = new GraphicsDeviceManager(this);
            // Requests a 1280×768 back buffer; the timer HUD places itself from
            // PreferredBackBufferHeight rather than from the actual viewport.
            this.graphics.PreferredBackBufferWidth = 1280;
            this.graphics.PreferredBackBufferHeight = 768;
        }

        protected override void Initialize()
        {
            this.X = new XMain(this.graphics.GraphicsDevice, this.Services);
            // Gravity is set on the engine right after it is created, before any scene object
            // exists: -40 on Y.
            this.X.Gravity = new Vector3(0f, -40f, 0f);
            this.Camera = new XArcBallCamera(this.X);
            this.Camera.ChangeSettings(MathHelper.ToRadians(-90.0f), MathHelper.ToRadians(-30.0f), 6f, 30f, MathHelper.ToRadians(-60.0f), 0f, 18f);
            this.scene = new Scene(this.X, this);
            this.input = new InputProcessor(this.X, this);
            this.hud = new HUD(this.X, this);
            this.menus = new MenuManager(this.X);

            this.levels.Add("Level 1", new Level1Script(this.X, this));

            this.cam = new XCamera(this.X);
            cam.Position = new Vector3(280f, 100f, 180f);
            // Must stay last: XNA's Game.Initialize calls LoadContent, which uses the objects
            // built above.
            base.Initialize();
        }

        protected override void LoadContent()
        {
            this.X.LoadContent();
            this.scene.Load();
            this.input.Load();
            this.hud.Load(Content);
            this.menus.Load(Content);

            this.script = new Level1Script(this.X, this);
            this.script.Init();
        }

        protected override void Update(GameTime gameTime)
        {
            this.X.Update(gameTime);

            // The script is null until LoadContent assigns it, hence the check.
            if (script != null)
                script.Update(gameTime);

            this.cam.Target = new Vector3(120f, 10f, -70f);
            // Orbits cam on a circle of radius 280 in the XZ plane around (120, 120, -70), one
            // turn every 8π ≈ 25 seconds of game time; at t = 0 it sits at (120, 120, 210).
            this.cam.Position = new Vector3((float)Math.Sin((float)gameTime.TotalGameTime.TotalSeconds / 4f) * 280f, 0f, (float)Math.Cos((float)gameTime.TotalGameTime.TotalSeconds / 4f) * 280f) + new Vector3(120f, 120f, -70f);

            this.input.Update(gameTime);

            base.Update(gameTime);
        }


        protected override void Draw(GameTime gameTime)
        {
            this.X.Renderer.Draw(gameTime, this.Camera);

            base.Draw(gameTime);
        }
    }
}
