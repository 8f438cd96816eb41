/*
 * Shows a ship model that the arrow keys rotate, with a main menu and a pause menu built on the
 * XnaEngine2 static helpers. Initialize registers the ship, a camera and keyboard device 1.
 * SetupMenus then builds both menus from the styles made by SetMenuStyles and starts the game
 * paused on the main menu. Each Update sends keyboard input either to the ship or, while paused,
 * to the menus, acts on the string a chosen item returns, and then passes the frame to XE2.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using XnaEngine2;

namespace XEngine_Tutorial
{
    public class Game1 : Game
    {
        GraphicsDeviceManager graphics;
        /// <summary>
        /// These styles are rebuilt by SetMenuStyles at setup and again after the fullscreen
        /// switch, because the menu sizes come from the window bounds.
        /// </summary>
        XMenuButtonStyle ButtonStyle;
        XMenuStyle MainMenuStyle;
        XMenuStyle PauseMenuStyle;

        public Game1()
        {
            graphics = new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";
        }

        protected override void Initialize()
        {
            XE2.Initialize(this, graphics);

            XGameState.SetSystemFont("System");

            XScene.AddModel("ShipModel", "Ship");
            // The actor names the model by its registered key, so the model must be added first. A
            // scale of .05 draws the ship at one twentieth of its model size.
            XScene.AddActor("ShipActor", "ShipModel");
            XScene.Actor("ShipActor").Scale = new Vector3(.05f);

            XCameras.AddCamera("Main");
            XCameras.Camera("Main").Position = new Vector3(0, 50, -150);

            // Update reads this device through XInput.Device(1).
            XInput.AddDevice("Keyboard", 1);
            SetupMenus();


            base.Initialize();
        }

        public void SetMenuStyles()
        {
            ButtonStyle = new XMenuButtonStyle();
            
            ButtonStyle.Background = "Menu_Button";
            ButtonStyle.HighlightedBackground = "Menu_Highlight";
            ButtonStyle.Font = "MenuFont";
            ButtonStyle.Height = 23;
            ButtonStyle.Width = 281;
            ButtonStyle.TextColor = Color.White;
            ButtonStyle.HighlightedTextColor = Color.White;
            ButtonStyle.Spacing = 3;
            ButtonStyle.Padding = new Vector2(4, 2);

            MainMenuStyle = new XMenuStyle();
            
            MainMenuStyle.Background = "Menu_Background";
            MainMenuStyle.TopLeft = new Vector2(0, 0);
            // Spans the whole client area as measured when this runs.
            MainMenuStyle.BottomRight = new Vector2(XE2.game.Window.ClientBounds.Width, XE2.game.Window.ClientBounds.Height);
            MainMenuStyle.FillTexture = null;
            MainMenuStyle.Padding = new Vector2(10, 39);
            MainMenuStyle.TitleColor = Color.White;
            MainMenuStyle.TitleFont = "MenuHeader";
            MainMenuStyle.TitleLocation = new Vector2(15, 10);
            
            PauseMenuStyle = MainMenuStyle;
            PauseMenuStyle.TopLeft = new Vector2(0, 0);
            // A narrow panel down the left edge, a little wider than the 281-wide buttons.
            PauseMenuStyle.BottomRight = new Vector2(309, XE2.game.Window.ClientBounds.Height);
            PauseMenuStyle.FillTexture = "Menu_Fill";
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
            XMenus.Menu("Pause Menu").AddItem("Quit Demo", "QuitToMain");
            // Opening the main menu and pausing means that Update first sends keys to menu
            // navigation rather than to the ship.
            XMenus.ToggleMenu("Main Menu");
            XGameState.TogglePaused();
        }

        protected override void LoadContent()
        {
            XE2.LoadContent();
        }

        protected override void UnloadContent()
        {

        }


        protected override void Update(GameTime gameTime)
        {
            string SelectedItem;

            // Requires Escape down in state 1 and up in state 0, so it fires once per transition
            // rather than every frame the key is held. Not while the main menu is open, which only
            // its own items close.
            if (!XMenus.Open.Contains(XMenus.Menu("Main Menu")) && XInput.Device(1).KBState(1).IsKeyDown(Keys.Escape) && XInput.Device(1).KBState(0).IsKeyUp(Keys.Escape))
            {
                XGameState.TogglePaused();
                XMenus.ToggleMenu("Pause Menu");
            }

            if (!XGameState.Paused)
            {
                // Only checks that the key is down, so the ship turns by 0.75 every frame the key
                // is held, unlike the edge-checked menu keys below.
                if (XInput.Device(1).KBState(1).IsKeyDown(Keys.Up)) { XScene.Actor("ShipActor").Rotation.X += 0.75f; }
                if (XInput.Device(1).KBState(1).IsKeyDown(Keys.Down)) { XScene.Actor("ShipActor").Rotation.X -= 0.75f; }
                if (XInput.Device(1).KBState(1).IsKeyDown(Keys.Left)) { XScene.Actor("ShipActor").Rotation.Y -= 0.75f; }
                if (XInput.Device(1).KBState(1).IsKeyDown(Keys.Right)) { XScene.Actor("ShipActor").Rotation.Y += 0.75f; }
            }
            else
            {
                // Reset each frame, so no branch below fires unless Enter was pressed.
                SelectedItem = null;
                if (XInput.Device(1).KBState(1).IsKeyDown(Keys.Up) && XInput.Device(1).KBState(0).IsKeyUp(Keys.Up)) XMenus.SelectPreviousMenuItem();
                if (XInput.Device(1).KBState(1).IsKeyDown(Keys.Down) && XInput.Device(1).KBState(0).IsKeyUp(Keys.Down)) XMenus.SelectNextMenuItem();
                if (XInput.Device(1).KBState(1).IsKeyDown(Keys.Enter) && XInput.Device(1).KBState(0).IsKeyUp(Keys.Enter)) SelectedItem = XMenus.ChooseMenuItem();
                // Both Start Demo and Continue Demo return Start, which closes every open menu and
                // resumes play.
                if (SelectedItem == "Start") { XMenus.CloseAll(); XGameState.TogglePaused(); }
                else if (SelectedItem == "Quit") XGameState.Quit();
                else if (SelectedItem == "QuitToMain") XMenus.ToggleMenu("Main Menu");
                else if (SelectedItem == "Fullscreen") { 
                    XGameState.ToggleFullScreen();
                    // The new back buffer size is applied before the styles are rebuilt, so the
                    // main menu's full-window size and the pause menu's height come from the new
                    // window bounds.
                    graphics.PreferredBackBufferWidth = 1280;
                    graphics.PreferredBackBufferHeight = 800;
                    graphics.ApplyChanges();
                    SetMenuStyles();
                    XMenus.Menu("Main Menu").UpdateStyles(MainMenuStyle, ButtonStyle);
                    XMenus.Menu("Pause Menu").UpdateStyles(PauseMenuStyle, ButtonStyle);
                }

            }
            

            // Runs after this frame's input has changed rotation, menus and pause state.
            XE2.Update(gameTime);

            base.Update(gameTime);
        }

        protected override void Draw(GameTime gameTime)
        {
            // Rendering is left to XE2, using the device created by the GraphicsDeviceManager.
            XE2.Draw(gameTime, graphics.GraphicsDevice);

            base.Draw(gameTime);
        }
    }
}
