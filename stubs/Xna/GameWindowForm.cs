// Stand-in for XNA Framework 3.1 (not the real XNA): the game's window, a WinForms form that shows
// the back buffer, feeds the keyboard and steps the game at 60 updates a second.
using System.Diagnostics;
using System.Windows.Forms;
using Microsoft.Xna.Framework.Input;

namespace Microsoft.Xna.Framework
{
    internal class GameWindowForm : Form
    {
        readonly Game game;
        readonly Timer timer = new Timer { Interval = 5 };
        readonly Stopwatch clock = new Stopwatch();
        long steps;

        public GameWindowForm(Game game)
        {
            this.game = game;
            Text = System.IO.Path.GetFileNameWithoutExtension(Application.ExecutablePath);
            ClientSize = game.GraphicsDevice.BackBuffer.Size;
            FormBorderStyle = FormBorderStyle.FixedSingle;
            StartPosition = FormStartPosition.Manual;
            Location = System.Drawing.Point.Empty;
            DoubleBuffered = true;
            KeyPreview = true;
            timer.Tick += delegate { Loop(); };
            Shown += delegate { clock.Start(); timer.Start(); };
            FormClosed += delegate { timer.Stop(); game.Exit(); };
        }

        void Loop()
        {
            long due = (long)(clock.Elapsed.TotalSeconds * 60) - steps;
            if (due <= 0) return;
            // fixed time step: a late window catches up with a few updates before it draws again
            int updates = (int)System.Math.Min(due, 4);
            steps = due > 4 ? (long)(clock.Elapsed.TotalSeconds * 60) : steps + updates;
            game.Step(updates);
            if (!IsDisposed) Invalidate();
        }

        protected override bool IsInputKey(System.Windows.Forms.Keys keyData) { return true; }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            Keyboard.SetKey((Input.Keys)(int)e.KeyCode, true);
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            Keyboard.SetKey((Input.Keys)(int)e.KeyCode, false);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.DrawImageUnscaled(game.GraphicsDevice.BackBuffer, 0, 0);
        }
    }
}
