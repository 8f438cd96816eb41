/*
 * End-to-end tests for the physics game: each one builds a fresh Game1 and runs it through
 * Harness.Run for a fixed number of frames. A callback receives the harness and the frame number,
 * and acts or samples state on chosen frames, so the frame order inside the callback is the order
 * of events in the game. Most tests start at Released, past the start countdown, and place the
 * ball by setting its Position rather than steering it there. Assertions after the run compare the
 * sampled values with the state left by the last frame.
 */
using System.Linq;
using JigLibX.Physics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;
using XEngine;
using XEnginePhysicsGame;

namespace GameTests
{
    public class XEnginePhysicsGameTests
    {
        // At 60 frames a second the countdown ends on frame 180.
        const int Released = 200;

        /// <summary>
        /// Single throws if the scene holds no Platform or more than one, so any test using this
        /// also checks that the level has exactly one.
        /// </summary>
        static Platform ThePlatform(Game1 game)
        {
            return game.Camera.X.Components.OfType<Platform>().Single();
        }

        [Fact]
        public void Level1LoadsHoldsTheBallThroughTheCountdownThenTheTimerRuns()
        {
            Game1 game = new Game1();
            Vector3 held = Vector3.Zero;
            float timeHeld = -1, timeAfter = 0;
            // Frame 150 falls inside the countdown, so the ball position and timer read there show
            // the held state before release.
            Harness.Run(game, 300, (h, f) =>
            {
                if (f == 150) { held = game.scene.Ball.Position; timeHeld = game.hud.timer.Time; }
            });
            // After 300 frames, 120 past the countdown's end at 180, the timer should read about
            // 120 / 60 = 2 seconds; the range 1.5 to 2.1 allows for frame timing.
            timeAfter = game.hud.timer.Time;
            Assert.Equal(2, game.Camera.X.Components.OfType<Target>().Count());
            Assert.Single(game.Camera.X.Components.OfType<Platform>());
            Assert.Equal(3, game.Camera.X.Components.OfType<XActor>().Count(a => a.PhysicsBody is TriangleMeshObject));
            // While held, the ball sits within 0.5 of (0, 4.65, 0); once released it drops to a Y
            // between 2.5 and 3.5.
            Assert.True(Vector3.Distance(new Vector3(0, 4.65f, 0), held) < 0.5f);
            Assert.Equal(0, timeHeld);
            Assert.InRange(timeAfter, 1.5f, 2.1f);
            // Released, the ball rests on the start checkpoint.
            Assert.InRange(game.scene.Ball.Position.Y, 2.5f, 3.5f);
        }

        [Fact]
        public void WPushesTheBallAwayFromTheCameraUpToTheCapAndSpaceJumpsOncePerLanding()
        {
            Game1 game = new Game1();
            Vector3 pushed = Vector3.Zero, jumped = Vector3.Zero, again = Vector3.Zero;
            Harness.Run(game, Released + 90, (h, f) =>
            {
                // From rest on the start checkpoint.
                if (f == Released + 30) h.Tap(Keys.Space);
                // Six frames after the first jump the ball is still rising, so this second tap
                // comes while it is airborne; at +44 its upward speed must have fallen, which
                // shows the second tap added nothing.
                if (f == Released + 36) { jumped = game.scene.Ball.Velocity; h.Tap(Keys.Space); }
                if (f == Released + 44) again = game.scene.Ball.Velocity;
                // The ball is moved to (0, 40, 0) before W is held for 15 frames, from +50 to +65,
                // and its velocity is read five frames after release at +70.
                if (f == Released + 50) { game.scene.Ball.Position = new Vector3(0, 40, 0); Harness.Key(Keys.W, true); }
                if (f == Released + 65) Harness.Key(Keys.W, false);
                if (f == Released + 70) pushed = game.scene.Ball.Velocity;
            });
            // The camera looks along +X at the start, so W pushes along +X, capped at 45.
            Assert.Equal(45, pushed.X, 2);
            // Z staying at zero shows the push lies wholly along the camera's forward axis, +X.
            Assert.Equal(0, pushed.Z, 2);
            // The jump gives 1,200,000 / 3000 = 400 upwards, and no second one in the air.
            Assert.InRange(jumped.Y, 380, 400);
            Assert.True(again.Y < jumped.Y);
        }

