/*
 * Groups the race timer and the start countdown into one drawable overlay. Load passes the content
 * manager to both, and Draw wraps both in a single Begin/End pair on the engine's sprite batch.
 */
using Microsoft.Xna.Framework.Graphics;
using XEngine;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;

namespace XEnginePhysicsGame
{
    public class HUD : XComponent, XDrawable
    {
        public TimerHUDElement timer;
        public CountDownHUDElement countdown;
        public Game1 Game;

        public HUD(XMain X, Game1 Game) : base(X)
        {
            // The timer gets this HUD so it can reach the game's back buffer height.
            this.timer = new TimerHUDElement(X, this);
            this.countdown = new CountDownHUDElement(X);
            this.DrawOrder = 100;
            this.Game = Game;
        }

        public override void Load(ContentManager Content)
        {
            this.timer.Load(Content);
            this.countdown.Load(Content);
        }

        public override void Draw(GameTime gameTime, XCamera Camera)
        {
            this.X.spriteBatch.Begin();
            this.timer.Draw(gameTime, Camera);
            this.countdown.Draw(gameTime, Camera);
            this.X.spriteBatch.End();
        }
    }
}
