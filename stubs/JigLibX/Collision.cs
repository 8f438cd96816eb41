// Stand-in for JigLibX (not served by any registry): a contact of a body, as Jitter2 reports it.
using JigLibX.Physics;

namespace JigLibX.Collision
{
    public class CollisionInfo
    {
        public Body Body0, Body1;
    }
}
