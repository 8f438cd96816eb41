/*
 * Counts frames per second of game time and, when switched on and a font is set, writes the count
 * 120 pixels in from the viewport's right edge; Draw expects the caller's SpriteBatch to be
 * between Begin and End.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace XnaEngine2
{
    public static class XDebug
    {
        public static bool DisplayFramerate = false;
        public static int Framerate;
        static int Frames;
        static double Elapsed;

        internal static void CountFrame(GameTime gameTime)
        {
            Frames++;
            Elapsed += gameTime.ElapsedGameTime.TotalSeconds;
            // With frames of 0.3 seconds, the fourth frame brings Elapsed to about 1.2, so
            // Framerate becomes 4 and about 0.2 carries into the next second.
            if (Elapsed >= 1)
            {
                Framerate = Frames;
                Frames = 0;
                Elapsed -= 1;
            }
        }
        internal static void Draw(SpriteBatch Batch)
        {
            if (DisplayFramerate && XGameState.Font != null)
                Batch.DrawString(XGameState.Font, "FPS: " + Framerate, new Vector2(XE2.game.GraphicsDevice.Viewport.Width - 120, 10), Color.Yellow);
        }
    }
}
