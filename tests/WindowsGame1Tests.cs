/*
 * Runs WindowsGame1's Game1 through Harness for a set number of frames, with a script that acts on
 * chosen frames: it presses keys through Harness, moves the mouse with xdotool, and samples state
 * from the engine's static registries (XActors, XCameras, XPlayers, XPhysics, XParticles). The
 * assertions then run after the game has exited. The last two tests skip the game and drive
 * XParticleSystem and the cameras directly on an XMain built with no game.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;
using XEngine;

namespace GameTests
{
    public class WindowsGame1Tests
    {
        // Actor ids in the order Game1 adds them: terrain, static mesh, smoke box, the chain, the pyramid.
        const int FirstChainBox = 4;

        /// <summary>
        /// Moves the pointer to the centre of the window's client area in screen coordinates, so
        /// later relative moves and clicks land inside the game.
        /// </summary>
        static void PointAtWindow(Game game)
        {
            Rectangle bounds = game.Window.ClientBounds;
            Harness.Xdotool("mousemove " + (bounds.X + bounds.Width / 2) + " " + (bounds.Y + bounds.Height / 2));
        }

        [Fact]
        public void TheWorldHoldsTheTerrainMeshChainPyramidSmokeBoxAndCarWithTheFrameRate()
        {
            Harness.Run(new WindowsGame1.Game1(), 60, (h, f) => { });
            // 83 actors in all, 25 of them chain boxes starting at FirstChainBox.
            Assert.Equal(2 + 1 + 25 + 55, XActors.Actors.Count);
            Assert.True(XActors.Get(FirstChainBox).PhysicsObject.PhysicsBody.Immovable);
            // The hinges keep each box's centre within a box's diagonal of the one before.
            for (int i = FirstChainBox + 1; i < FirstChainBox + 25; i++)
                Assert.True(Vector3.Distance(XActors.Get(i - 1).Position, XActors.Get(i).Position) < 1.5f);
            // FirstChainBox + 25 is the first actor after the 25 chain boxes, ids 4 to 28.
            Assert.False(XActors.Get(FirstChainBox + 25).PhysicsObject.PhysicsBody.Immovable);
            Assert.Single(XPhysics.Cars);
            Assert.True(XGameState.ShowFrameRate);
            Assert.NotNull(XGameState.Font);
        }

        [Fact]
        public void TheMouseTurnsTheFirstPersonCameraWasdMovesItAndRightShiftSwitchesToTheChaseCamera()
        {
            WindowsGame1.Game1 game = new WindowsGame1.Game1();
            XFirstPersonCamera camera = null;
            Vector3 start = Vector3.Zero, moved = Vector3.Zero, forward = Vector3.Zero;
            float yaw = 0;
            object chasing = null, back = null;
            Harness.Run(game, 80, (h, f) =>
            {
                // Cameras are read only once the game is running. Pointing at the window first
                // keeps the relative move at frame 15 inside it.
                if (f == 5) { camera = (XFirstPersonCamera)XCameras.Get(1); PointAtWindow(game); }
                if (f == 15) { yaw = camera.Yaw; Harness.Xdotool("mousemove_relative -- 10 0"); }
                // yaw becomes the earlier Yaw minus the current one, so the asserted 20 means a
                // 10-pixel move to the right lowered Yaw by 20. The facing is captured before W
                // goes down.
                if (f == 25) { yaw -= camera.Yaw; start = camera.Position; forward = camera.Turn.Forward; Harness.Key(Keys.W, true); }
                // W is held from frame 25 to frame 35. The RightShift tap is released three frames
                // later by Harness.
                if (f == 35) { Harness.Key(Keys.W, false); moved = camera.Position - start; h.Tap(Keys.RightShift); }
                // The player's camera is sampled ten frames after each RightShift tap, giving the
                // switch time to take effect.
                if (f == 45) { chasing = XPlayers.Get(1).Camera; h.Tap(Keys.RightShift); }
                if (f == 55) back = XPlayers.Get(1).Camera;
            });
            Assert.Equal(20f, yaw);
            Assert.InRange(moved.Length(), 5f, 11f);
            Assert.True(Vector3.Distance(Vector3.Normalize(moved), forward) < 0.01f);
            Assert.Same(XCameras.Get(2), chasing);
            Assert.Same(XCameras.Get(1), back);
            // After the run, chase camera 2 must be aiming within a unit of the car's chassis.
            Assert.True(Vector3.Distance(XPhysics.Car(1).Car.Chassis.Body.Position, XCameras.Get(2).Target) < 1f);
        }

        [Fact]
        public void ArrowKeysDriveAndSteerTheCarAndLettingGoStopsBoth()
        {
            float[] seen = new float[6];
            Harness.Run(new WindowsGame1.Game1(), 50, (h, f) =>
            {
                if (f == 5) { Harness.Key(Keys.Up, true); Harness.Key(Keys.Left, true); }
                // The values are read before the keys are released in the same call, so they
                // reflect the keys held since frame 5.
                if (f == 10) { seen[0] = XPhysics.Car(1).Car.Accelerate; seen[1] = XPhysics.Car(1).Car.Steer; Harness.Key(Keys.Up, false); Harness.Key(Keys.Left, false); Harness.Key(Keys.Down, true); Harness.Key(Keys.Right, true); }
                if (f == 15) { seen[2] = XPhysics.Car(1).Car.Accelerate; seen[3] = XPhysics.Car(1).Car.Steer; Harness.Key(Keys.Down, false); Harness.Key(Keys.Right, false); }
                if (f == 20) { seen[4] = XPhysics.Car(1).Car.Accelerate; seen[5] = XPhysics.Car(1).Car.Steer; }
            });
            Assert.Equal(new float[] { 1, 1, -1, -1, 0, 0 }, seen);
        }

        [Fact]
        public void ALeftClickShootsABoxOfMassThreeTowardTheCameraTarget()
        {
            WindowsGame1.Game1 game = new WindowsGame1.Game1();
            int before = 0;
            XActor shot = null;
            Vector3 aim = Vector3.Zero, velocity = Vector3.Zero;
            Harness.Run(game, 60, (h, f) =>
            {
                if (f == 5) PointAtWindow(game);
                if (f == 15) { before = XActors.Actors.Count; Harness.Xdotool("mousedown 1"); }
                // The shot is found as the actor at the old count, on the first frame the count
                // grows after the click.
                if (f > 15 && shot == null && XActors.Actors.Count > before)
                {
                    shot = XActors.Actors[before];
                    XCamera camera = XPlayers.Get(1).Camera;
                    // The expected launch velocity is 30 units a second along the camera's view
                    // direction, compared with the body's velocity on the frame the shot first
                    // appears.
                    aim = Vector3.Normalize(camera.Target - camera.Position) * 30;
                    velocity = shot.PhysicsObject.PhysicsBody.Velocity;
                    // Releasing at once limits the run to one shot, which the count check below
                    // relies on.
                    Harness.Xdotool("mouseup 1");
                }
            });
            Assert.Equal(before + 1, XActors.Actors.Count);
            // With precision 3, xUnit compares the two values after rounding them to three
            // decimals.
            Assert.Equal(3f, shot.PhysicsObject.PhysicsBody.Mass, 3);
            Assert.True(Vector3.Distance(aim, velocity) < 0.01f);
        }

        [Fact]
        public void SmokeRisesAParticleAFrameUntilEnterTogglesItOff()
        {
            int[] counts = new int[4];
            Harness.Run(new WindowsGame1.Game1(), 60, (h, f) =>
            {
                if (f == 10) counts[0] = XParticles.System(1).Particles.Count;
                if (f == 20) { counts[1] = XParticles.System(1).Particles.Count; h.Tap(Keys.Enter); }
                if (f == 30) counts[2] = XParticles.System(1).Particles.Count;
                if (f == 40) counts[3] = XParticles.System(1).Particles.Count;
            });
            // One particle per frame across the ten frames before Enter is tapped at frame 20.
            Assert.Equal(10, counts[1] - counts[0]);
            Assert.Equal(counts[2], counts[3]);
            // Particles[0] is the oldest one still alive; actor 3 is the smoke box in the id order
            // above.
            Assert.True(XParticles.System(1).Particles[0].Position.Y > XActors.Get(3).Position.Y);
        }

        [Fact]
        public void EscapeEndsTheGame()
        {
            int stopped = Harness.Run(new WindowsGame1.Game1(), 200, (h, f) =>
            {
                if (f == 10) h.Tap(Keys.Escape);
            });
            // Escape goes down at frame 10, so the game must end within ten frames of it, long
            // before the 200-frame limit.
            Assert.InRange(stopped, 11, 20);
        }

        [Fact]
        public void ParticlesLiveTheirDurationWithinTheLimitRisingSlowingAndFalling()
        {
            XParticleSettings settings = new XParticleSettings { MaxParticles = 3, Duration = TimeSpan.FromSeconds(1), MinVerticalVelocity = 10, MaxVerticalVelocity = 10, Gravity = new Vector3(0, -10, 0), EndVelocity = 0, MinStartSize = 2, MaxStartSize = 2 };
            // Only vertical speed and gravity are set, so particles move straight up and back
            // down. The texture is null, and Draw is never called here.
            XParticleSystem system = new XParticleSystem(new XMain(null, new GameServiceContainer()), settings, null);
            for (int i = 0; i < 5; i++)
                system.AddParticle(Vector3.Zero, Vector3.Zero);
            Assert.Equal(3, system.Particles.Count);
            system.Update(new GameTime(TimeSpan.Zero, TimeSpan.FromSeconds(0.5)));
            // Half way the speed kept is 0.5 of 10, and gravity has reached -5: (5 - 5) * 0.5.
            Assert.Equal(0f, system.Particles[0].Position.Y, 3);
            // The second half second brings Age to 1, equal to Duration, so every particle is
            // removed.
            system.Update(new GameTime(TimeSpan.Zero, TimeSpan.FromSeconds(0.5)));
            Assert.Empty(system.Particles);
        }

        [Fact]
        public void TheFirstPersonCameraMovesTheWayItFacesAndTheChaseCameraFollowsFromBehind()
        {
            XMain X = new XMain(null, new GameServiceContainer());
            XFirstPersonCamera first = new XFirstPersonCamera(X);
            Vector3 start = first.Position;
            // After Rotate(90, 0, 0), moving along -Z, which is forward in XNA, takes the camera
            // one unit along Vector3.Left, and the target sits one unit further that way.
            first.Rotate(90, 0, 0);
            first.Move(new Vector3(0, 0, -1));
            Assert.True(Vector3.Distance(start + Vector3.Left, first.Position) < 0.001f);
            Assert.True(Vector3.Distance(first.Position + Vector3.Left, first.Target) < 0.001f);
            XChaseCamera chase = new XChaseCamera(X);
            chase.ChaseTargetPosition = new Vector3(10, 0, 0);
            chase.ChaseTargetDirection = Vector3.Forward;
            // With the target at (10,0,0) facing -Z, Reset puts the camera at (10,3,10): 10 units
            // behind and 3 above.
            chase.Reset();
            Assert.Equal(new Vector3(10, 3, 10), chase.Position);
            chase.ChaseTargetPosition = new Vector3(20, 0, 0);
            // One Update with zero elapsed time moves the camera only from x 10 to x 11 of the
            // 10-unit gap, while Target jumps straight to the new position.
            chase.Update(new GameTime());
            Assert.Equal(new Vector3(11, 3, 10), chase.Position);
            Assert.Equal(new Vector3(20, 0, 0), chase.Target);
        }
    }
}

