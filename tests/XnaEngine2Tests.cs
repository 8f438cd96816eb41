/*
 * Tests for XEngine_Tutorial.Game1 and the static XMenus class. Most run the game through
 * Harness.Run, tapping or holding keys on chosen frames and sampling pause and menu state. They
 * cover the opening main menu, steering the ship, the pause menu's resume, main-menu, fullscreen
 * and quit paths, and Escape toggling pause only once while held. The last test drives XMenus
 * directly to check selection limits and which menu takes the keys. ActiveTitle reports the top
 * open menu so the tests can follow which menu is active after each key.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;
using XnaEngine2;

namespace GameTests
{
    public class XEngineTutorialTests
    {
        static string ActiveTitle()
        {
            // The last entry in XMenus.Open is the most recently opened menu, the one that takes
            // the keys, as the final test checks. With no menu open the result is null.
            return XMenus.Open.Count > 0 ? XMenus.Open[XMenus.Open.Count - 1].Title : null;
        }

        [Fact]
        public void OpensPausedOnMainMenuAndStartDemoResumes()
        {
            bool pausedAtStart = false;
            string title = null;
            int afterDown = -1, afterUp = -1, openAfterEscape = 0;
            bool pausedAfterEscape = false;
            Harness.Run(new XEngine_Tutorial.Game1(), 50, (h, f) =>
            {
                if (f == 1) { pausedAtStart = XGameState.Paused; title = ActiveTitle(); h.Tap(Keys.Escape); }
                if (f == 10) { pausedAfterEscape = XGameState.Paused; openAfterEscape = XMenus.Open.Count; h.Tap(Keys.Down); }
                // Down moves the selection from the first item to index 1, and Up at frame 20
                // returns it to 0 before Enter starts the demo.
                if (f == 20) { afterDown = XMenus.Open[0].Selected; h.Tap(Keys.Up); }
                if (f == 30) { afterUp = XMenus.Open[0].Selected; h.Tap(Keys.Enter); }
            });
            Assert.True(pausedAtStart);
            Assert.Equal("X Engine Demo", title);
            // Escape leaves the main menu as it is.
            Assert.True(pausedAfterEscape);
            Assert.Equal(1, openAfterEscape);
            Assert.Equal(1, afterDown);
            Assert.Equal(0, afterUp);
            Assert.Empty(XMenus.Open);
            Assert.False(XGameState.Paused);
        }

        [Fact]
        public void ArrowKeysTurnTheShipSeenFromTheMainCamera()
        {
            Harness.Run(new XEngine_Tutorial.Game1(), 40, (h, f) =>
            {
                if (f == 1) h.Tap(Keys.Enter);
                // Up and Right are held together for the same ten frames, so pitch and yaw change
                // by equal amounts.
                if (f == 10) { Harness.Key(Keys.Up, true); Harness.Key(Keys.Right, true); }
                if (f == 20) { Harness.Key(Keys.Up, false); Harness.Key(Keys.Right, false); }
            });
            XActor ship = XScene.Actor("ShipActor");
            Assert.InRange(ship.Rotation.X, 5 * 0.75f, 12 * 0.75f);
            Assert.Equal(ship.Rotation.X, ship.Rotation.Y);
            // Each frame turns by exactly 0.75, so the rotation divided by 0.75 must be a whole
            // number of steps.
            Assert.Equal(0, ship.Rotation.X / 0.75f % 1, 3);
            // The main camera stays fixed at (0, 50, -150) while the ship turns.
            Assert.Equal(new Vector3(0, 50, -150), XCameras.Main.Position);
        }

        [Fact]
        public void EscapePausesAndThePauseMenuResumesOrGoesToTheMainMenu()
        {
            string[] titles = new string[5];
            bool[] paused = new bool[5];
            Harness.Run(new XEngine_Tutorial.Game1(), 90, (h, f) =>
            {
                if (f == 1) h.Tap(Keys.Enter);
                if (f == 10) h.Tap(Keys.Escape);
                // At frame 20 the pause menu is on top and the game paused; Escape then closes it
                // and resumes.
                if (f == 20) { titles[0] = ActiveTitle(); paused[0] = XGameState.Paused; h.Tap(Keys.Escape); }
                if (f == 30) { titles[1] = ActiveTitle(); paused[1] = XGameState.Paused; h.Tap(Keys.Escape); }
                // Escape at frame 30 paused again, and Enter on the first pause item resumes play,
                // so frame 50 shows no menu.
                if (f == 40) h.Tap(Keys.Enter);
                if (f == 50) { titles[2] = ActiveTitle(); paused[2] = XGameState.Paused; h.Tap(Keys.Escape); }
                if (f == 60) h.Tap(Keys.Down);
                if (f == 66) h.Tap(Keys.Down);
                // After Escape at frame 50, two Downs reach the third pause item, which returns to
                // the paused main menu.
                if (f == 72) h.Tap(Keys.Enter);
                if (f == 82) { titles[3] = ActiveTitle(); paused[3] = XGameState.Paused; }
            });
            Assert.Equal(new[] { "Paused", null, null, "X Engine Demo", null }, titles);
            Assert.Equal(new[] { true, false, false, true, false }, paused);
        }

        [Fact]
        public void HoldingEscapeTogglesPauseOnce()
        {
            int toggles = 0;
            bool last = false;
            Harness.Run(new XEngine_Tutorial.Game1(), 50, (h, f) =>
            {
                if (f == 1) h.Tap(Keys.Enter);
                if (f == 10) { last = XGameState.Paused; Harness.Key(Keys.Escape, true); }
                // Escape is held from frame 10 to 45; each frame compares the pause flag with the
                // last value, and a single change means pause toggles on the press, not on every
                // held frame.
                if (f > 10 && XGameState.Paused != last) { toggles++; last = XGameState.Paused; }
                if (f == 45) Harness.Key(Keys.Escape, false);
            });
            Assert.Equal(1, toggles);
        }

        [Fact]
        public void ToggleFullscreenSetsTheModeAndRebuildsBothMenuStyles()
        {
            XEngine_Tutorial.Game1 game = new XEngine_Tutorial.Game1();
            GraphicsDeviceManager graphics = null;
            Harness.Run(game, 40, (h, f) =>
            {
                // The graphics manager is fetched from the game's services on frame 1, once the
                // game is running, so its settings can be read after the run.
                if (f == 1) { graphics = (GraphicsDeviceManager)game.Services.GetService(typeof(IGraphicsDeviceManager)); h.Tap(Keys.Enter); }
                if (f == 10) h.Tap(Keys.Escape);
                if (f == 18) h.Tap(Keys.Down);
                // Escape at frame 10 opens the pause menu; Down then Enter picks its second item,
                // the fullscreen toggle.
                if (f == 26) h.Tap(Keys.Enter);
            });
            Assert.True(graphics.IsFullScreen);
            Assert.Equal(1280, graphics.PreferredBackBufferWidth);
            Assert.Equal(800, graphics.PreferredBackBufferHeight);
            Assert.Equal(new Vector2(1280, 800), XMenus.Menu("Main Menu").Style.BottomRight);
            // The main menu spans the full 1280 by 800, while the rebuilt pause menu ends at x =
            // 309 and keeps its fill texture.
            Assert.Equal(new Vector2(309, 800), XMenus.Menu("Pause Menu").Style.BottomRight);
            Assert.Equal("Menu_Fill", XMenus.Menu("Pause Menu").Style.FillTexture);
        }

        [Fact]
        public void QuitDemoOnTheMainMenuEndsTheGame()
        {
            int stopped = Harness.Run(new XEngine_Tutorial.Game1(), 100, (h, f) =>
            {
                if (f == 1) h.Tap(Keys.Down);
                // From the main menu, Down then Enter picks the second item, which quits, so the
                // game stops well before frame 30.
                if (f == 10) h.Tap(Keys.Enter);
            });
            Assert.True(stopped < 30);
        }

        [Fact]
        public void MenuSelectionStopsAtItsEndsAndTheLastOpenedMenuTakesTheKeys()
        {
            // XMenus is static, so menus from earlier tests are closed first to start from a known
            // state.
            XMenus.CloseAll();
            XMenus.AddMenu("A", "A", new XMenuButtonStyle(), new XMenuStyle());
            XMenus.AddMenu("B", "B", new XMenuButtonStyle(), new XMenuStyle());
            XMenus.Menu("A").AddItem("One", "1");
            XMenus.Menu("B").AddItem("One", "b1");
            XMenus.Menu("B").AddItem("Two", "b2");
            // With no menu open, ChooseMenuItem returns null.
            Assert.Null(XMenus.ChooseMenuItem());
            XMenus.ToggleMenu("A");
            XMenus.ToggleMenu("B");
            // Selecting the previous item while on the first one stays on it, so B's first item is
            // chosen.
            XMenus.SelectPreviousMenuItem();
            Assert.Equal("b1", XMenus.ChooseMenuItem());
            XMenus.SelectNextMenuItem();
            // Two steps forward on a two-item menu stop at the last item rather than wrapping.
            XMenus.SelectNextMenuItem();
            Assert.Equal("b2", XMenus.ChooseMenuItem());
            XMenus.ToggleMenu("B");
            // Toggling B closes it, leaving A on top, so choosing now returns A's only item.
            Assert.Equal("1", XMenus.ChooseMenuItem());
        }
    }
}
