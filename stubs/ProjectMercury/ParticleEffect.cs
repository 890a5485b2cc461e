// Stand-in for the ProjectMercury particle library (not the real one): a small working particle
// engine. An effect is a list of emitters read from XML by the content manager; a trigger releases
// an emitter's particles at once, which fly out, age and die; the renderer draws the live ones fading.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using ProjectMercury.Emitters;

namespace ProjectMercury
{
    [XmlRoot("ParticleEffect")]
    public class ParticleEffect : List<Emitter>
    {
        public int ActiveParticlesCount { get { return this.Sum(emitter => emitter.ActiveParticlesCount); } }

        public void LoadContent(ContentManager content)
        {
            ForEach(emitter => emitter.LoadContent(content));
        }

        public void Initialise()
        {
            ForEach(emitter => emitter.Initialise());
        }

        public void Trigger(Vector2 position)
        {
            ForEach(emitter => emitter.Trigger(position));
        }

        public void Update(float deltaSeconds)
        {
            ForEach(emitter => emitter.Update(deltaSeconds));
        }
    }
}

namespace ProjectMercury.Emitters
{
    public class Emitter
    {
        static readonly Random random = new Random();
        internal readonly List<Particle> Particles = new List<Particle>();

        /// <summary>How many particles a trigger releases.</summary>
        public int ReleaseQuantity;
        /// <summary>How long a particle lives, in seconds.</summary>
        public float Term;
        /// <summary>The greatest speed of a particle, in pixels a second.</summary>
        public float ReleaseSpeed;
        public string ParticleTextureAssetName;

        [XmlIgnore]
        public Texture2D ParticleTexture;

        public int ActiveParticlesCount { get { return Particles.Count; } }

        public void LoadContent(ContentManager content)
        {
            ParticleTexture = content.Load<Texture2D>(ParticleTextureAssetName);
        }

        public void Initialise()
        {
            Particles.Clear();
        }

        public void Trigger(Vector2 position)
        {
            // Every trigger here adds ReleaseQuantity particles with no cap, unlike
            // ProjectMercury, whose emitters stop releasing once their Budget of live particles is
            // used up.
            for (int i = 0; i < ReleaseQuantity; i++)
            {
                double angle = random.NextDouble() * 2 * Math.PI;
                float speed = ReleaseSpeed * (float)(0.2 + 0.8 * random.NextDouble());
                Particles.Add(new Particle { Position = position, Velocity = new Vector2((float)Math.Cos(angle), (float)Math.Sin(angle)) * speed });
            }
        }

        public void Update(float deltaSeconds)
        {
            foreach (Particle particle in Particles)
            {
                particle.Age += deltaSeconds;
                particle.Position += particle.Velocity * deltaSeconds;
            }
            Particles.RemoveAll(particle => particle.Age >= Term);
        }

        internal class Particle
        {
            public Vector2 Position;
            public Vector2 Velocity;
            public float Age;
        }
    }
}

namespace ProjectMercury.Renderers
{
    public abstract class Renderer
    {
        public IGraphicsDeviceService GraphicsDeviceService { get; set; }

        public virtual void LoadContent(ContentManager content) { }

        public abstract void RenderEffect(ParticleEffect effect);
    }

    public class SpriteBatchRenderer : Renderer
    {
        SpriteBatch spriteBatch;

        public override void LoadContent(ContentManager content)
        {
            spriteBatch = new SpriteBatch(GraphicsDeviceService.GraphicsDevice);
        }

        public override void RenderEffect(ParticleEffect effect)
        {
            spriteBatch.Begin();
            foreach (Emitter emitter in effect)
            {
                Texture2D texture = emitter.ParticleTexture;
                Vector2 centre = new Vector2(texture.Width / 2f, texture.Height / 2f);
                foreach (Emitter.Particle particle in emitter.Particles)
                {
                    spriteBatch.Draw(texture, particle.Position, null, new Color(Color.White, 1f - particle.Age / emitter.Term), 0, centre, 1f, SpriteEffects.None, 0);
                }
            }
            spriteBatch.End();
        }
    }
}
