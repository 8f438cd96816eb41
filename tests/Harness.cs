using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace GameTests
{
    // Runs a real game for a number of frames, calling the script after each frame's Update,
    // and presses keys through the SDL event queue that MonoGame reads.
    public class Harness : GameComponent
    {
        [StructLayout(LayoutKind.Sequential, Size = 56)]
        struct KeyEvent
        {
            public uint Type, Timestamp, Window;
            public byte State, Repeat, Pad2, Pad3;
            public int Scancode, Sym;
        }
        [DllImport("libSDL2-2.0.so.0")]
        static extern int SDL_PushEvent(ref KeyEvent e);

        static readonly Dictionary<Keys, int> Syms = new Dictionary<Keys, int>
        {
            { Keys.Enter, 13 }, { Keys.Escape, 27 }, { Keys.Space, 32 }, { Keys.Right, 0x4000004F },
            { Keys.Left, 0x40000050 }, { Keys.Down, 0x40000051 }, { Keys.Up, 0x40000052 }, { Keys.RightShift, 0x400000E5 },
        };

        // MonoGame keeps the keys that are down across games, so each run lets go of them first.
        static readonly HashSet<Keys> Held = new HashSet<Keys>();

        public static void Key(Keys key, bool down)
        {
            if (down)
                Held.Add(key);
            else
                Held.Remove(key);
            KeyEvent e = new KeyEvent { Type = down ? 0x300u : 0x301u, State = (byte)(down ? 1 : 0) };
            e.Sym = Syms.TryGetValue(key, out int sym) ? sym : (int)key + 32;
            SDL_PushEvent(ref e);
        }

        // The mouse goes through the X server, where MonoGame reads it.
        public static void Xdotool(string args)
        {
            System.Diagnostics.Process.Start("xdotool", args).WaitForExit();
        }

        public int Frame;
        readonly int Frames;
        readonly Action<int> Script;
        readonly List<(int, Keys)> Releases = new List<(int, Keys)>();

        Harness(Game game, int frames, Action<int> script) : base(game)
        {
            Frames = frames;
            Script = script;
        }

        // Presses the key now and lets it go a few frames later.
        public void Tap(Keys key)
        {
            Key(key, true);
            Releases.Add((Frame + 3, key));
        }

        public override void Update(GameTime gameTime)
        {
            Frame++;
            foreach ((int at, Keys key) in Releases.ToArray())
                if (at == Frame)
                    Key(key, false);
            Script(Frame);
            if (Frame >= Frames)
                Game.Exit();
        }

        // Games are never disposed: MonoGame crashes on a game started after one that was, and a
        // game that is collected is disposed by its finalizer, so each one is kept.
        static readonly List<Game> Games = new List<Game>();

        // Returns the frame the game stopped on.
        public static int Run(Game game, int frames, Action<Harness, int> script)
        {
            Harness harness = null;
            harness = new Harness(game, frames, f => script(harness, f));
            Games.Add(game);
            game.Components.Add(harness);
            foreach (Keys key in new List<Keys>(Held))
                Key(key, false);
            game.Run();
            return harness.Frame;
        }
    }
}
