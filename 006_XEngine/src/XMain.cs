/*
 * Runs the engine's frame loop. Components add themselves to their XMain's list when constructed
 * and leave it on Disable. Each Update calls the components marked XUpdateable and then steps
 * physics, and XRenderer draws those marked XDrawable, sorted by DrawOrder. LoadContent must run
 * before anything draws with spriteBatch.
 */
using System;
using System.Collections.Generic;
using JigLibX.Physics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace XEngine
{
    // Components the engine updates each frame.
    public interface XUpdateable
    {
        void Update(GameTime gameTime);
    }

    // Components the renderer draws, in DrawOrder.
    public interface XDrawable
    {
        void Draw(GameTime gameTime, XCamera Camera);
    }

    public class XMain
    {
        public GraphicsDevice GraphicsDevice;
        public ContentManager Content;
        public SpriteBatch spriteBatch;
        public PhysicsSystem physicsSystem = new PhysicsSystem();
        // Physics steps only while this is true.
        public bool UpdatePhysics = true;
        public XRenderer Renderer;
        public List<XComponent> Components = new List<XComponent>();

        public XMain(GraphicsDevice GraphicsDevice, IServiceProvider Services)
        {
            this.GraphicsDevice = GraphicsDevice;
            this.Content = new ContentManager(Services);
            this.Renderer = new XRenderer(this);
        }

        public Vector3 Gravity
        {
            get { return physicsSystem.Gravity; }
            set { physicsSystem.Gravity = value; }
        }

        public void LoadContent()
        {
            spriteBatch = new SpriteBatch(GraphicsDevice);
        }

        public void Update(GameTime gameTime)
        {
            // Iterates over a copy, so a component may Disable itself or create others during the
            // loop; new ones take their first Update next frame. Only XUpdateable components are
            // called, though every XComponent has an Update.
            foreach (XComponent component in Components.ToArray())
                if (component is XUpdateable)
                    component.Update(gameTime);
            // Physics steps after the components, by the frame's elapsed seconds, so it uses
            // whatever they set this frame.
            if (UpdatePhysics)
                physicsSystem.Integrate((float)gameTime.ElapsedGameTime.TotalSeconds);
        }
    }

    public class XRenderer
    {
        XMain X;

        public XRenderer(XMain X)
        {
            this.X = X;
        }

        public void Draw(GameTime gameTime, XCamera Camera)
        {
            X.GraphicsDevice.Clear(Color.CornflowerBlue);
            List<XComponent> drawables = X.Components.FindAll(c => c is XDrawable);
            // List.Sort is not stable, so components with equal DrawOrder may draw in any order;
            // DrawOrder defaults to 0.
            drawables.Sort((a, b) => a.DrawOrder.CompareTo(b.DrawOrder));
            foreach (XComponent component in drawables)
            {
                // Reset before each component so that depth or blend state one component leaves
                // set, as sprite drawing does, does not carry into the next.
                X.GraphicsDevice.DepthStencilState = DepthStencilState.Default;
                X.GraphicsDevice.BlendState = BlendState.Opaque;
                component.Draw(gameTime, Camera);
            }
        }
    }

    public class XComponent
    {
        public XMain X;
        public int DrawOrder;

        public XComponent(XMain X)
        {
            this.X = X;
            // Registration happens in the constructor, so a component is updated or drawn as soon
            // as it exists.
            X.Components.Add(this);
        }
        public virtual void Load(ContentManager Content)
        {
        }
        public virtual void Update(GameTime gameTime)
        {
        }
        public virtual void Draw(GameTime gameTime, XCamera Camera)
        {
        }
        public virtual void Disable()
        {
            X.Components.Remove(this);
        }
    }
}
