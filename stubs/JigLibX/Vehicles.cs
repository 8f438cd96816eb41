// Stand-in for JigLibX (not served by any registry): a plain car, one chassis body on Jitter2,
// driven forward and back by Accelerate and steered by Steer (each -1..1).
using JigLibX.Geometry;
using JigLibX.Physics;
using Microsoft.Xna.Framework;

namespace JigLibX.Vehicles
{
    public class Chassis
    {
        public Body Body;
    }

    public class Car : Controller
    {
        public Chassis Chassis = new Chassis();
        public float Accelerate, Steer;
        // The front wheels' turn now, in degrees.
        public float SteerAngle;
        // The wheels' places in the chassis' frame, the two front ones first.
        public Vector3[] Wheels = { new Vector3(-1, -0.5f, -1.5f), new Vector3(1, -0.5f, -1.5f), new Vector3(-1, -0.5f, 1.5f), new Vector3(1, -0.5f, 1.5f) };
        float MaxSteerAngle, SteerRate, SideFriction, DriveForce;

        public Car(bool FWDrive, bool RWDrive, float maxSteerAngle, float steerRate, float wheelSideFriction, float wheelFwdFriction, float wheelTravel, float wheelRadius, float wheelZOffset, float wheelRestingFrac, float wheelDampingFrac, int wheelNumRays, float driveTorque, float gravity)
        {
            Chassis.Body = new Body(new Box(new Vector3(2, 1, 4)));
            Chassis.Body.SetMass(100);
            Chassis.Body.Rigid.Friction = 0;
            MaxSteerAngle = maxSteerAngle;
            SteerRate = steerRate;
            SideFriction = wheelSideFriction;
            DriveForce = driveTorque / wheelRadius * ((FWDrive ? 2 : 0) + (RWDrive ? 2 : 0)) / 4;
            EnableController();
        }

        public override void UpdateController(float dt)
        {
            float step = SteerRate * MaxSteerAngle * dt;
            SteerAngle = MathHelper.Clamp(Steer * MaxSteerAngle, SteerAngle - step, SteerAngle + step);
            Body body = Chassis.Body;
            if (body.Collisions.Count == 0)
                return;
            Matrix turn = body.Orientation;
            float speed = Vector3.Dot(body.Velocity, turn.Forward);
            body.AddWorldForce(turn.Forward * Accelerate * DriveForce);
            // The wheels grip sideways and turn the car about its up axis.
            body.Velocity -= turn.Right * Vector3.Dot(body.Velocity, turn.Right) * System.Math.Min(1, SideFriction * dt);
            float yawRate = speed * (float)System.Math.Tan(MathHelper.ToRadians(SteerAngle)) / 3;
            body.AngularVelocity += turn.Up * (yawRate - Vector3.Dot(body.AngularVelocity, turn.Up));
        }

        // Where wheel i is drawn: its place, the front ones turned by SteerAngle, with the chassis.
        public Matrix Wheel(int i)
        {
            return Matrix.CreateRotationY(i < 2 ? MathHelper.ToRadians(SteerAngle) : 0) * Matrix.CreateTranslation(Wheels[i]) * Chassis.Body.Orientation * Matrix.CreateTranslation(Chassis.Body.Position);
        }
    }
}
