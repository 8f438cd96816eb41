/*
 * Keeps a list of particles, refusing new ones once MaxParticles are alive, and gives each one a
 * random horizontal direction and speed, vertical speed, spin and start and end size drawn from
 * XParticleSettings. Update ages the particles, moves them by a velocity scaled down toward
 * EndVelocity plus gravity that grows with age, and then drops those that have lived Duration.
 * Draw rebuilds two camera-facing triangles per live particle every frame and draws them all in
 * one call, using a BasicEffect created on first use.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace XEngine
{
    public class XParticleSettings
    {
        public string TextureName;
        public int MaxParticles = 100;
        public TimeSpan Duration = TimeSpan.FromSeconds(1);
        public float MinHorizontalVelocity, MaxHorizontalVelocity, MinVerticalVelocity, MaxVerticalVelocity;
        public Vector3 Gravity;
        // The share of its first speed a particle keeps at the end of its life.
        public float EndVelocity = 1;
        public float MinRotateSpeed, MaxRotateSpeed;
        public float MinStartSize = 1, MaxStartSize = 1, MinEndSize = 1, MaxEndSize = 1;
    }

    public class XParticle
    {
        public Vector3 Position, Velocity;
        public float Age, Rotation, RotateSpeed, StartSize, EndSize;
    }

    // Particles live Duration, slow to EndVelocity, fall by Gravity, turn and grow; drawn as
    // textured billboards.
    public class XParticleSystem : XComponent, XUpdateable, XDrawable
    {
        public XParticleSettings Settings;
        public List<XParticle> Particles = new List<XParticle>();
        Texture2D Texture;
        BasicEffect Effect;
        static Random Random = new Random();

        public XParticleSystem(XMain X, XParticleSettings Settings, Texture2D Texture) : base(X)
        {
            this.Settings = Settings;
            this.Texture = Texture;
        }
        /// <summary>
        /// NextDouble lies in [0, 1), so the result runs from Min up to, but never reaching, Max;
        /// with Min equal to Max it is exactly Min.
        /// </summary>
        static float Between(float Min, float Max)
        {
            return MathHelper.Lerp(Min, Max, (float)Random.NextDouble());
        }
        public void AddParticle(Vector3 Position, Vector3 Velocity)
        {
            // A full system silently drops the new particle rather than replacing an old one; with
            // MaxParticles 3, five calls leave three particles.
            if (Particles.Count >= Settings.MaxParticles)
                return;
            // The horizontal part points along a random angle in the XZ plane (angle 0 gives +X, a
            // quarter turn gives +Z), and the whole spread is added onto the caller's Velocity.
            float angle = Between(0, MathHelper.TwoPi), horizontal = Between(Settings.MinHorizontalVelocity, Settings.MaxHorizontalVelocity);
            Velocity += new Vector3((float)Math.Cos(angle) * horizontal, Between(Settings.MinVerticalVelocity, Settings.MaxVerticalVelocity), (float)Math.Sin(angle) * horizontal);
            Particles.Add(new XParticle { Position = Position, Velocity = Velocity, RotateSpeed = Between(Settings.MinRotateSpeed, Settings.MaxRotateSpeed), StartSize = Between(Settings.MinStartSize, Settings.MaxStartSize), EndSize = Between(Settings.MinEndSize, Settings.MaxEndSize) });
        }
        public override void Update(GameTime gameTime)
        {
            float dt = (float)gameTime.ElapsedGameTime.TotalSeconds, life = (float)Settings.Duration.TotalSeconds;
            foreach (XParticle p in Particles)
            {
                p.Age += dt;
                // Age has already been advanced here, so both terms use the age at the end of the
                // step. The velocity term fades linearly from full to EndVelocity times itself
                // over the life, and gravity is the acceleration times the age rather than an
                // integrated speed.
                p.Position += (p.Velocity * MathHelper.Lerp(1, Settings.EndVelocity, p.Age / life) + Settings.Gravity * p.Age) * dt;
                p.Rotation += p.RotateSpeed * dt;
            }
            // Removal comes after the move, so a particle still moves on the step that takes it to
            // Duration.
            Particles.RemoveAll(p => p.Age >= life);
        }
        public override void Draw(GameTime gameTime, XCamera Camera)
        {
            if (Particles.Count == 0)
                return;
            // The inverse of the view is the camera's world matrix, whose Right and Up axes span
            // the plane facing the camera.
            Matrix view = Matrix.Invert(Camera.View);
            VertexPositionTexture[] vertices = new VertexPositionTexture[Particles.Count * 6];
            // Two triangles per quad. Each corner c becomes texture coordinate (c + 1) / 2, so
            // (-1,-1) maps to (0,0) and (1,1) maps to (1,1).
            Vector2[] corners = { new Vector2(-1, -1), new Vector2(-1, 1), new Vector2(1, 1), new Vector2(-1, -1), new Vector2(1, 1), new Vector2(1, -1) };
            for (int i = 0; i < Particles.Count; i++)
            {
                XParticle p = Particles[i];
                // Halved because the corners span -1..1, so a size of 2 gives a quad 2 units wide.
                float size = MathHelper.Lerp(p.StartSize, p.EndSize, p.Age / (float)Settings.Duration.TotalSeconds) / 2;
                // Rotating about Z before applying the camera's world matrix spins the quad within
                // the camera-facing plane.
                Matrix turn = Matrix.CreateRotationZ(p.Rotation) * view;
                for (int c = 0; c < 6; c++)
                    vertices[i * 6 + c] = new VertexPositionTexture(p.Position + (turn.Right * corners[c].X + turn.Up * corners[c].Y) * size, (corners[c] + Vector2.One) / 2);
            }
            // The effect needs the graphics device, so it is built on the first draw that has
            // particles, using the texture given at construction.
            if (Effect == null)
                Effect = new BasicEffect(X.GraphicsDevice) { TextureEnabled = true, Texture = Texture };
            Effect.View = Camera.View;
            Effect.Projection = Camera.Projection;
            X.GraphicsDevice.BlendState = BlendState.NonPremultiplied;
            // Particles are depth-tested against the scene but write no depth, so overlapping
            // translucent quads do not clip one another. Turning culling off makes the triangles'
            // winding irrelevant.
            X.GraphicsDevice.DepthStencilState = DepthStencilState.DepthRead;
            X.GraphicsDevice.RasterizerState = RasterizerState.CullNone;
            Effect.CurrentTechnique.Passes[0].Apply();
            // Two triangles per particle, matching the six vertices written for each.
            X.GraphicsDevice.DrawUserPrimitives(PrimitiveType.TriangleList, vertices, 0, Particles.Count * 2);
        }
    }
}
