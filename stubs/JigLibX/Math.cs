// Stand-in for JigLibX (not served by any registry): conversions between XNA's and Jitter2's maths.
using Jitter2.LinearMath;
using Microsoft.Xna.Framework;

namespace JigLibX.Math
{
    public static class Conversions
    {
        public static JVector ToJitter(this Vector3 v)
        {
            return new JVector(v.X, v.Y, v.Z);
        }
        public static Vector3 ToXna(this JVector v)
        {
            return new Vector3(v.X, v.Y, v.Z);
        }
        public static JQuaternion ToJitter(this Matrix m)
        {
            Quaternion q = Quaternion.CreateFromRotationMatrix(m);
            return new JQuaternion(q.X, q.Y, q.Z, q.W);
        }
        public static Matrix ToXna(this JQuaternion q)
        {
            return Matrix.CreateFromQuaternion(new Quaternion(q.X, q.Y, q.Z, q.W));
        }
    }
}
