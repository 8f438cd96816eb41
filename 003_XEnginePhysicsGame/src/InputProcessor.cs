/*
 * Turns mouse, keyboard and gamepad input into camera moves and physics impulses on the ball, or
 * into menu navigation while a menu is open. Load must run before Update, since Update reads the
 * devices Load creates. Each Update either runs physics and steers the ball or pauses physics and
 * moves the selection, then checks Escape. The jumping field carries state across frames and is
 * shared by both devices.
 */
using XEngine;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace XEnginePhysicsGame
{
    public class InputProcessor
    {
        XMain X;
        Game1 Parent;

        XMouse Mouse;
        XKeyboard Keyboard;
        XGamePad Gamepad;

        /// <summary>
        /// True from a jump until a later frame finds the ball colliding with something; while
        /// true, no new jump impulse is applied.
        /// </summary>
        bool jumping;

        public InputProcessor(XMain X, Game1 Parent)
        {
            this.X = X;
            this.Parent = Parent;
        }

        public void Load()
        {
            Mouse = new XMouse(X);
            Keyboard = new XKeyboard(X);
            Gamepad = new XGamePad(X, 1);
        }

        public void Update(GameTime gameTime)
        {
            if (!Parent.menus.MenuOpen)
            {
                // Physics is re-enabled on each frame the menu is closed, undoing the pause set in
                // the menu branch.
                X.UpdatePhysics = true;
                if (Parent.scene.Ball != null)
                {
                    Parent.Camera.TargetPosition = Parent.scene.Ball.Position;

                    Vector3 lookat = new Vector3(Parent.scene.Ball.Position.X, 0, Parent.scene.Ball.Position.Z);
                    Vector3 campos = new Vector3(Parent.Camera.Position.X, 0, Parent.Camera.Position.Z);

                    // Horizontal vector from camera to ball, Y zeroed and not normalized, so every
                    // movement impulse below scales with that distance: a camera 10 units away
                    // gives W on the ground 10 × 2800 = 28000.
                    Vector3 faceDirection = lookat - campos;

                    Parent.Camera.Rotate(Mouse.Delta.X * 0.008f, Mouse.Delta.Y * 0.008f);

                    Parent.Camera.Zoom(-Mouse.ScrollDelta * 0.015f);


                    if (!jumping && Keyboard.KeyPressed(Keys.Space))
                    {
                        jumping = true;
                        // Each impulse vector is transformed by the inverse of the ball's
                        // orientation before ApplyBodyImpulse, so a direction given in world terms
                        // is expressed relative to the ball's rotation.
                        Parent.scene.Ball.Actor.PhysicsBody.PhysicsBody.ApplyBodyImpulse(Vector3.Transform(new Vector3(0, 1200000, 0), Matrix.Invert(Parent.scene.Ball.Orientation)));
                    }
                    else if(jumping)
                    {
                        if (Parent.scene.Ball.Actor.Collisions.Count > 0)
                            jumping = false;
                    }

                    // Any collision counts as ground contact: on contact the keys push harder (W
                    // 2800, S 4000, A/D 3300) than in the air (1000, 2000, 1300).
                    if (Parent.scene.Ball.Actor.Collisions.Count > 0)
                    {
                        Parent.scene.Ball.Actor.PhysicsBody.PhysicsBody.ApplyBodyImpulse(Vector3.Transform(faceDirection * (Keyboard.KeyDown(Keys.W) ? 1 : 0) * 2800f, Matrix.Invert(Parent.scene.Ball.Orientation)));
                        // S pushes along the negated face direction, back toward the camera.
                        Parent.scene.Ball.Actor.PhysicsBody.PhysicsBody.ApplyBodyImpulse(-Vector3.Transform(faceDirection * (Keyboard.KeyDown(Keys.S) ? 1 : 0) * 4000f, Matrix.Invert(Parent.scene.Ball.Orientation)));
                        // A and D turn the face direction a quarter turn about Y, in opposite
                        // senses, for sideways pushes; a key that is up contributes zero.
                        Parent.scene.Ball.Actor.PhysicsBody.PhysicsBody.ApplyBodyImpulse(Vector3.Transform(faceDirection * (Keyboard.KeyDown(Keys.A) ? 1 : 0) * 3300f, Matrix.Invert(Parent.scene.Ball.Orientation * Matrix.CreateRotationY(MathHelper.ToRadians(-90f)))));
                        Parent.scene.Ball.Actor.PhysicsBody.PhysicsBody.ApplyBodyImpulse(Vector3.Transform(faceDirection * (Keyboard.KeyDown(Keys.D) ? 1 : 0) * 3300f, Matrix.Invert(Parent.scene.Ball.Orientation * Matrix.CreateRotationY(MathHelper.ToRadians(90f)))));
                    }
                    else
                    {
                        Parent.scene.Ball.Actor.PhysicsBody.PhysicsBody.ApplyBodyImpulse(Vector3.Transform(faceDirection * (Keyboard.KeyDown(Keys.W) ? 1 : 0) * 1000f, Matrix.Invert(Parent.scene.Ball.Orientation)));
                        Parent.scene.Ball.Actor.PhysicsBody.PhysicsBody.ApplyBodyImpulse(-Vector3.Transform(faceDirection * (Keyboard.KeyDown(Keys.S) ? 1 : 0) * 2000f, Matrix.Invert(Parent.scene.Ball.Orientation)));
                        Parent.scene.Ball.Actor.PhysicsBody.PhysicsBody.ApplyBodyImpulse(Vector3.Transform(faceDirection * (Keyboard.KeyDown(Keys.A) ? 1 : 0) * 1300f, Matrix.Invert(Parent.scene.Ball.Orientation * Matrix.CreateRotationY(MathHelper.ToRadians(-90f)))));
                        Parent.scene.Ball.Actor.PhysicsBody.PhysicsBody.ApplyBodyImpulse(Vector3.Transform(faceDirection * (Keyboard.KeyDown(Keys.D) ? 1 : 0) * 1300f, Matrix.Invert(Parent.scene.Ball.Orientation * Matrix.CreateRotationY(MathHelper.ToRadians(90f)))));
                    }

                    // The right stick orbits the camera with X negated; D-pad down and up zoom by
                    // +0.15 and -0.15 per frame and cancel when both are held.
                    Parent.Camera.Rotate(-Gamepad.Thumbstick(XGamePad.Thumbsticks.Right).X * 0.04f, Gamepad.Thumbstick(XGamePad.Thumbsticks.Right).Y * 0.04f);
                    Parent.Camera.Zoom((Gamepad.ButtonDown(Buttons.DPadDown) ? 0.15f : 0.0f) + (Gamepad.ButtonDown(Buttons.DPadUp) ? -0.15f : 0.0f));

                    // Shares the jumping flag with the keyboard, so both devices obey the same
                    // one-jump-per-landing rule. A Space jump made this frame is not cleared here.
                    if (!jumping && Gamepad.ButtonPressed(Buttons.A))
                    {
                        jumping = true;
                        Parent.scene.Ball.Actor.PhysicsBody.PhysicsBody.ApplyBodyImpulse(Vector3.Transform(new Vector3(0, 1200000, 0), Matrix.Invert(Parent.scene.Ball.Orientation)));
                    }
                    else if (jumping && !Keyboard.KeyPressed(Keys.Space))
                    {
                        if (Parent.scene.Ball.Actor.Collisions.Count > 0)
                            jumping = false;
                    }

                    // Each stick axis is applied twice, the second term negated inside and out, so
                    // the pair adds up to 2000 × axis: Y = 0.5 gives faceDirection × 1000. These
                    // pushes ignore ground contact.
                    Parent.scene.Ball.Actor.PhysicsBody.PhysicsBody.ApplyBodyImpulse(Vector3.Transform(faceDirection * Gamepad.Thumbstick(XGamePad.Thumbsticks.Left).Y * 1000f, Matrix.Invert(Parent.scene.Ball.Orientation)));
                    Parent.scene.Ball.Actor.PhysicsBody.PhysicsBody.ApplyBodyImpulse(-Vector3.Transform(faceDirection * -Gamepad.Thumbstick(XGamePad.Thumbsticks.Left).Y * 1000f, Matrix.Invert(Parent.scene.Ball.Orientation)));
                    Parent.scene.Ball.Actor.PhysicsBody.PhysicsBody.ApplyBodyImpulse(Vector3.Transform(faceDirection * Gamepad.Thumbstick(XGamePad.Thumbsticks.Left).X * 1000f, Matrix.Invert(Parent.scene.Ball.Orientation * Matrix.CreateRotationY(MathHelper.ToRadians(90f)))));
                    Parent.scene.Ball.Actor.PhysicsBody.PhysicsBody.ApplyBodyImpulse(-Vector3.Transform(faceDirection * -Gamepad.Thumbstick(XGamePad.Thumbsticks.Left).X * 1000f, Matrix.Invert(Parent.scene.Ball.Orientation * Matrix.CreateRotationY(MathHelper.ToRadians(90f)))));
                }
            }
            else
            {
                // With a menu open, physics stops stepping and Up/Down move the selection instead
                // of steering.
                X.UpdatePhysics = false;
                if(Keyboard.KeyPressed(Keys.Up))
                    Parent.menus.SelectPrevious();
                else if(Keyboard.KeyPressed(Keys.Down))
                    Parent.menus.SelectNext();
            }
            // Escape is checked after either branch, so a toggle changes which branch runs
            // starting next frame.
            if(Keyboard.KeyPressed(Keys.Escape))
                Parent.menus.Toggle();
        }
    }
}
