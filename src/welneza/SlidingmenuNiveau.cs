/*
 * Drives a menu shown as a panel anchored to the right edge of the screen, with its items laid out
 * in rows of five buttons. Input arrives through BoutonPressed, which turns horizontal moves into
 * single steps and vertical moves into jumps of five items, so one vertical move matches one row
 * of the grid; it passes other keys to the base menu. LoadContent must run before Draw, which
 * paints the panel, title, buttons and cancel hint each frame from those assets and the base
 * class's items, selection, alpha and scale.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using dalvavia;

namespace welneza
{
    public class SlidingmenuNiveau : Slidingmenu
    {
        Texture2D backgroundbtnOrig;
        public SlidingmenuNiveau(Game game,DrawingInterface drawingItfc,string titre) : base(game, drawingItfc,titre)
        {
        }
        public void BoutonPressed(string key)
        {
            // Only the characters after the first take part in the match, so keys that differ only
            // in their first character act alike; an empty key makes Substring throw
            // ArgumentOutOfRangeException.
            switch (key.Substring(1))
            {
                case "lsLeft":
                case "dpLeft":
                    base.ChangeSelected(true);
                    return;
                case "lsRight":
                case "dpRight":
                    base.ChangeSelected(false);
                    return;
                case "lsUp":
                case "dpUp":
                    // A step of five moves one row, since Draw places five buttons per row.
                    base.ChangeSelected(-5);
                    return;
                case "lsDown":
                case "dpDown":
                    base.ChangeSelected(+5);
                    return;
            }
            // Reached only for keys that no case matched, because each case returns.
            base.BoutonPressed(key);
        }
        protected override void LoadContent()
        {
            // Draw uses these assets, and the size of backgroundbtn sets the button size from
            // which the whole grid layout is computed.
            this.spriteBatch = new SpriteBatch(this.Game.GraphicsDevice);
            this.background = Game.Content.Load<Texture2D>("menu\\menu_close");
            this.pixel = Game.Content.Load<Texture2D>("pixel");
            this.background = Game.Content.Load<Texture2D>("menu\\menu_close");
            backgroundbtn = Game.Content.Load<Texture2D>("menu\\btn2");
            backgroundbtnsel = Game.Content.Load<Texture2D>("menu\\btn2sel");
            backgroundbtnOrig = Game.Content.Load<Texture2D>("menu\\btn");
            this.ToucheXbox = Game.Content.Load<SpriteFont>("ToucheXbox");
            this.Font1 = Game.Content.Load<SpriteFont>("police_menu");
        }
        public override void Draw(GameTime gameTime)
        {
            // Returning before Begin means no Begin/End pair is left open.
            if (!visible)
                return;
            // Begin with no arguments uses deferred sorting, so the layerDepth values passed below
            // do not reorder anything: later Draw calls paint over earlier ones.
            spriteBatch.Begin();


            // recupere la taille de l'ecran
            int ecranX = DrawingItfc.Width;
            int ecranY = DrawingItfc.Height;

            // le menu a une largeur fixe maximum
            int largeurFixe = FixedWidth;
            // mais peu varier en hauteur en fonction du nombre d'item dans le menu

            int demiSortantDroite = System.Convert.ToInt32(largeurFixe * backgroundScale);
            // Width of the right-hand panel: the scaled fixed width plus Xmargin plus twice
            // Xmargin169. The panel image starts this far from the right edge, and the grid is
            // offset from there.
            int blackwidth = demiSortantDroite+DrawingItfc.Xmargin+DrawingItfc.Xmargin169*2;

            
            if (blackScreen)
            {
                // Dims the whole screen with black at half the menu's current alpha.
                spriteBatch.Draw(pixel, new Rectangle(0, 0, ecranX, ecranY), new Color(Color.Black, backgroundAlpha * 0.5f));
            }


            int cx;
            int cy;

            // A zero position means none was set, so the anchor falls to the screen centre. cx is
            // read only by align 1, while cy sets the height of every row.
            if (position == new Vector2())
            {
                cx = ecranX / 2;
                cy = ecranY / 2;
            }
            else
            {
                cx = (int)position.X;
                cy = (int)position.Y;
            }


            float longBtn = backgroundbtn.Height;
                            
            // Rows take one button height per five items: 10 items with 60-pixel buttons give
            // 60*10/5 = 120, and the cast truncates the float product.
            int nbBtnHeight = (int)(longBtn * LstMenuItem.Count / 5);
            int marginbordbtn=15;


            int marginbtntexte = 30;
            //
            // calcul de la largeur max des boutons
            //
            
            int maxLargeur=0;
            string texte;
            foreach (var itm in LstMenuItem.Values)
            {
                if (itm.isCursor)
                {
                    // Cursor items are measured as if followed by "+  -", so their width includes
                    // that suffix.
                    maxLargeur = Math.Max(maxLargeur, (int)Font1.MeasureString(itm.Texte + "+  -").X);
                }
                else
                    maxLargeur = Math.Max(maxLargeur, (int)Font1.MeasureString(itm.Texte).X);
            }


            Vector2 pos;
            float opacity;

            // The menu is the widest label plus a 15-pixel border on each side plus 30.
            int largeurMenu = maxLargeur + marginbordbtn * 2+30;
            int hauteurMenu = nbBtnHeight+marginbordbtn*2;
            int largeurAffichee = (int)(largeurMenu * backgroundScale);//positionement du btn en mode fixe

            // Each check pushes the anchor inward by half the menu size when that side would leave
            // the screen: cy = 50 with hauteurMenu = 200 gives 50 - 100 < 0, so cy becomes 150.
            if (cy - hauteurMenu / 2 < 0)
                cy = cy + hauteurMenu / 2;
            if (cx - largeurMenu / 2 < 0)
                cx = cx + largeurMenu / 2;
            if (cy + hauteurMenu / 2 > ecranY)
                cy = cy - hauteurMenu / 2;
            if (cx + largeurMenu / 2 > ecranX)
                cx = cx - largeurMenu / 2;

            // Called before the panel draws, so the panel paints over it.
            ShowImageFond(ecranX, ecranY);
            //
            // affiche le background du menu
            //
            spriteBatch.Draw(background, new Rectangle(ecranX -blackwidth, ecranY / 2, background.Width, ecranY), null, new Color(Color.White, backgroundAlpha), 0, new Vector2(0, background.Height / 2), SpriteEffects.None, 0.99f);
            // The background image sits at ecranX - blackwidth, stretched to screen height and
            // centred vertically by its half-height origin. This strip then fills from the image's
            // right edge with the pixel texture at the same alpha.
            spriteBatch.Draw(pixel, new Rectangle(ecranX - blackwidth+background.Width, 0, blackwidth, ecranY), null, new Color(Color.White, backgroundAlpha), 0, new Vector2(0, 0), SpriteEffects.None, 0.99f);
            float mybtnposy = 0;
            if (Titre != "")
            {

                texte = traductionEngine.getTexte(Titre);

                // The title sits two font lines above the centre of the first button row.
                mybtnposy = cy - hauteurMenu / 2 + longBtn / 2 - Font1.LineSpacing * 2;

                // Two and a half button widths from the grid's left edge is the middle of a
                // five-button row, and the origin of half the text width centres the title there.
                Vector2 myposTitre = new Vector2(ecranX-blackwidth+background.Width + backgroundbtn.Width*5/2, mybtnposy);

                Vector2 sizel = Font1.MeasureString(texte);

                spriteBatch.DrawString(Font1, texte, myposTitre,new Color(new Color(130,194,35), backgroundAlpha),0,new Vector2(sizel.X/2,Font1.LineSpacing / 2),1, SpriteEffects.None,
                      1);
            }

            int colonne = 0;
            int ligne = 0;

            Color mybtncol;
            // on affiche les boutons, cinq par ligne
            foreach (menuItem item in LstMenuItem.Values)
            {
                // colonne is raised before use, so the first item in a row gets column 1 and an x
                // offset of 0.
                colonne++;
                texte = traductionEngine.getTexte(item.Texte);
                // Centre of the current row: the button rectangles use an origin of half their
                // height, so this y is their vertical middle.
                mybtnposy = cy - hauteurMenu / 2 + longBtn / 2 + longBtn * ligne + marginbordbtn;
                opacity = backgroundAlpha;
                // Disabled items are still drawn, at 30% of the current alpha.
                if (!item.enabled)
                    opacity *= 0.3f;
                if (selectedMenu.Nom == item.Nom)
                {
                    spriteBatch.Draw(backgroundbtnsel, new Rectangle(ecranX - blackwidth + background.Width + (colonne - 1) * (backgroundbtn.Width), (int)mybtnposy, backgroundbtn.Width, backgroundbtn.Height), null, new Color(Color.White, opacity), 0, new Vector2(0, backgroundbtn.Height /2), SpriteEffects.None, 0.99f);
                }
                else
                    spriteBatch.Draw(backgroundbtn, new Rectangle(ecranX - blackwidth + background.Width + (colonne-1)*(backgroundbtn.Width), (int)mybtnposy, backgroundbtn.Width, backgroundbtn.Height), null, new Color(Color.White, opacity), 0, new Vector2(0,backgroundbtn.Height / 2), SpriteEffects.None, 0.99f);
                // The text is grey by default, SelColor or dark grey when selected, and StdColor
                // or black for unselected non-menu items. Unselected menu items keep grey unless
                // they carry their own StdColor.
                mybtncol = new Color(146, 146, 146);
                if (item.hasPersonalColor)
                {
                    mybtncol = item.StdColor;
                }

                if (selectedMenu.Nom == item.Nom)
                {
                    if (item.hasPersonalColor)
                    {
                        mybtncol = item.SelColor;
                    }
                    else
                        mybtncol = new Color(69, 69, 69);
                }
                else if (item.isMenu == false)
                {
                    if (item.hasPersonalColor)
                    {
                        mybtncol = item.StdColor;
                    }
                    else
                        mybtncol = Color.Black;
                }

                // Alpha is applied last, so disabled items dim their text as well as their button.
                mybtncol = new Color(mybtncol, opacity);

                switch (align)
                {

                    // Align 0 centres the label in its button. Align 1 left-aligns it 30 pixels
                    // inside the scaled menu width around cx and scales it by backgroundScale. Any
                    // other align value draws no label.
                    case 0:
                        pos = new Vector2(ecranX - blackwidth + background.Width + (backgroundbtn.Width / 2) + (colonne - 1) * backgroundbtn.Width, mybtnposy);

                        spriteBatch.DrawString(Font1, texte, pos, mybtncol, 0,new Vector2(Font1.MeasureString(texte).X/2,Font1.LineSpacing / 2), 1, SpriteEffects.None, 1);
                        break;
                    case 1:
                        pos = new Vector2(cx - largeurAffichee / 2 + marginbtntexte + ((colonne - 1) * (backgroundbtn.Width)), mybtnposy);
                        spriteBatch.DrawString(Font1, texte, pos, mybtncol, 0, new Vector2(0, Font1.LineSpacing / 2), backgroundScale, SpriteEffects.None, 1);

                        break;
                }

                // After the fifth item the column resets and the next item starts a new row, so
                // items 1-5 fill row 0 and items 6-10 fill row 1.
                if (colonne > 4)
                {
                    colonne = 0;
                    ligne++;
                }
            }

            //
            // on affiche le slide Cancel
            //

            if (HaveCancel)
            {
                texte = traductionEngine.getTexte(Retour);
                // mybtnposy still holds the centre of the last row drawn, or the title line if
                // there are no items, or 0 if there is neither. The cancel hint goes two font
                // lines below it.
                mybtnposy += Font1.LineSpacing * 2;
                

                Vector2 sizel = Font1.MeasureString(texte);
                Vector2 sizetouche = ToucheXbox.MeasureString(")");
                // The ")" glyph of ToucheXbox is drawn at half scale, centred half a glyph left of
                // ecranX - blackwidth + 50. The label follows on the same line, centred half a
                // glyph to the right of that point.
                pos = new Vector2(ecranX+50- blackwidth - sizetouche.X/2, mybtnposy);
                spriteBatch.DrawString(ToucheXbox, ")", pos, new Color(Color.White, backgroundAlpha), 0, new Vector2(sizetouche.X / 2, ToucheXbox.LineSpacing / 2), 0.5f, SpriteEffects.None,
                    1);



                pos = new Vector2(ecranX + 50 - blackwidth + sizetouche.X/2, mybtnposy);
                spriteBatch.DrawString(Font1, texte, pos, new Color(new Color(130, 194, 35), backgroundAlpha), 0, new Vector2(sizel.X / 2, Font1.LineSpacing / 2), 1, SpriteEffects.None,
                    1);
            }
                // End flushes everything queued since Begin, and it pairs with that call on every
                // path that passes the visibility check.
                spriteBatch.End();
        }
    }
}
