// Stand-in for XNA Framework 3.1 (not the real XNA): the game, its components and its loop.
// Run() opens a WinForms window the size of the back buffer and steps the game at a fixed 60 Hz;
// Tick() runs one step (Update then Draw) with no window, so tests can drive a game.
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Microsoft.Xna.Framework
{
    public class GameTime
    {
        /// <summary>
        /// XNA 3.1's GameTime also carries real time and IsRunningSlowly, but this one holds only
        /// game time, and Step always passes one fixed sixtieth of a second as the elapsed time.
        /// </summary>
        public GameTime(TimeSpan totalGameTime, TimeSpan elapsedGameTime)
        {
            TotalGameTime = totalGameTime;
            ElapsedGameTime = elapsedGameTime;
        }

        public TimeSpan TotalGameTime { get; private set; }
        public TimeSpan ElapsedGameTime { get; private set; }
    }

    public interface IGameComponent
    {
        void Initialize();
    }

    public class GameComponentCollection : Collection<IGameComponent>
    {
        readonly Game game;

        internal GameComponentCollection(Game game)
        {
            this.game = game;
        }

        protected override void InsertItem(int index, IGameComponent item)
        {
            base.InsertItem(index, item);
            // added once the game has started: initialised at once, as XNA does
            if (game.initialized) item.Initialize();
        }
    }

    public class Game : IDisposable
    {
        static readonly TimeSpan step = TimeSpan.FromTicks(TimeSpan.TicksPerSecond / 60);

        internal GraphicsDeviceManager graphicsDeviceManager;
        internal bool initialized;
        bool exiting;
        TimeSpan total;
        GameWindowForm window;

        public Game()
        {
            Components = new GameComponentCollection(this);
            Content = new ContentManager();
        }

        public event EventHandler Exiting;

        public GameComponentCollection Components { get; private set; }
        public ContentManager Content { get; private set; }

        public GraphicsDevice GraphicsDevice
        {
            get { return graphicsDeviceManager == null ? null : graphicsDeviceManager.GraphicsDevice; }
        }

        /// <summary>True until the game exits (there is no other window to take the focus).</summary>
        public bool IsActive { get { return !exiting; } }

        public void Run()
        {
            Start();
            window = new GameWindowForm(this);
            System.Windows.Forms.Application.Run(window);
        }

        /// <summary>One step of the loop: Update then Draw. The first call starts the game.</summary>
        public void Tick()
        {
            Step(1);
        }

        internal void Step(int updates)
        {
            Start();
            for (int i = 0; i < updates && !exiting; i++)
            {
                total += step;
                Update(new GameTime(total, step));
            }
            if (!exiting) Draw(new GameTime(total, step));
        }

        void Start()
        {
            if (initialized) return;
            if (graphicsDeviceManager != null) graphicsDeviceManager.CreateDevice();
            Initialize();
        }

        public void Exit()
        {
            if (exiting) return;
            exiting = true;
            if (Exiting != null) Exiting(this, EventArgs.Empty);
            if (window != null) window.Close();
        }

        protected virtual void Initialize()
        {
            for (int i = 0; i < Components.Count; i++) Components[i].Initialize();
            initialized = true;
            if (GraphicsDevice != null) LoadContent();
        }

        protected virtual void LoadContent() { }

        protected virtual void UnloadContent() { }

        protected virtual void Update(GameTime gameTime)
        {
            // Each GameComponent updates in UpdateOrder. XNA skips components whose Enabled is
            // false, but this stub has no Enabled flag, so every component updates.
            foreach (GameComponent component in Components.OfType<GameComponent>().OrderBy(c => c.UpdateOrder).ToList())
            {
                component.Update(gameTime);
            }
        }

        protected virtual void Draw(GameTime gameTime)
        {
            // XNA draws only components whose Visible is true, but this stub has no Visible flag,
            // so every DrawableGameComponent draws here, in DrawOrder.
            foreach (DrawableGameComponent component in Components.OfType<DrawableGameComponent>().OrderBy(c => c.DrawOrder).ToList())
            {
                component.Draw(gameTime);
            }
        }

        public void Dispose()
        {
            if (initialized) UnloadContent();
            if (window != null) window.Dispose();
        }
    }

    public class GameComponent : IGameComponent
    {
        public GameComponent(Game game)
        {
            Game = game;
        }

        public Game Game { get; private set; }
        public int UpdateOrder { get; set; }

        public virtual void Initialize() { }

        public virtual void Update(GameTime gameTime) { }
    }

    public class DrawableGameComponent : GameComponent
    {
        public DrawableGameComponent(Game game) : base(game) { }

        public int DrawOrder { get; set; }

        public GraphicsDevice GraphicsDevice { get { return Game.GraphicsDevice; } }

        public override void Initialize()
        {
            base.Initialize();
            if (GraphicsDevice == null) return;
            LoadContent();
        }

        protected virtual void LoadContent() { }

        public virtual void Draw(GameTime gameTime) { }
    }

    public class GraphicsDeviceManager : IGraphicsDeviceService
    {
        public GraphicsDeviceManager(Game game)
        {
            game.graphicsDeviceManager = this;
            PreferredBackBufferWidth = 800;
            PreferredBackBufferHeight = 600;
        }

        /// <summary>Kept, but the window always has the size of the back buffer.</summary>
        public bool IsFullScreen { get; set; }
        public int PreferredBackBufferWidth { get; set; }
        public int PreferredBackBufferHeight { get; set; }
        public GraphicsDevice GraphicsDevice { get; private set; }

        internal void CreateDevice()
        {
            GraphicsDevice = new GraphicsDevice(PreferredBackBufferWidth, PreferredBackBufferHeight);
        }
    }
}
