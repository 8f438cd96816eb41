/*
 * Checks one actor's position against an axis-aligned box on every update and raises Triggered on
 * entry; the public triggered flag stops repeats until it is cleared.
 */
using System;
using Microsoft.Xna.Framework;

namespace XEngine
{
    public class TriggerVolumeEventArgs : EventArgs
    {
        public XActor Actor;
    }

    public delegate void TriggerVolumeEventHandler(object sender, TriggerVolumeEventArgs e);

    // Raises Triggered when the actor enters the box while triggered is false. With Rearm, leaving
    // the box sets triggered back to false.
    public class XCubeTriggerVolume : XComponent, XUpdateable
    {
        public bool triggered;
        public event TriggerVolumeEventHandler Triggered;
        XActor Actor;
        bool Rearm;
        BoundingBox Box;

        public XCubeTriggerVolume(XMain X, XActor Actor, bool Rearm, Vector3 Min, Vector3 Max) : base(X)
        {
            this.Actor = Actor;
            this.Rearm = Rearm;
            this.Box = new BoundingBox(Min, Max);
        }
        public override void Update(GameTime gameTime)
        {
            // Any result other than Disjoint counts as inside.
            bool inside = Box.Contains(Actor.Position) != ContainmentType.Disjoint;
            // Without Rearm the flag stays true, so the event fires once unless something else
            // sets triggered back to false.
            if (inside && !triggered)
            {
                triggered = true;
                // Handlers get the watched actor in the event arguments.
                if (Triggered != null)
                    Triggered(this, new TriggerVolumeEventArgs { Actor = Actor });
            }
            else if (!inside && Rearm)
                triggered = false;
        }
    }
}
