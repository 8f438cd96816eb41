/*
 * The static engine core that the game drives: Initialize stores the game and resets state,
 * LoadContent makes the sprite batch, Update polls input and then moves cameras, and Draw renders
 * the scene from the main camera before the menus and the frame rate.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace XnaEngine2
{
    public static class XE2
    {
        public static Game game;
        public static GraphicsDeviceManager graphics;
        public static SpriteBatch spriteBatch;

        // The engine's start: every registry begins empty and the game unpaused.
        public static void Initialize(Game Game, GraphicsDeviceManager Graphics)
        {
            game = Game;
            graphics = Graphics;
            XGameState.Paused = false;
            XDebug.DisplayFramerate = false;
            XGameState.Reset();
            XMenus.Reset();
            XInput.Reset();
        }
        public static void LoadContent()
        {
            spriteBatch = new SpriteBatch(game.GraphicsDevice);
        }
        public static void Update(GameTime gameTime)
        {
            XInput.Update();
            XCameras.Update();
        }
        public static void Draw(GameTime gameTime, GraphicsDevice Device)
        {
            // Counted in Draw, so the rate measures drawn frames.
            XDebug.CountFrame(gameTime);
            Device.Clear(Color.CornflowerBlue);
            // Depth and opaque blending are restored before the 3D pass, since sprite drawing can
            // leave other states set.
            Device.DepthStencilState = DepthStencilState.Default;
            Device.BlendState = BlendState.Opaque;
            // Without a main camera, only the 2D layer is drawn.
            if (XCameras.Main != null)
                XScene.Draw(XCameras.Main.View, Matrix.CreatePerspectiveFieldOfView(MathHelper.PiOver4, Device.Viewport.AspectRatio, 1f, 10000f));
            spriteBatch.Begin();
            XMenus.Draw(spriteBatch);
            XDebug.Draw(spriteBatch);
            spriteBatch.End();
        }
    }
}
