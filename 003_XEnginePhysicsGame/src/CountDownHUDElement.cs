/*
 * Shows a three-step countdown on the HUD, one digit per second, by cutting frames from a single
 * texture strip. Start resets and runs it, Update advances the digit from elapsed game time and
 * stops after the third second, and Draw, while the countdown runs, scales the current frame up
 * from nothing to full size over each second.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace XEnginePhysicsGame
{
    public class CountDownHUDElement : XEngine.XComponent, XEngine.XUpdateable
    {
        public bool Display = true;

        private int CurrentNumber;
        private float CurrentTime;

        private bool Running;

        private Texture2D Numbers;

        public CountDownHUDElement(XEngine.XMain X) : base(X)
        { 
            
        }

        public override void Load(ContentManager Content)
        {
            Numbers = Content.Load<Texture2D>("Content\\Textures\\Countdown");
        }

        public void Start()
        {
            CurrentNumber = 1;
            CurrentTime = 0.0f;

            Running = true;
        }

        public override void Update(GameTime gameTime)
        {
            if (Running)
            {
                CurrentTime += (float)gameTime.ElapsedGameTime.TotalSeconds;

                // Because of the else-if chain, at most one step happens per Update; after one
                // long frame the remaining steps follow on later frames.
                if (CurrentTime >= 1.0f && CurrentNumber == 1)
                {
                    CurrentNumber = 2;
                }
                else if (CurrentTime >= 2.0f && CurrentNumber == 2)
                {
                    CurrentNumber = 3;
                }
                else if (CurrentTime >= 3.0f && CurrentNumber == 3)
                {
                    CurrentNumber = 1;
                    Running = false;
                }
                
            }
        }

        public override void Draw(GameTime gameTime, XEngine.XCamera Camera)
        {
            if (Display)
            {
                // Example: CurrentTime 1.25 gives fraction 0.25 and a 150-pixel square centered in
                // the viewport, cut from the strip at x = 300 for number 2.
                float fraction = CurrentTime - (int)CurrentTime;

                int Size = (int)(600 * fraction);

                if(Running)
                X.spriteBatch.Draw(Numbers, new Rectangle(X.GraphicsDevice.Viewport.Width / 2 - Size / 2, X.GraphicsDevice.Viewport.Height / 2 - Size / 2, Size, Size),
                    new Rectangle((CurrentNumber - 1) * 300, 0, 300, 300), Color.White);
            }
        }
    }
}
