/*
 * Draws a frames-per-second figure at (50, 50) as an XNA drawable component. Draw counts each
 * rendered frame. Once more than a second of game time has built up, Update publishes that count
 * as frameRate and starts a new count, so the shown number lags by up to a second.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;


public class FrameRateCounter : Microsoft.Xna.Framework.DrawableGameComponent
{

    SpriteBatch spriteBatch;
    SpriteFont spriteFont;

    int frameRate = 0;
    int frameCounter = 0;
    TimeSpan elapsedTime = TimeSpan.Zero;

    public FrameRateCounter(Game game)
        : base(game)
    {
    }

    protected override void LoadContent()
    {
        spriteBatch = new SpriteBatch(GraphicsDevice);
        spriteFont = Game.Content.Load<SpriteFont>("police_menu_2");
    }

    public override void Update(GameTime gameTime)
    {
        elapsedTime += gameTime.ElapsedGameTime;

        if (elapsedTime > TimeSpan.FromSeconds(1))
        {
            // Subtracting one second instead of resetting keeps the leftover time, so an
            // accumulated 1.03 s leaves 0.03 s toward the next window.
            elapsedTime -= TimeSpan.FromSeconds(1);
            frameRate = frameCounter;
            frameCounter = 0;
        }
    }

    public override void Draw(GameTime gameTime)
    {
        frameCounter++;

        string fps = string.Format("fps: {0}", frameRate);

        spriteBatch.Begin();
        spriteBatch.DrawString(spriteFont, fps, new Vector2(50, 50), Color.White);
        spriteBatch.End();
    }

}