        [Fact]
        public void MouseMovesTurnTheCameraAndTheWheelZooms()
        {
            Game1 game = new Game1();
            Vector3 before = Vector3.Zero, turned = Vector3.Zero;
            float zoomed = 0;
            Harness.Run(game, 60, (h, f) =>
            {
                // Xdotool moves the system pointer, so the game sees real mouse input; the
                // absolute move to (600, 380) sets a known start before the relative move of 50
                // pixels.
                if (f == 10) { Harness.Xdotool("mousemove 600 380"); }
                if (f == 20) { before = game.Camera.Position - game.Camera.Target; Harness.Xdotool("mousemove_relative -- 50 0"); }
                // In X11, button 5 is one notch of the wheel scrolling down.
                if (f == 30) { turned = game.Camera.Position - game.Camera.Target; Harness.Xdotool("click 5"); }
                if (f == 40) zoomed = Vector3.Distance(game.Camera.Position, game.Camera.Target);
            });
            // 50 pixels turn the yaw by 0.4 radians; one notch down zooms out by 1.8.
            float angle = (float)System.Math.Atan2(before.X, before.Z) - (float)System.Math.Atan2(turned.X, turned.Z);
            Assert.Equal(0.4f, System.Math.Abs(angle), 2);
            // With a starting distance of 18, one notch down should give 18 + 1.8 = 19.8.
            Assert.Equal(18f + 1.8f, zoomed, 2);
        }

        [Fact]
        public void ThePlatformTriggerLiftsThePlatformAndFallingRespawnsTheBallAndReturnsIt()
        {
            Game1 game = new Game1();
            float lifted = 0, respawnY = 0, returned = 0;
            Harness.Run(game, Released + 560, (h, f) =>
            {
                // This position puts the ball onto the platform trigger, which starts the lift.
                if (f == Released) game.scene.Ball.Position = new Vector3(110f, 40f, -166.58f);
                // After 300 frames the platform should sit 24 to 27 above its rest height of
                // 36.82. The ball is then sent to Y = -80, below the level, so it falls and
                // respawns.
                if (f == Released + 300) { lifted = ThePlatform(game).Position.Y; game.scene.Ball.Position = new Vector3(0, -80, 0); }
                // Two frames later the respawned ball should already be back at a Y between 38 and
                // 40.
                if (f == Released + 302) respawnY = game.scene.Ball.Position.Y;
                if (f == Released + 560) returned = ThePlatform(game).Position.Y;
            });
            Assert.InRange(lifted, 36.82f + 24f, 36.82f + 27f);
            Assert.InRange(respawnY, 38f, 40f);
            // For example, a lifted height of 62 requires the platform to be at or below 42 by
            // frame +560, so it must have moved down at least 20.
            Assert.InRange(returned, 30f, lifted - 20f);
        }

        [Fact]
        public void TheFinishBoxPullsTheBallToTheEndCheckpointAndStopsTheTimer()
        {
            Game1 game = new Game1();
            float stopped = 0;
            Harness.Run(game, Released + 100, (h, f) =>
            {
                // Dropped from Y = 70 above the finish point, the ball falls into the finish box.
                if (f == Released + 10) game.scene.Ball.Position = new Vector3(86.15f, 70f, -166.55f);
                if (f == Released + 40) stopped = game.hud.timer.Time;
            });
            // The timer read 30 frames after the drop must equal its value 60 frames later,
            // showing that it stopped.
            Assert.Equal(stopped, game.hud.timer.Time);
            Assert.True(Vector3.Distance(new Vector3(86.15f, 67.3f, -166.55f), game.scene.Ball.Position) < 0.5f);
        }

        [Fact]
        public void EscapeOpensTheMenuAndStopsPhysicsThenClosesIt()
        {
            Game1 game = new Game1();
            Vector3 frozen = Vector3.Zero;
            bool open = false;
            int selected = -1;
            Vector3 still = Vector3.Zero;
            Harness.Run(game, Released + 60, (h, f) =>
            {
                // Raising the ball to height 40 means it would visibly fall during the menu if
                // physics kept running.
                if (f == Released) { game.scene.Ball.Position = new Vector3(0, 40, 0); h.Tap(Keys.Escape); }
                if (f == Released + 10) { open = game.menus.MenuOpen; frozen = game.scene.Ball.Position; h.Tap(Keys.Down); }
                // The ball position is read 10 frames after the first reading; equal values show
                // physics was paused while the menu was open.
                if (f == Released + 20) { selected = game.menus.Selected; still = game.scene.Ball.Position; h.Tap(Keys.Escape); }
            });
            Assert.True(open);
            Assert.Equal(0, selected);
            Assert.Equal(frozen, still);
            Assert.False(game.menus.MenuOpen);
            // Once the menu closes, the ball must drop below the paused position, showing physics
            // resumed.
            Assert.True(game.scene.Ball.Position.Y < still.Y);
        }
    }
}
