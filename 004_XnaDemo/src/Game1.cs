using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using XnaEngine2;

namespace XnaDemo
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public class Game1 : Game
    {
        public GraphicsDeviceManager graphics;
        XMenuButtonStyle ButtonStyle;
        XMenuStyle MainMenuStyle;
        XMenuStyle PauseMenuStyle;

        public Game1()
        {
            graphics = new GraphicsDeviceManager(this);
        }

        /// <summary>
        /// Allows the game to perform any initialization it needs to before starting to run.
        /// This is where it can query for any required services and load any non-graphic
        /// related content.  Calling base.Initialize will enumerate through any components
        /// and initialize them as well.
        /// </summary>
        protected override void Initialize()
        {
            XE2.Initialize(this, graphics);
            XDebug.DisplayFramerate = true;
            XGameState.SetSystemFont("Content\\Fonts\\SystemFont");
            SetupMenus();

            // Device ids 1 and 2 are the numbers passed to XInput.Device in Update and the input
            // handlers.
            XInput.AddDevice("Xbox360Controller", 1);
            XInput.AddDevice("Keyboard", 2);

            XCameras.AddCamera("Main");
            XCameras.Camera("Main").Mode = 2;
            // Must name the actor added below as "Actor1".
            XCameras.Camera("Main").FollowActor = "Actor1";
                       
            XScene.AddModel("Model", "Content\\Models\\Ship");
            XScene.AddActor("Actor1", "Model");
            XScene.Actor("Actor1").Scale = new Vector3(0.05f);
            // Both actors share the one loaded "Model"; Actor2 sits 250 units along negative Z as
            // a fixed reference.
            XScene.AddActor("Actor2", "Model");
            XScene.Actor("Actor2").Scale = new Vector3(0.05f);
            XScene.Actor("Actor2").Position = new Vector3(0, 0, -250);

            base.Initialize();
        }

        public void SetupMenus()
        {
            SetMenuStyles();            

            XMenus.AddMenu("Main Menu", "X Engine Demo", ButtonStyle, MainMenuStyle);
            XMenus.Menu("Main Menu").AddItem("Start Demo", "Start");
            XMenus.Menu("Main Menu").AddItem("Quit Demo", "Quit");

            XMenus.AddMenu("Pause Menu", "Paused", ButtonStyle, PauseMenuStyle);
            XMenus.Menu("Pause Menu").AddItem("Continue Demo", "Start");
            XMenus.Menu("Pause Menu").AddItem("Toggle Fullscreen", "Fullscreen");
            XMenus.Menu("Pause Menu").AddItem("Quit Demo", "Quit");

            // The game starts paused with the main menu open, so Update routes input to
            // HandleMenuInput until "Start" is chosen.
            XMenus.ToggleMenu("Main Menu");
            XGameState.TogglePaused();
        }

        public void SetMenuStyles()
        {
            ButtonStyle = new XMenuButtonStyle();
            ButtonStyle.Background = "Content\\Textures\\Menus\\Menu_Background";
            ButtonStyle.HighlightedBackground = "Content\\Textures\\Menus\\Menu_Highlight";
            ButtonStyle.Font = "Content\\Fonts\\MenuFont";
            ButtonStyle.Height = 23;
            ButtonStyle.Width = 281;
            ButtonStyle.TextColor = Color.White;
            ButtonStyle.HighlightedTextColor = Color.White;
            ButtonStyle.Spacing = 3;
            ButtonStyle.Padding = new Vector2(2, 2);

            MainMenuStyle = new XMenuStyle();
            MainMenuStyle.Background = "Content\\Textures\\Menus\\Menu_Background";
            MainMenuStyle.TopLeft = new Vector2(0, 0);
            // The full-screen menu is sized from the current client area, so it must be rebuilt
            // whenever the resolution changes.
            MainMenuStyle.BottomRight = new Vector2(Window.ClientBounds.Width, Window.ClientBounds.Height);
            MainMenuStyle.FillTexture = null;
            MainMenuStyle.Padding = new Vector2(10, 35);
            MainMenuStyle.TitleColor = Color.White;
            MainMenuStyle.TitleFont = "Content\\Fonts\\MenuHeader";
            MainMenuStyle.TitleLocation = new Vector2(10, 10);

            PauseMenuStyle = MainMenuStyle;
            PauseMenuStyle.BottomRight = new Vector2(Window.ClientBounds.Width / 2, Window.ClientBounds.Height);
            PauseMenuStyle.FillTexture = "Content\\Textures\\Menus\\Menu_Fill";
        }
        /// <summary>
        /// LoadContent will be called once per game and is the place to load
        /// all of your content.
        /// </summary>
        protected override void LoadContent()
        {
            XE2.LoadContent();

            base.LoadContent();
        }

        /// <summary>
        /// UnloadContent will be called once per game and is the place to unload
        /// all content.
        /// </summary>
        protected override void UnloadContent()
        {
        }

        /// <summary>
        /// Allows the game to run logic such as updating the world,
        /// checking for collisions, gathering input, and playing audio.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Update(GameTime gameTime)
        {
            // Edge detection: fires only on the frame a button or key is down in state 1 and up in
            // state 0, so holding Start or Escape toggles once rather than every frame.
            // Not while the main menu is open, which only its own items close.
            if (!XMenus.Open.Contains(XMenus.Menu("Main Menu")) && (XInput.Device(1).GPState(1).IsButtonDown(Buttons.Start) && XInput.Device(1).GPState(0).IsButtonUp(Buttons.Start)
                || XInput.Device(2).KBState(1).IsKeyDown(Keys.Escape) && XInput.Device(2).KBState(0).IsKeyUp(Keys.Escape)))
            {
                // Pause and the pause menu are toggled together so they stay in step;
                // HandleMenuInput relies on the menu being open whenever the game is paused.
                XGameState.TogglePaused();
                XMenus.ToggleMenu("Pause Menu");
            }

            if (!XGameState.Paused)
            {
                HandleGameInput();
            }
            else
            {
                HandleMenuInput();
            }
            // The engine updates every frame, paused or not, after input has been handled.
            XE2.Update(gameTime);
            base.Update(gameTime);
        }

        public void HandleMenuInput()
        {
            string Choice = null;
            // Only one of Down, Up or Enter is handled per frame, and Choice stays null unless
            // Enter was pressed, so no branch below runs.
            if (XInput.Device(2).KBState(1).IsKeyDown(Keys.Down) && XInput.Device(2).KBState(0).IsKeyUp(Keys.Down))
                { XMenus.SelectNextMenuItem(); }
            else if (XInput.Device(2).KBState(1).IsKeyDown(Keys.Up) && XInput.Device(2).KBState(0).IsKeyUp(Keys.Up))
                { XMenus.SelectPreviousMenuItem(); }
            else if (XInput.Device(2).KBState(1).IsKeyDown(Keys.Enter) && XInput.Device(2).KBState(0).IsKeyUp(Keys.Enter))
                { Choice = XMenus.ChooseMenuItem(); }

            // These strings must match the second argument given to AddItem in SetupMenus.
            if(Choice == "Start")
            {
                // Closing every menu lets "Start" serve both the main menu and the pause menu's
                // "Continue Demo", then unpauses.
                XMenus.CloseAll();
                XGameState.TogglePaused();
            }else if(Choice == "Quit")
            {
                XGameState.Quit();
            }else if (Choice == "Fullscreen")
            {
                XGameState.ToggleFullScreen();

                // ApplyChanges must run before SetMenuStyles, because the styles read
                // Window.ClientBounds and would otherwise be sized for the old window.
                graphics.PreferredBackBufferHeight = 768;
                graphics.PreferredBackBufferWidth = 1024;
                graphics.ApplyChanges();

                SetMenuStyles();
                // Existing menus keep their old styles until given the rebuilt ones here.
                XMenus.Menu("Main Menu").UpdateStyles(MainMenuStyle, ButtonStyle);
                XMenus.Menu("Pause Menu").UpdateStyles(PauseMenuStyle, ButtonStyle);
            }
        }

        public void HandleGameInput()
        {
            KeyboardState KBState = XInput.Device(2).KBState(1);
            // Rotation changes by 0.5 per frame while the key is held, so the turning speed
            // depends on the frame rate.
            if (KBState.IsKeyDown(Keys.Right))
            { XScene.Actor("Actor1").Rotation.Y -= 0.5F; }
            if (KBState.IsKeyDown(Keys.Left))
            { XScene.Actor("Actor1").Rotation.Y += 0.5F; }
            if (KBState.IsKeyDown(Keys.Up))
            { XScene.Actor("Actor1").Rotation.X += 0.5F; }
            if (KBState.IsKeyDown(Keys.Down))
            { XScene.Actor("Actor1").Rotation.X -= 0.5F; }
        }
        
    

        /// <summary>
        /// This is called when the game should draw itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Draw(GameTime gameTime)
        {
            XE2.Draw(gameTime, graphics.GraphicsDevice);
            base.Draw(gameTime);
        }
    }
}
