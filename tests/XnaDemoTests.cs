/*
 * Tests for XnaDemo.Game1 run the game through Harness.Run and read pause, menu, scene and camera
 * state from static classes rather than from the game object. The assertions after each run
 * therefore see whatever the last frame left in XGameState, XMenus, XScene, XCameras and XDebug.
 * They cover the opening main menu, steering Actor1 with a following camera, and the pause menu's
 * fullscreen and quit items.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;
using XnaEngine2;

namespace GameTests
{
    public class XnaDemoTests
    {
        [Fact]
        public void OpensPausedOnTheMainMenuWithTheFrameRateAndStartDemoResumes()
        {
            bool pausedAtStart = false, pausedAfterEscape = false;
            string title = null;
            int openAfterEscape = 0;
            Harness.Run(new XnaDemo.Game1(), 30, (h, f) =>
            {
                // On frame 1 the main menu is already open and the game paused; Escape is tapped
                // to check that it does not close the main menu.
                if (f == 1) { pausedAtStart = XGameState.Paused; title = XMenus.Open[0].Title; h.Tap(Keys.Escape); }
                // Enter picks the first main-menu item, which starts the demo, so by the end no
                // menu is open and the game runs.
                if (f == 10) { pausedAfterEscape = XGameState.Paused; openAfterEscape = XMenus.Open.Count; h.Tap(Keys.Enter); }
            });
            Assert.True(pausedAtStart);
            Assert.Equal("X Engine Demo", title);
            // Escape leaves the main menu as it is.
            Assert.True(pausedAfterEscape);
            Assert.Equal(1, openAfterEscape);
            Assert.True(XDebug.DisplayFramerate);
            Assert.Empty(XMenus.Open);
            Assert.False(XGameState.Paused);
        }

        [Fact]
        public void ArrowKeysTurnActor1AndTheCameraFollowsIt()
        {
            Harness.Run(new XnaDemo.Game1(), 40, (h, f) =>
            {
                if (f == 1) h.Tap(Keys.Enter);
                // Left and Down are held for the same ten frames, so the yaw and pitch change by
                // the same amount.
                if (f == 10) { Harness.Key(Keys.Left, true); Harness.Key(Keys.Down, true); }
                if (f == 20) { Harness.Key(Keys.Left, false); Harness.Key(Keys.Down, false); }
            });
            XActor actor = XScene.Actor("Actor1");
            // At 0.5 per step, the range of 5 to 12 steps allows for frames on which the keys
            // register, giving 2.5 to 6.
            Assert.InRange(actor.Rotation.Y, 5 * 0.5f, 12 * 0.5f);
            Assert.Equal(-actor.Rotation.Y, actor.Rotation.X);
            Assert.Equal(new Vector3(0, 0, -250), XScene.Actor("Actor2").Position);
            // Behind and above the actor, turned with it, looking at it.
            XCamera camera = XCameras.Camera("Main");
            // The camera should sit at FollowOffset rotated by the actor's turn. Not equal to the
            // unrotated offset means it really turned with the actor.
            Vector3 expected = Vector3.Transform(XCamera.FollowOffset, actor.Turn);
            Assert.True(Vector3.Distance(expected, camera.Position) < 0.01f);
            Assert.NotEqual(XCamera.FollowOffset, camera.Position);
            Assert.True(Vector3.Distance(Vector3.Zero, Vector3.Transform(actor.Position, camera.View)) > 150f);
            // In view space the actor is over 150 away and at negative Z, which in XNA's
            // right-handed view is in front of the camera.
            Assert.True(Vector3.Transform(actor.Position, camera.View).Z < 0);
        }

        [Fact]
        public void EscapeTogglesPauseAndThePauseMenuSetsFullscreenAndQuits()
        {
            XnaDemo.Game1 game = new XnaDemo.Game1();
            string title = null;
            bool resumed = false;
            // Run returns the frame on which the game stopped, used to check that Quit ended it.
            int stopped = Harness.Run(game, 120, (h, f) =>
            {
                if (f == 1) h.Tap(Keys.Enter);
                if (f == 10) h.Tap(Keys.Escape);
                if (f == 20) { title = XMenus.Open[0].Title; h.Tap(Keys.Escape); }
                // By frame 30 the second Escape has closed the pause menu and resumed play; a
                // third Escape pauses again for the menu steps below.
                if (f == 30) { resumed = !XGameState.Paused && XMenus.Open.Count == 0; h.Tap(Keys.Escape); }
                if (f == 40) h.Tap(Keys.Down);
                // Down then Enter picks the second pause-menu item, which switches to fullscreen.
                if (f == 48) h.Tap(Keys.Enter);
                if (f == 80) h.Tap(Keys.Down);
                // A second Down and Enter, with the pause menu still open, picks the quit item, so
                // the game should stop between frames 89 and 100.
                if (f == 88) h.Tap(Keys.Enter);
            });
            Assert.Equal("Paused", title);
            Assert.True(resumed);
            Assert.True(game.graphics.IsFullScreen);
            Assert.Equal(1024, game.graphics.PreferredBackBufferWidth);
            Assert.Equal(768, game.graphics.PreferredBackBufferHeight);
            Assert.Equal(new Vector2(1024, 768), XMenus.Menu("Main Menu").Style.BottomRight);
            // After the switch the main menu spans the full 1024 by 768 back buffer, while the
            // pause menu's right edge is at half the width, 512.
            Assert.Equal(new Vector2(512, 768), XMenus.Menu("Pause Menu").Style.BottomRight);
            Assert.InRange(stopped, 89, 100);
        }
    }
}
