/*
 * Keyboard, mouse and gamepad components that take a fresh snapshot on each Update and keep the
 * one before. A press reads true only in the frame a key or button goes down, and the mouse gives
 * movement and scroll as differences between the two snapshots. Each device registers itself
 * through XComponent, so XMain.Update polls it.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace XEngine
{
    // Each device keeps this frame's state and the one before, read at the start of X.Update.
    public class XKeyboard : XComponent, XUpdateable
    {
        KeyboardState Current, Last;

        public XKeyboard(XMain X) : base(X)
        {
        }
        public override void Update(GameTime gameTime)
        {
            Last = Current;
            // After the first Update, Last is the default state with no keys down, so a key held
            // from the start reads as pressed once.
            Current = Keyboard.GetState();
        }
        public bool KeyDown(Keys Key)
        {
            return Current.IsKeyDown(Key);
        }
        public bool KeyPressed(Keys Key)
        {
            return Current.IsKeyDown(Key) && Last.IsKeyUp(Key);
        }
    }

    public class XMouse : XComponent, XUpdateable
    {
        public enum Buttons { Left, Right, Middle }
        MouseState Current, Last;

        public XMouse(XMain X) : base(X)
        {
            // Reading here makes the first Delta measure from where the mouse was at construction,
            // not from (0, 0).
            Current = Mouse.GetState();
        }
        public override void Update(GameTime gameTime)
        {
            Last = Current;
            Current = Mouse.GetState();
        }
        public Vector2 Delta
        {
            // Moving from (100, 50) to (103, 48) gives (3, -2).
            get { return new Vector2(Current.X - Last.X, Current.Y - Last.Y); }
        }
        public float ScrollDelta
        {
            get { return Current.ScrollWheelValue - Last.ScrollWheelValue; }
        }
        public bool ButtonPressed(Buttons Button)
        {
            return State(Current, Button) == ButtonState.Pressed && State(Last, Button) == ButtonState.Released;
        }
        static ButtonState State(MouseState state, Buttons Button)
        {
            // Any value other than Left or Right reads the middle button.
            return Button == Buttons.Left ? state.LeftButton : Button == Buttons.Right ? state.RightButton : state.MiddleButton;
        }
    }

    public class XGamePad : XComponent, XUpdateable
    {
        public enum Thumbsticks { Left, Right }
        PlayerIndex Player;
        GamePadState Current, Last;

        // Player counts from 1.
        public XGamePad(XMain X, int Player) : base(X)
        {
            // Player 1 maps to PlayerIndex.One.
            this.Player = (PlayerIndex)(Player - 1);
        }
        public override void Update(GameTime gameTime)
        {
            Last = Current;
            Current = GamePad.GetState(Player);
        }
        public Vector2 Thumbstick(Thumbsticks Stick)
        {
            return Stick == Thumbsticks.Left ? Current.ThumbSticks.Left : Current.ThumbSticks.Right;
        }
        public bool ButtonDown(Buttons Button)
        {
            return Current.IsButtonDown(Button);
        }
        public bool ButtonPressed(Buttons Button)
        {
            return Current.IsButtonDown(Button) && Last.IsButtonUp(Button);
        }
    }
}
