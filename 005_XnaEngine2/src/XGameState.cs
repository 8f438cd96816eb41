/*
 * Keeps engine-wide settings in static fields and wraps global actions such as pausing,
 * fullscreen, quitting, resetting and the framerate display as calls on XE2.game, XE2.graphics and
 * other engine classes. Reset clears cameras before the scene.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace XnaEngine2
{
    public static class XGameState
    {
        public static bool Paused = false;
        /// <summary>
        /// Static initializers run once, when the class is first used, so XE2.game must already
        /// exist by then. These sizes keep that first window size and are not updated by later
        /// resizes or fullscreen toggles.
        /// </summary>
        public static int ScreenWidth = XE2.game.Window.ClientBounds.Width;
        public static int ScreenHeight = XE2.game.Window.ClientBounds.Height;
        public static SpriteFont Font;
        public static void TogglePaused()
        {
            if (Paused )
                Paused = false;
            else
                Paused = true;
        }
        public static void SetSystemFont(string Filename)
        {
            Font = XE2.game.Content.Load<SpriteFont>(Filename);
        }
        public static void ToggleFullScreen()
        {
            XE2.graphics.ToggleFullScreen();
        }
        public static void Quit()
        {
            XE2.game.Exit();
        }
        public static void Reset()
        {
            XCameras.Reset();
            XScene.Reset();
        }
        public static void ToggleFramerate()
        {
            if (XDebug.DisplayFramerate)
                XDebug.DisplayFramerate = false;
            else
                XDebug.DisplayFramerate = true;
        }
    }
}
