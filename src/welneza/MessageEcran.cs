using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace welneza
{
    /// <summary>
    /// Shows a timed message at the bottom of the screen. It grows in over 0.4 s, and that time
    /// counts within the duration, then it shrinks away in 0.2 s.
    /// </summary>
    public class MessageEcran : Microsoft.Xna.Framework.DrawableGameComponent
    {

        //on peut afficher ou non le message
        public bool visible=false;

        //en cours d'apparition
        float backgroundScale=0.0f;
        float backgroundAlpha=0.0f;

        //en cours de disparition
        private bool isHiding;

        //durée de l'affichage du message (en secondes)
        private float duree_affichage_restant=0.0f;

        // position du message 0,1 ou 2 (bas centre, bas droite, bas gauche)
        public int position=0;

        //Le texte à afficher
        private string texte="";

        //Les ressources pour l'affichage
        //fond de l'ecran de texte
        private Texture2D background; 
        //la police de caractere
        private SpriteFont Font1;
        //l'objet pour dessiner les ressources
        private SpriteBatch spriteBatch;        


        public MessageEcran(Game game)  : base(game)
        {
        }

        /// <summary>
        /// Allows the game component to perform any 
        /// initialization it needs to before starting to run.
        /// This is where it can query for any required 
        /// services and load content.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
        }


        /// <summary>
        /// Load your graphics content.
        /// </summary>
        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(Game.GraphicsDevice);
            background=Game.Content.Load<Texture2D>(@"img\messageBackground");
            Font1 = Game.Content.Load<SpriteFont>(@"police_menu");
        }




        /// <summary>
        /// Allows the game component to update itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        public override void Update(GameTime gameTime)
        {
            float deltatime = (float)gameTime.ElapsedGameTime.TotalSeconds;

            // While hidden the countdown does not run, so time only counts once AfficheMessage has
            // set visible.
            if (!visible) return;

            duree_affichage_restant -= deltatime;

            if (duree_affichage_restant <= 0)
            {
                isHiding = true;
            }

            // Alpha climbs at the same rate as scale but is capped at 0.9, so it has already
            // stopped when scale is clamped to exactly 1.0 and growth stops.
            if (!isHiding && visible && backgroundScale != 1.0f)
            {
                backgroundScale += deltatime / 0.4f;//l'affichage se fait en 0,4 sec
                backgroundAlpha += deltatime / 0.4f;
                backgroundScale = MathHelper.Clamp(backgroundScale, 0, 1);
                backgroundAlpha = MathHelper.Clamp(backgroundAlpha, 0, 0.9f);
            }
            else if(isHiding)
            {
                backgroundScale -= deltatime / 0.2f;//la désapparition se fait en 0,2 sec
                backgroundAlpha -= deltatime / 0.4f;
                backgroundScale = MathHelper.Clamp(backgroundScale, 0, 1);
                backgroundAlpha = MathHelper.Clamp(backgroundAlpha, 0, 0.8f);
                // Visibility ends when the scale reaches zero, not the alpha. Alpha fades at half
                // that speed, so some opacity is left (0.8 − 0.2/0.4 = 0.3), and the next message
                // starts from that value.
                if (backgroundScale == 0.0f)
                    visible = false;
            }

            base.Update(gameTime);
        }




        /// <param name="_Texte">a afficher</param>
        /// <param name="duree">en secondes</param>
        public  void AfficheMessage(string _Texte, float duree)
        {
            // Scale and alpha are not reset here, so a message shown during a fade-out grows back
            // from its current size. A duree of zero or less starts hiding on the next Update.
            isHiding = false;
            texte = _Texte;
            visible = true;
            duree_affichage_restant = duree;
        }




        /// <summary>
        /// Affiche le texte 
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            if (!visible) return;

            // With the default Begin, sprites are drawn in call order, so the background must be
            // drawn before the text. The layer depths 0.9 and 1 have no effect here.
            spriteBatch.Begin();

            //découpage du texte
            string[] lignes = texte.Split('\n');
            int ligne_no = 0;

            // Any position outside 0–2 draws nothing, but Begin and End still run.
            switch (position)
            {
                case 0://message en bas au centre
                    spriteBatch.Draw(background, new Vector2(dalvavia.jeux.drawingInterface.Xmargin + dalvavia.jeux.drawingInterface.Width / 2, dalvavia.jeux.drawingInterface.Height - background.Height/2 - dalvavia.jeux.drawingInterface.Ymargin), null, new Color(Color.White, backgroundAlpha), 0, new Vector2(background.Width / 2,  background.Height / 2), backgroundScale, SpriteEffects.None, 0.9f);
                    foreach (string line in lignes)
                    {
                        // Line n sits at the background centre plus n·LineSpacing − LineSpacing/2
                        // (integer division). With LineSpacing 20, two lines sit at −10 and +10,
                        // centred; further lines go lower.
                        Vector2 pos = new Vector2(dalvavia.jeux.drawingInterface.Xmargin + dalvavia.jeux.drawingInterface.Width / 2, dalvavia.jeux.drawingInterface.Height - background.Height / 2 - dalvavia.jeux.drawingInterface.Ymargin + ligne_no * Font1.LineSpacing - Font1.LineSpacing / 2);
                        Color backCol = new Color(Color.LightGreen, backgroundAlpha);
                        //si le texte est trop long on le compresse legerement en x 
                        float displayScaleX = 1.0f;
                        // Only lines wider than the background are scaled down; for example 300 px
                        // on a 250 px background gives 250/300 ≈ 0.83. An empty line measures 0
                        // and keeps 1.
                        if (Font1.MeasureString(line).X > background.Width) displayScaleX = background.Width / Font1.MeasureString(line).X;
                        // An origin of half the measured size centres each line on pos. The width
                        // factor multiplies both X and Y, on top of the pop-in scale.
                        spriteBatch.DrawString(Font1, line, pos, backCol, 0, Font1.MeasureString(line) / 2, (new Vector2(backgroundScale, backgroundScale) * displayScaleX), SpriteEffects.None, 1);
                        ligne_no++;
                    }
                    break;
                case 1: //affichage dans le coin db
                    // Places the background's right edge Xmargin + Xmargin169 from the right of
                    // the drawing area.
                    spriteBatch.Draw(background, new Vector2(dalvavia.jeux.drawingInterface.Width - dalvavia.jeux.drawingInterface.Xmargin - dalvavia.jeux.drawingInterface.Xmargin169 - background.Width / 2, dalvavia.jeux.drawingInterface.Height - background.Height/2 - dalvavia.jeux.drawingInterface.Ymargin), null, new Color(Color.White, backgroundAlpha), 0, new Vector2(background.Width / 2, background.Height / 2), backgroundScale, SpriteEffects.None, 0.9f);
                    foreach (string line in lignes)
                    {
                        Vector2 pos = new Vector2(dalvavia.jeux.drawingInterface.Width - dalvavia.jeux.drawingInterface.Xmargin - dalvavia.jeux.drawingInterface.Xmargin169 - background.Width / 2, dalvavia.jeux.drawingInterface.Height - background.Height / 2 - dalvavia.jeux.drawingInterface.Ymargin + ligne_no * Font1.LineSpacing -Font1.LineSpacing/2);
                        Color backCol = new Color(Color.LightGreen, backgroundAlpha);
                        //si le texte est trop long on le compresse legerement en x 
                        float displayScaleX = 1.0f;
                        if (Font1.MeasureString(line).X > background.Width) displayScaleX = background.Width / Font1.MeasureString(line).X;
                        spriteBatch.DrawString(Font1, line, pos, backCol, 0, Font1.MeasureString(line) / 2, (new Vector2(backgroundScale, backgroundScale) * displayScaleX), SpriteEffects.None, 1);
                        ligne_no++;
                    }
                    break;
                case 2:
            
                    spriteBatch.Draw(background, new Vector2(dalvavia.jeux.drawingInterface.Xmargin + background.Width / 2, dalvavia.jeux.drawingInterface.Height - background.Height/2 - dalvavia.jeux.drawingInterface.Ymargin), null, new Color(Color.White, backgroundAlpha), 0, new Vector2(background.Width / 2,  background.Height / 2), backgroundScale, SpriteEffects.None, 0.9f);
                    foreach (string line in lignes)
                    {
                        Vector2 pos = new Vector2(dalvavia.jeux.drawingInterface.Xmargin + background.Width/2, dalvavia.jeux.drawingInterface.Height - background.Height / 2 - dalvavia.jeux.drawingInterface.Ymargin + ligne_no * Font1.LineSpacing - Font1.LineSpacing / 2);
                        Color backCol = new Color(Color.Black, backgroundAlpha);
                        //si le texte est trop long on le compresse legerement en x 
                        float displayScaleX = 1.0f;
                        if (Font1.MeasureString(line).X > background.Width) displayScaleX = background.Width / Font1.MeasureString(line).X;
                        spriteBatch.DrawString(Font1, line, pos, backCol, 0, Font1.MeasureString(line) / 2, (new Vector2(backgroundScale, backgroundScale) * displayScaleX), SpriteEffects.None, 1);
                        ligne_no++;
                    }
                    break;

            }

            spriteBatch.End();
            base.Draw(gameTime);
        }
    }
}
