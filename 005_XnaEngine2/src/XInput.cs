/*
 * Polls keyboards and gamepads registered by integer id, and each device keeps its current and
 * previous state so callers can compare frames.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace XnaEngine2
{
    public class XInputDevice
    {
        public string Type;
        public int Id;
        // Index 1 is this frame's state, index 0 the one before.
        KeyboardState[] Keyboards = new KeyboardState[2];
        GamePadState[] GamePads = new GamePadState[2];

        public KeyboardState KBState(int i)
        {
            return Keyboards[i];
        }
        public GamePadState GPState(int i)
        {
            return GamePads[i];
        }
        internal void Update()
        {
            // Shifting before reading is what leaves index 0 holding last frame's state; after the
            // first Update, index 0 holds the default state.
            Keyboards[0] = Keyboards[1];
            GamePads[0] = GamePads[1];
            // Any Type other than "Keyboard" is read as a gamepad, and Id 1 maps to
            // PlayerIndex.One.
            if (Type == "Keyboard")
                Keyboards[1] = Keyboard.GetState();
            else
                GamePads[1] = GamePad.GetState((PlayerIndex)(Id - 1));
        }
    }

    public static class XInput
    {
        static Dictionary<int, XInputDevice> Devices = new Dictionary<int, XInputDevice>();

        // Type is "Keyboard" or "Xbox360Controller".
        public static void AddDevice(string Type, int Id)
        {
            // Reusing an id replaces the device and drops its stored states.
            Devices[Id] = new XInputDevice { Type = Type, Id = Id };
        }
        public static XInputDevice Device(int Id)
        {
            return Devices[Id];
        }
        internal static void Reset()
        {
            Devices.Clear();
        }
        internal static void Update()
        {
            foreach (XInputDevice device in Devices.Values)
                device.Update();
        }
    }
}
