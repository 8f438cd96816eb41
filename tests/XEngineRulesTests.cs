/*
 * Unit tests for engine parts, run without a game loop: trigger volumes driven by calling
 * XMain.Update by hand with physics off, the arc-ball camera's pitch and distance limits, and the
 * platform controller stepped on a bare PhysicsSystem. Each test builds the objects it needs and
 * checks their state directly after set steps.
 */
using JigLibX.Geometry;
using JigLibX.Physics;
using Microsoft.Xna.Framework;
using Xunit;
using XEngine;
using XEnginePhysicsGame;

namespace GameTests
{
    public class XEngineRulesTests
    {
        [Fact]
        public void TriggerVolumesFireOnEntryAndOnlyTheRearmingOneFiresAgainAfterLeaving()
        {
            XMain X = new XMain(null, new GameServiceContainer());
            // With physics updates off, the ball stays wherever Position puts it, so each Update
            // only tests the trigger checks at that spot.
            X.UpdatePhysics = false;
            XActor ball = new XActor(X, new SphereObject(1, Matrix.Identity, new Vector3(0, 10, 0)), null, Vector3.One, Vector3.Zero, Vector3.Zero, 1);
            XCubeTriggerVolume once = new XCubeTriggerVolume(X, ball, false, -Vector3.One, Vector3.One);
            XCubeTriggerVolume rearming = new XCubeTriggerVolume(X, ball, true, -Vector3.One, Vector3.One);
            int onceFired = 0, rearmingFired = 0;
            once.Triggered += (s, e) => onceFired++;
            rearming.Triggered += (s, e) => rearmingFired++;
            // The volumes span -1 to 1, so the path runs outside, inside, still inside (0.5),
            // outside, then inside. The one-shot volume fires on the first entry only, the
            // rearming one on both entries, and staying inside at 0.5 fires neither.
            foreach (float y in new[] { 10f, 0f, 0.5f, 10f, 0f })
            {
                ball.Position = new Vector3(0, y, 0);
                X.Update(new GameTime());
            }
            Assert.Equal(1, onceFired);
            Assert.Equal(2, rearmingFired);
            // Clearing triggered by hand lets the one-shot volume fire again on the next Update,
            // since the ball is still inside at y = 0.
            once.triggered = false;
            X.Update(new GameTime());
            Assert.Equal(2, onceFired);
        }

        [Fact]
        public void TheArcBallCameraKeepsPitchAndDistanceWithinItsLimits()
        {
            XArcBallCamera camera = new XArcBallCamera(new XMain(null, new GameServiceContainer()));
            camera.ChangeSettings(0, 0, 6f, 30f, MathHelper.ToRadians(-60f), 0f, 18f);
            camera.TargetPosition = new Vector3(1, 2, 3);
            // Pitch -2 radians is past the -60 degree limit and is clamped there. At distance 18
            // the offset is 18·sin 60 ≈ 15.59 up and 18·cos 60 = 9 along Z.
            camera.Rotate(0, -2f);
            Vector3 offset = camera.Position - camera.Target;
            Assert.Equal(new Vector3(1, 2, 3), camera.Target);
            Assert.Equal(18f * (float)System.Math.Sin(MathHelper.ToRadians(60f)), offset.Y, 3);
            Assert.Equal(9f, offset.Z, 3);
            // Zoom is clamped to the distance range 6 to 30: +100 stops at 30, and -100 below
            // stops at 6.
            camera.Zoom(100f);
            Assert.Equal(30f, Vector3.Distance(camera.Position, camera.Target), 3);
            camera.Zoom(-100f);
            // Pitch +5 clamps at the upper limit of 0, leaving the camera level at the minimum
            // distance of 6.
            camera.Rotate(0.5f, 5f);
            offset = camera.Position - camera.Target;
            Assert.Equal(0f, offset.Y, 3);
            Assert.Equal(6f, offset.Length(), 3);
        }

        [Fact]
        public void ThePlatformControllerMovesItsBodyTheWholeWayWithoutGravity()
        {
            PhysicsSystem physics = new PhysicsSystem();
            // A body left to fall under gravity of -40 for ten seconds would end far below 26.1,
            // so reaching that height shows the controller overrides gravity.
            physics.Gravity = new Vector3(0, -40, 0);
            Body body = new Body(new Box(new Vector3(24, 1, 24)));
            body.SetMass(100000000f);
            PlatformController controller = new PlatformController(body);
            controller.EnableController();
            controller.Move(new Vector3(0, 26.1f, 0));
            // 600 steps of 1/60 s simulate ten seconds.
            for (int i = 0; i < 600; i++)
                physics.Integrate(1 / 60f);
            // Precision 0 compares values rounded to whole numbers, so Y only needs to end near
            // 26.
            Assert.Equal(26.1f, body.Position.Y, 0);
            Assert.Equal(0f, body.Position.X, 3);
        }
    }
}
