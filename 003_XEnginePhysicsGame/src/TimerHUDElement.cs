/*
 * Draws the run time as mm:ss.cc on a background strip near the bottom left, rebuilt each frame
 * from the float Time the script sets; nothing is drawn while Display is false.
 */
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;
using XEngine;


namespace XEnginePhysicsGame
{
    public class TimerHUDElement : XComponent
    {
        public bool Display = true;
        public float Time = 0.0f;

        SpriteFont font;
        Texture2D Background;
        HUD hud;

        public TimerHUDElement(XMain X, HUD hud) 
            : base(X)
        {
            this.hud = hud;
        }

        public override void Load(ContentManager Content)
        {
            this.font = Content.Load<SpriteFont>("Content\\Timer");
            Background = Content.Load<Texture2D>("Content\\Textures\\Hud_Background");
        }

        public override void Draw(GameTime gameTime, XCamera Camera)
        {
            if(this.Display)
            {
                Rectangle DisplayRect = new Rectangle(0, 0, this.X.GraphicsDevice.Viewport.Width, this.X.GraphicsDevice.Viewport.Height);

                // Time is split into whole minutes, whole seconds and a fractional remainder:
                // 75.25 gives 1, 15 and 0.25, shown as 01:15.25.
                float Minute = (int)(Time / 60);
                float Seconds = (int)(Time - (Minute * 60));
                float Millisec = (Time) - ((Minute * 60) + Seconds);

                // One-digit values get a leading zero; minutes of 100 or more print all their
                // digits.
                string MinStr = Minute.ToString().Length == 1 ? "0" + Minute.ToString() : Minute.ToString();
                string SecStr = Seconds.ToString().Length == 1 ? "0" + Seconds.ToString() : Seconds.ToString();
                // Fixed-point, so a tiny fraction never prints in exponent form. Substring(2) drops
                // the leading "0." and the first two digits are kept: 0.5 becomes "50".
                string MSecStr = Millisec.ToString("F7").Length > 1 ? Millisec.ToString("F7").Substring(2) : "00";
                // A single digit gets a trailing zero; otherwise only the first two digits stay,
                // truncated rather than rounded.
                MSecStr = MSecStr.Length == 1 ? MSecStr + "0" : MSecStr.Substring(0, 2);

                string TotalStr = MinStr + ":" + SecStr + "." + MSecStr;

                // Placed from the preferred back buffer height, so the strip's top sits 112 pixels
                // above the requested bottom edge and the text one pixel lower.
                this.X.spriteBatch.Draw(Background, new Rectangle(20, this.hud.Game.graphics.PreferredBackBufferHeight - 112, Background.Width, Background.Height), Color.White);
                this.X.spriteBatch.DrawString(font, TotalStr, new Vector2(40, this.hud.Game.graphics.PreferredBackBufferHeight - 111), Color.White);
            }
        }
    }
}
