/*
 * A level menu component: Load fetches its font and backdrop, Open or Toggle shows it, SelectNext
 * and SelectPrevious move the highlight, and Draw paints it over the scene while it is open.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using XEngine;

namespace XEnginePhysicsGame
{
    /// <summary>
    /// The level menu: drawn while open, the selected entry highlighted.
    /// </summary>
    public class MenuManager : XComponent, XDrawable
    {
        public bool MenuOpen;
        /// <summary>
        /// Index into Entries of the highlighted entry; the select methods keep it between 0 and
        /// Entries.Length - 1.
        /// </summary>
        public int Selected;
        // The levels that Game1 lists.
        public string[] Entries = { "Level 1" };

        SpriteFont font;
        Texture2D Background;

        public MenuManager(XMain X) : base(X)
        {
            // Draws after components with a lower DrawOrder, so the menu lands on top of them.
            this.DrawOrder = 200;
        }

        public override void Load(ContentManager Content)
        {
            this.font = Content.Load<SpriteFont>("Content\\Timer");
            this.Background = Content.Load<Texture2D>("Content\\Textures\\Hud_Background");
        }

        public void Open()
        {
            MenuOpen = true;
        }

        public void Toggle()
        {
            MenuOpen = !MenuOpen;
        }

        public void SelectNext()
        {
            if (Selected < Entries.Length - 1)
                Selected++;
        }

        public void SelectPrevious()
        {
            if (Selected > 0)
                Selected--;
        }

        public override void Draw(GameTime gameTime, XCamera Camera)
        {
            if (!MenuOpen)
                return;
            X.spriteBatch.Begin();
            // Stretches the backdrop over the whole viewport, tinted black at half alpha so the
            // level still shows through.
            X.spriteBatch.Draw(Background, X.GraphicsDevice.Viewport.Bounds, Color.Black * 0.5f);
            // Entries stack downward 40 pixels apart, starting at (100, 100); the selected one is
            // yellow and the rest are white.
            for (int i = 0; i < Entries.Length; i++)
                X.spriteBatch.DrawString(font, Entries[i], new Vector2(100, 100 + i * 40), i == Selected ? Color.Yellow : Color.White);
            X.spriteBatch.End();
        }
    }
}
