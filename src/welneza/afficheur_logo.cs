/*
 * Shows one image centred on a black screen, fading it in over dureeApparition seconds, holding it
 * for dureeAffichage seconds, then fading it out over dureeDisparition seconds, and plays an
 * optional sound on the first update. Update advances the shared clock temps. Once the three
 * durations have passed, Update sets termine and raises LogoTermineEvent a single time. Draw
 * derives the opacity from that same clock. Once termine is set, both methods return at once, so
 * the component stays in the collection but does nothing more.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;

namespace welneza
{
    /// <summary>
    /// Affiche un logo centre sur fond noir : apparition, affichage puis disparition, avec son son
    /// </summary>
    public class afficheur_logo : Microsoft.Xna.Framework.DrawableGameComponent
    {
        public delegate void LogoTermine();

        public event LogoTermine LogoTermineEvent;

        private string logo;
        private string son;

        //durees en secondes
        private float dureeAffichage;
        private float dureeApparition;
        private float dureeDisparition;

        //temps ecoule depuis l'apparition
        private float temps = 0f;
        private bool termine = false;

        private Texture2D image;
        private SoundEffect soundEffect;
        private SpriteBatch spriteBatch;

        public afficheur_logo(Game game, string _logo, float _dureeAffichage, float _dureeApparition, float _dureeDisparition, string _son)
            : base(game)
        {
            logo = _logo;
            dureeAffichage = _dureeAffichage;
            dureeApparition = _dureeApparition;
            dureeDisparition = _dureeDisparition;
            son = _son;
        }

        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(Game.GraphicsDevice);
            image = Game.Content.Load<Texture2D>(logo);
            // An empty sound name loads nothing and leaves soundEffect null, so Update then plays
            // no sound.
            if (son != "") soundEffect = Game.Content.Load<SoundEffect>(son);
        }

        public override void Update(GameTime gameTime)
        {
            if (termine) return;

            //le son part a l'apparition du logo
            if (temps == 0f && soundEffect != null) soundEffect.Play();

            temps += (float)gameTime.ElapsedGameTime.TotalSeconds;
            if (temps >= dureeApparition + dureeAffichage + dureeDisparition)
            {
                termine = true;
                if (LogoTermineEvent != null) LogoTermineEvent();
            }
            base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            if (termine) return;

            float alpha = 1f;
            if (temps < dureeApparition)
            {
                alpha = temps / dureeApparition;
            }
            else if (temps > dureeApparition + dureeAffichage)
            {
                // Worked example: with apparition 1 s, affichage 2 s and disparition 1 s, at temps
                // 3.5 the alpha is (1 + 2 + 1 - 3.5) / 1 = 0.5, halfway through the fade-out.
                alpha = (dureeApparition + dureeAffichage + dureeDisparition - temps) / dureeDisparition;
            }

            GraphicsDevice.Clear(Color.Black);
            spriteBatch.Begin();
            // The origin is half the image size, so the image's centre, not its top-left corner,
            // lands on the centre of the viewport.
            spriteBatch.Draw(image, new Vector2(GraphicsDevice.Viewport.Width / 2, GraphicsDevice.Viewport.Height / 2), null, new Color(Color.White, alpha), 0, new Vector2(image.Width / 2, image.Height / 2), 1f, SpriteEffects.None, 0);
            spriteBatch.End();
            base.Draw(gameTime);
        }
    }
}
