/*
 * Provides the game's drawing, sound and rumble services as one component, with plane geometry
 * tests and jump speed helpers alongside. LoadContent fills the sprite, sound and font tables
 * once, keyed by short names, and every draw, text and sound method looks assets up in those
 * tables by that name. All drawing goes through one shared SpriteBatch, so callers wrap their draw
 * calls in StartDrawing and EndDrawing, while Clear opens and closes its own batch. On screens
 * that are not wide, the layout works in a virtual width of 4/3 of the viewport, and sprite
 * positions are shifted left by Xmargin169 so that wider layout stays centred.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;


namespace dalvavia
{
    public class DrawingInterface : Microsoft.Xna.Framework.DrawableGameComponent
    {
        public DrawingInterface(Game game)
            : base(game)
        {
        }

        #region public_functions

        /// <summary>
        /// Reads the mouse twice, taking X from the first snapshot and Y from a second, then
        /// returns them as a point in screen pixels.
        /// </summary>
        public Point position()
        {
            MouseState state;
            state = Mouse.GetState();
            return new Point(state.X, Mouse.GetState().Y);
        }

        /// <summary>
        /// Rumbles every controller that a player of the current game is bound to, using the same
        /// force for both motors; players whose controller index is -1 have no pad and are skipped.
        /// </summary>
        public void Vibration(float vibForce, float duree)
        {
            if (ActualGame.jeux.Joueur.Length > 0)
            {
                foreach (joueur j in ActualGame.jeux.Joueur)
                {
                    if (j.playerManette != -1)
                    {
                        Vibration(j.playerManette, vibForce, vibForce, duree);

                    }
                }
            }

        }
        /// <summary>
        /// Short form that uses the same force on both motors and a duration of 0.5.
        /// </summary>
        public void Vibration(int playerManette, float vibForce)
        {

            Vibration(playerManette, vibForce, vibForce, 0.5f);

        }
        /// <summary>
        /// Stores the requested duration for this controller index, replacing any earlier entry so
        /// there is one entry per index, then starts both motors at once.
        /// </summary>
        public void Vibration(int playerManette, float vibForceL, float vibForceR, float duree)
        {

            if (vibrationState.ContainsKey(playerManette))
            {
                vibrationState[playerManette] = duree;
            }
            else
            {
                vibrationState.Add(playerManette, duree);
            }
             // The controller index is mapped through welneza.controleur.GetPIPlayerNumber before
             // reaching the XNA gamepad call.
             Microsoft.Xna.Framework.Input.GamePad.SetVibration(welneza.controleur.GetPIPlayerNumber(playerManette), vibForceL, vibForceR);
        }



        /// <summary>
        /// Computes the area as half the cross product of AB and AC. For A(0,0), B(4,0) and C(0,3)
        /// that is (4·3 − 0·0)/2 = 6; the sign depends on winding, so it is made positive below.
        /// </summary>
        public float GetAreaTriangle(float Ax, float Ay, float Bx, float By, float Cx, float Cy)
        {
            float AB, AC, area;
            AB = Bx - Ax;
            AC = Cx - Ax;

            //Magnitude of the Cross Product

            area = (AB * (Cy - Ay) - (By - Ay) * AC) / 2.0f;

            //Return the absolute value

            if (area < 0.0f)
            {
                area = -area;
            }
            return area;
        }

        /// <summary>
        /// Treats the point as inside when the three triangles it forms with each pair of corners
        /// add up to the whole triangle's area. For the triangle (0,0),(4,0),(0,3) and the point
        /// (1,1), the parts are 2.5, 1.5 and 2, which sum to the full area of 6, so the result is
        /// true; a point outside makes the parts sum to more.
        /// </summary>
        public bool TriangleCollisionCheck(float point_x, float point_y, float triangle_point1_x, float triangle_point1_y, float triangle_point2_x, float triangle_point2_y, float triangle_point3_x, float triangle_point3_y)
        {

            float main_area = GetAreaTriangle
                    (triangle_point1_x, triangle_point1_y, triangle_point2_x, triangle_point2_y, triangle_point3_x, triangle_point3_y);
            float area1 = GetAreaTriangle
                    (point_x, point_y, triangle_point2_x, triangle_point2_y, triangle_point3_x, triangle_point3_y);
            float area2 = GetAreaTriangle
                    (triangle_point1_x, triangle_point1_y, point_x, point_y, triangle_point3_x, triangle_point3_y);
            float area3 = GetAreaTriangle
                    (triangle_point1_x, triangle_point1_y, triangle_point2_x, triangle_point2_y, point_x, point_y);


            float area_of_4_triangle = main_area - (area1 + area2 + area3);

            // The difference must lie strictly within ±0.001, which also counts points on an edge
            // as inside.
            if ((area_of_4_triangle < 0.001) && (area_of_4_triangle > -0.001))
            {
                return true;
            }
            return false;
        }


        /// <summary>
        /// Integer endpoints are lifted into Vector3 with Z = 0 so the XNA subtraction can be used,
        /// and Cross2D reads only X and Y.
        /// </summary>
        public bool SegIntersect(int _A1x, int _A1y, int _A2x, int _A2y, int _B1x, int _B1y, int _B2x, int _B2y)
        {
            Vector3 A1 = new Vector3(_A1x, _A1y, 0f);
            Vector3 A2 = new Vector3(_A2x, _A2y, 0f);
            Vector3 B1 = new Vector3(_B1x, _B1y, 0f);
            Vector3 B2 = new Vector3(_B2x, _B2y, 0f);
            
            int v1, v2, v3, v4;

            // CCW test
            v1 = Cross2D(Vector3.Subtract(B2, A1), Vector3.Subtract(B1, A1));
            // Each value is the orientation of one endpoint against the other segment, truncated
            // to an int by Cross2D, so results between −1 and 1 become 0.
            v2 = Cross2D(Vector3.Subtract(A1, B1), Vector3.Subtract(A2, B1));
            v3 = Cross2D(Vector3.Subtract(B1, A2), Vector3.Subtract(B2, A2));
            v4 = Cross2D(Vector3.Subtract(A2, B2), Vector3.Subtract(A1, B2));

            // Proper intersection test for wires
            if ((v1 <= 0 && v2 <= 0 && v3 <= 0 && v4 <= 0) ||
                (v1 >= 0 && v2 >= 0 && v3 >= 0 && v4 >= 0))
                return true;

            return false;
        }

        /// <summary>
        /// Returns the Z part of the cross product of two vectors in the XY plane, cast to int.
        /// </summary>
        int Cross2D(Vector3 A, Vector3 B)   // 2D cross product - the third term is 0
        {
            return (int)((A.X * B.Y) - (A.Y * B.X));
        }

        /// <summary>
        /// Returns accelerationSaut × dt × 5/3, never below zero. For example, 6 and 0.1 give 1.0,
        /// and a negative acceleration gives 0.
        /// </summary>
        public float debutSaut(float dt, int hauteur, float vitesseSaut, float def_vitesseSaut, int etape_max, int etape, float accelerationSaut)
        {

            float vitesseSautProgr = accelerationSaut * dt * 5.0f / 3.0f;
            if (vitesseSautProgr < 0.0f)
            {
                vitesseSautProgr = 0.0f;
            }
            return vitesseSautProgr;
        }

        /// <summary>
        /// Uses the same formula as debutSaut but caps the result at def_vitesseSaut instead of
        /// flooring it, so a large dt or acceleration cannot exceed the default jump speed.
        /// </summary>
        public float finSaut(float dt, int hauteur, float vitesseSaut, float def_vitesseSaut, int etape_max, int etape, float accelerationSaut)
        {
            float vitesseSautProgr = accelerationSaut * dt * 5.0f / 3.0f;
            if (vitesseSautProgr > def_vitesseSaut)
            {
                vitesseSautProgr = def_vitesseSaut;
            }
            return vitesseSautProgr;
        }

        /// <summary>
        /// Plays the sound stored under the given key; an unknown key does nothing and raises no
        /// error.
        /// </summary>
        public void PlaySound(string nom)
        {
            if (sound.ContainsKey(nom))
            {
                sound[nom].Play();
            }
        }

        #endregion

        #region engine interne
        /// <summary>
        /// A plain texture stretched over rectangles to draw lines and outlines, loaded from the
        /// "pixel" asset.
        /// </summary>
        Texture2D pixel; //Used for basic drawings (rectangles, lines, ...)
        /// <summary>
        /// Shared batch used by every draw method; it must sit between Begin and End, which
        /// StartDrawing and EndDrawing supply.
        /// </summary>
        SpriteBatch spriteBatch; // Used for sprites / even basic drawings
        /// <summary>
        /// Fonts 1 to 3 back DrawText, DrawText2 and DrawText3 and the matching GetTextSize
        /// variants.
        /// </summary>
        SpriteFont police1;
        SpriteFont police2;
        SpriteFont police3;
        public bool UseSprite = true; //True if sprites are allowed
        public Dictionary<string, Texture2D> sprites = new Dictionary<string, Texture2D>(); //Used to store sprites
        public Dictionary<string, SoundEffect> sound = new Dictionary<string, SoundEffect>(); //Used to store sounds
        /// <summary>
        /// Maps a controller index to the last duration requested for it in Vibration.
        /// </summary>
        public Dictionary<int, float> vibrationState = new Dictionary<int, float>(); //Used to store vibration state information
        /// <summary>
        /// Fills the lookup tables. Dictionary.Add throws on a duplicate key, so running this twice
        /// on the same instance fails, and adding a new asset needs a key that is not already used.
        /// </summary>
        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(Game.GraphicsDevice);
            pixel = Game.Content.Load<Texture2D>("pixel");
            //sounds
            sound.Add("PerdVie", Game.Content.Load<SoundEffect>("sound\\choc"));
            sound.Add("ding", Game.Content.Load<SoundEffect>("sound\\bip-1"));
            sound.Add("dong", Game.Content.Load<SoundEffect>("sound\\bip-2"));
            sound.Add("Perdu", Game.Content.Load<SoundEffect>("sound\\loser"));
            sound.Add("gainVie", Game.Content.Load<SoundEffect>("sound\\vie"));
            sound.Add("menu-1", Game.Content.Load<SoundEffect>("sound\\menu-1"));
            sound.Add("menu-2", Game.Content.Load<SoundEffect>("sound\\menu-2"));
            sound.Add("Gagnant", Game.Content.Load<SoundEffect>("sound\\win"));

            //sprites
            sprites.Add("fond", Game.Content.Load<Texture2D>("img\\fond"));
            // The same asset loaded into the pixel field is also stored under "pixel" so
            // DrawSprite can use it as a full screen overlay, as Clear does.
            sprites.Add("pixel", Game.Content.Load<Texture2D>("pixel"));
            sprites.Add("calque", Game.Content.Load<Texture2D>("img\\calque"));
            sprites.Add("fondsol", Game.Content.Load<Texture2D>("img\\fondsol"));
            
            sprites.Add("fondciel", Game.Content.Load<Texture2D>("img\\fondciel"));
            // "vie" and "crane-1" load the same asset, and some keys differ from their file names,
            // such as "griffe-2" and "fin", so callers must use the key and not the file name.
            sprites.Add("vie", Game.Content.Load<Texture2D>("sprite\\crane-1"));
            sprites.Add("loader1", Game.Content.Load<Texture2D>("sprite\\loader-1"));
            sprites.Add("loader2", Game.Content.Load<Texture2D>("sprite\\loader-2"));
            sprites.Add("crane-1", Game.Content.Load<Texture2D>("sprite\\crane-1"));
            sprites.Add("1", Game.Content.Load<Texture2D>("sprite\\1"));
            sprites.Add("3", Game.Content.Load<Texture2D>("sprite\\3"));
            sprites.Add("2", Game.Content.Load<Texture2D>("sprite\\2"));
            sprites.Add("griffe-1", Game.Content.Load<Texture2D>("sprite\\griffe-1"));
            sprites.Add("griffe-2", Game.Content.Load<Texture2D>("sprite\\griffe-4"));
            sprites.Add("fin", Game.Content.Load<Texture2D>("sprite\\panneau-2"));
            sprites.Add("trou-1", Game.Content.Load<Texture2D>("sprite\\trou-1"));
            sprites.Add("trou-2-1", Game.Content.Load<Texture2D>("sprite\\trou-2-1"));
            sprites.Add("trou-2-2", Game.Content.Load<Texture2D>("sprite\\trou-2-2"));
            sprites.Add("trou-2-3", Game.Content.Load<Texture2D>("sprite\\trou-2-3"));
            sprites.Add("sol-1", Game.Content.Load<Texture2D>("sprite\\sol-1"));
            sprites.Add("sol-2", Game.Content.Load<Texture2D>("sprite\\sol-2"));
            sprites.Add("sol-3", Game.Content.Load<Texture2D>("sprite\\sol-3"));
            sprites.Add("sol-4", Game.Content.Load<Texture2D>("sprite\\sol-4"));

            sprites.Add("score-0", Game.Content.Load<Texture2D>("score\\meilleur-score-0"));
            sprites.Add("score-1", Game.Content.Load<Texture2D>("score\\meilleur-score-1"));
            sprites.Add("score-2", Game.Content.Load<Texture2D>("score\\meilleur-score-2"));
            sprites.Add("score-3", Game.Content.Load<Texture2D>("score\\meilleur-score-3"));
            sprites.Add("score-4", Game.Content.Load<Texture2D>("score\\meilleur-score-4"));

            sprites.Add("bloc-1", Game.Content.Load<Texture2D>("sprite\\bloc-1"));
            sprites.Add("bloc-1-1", Game.Content.Load<Texture2D>("sprite\\bloc-1-1"));
            sprites.Add("bloc-1-2-1", Game.Content.Load<Texture2D>("sprite\\bloc-1-2-1"));
            sprites.Add("bloc-1-3", Game.Content.Load<Texture2D>("sprite\\bloc-1-3"));
            sprites.Add("bloc-2", Game.Content.Load<Texture2D>("sprite\\bloc-2"));
            sprites.Add("bloc-2-1", Game.Content.Load<Texture2D>("sprite\\bloc-2-1"));
            sprites.Add("bloc-2-2-1", Game.Content.Load<Texture2D>("sprite\\bloc-2-2-1"));
            sprites.Add("bloc-2-3", Game.Content.Load<Texture2D>("sprite\\bloc-2-3"));
            sprites.Add("bloc-3", Game.Content.Load<Texture2D>("sprite\\bloc-3"));
            sprites.Add("bloc-3-1", Game.Content.Load<Texture2D>("sprite\\bloc-3-1"));
            sprites.Add("bloc-3-2-1", Game.Content.Load<Texture2D>("sprite\\bloc-3-2-1"));
            sprites.Add("bloc-3-3", Game.Content.Load<Texture2D>("sprite\\bloc-3-3"));
            //police
            police1 = Game.Content.Load<SpriteFont>("police1");
            police2 = Game.Content.Load<SpriteFont>("police_menu");
            police3 = Game.Content.Load<SpriteFont>("police_menu_2");
            spriteBatch = new SpriteBatch(base.GraphicsDevice);
        }

            /// <summary>
            /// Appends to the number's decimal text a quotient from jeux.Truncate and the character
            /// "1", hashes the result with SHA1 using the system default encoding, and writes the
            /// digest as lowercase two-digit hex, 40 characters in all.
            /// </summary>
            public static string GetClef(int text)
            {
                string intermed;
                intermed = text.ToString();

                int quotient = jeux.Truncate((float)text / (float)intermed.Length);
                intermed = intermed + quotient.ToString() + "1";

                System.Security.Cryptography.SHA1 SHA1 = new System.Security.Cryptography.SHA1CryptoServiceProvider();
                byte[] data = System.Text.Encoding.Default.GetBytes(intermed);

                byte[] result = SHA1.ComputeHash(data);
                string texte = "";
                foreach (byte b in result)
                {
                    texte = texte + System.String.Format("{0:x2}", b);
                }
                // The value from jeux.GetRandom(0, 3) chooses which 12-character slice of the hex
                // text is returned; any value other than 0, 1 or 2 takes the default branch, which
                // starts at index 31.
                int partie = jeux.GetRandom(0, 3);
                switch (partie)
                {
                    case 0:
                        return texte.Substring(1, 12);
                    case 1:
                        return texte.Substring(11, 12);
                    case 2:
                        return texte.Substring(21, 12);
                    default:
                        return texte.Substring(31, 12);
                }
            }
       

        #region TransitionScreen
        /// <summary>
        /// Return x start of the screen
        /// </summary>
        public int Xmargin169
        {
            get
            {
                // On a screen that is not wide, this is half the extra width of the virtual 4/3
                // layout. For a 640 pixel viewport, 640·4/3 is 853 in integer maths, and (853 −
                // 640)/2 = 106; on a wide screen it is 0.
                if (!is16_9())
                {
                    return (((this.GraphicsDevice.Viewport.Width * 4 / 3) - this.GraphicsDevice.Viewport.Width) / 2);
                }
                else
                {
                    return 0;
                }
            }
        }

       /// <summary>
       /// Return x start of the screen with margins (non visible part of the screen)
       /// </summary>
        public int Xmargin
        {
            get
            {
                // The title safe area comes from the XNA viewport, so these four margins track the
                // current device and not the virtual width.
                return this.GraphicsDevice.Viewport.TitleSafeArea.X;
            }
        }
        /// <summary>
        /// Return y start of the screen with margins (non visible part of the screen)
        /// </summary>
        public int Ymargin
        {
            get
            {
                return this.GraphicsDevice.Viewport.TitleSafeArea.Y;
            }
        }
        public int Heightmargin
        {
            get
            {
                return this.GraphicsDevice.Viewport.TitleSafeArea.Height;
            }
        }
        public int Widthmargin
        {
            get
            {
                return this.GraphicsDevice.Viewport.TitleSafeArea.Width;
            }
        }
        public int Height
        {
            get
            {
                return this.GraphicsDevice.Viewport.Height;
            }
        }
        public int Width
        {
            get
            {
                // Reports a virtual width of 4/3 of the viewport on screens that are not wide, for
                // example 853 for 640, so layouts can use wide coordinates; the sprite methods
                // subtract Xmargin169 to bring them back on screen.
                if (!is16_9())
                {
                    return (this.GraphicsDevice.Viewport.Width * 4 / 3);
                }
                else
                {
                    return this.GraphicsDevice.Viewport.Width;
                }
            }
        }

     
        /// <summary>
        /// Return true if screen is 16_9 format
        /// </summary>
        /// <returns>True : 16/9 format , false : 4/3 format</returns>
        public bool is16_9()
        {
            // Depends on the default graphics adapter and not the viewport, so it does not change
            // with window size.
            return (GraphicsAdapter.DefaultAdapter.IsWideScreen);
        }
        #endregion

        /// <summary>
        /// Begin Drawing with graph engine
        /// Each StartDrawing() has to be followed by EndDrawing()
        /// </summary>
        public void StartDrawing()
        {
            // Opens the shared batch. Clear calls Begin and End on the same batch, so Clear must
            // be called before StartDrawing and not between it and EndDrawing.
            spriteBatch.Begin();
        }

      
        /// <summary>
        /// Allow to display ony a part of the screen (no pixel outside this part will be display)
        /// </summary>
        /// <param name="AllTheScreen">True = Area unlimited</param>
        /// <param name="x">x start of the area</param>
        /// <param name="y">y start of the area</param>
        /// <param name="width">width of the area</param>
        /// <param name="height">height of the area</param>
        public void DrawingArea(bool AllTheScreen, int x, int y, int width, int height)
        {
            // Scissor state is set on the device and stays in force until this is called again, so
            // drawing after a limited area has been set stays clipped until the area is reset with
            // AllTheScreen true.
            if (AllTheScreen)
            {
                spriteBatch.GraphicsDevice.RenderState.ScissorTestEnable = false;
            }
            else
            {
                spriteBatch.GraphicsDevice.RenderState.ScissorTestEnable = true;
                spriteBatch.GraphicsDevice.ScissorRectangle = new Rectangle(x, y, width, height);
            }
        }
        /// <summary>
        /// Clear the screen : fill with black
        /// </summary>
        public void Clear()
        {
            // Before play starts, the background is drawn centred on screen with a batch opened
            // and closed here; once ActualGame.played is true only the black clear happens.
            this.GraphicsDevice.Clear(Color.Black);
            if (!ActualGame.played)
            {
                spriteBatch.Begin();
                // The origin is the texture's centre, so the background is centred on the virtual
                // middle moved left by Xmargin169.
                spriteBatch.Draw(sprites["fond"], new Microsoft.Xna.Framework.Rectangle(Width / 2 - Xmargin169, Height / 2, sprites["fond"].Width, sprites["fond"].Height), null, new Color(Color.White, 1f), 0.0f, new Vector2(sprites["fond"].Width / 2, sprites["fond"].Height / 2), SpriteEffects.None, 0.5f);
                
                // While no main controller has been chosen (-1), the screen is dimmed with the
                // pixel sprite tinted black at 0.8 alpha and a centred prompt in police3, lifted
                // by half the height of one character.
                if (ActualGame.playerMainControler == -1)
                {
                    DrawSprite("pixel", 0, 0, Width, Height, 0.8f);
                    DrawText3(traductionEngine.getTexte("Pressez START"), new penStyle(255, 255, 255, 1), Width / 2, Height / 2 - GetTextSize3("T", new penStyle(1)).Y / 2, Alignement.CENTRE);
                }
           
                spriteBatch.End();
            }
        }
        /// <summary>
        /// Draw a line on the screen
        /// </summary>
        /// <param name="pen">Line size + color</param>
        /// <param name="x1">x start</param>
        /// <param name="y1">y start</param>
        /// <param name="x2">x end</param>
        /// <param name="y2">y end</param>
        public void DrawLine(penStyle pen, int x1, int y1, int x2, int y2)
        {
            // Fills an axis-aligned rectangle from (x1, y1) whose width is |x2 − x1| and height is
            // |y2 − y1|, each at least pen.size thick. From (10,10) to (50,10) with size 2, this
            // gives a 40×2 bar.
            spriteBatch.Draw(pixel, new Rectangle(x1, y1, Math.Max(Math.Abs(x2 - x1), pen.size), Math.Max(Math.Abs(y2 - y1), pen.size)), new Color(pen.R / 255f, pen.V / 255f, pen.B / 255f));
        }
        /// <summary>
        /// Draw some texte on the screen
        /// </summary>
        /// <param name="Texte">Texte to display</param>
        /// <param name="pen">Color</param>
        /// <param name="x">x start</param>
        /// <param name="y">y start</param>
        /// <param name="align">Align left, center, right</param>
        public void DrawText(string Texte, penStyle pen, int x, int y, Alignement align)
        {
            Vector2 textSize;
            Vector2 deplacement = new Vector2(0, 0);
            // The text is measured at scale 1 and then drawn scaled by pen.size, so the alignment
            // offset matches the drawn width only when the size is 1.
            textSize = police1.MeasureString(Texte);

            // Centre alignment moves the start left by half the measured width and right alignment
            // by all of it; left alignment and the vertical offset stay 0.
            switch (align)
            {
                case Alignement.CENTRE:
                    deplacement.X = textSize.X / 2f;
                    break;
                case Alignement.DROITE:
                    deplacement.X = textSize.X;
                    break;
            }
            
            // Colour channels are stored as 0-255 and divided by 255 to get XNA's 0-1 range.
            spriteBatch.DrawString(police1, Texte, new Vector2(x - deplacement.X, y - deplacement.Y), new Color(pen.R / 255f, pen.V / 255f, pen.B / 255f), 0.0f, new Vector2(0, 0), (float)pen.size, SpriteEffects.None, 0.5f);
        }


        /// <summary>
        /// Same as DrawText but uses police2 for measuring and drawing.
        /// </summary>
        public void DrawText2(string Texte, penStyle pen, int x, int y, Alignement align)
        {
            Vector2 textSize;
            Vector2 deplacement = new Vector2(0, 0);
            textSize = police2.MeasureString(Texte);

            switch (align)
            {
                case Alignement.CENTRE:
                    deplacement.X = textSize.X / 2f;
                    break;
                case Alignement.DROITE:
                    deplacement.X = textSize.X;
                    break;
            }

            spriteBatch.DrawString(police2, Texte, new Vector2(x - deplacement.X, y - deplacement.Y), new Color(pen.R / 255f, pen.V / 255f, pen.B / 255f), 0.0f, new Vector2(0, 0), (float)pen.size, SpriteEffects.None, 0.5f);
        }

        /// <summary>
        /// Same as DrawText but uses police3, the font used for the start prompt in Clear.
        /// </summary>
        public void DrawText3(string Texte, penStyle pen, int x, int y, Alignement align)
        {
            Vector2 textSize;
            Vector2 deplacement = new Vector2(0, 0);
            textSize = police3.MeasureString(Texte);

            switch (align)
            {
                case Alignement.CENTRE:
                    deplacement.X = textSize.X / 2f;
                    break;
                case Alignement.DROITE:
                    deplacement.X = textSize.X;
                    break;
            }

            spriteBatch.DrawString(police3, Texte, new Vector2(x - deplacement.X, y - deplacement.Y), new Color(pen.R / 255f, pen.V / 255f, pen.B / 255f), 0.0f, new Vector2(0, 0), (float)pen.size, SpriteEffects.None, 0.5f);
        }

        /// <summary>
        /// Return Texte Size with penStyle
        /// </summary>
        /// <returns>pointComp</returns>
        public pointComp GetTextSize(string Texte, penStyle pen)
        {
            // The pen is not applied here, so the size is always at scale 1 for police1.
            Vector2 textSize;
            textSize = police1.MeasureString(Texte);
            return new pointComp(textSize.X, textSize.Y);
        }

        public pointComp GetTextSize2(string Texte, penStyle pen)
        {
            Vector2 textSize;
            textSize = police2.MeasureString(Texte);
            return new pointComp(textSize.X, textSize.Y);
        }

        public pointComp GetTextSize3(string Texte, penStyle pen)
        {
            Vector2 textSize;
            textSize = police3.MeasureString(Texte);
            return new pointComp(textSize.X, textSize.Y);
        }
        /// <summary>
        /// Draw a rectangle (Fill not supported yet)
        /// </summary>
        /// <param name="pen">pen color and size</param>
        /// <param name="x">x start</param>
        /// <param name="y">y start</param>
        /// <param name="width">width of the rectansgle</param>
        /// <param name="height">height of the rectangle</param>
        public void DrawRectangle(penStyle pen, int x, int y, int width, int height)
        {
            // Draws four bars: left, top, right and bottom. The right bar is pen.size taller so it
            // fills the lower right corner where the bottom bar ends.
            spriteBatch.Draw(pixel, new Rectangle(x, y, pen.size, height), new Color(pen.R / 255f, pen.V / 255f, pen.B / 255f));
            spriteBatch.Draw(pixel, new Rectangle(x, y, width, pen.size), new Color(pen.R / 255f, pen.V / 255f, pen.B / 255f));
            spriteBatch.Draw(pixel, new Rectangle(x + width, y, pen.size, height + pen.size), new Color(pen.R / 255f, pen.V / 255f, pen.B / 255f));
            spriteBatch.Draw(pixel, new Rectangle(x, y + height, width, pen.size), new Color(pen.R / 255f, pen.V / 255f, pen.B / 255f));
        }

        public void DrawSprite(string sprite, int x, int y, int width, int height)
        {
            // A size of -1 means the texture's own size in that direction.
            if (width == -1)
            {
                width = sprites[sprite].Width;
            }
            if (height == -1)
            {
                height = sprites[sprite].Height;
            }
            // The x value is given in virtual layout coordinates and shifted left by Xmargin169
            // before drawing, with no tint.
            spriteBatch.Draw(sprites[sprite], new Rectangle(x - Xmargin169, y, width, height), Color.White);
        }

        /// <summary>
        /// The angle is passed through MathHelper.ToRadians, so it is read as degrees; rotation is
        /// about the rectangle's centre.
        /// </summary>
        public void DrawSprite(string sprite, float angle0_1, int x, int y, int width, int height)
        {
            if (width == -1)
            {
                width = sprites[sprite].Width;
            }
            if (height == -1)
            {
                height = sprites[sprite].Height;
            }

            // The destination is moved by half the size because the origin is set to the centre,
            // which keeps the unrotated top left corner at (x, y).
            spriteBatch.Draw(sprites[sprite], new Rectangle(x - Xmargin169 + width / 2, y + height / 2, width, height), null, Color.White, MathHelper.ToRadians(angle0_1), new Vector2(width / 2, height / 2), SpriteEffects.None, 0.5f);

        }

        public void DrawSpriteProgress(string sprite, int x, int y, int width, int height, float progress, string texte, string texte2)
        {
            if (width == -1)
            {
                width = sprites[sprite].Width;
            }
            if (height == -1)
            {
                height = sprites[sprite].Height;
            }
            // Only the first progress fraction of the width is drawn, and the matching source
            // rectangle crops the texture rather than squashing it. For a width of 200 and
            // progress of 0.25, 50 pixels are shown.
            int progre = (int)((float)width * progress);
            pointComp tt = GetTextSize2(texte, new penStyle(1));
            pointComp pp = GetTextSize2(texte2, new penStyle(1));
            spriteBatch.Draw(sprites[sprite], new Rectangle(x - Xmargin169, y, progre, height), new Rectangle(0, 0, progre, height), Color.White);
            // Both labels are placed using the texture's own size, not the width argument: the
            // first is right-aligned 20 pixels inside the right edge, and the second is centred 20
            // pixels from the left, both vertically centred.
            DrawText2(texte, new penStyle(69, 69, 69, 1), x - Xmargin169 + sprites[sprite].Width - 20, y + sprites[sprite].Height / 2 - tt.Y/2,Alignement.DROITE);
            DrawText2(texte2, new penStyle(69, 69, 69, 1), x - Xmargin169 + 20, y + sprites[sprite].Height / 2 - pp.Y / 2, Alignement.CENTRE);
        }

        public void DrawSprite(string sprite, int x, int y, int width, int height,float transparence)
        {
            if (width == -1)
            {
                width = sprites[sprite].Width;
            }
            if (height == -1)
            {
                height = sprites[sprite].Height;
            }
            // Tints with black at the given alpha, so the sprite appears as a dark shape with that
            // opacity, as used for the overlay in Clear.
            spriteBatch.Draw(sprites[sprite], new Rectangle(x - Xmargin169, y, width, height), new Color(Color.Black, transparence));
        }


        public void DrawSprite(float transparenceBlanche, string sprite, int x, int y, int width, int height)
        {
            if (width == -1)
            {
                width = sprites[sprite].Width;
            }
            if (height == -1)
            {
                height = sprites[sprite].Height;
            }
            // Tints with white at the given alpha, so the sprite keeps its colours with that
            // opacity.
            spriteBatch.Draw(sprites[sprite], new Rectangle(x - Xmargin169, y, width, height), new Color(Color.White, transparenceBlanche));
        }

        /// <param name="sprite">Sprite name</param>
        /// <param name="x">x position</param>
        /// <param name="y">y position</param>
        /// <param name="width">width to display</param>
        /// <param name="height">height to display</param>
        public void DrawSpriteCenter(string sprite, int x, int y, int width, int height)
        {
            // Passes 2, which is above 1, so the overload below keeps its Color.Black tint.
            DrawSpriteCenter(sprite, x, y, width, height, 2f);    
        }

        /// <summary>
        /// Draws the sprite centred on (x − Xmargin169, y). A -1 size is derived from the other
        /// size so the aspect ratio stays the same: a 100×50 texture with height 25 gives a width
        /// of 50.
        /// </summary>
        public void DrawSpriteCenter(string sprite, int x, int y, int width, int height,float transparence)
        {
            float redimen = 1f;
            if (width == -1)
            {
                redimen = (float)( height) / (float)sprites[sprite].Height;
                width = (int)((sprites[sprite].Width) * redimen);
            }
            if (height == -1)
            {
                redimen = (float)( width) / (float)sprites[sprite].Width;
                height = (int)((sprites[sprite].Height) * redimen);
            }
            Color col = Color.Black;
            // An alpha of 1 or less becomes a white tint with that opacity; larger values keep the
            // tint black.
            if (transparence <= 1f)
            {
                col = new Color(Color.White, transparence);
            }
            // The origin is half the texture's own size, which is what centres the sprite on the
            // given point; the layer depth is 1.
            spriteBatch.Draw(sprites[sprite], new Rectangle(x - Xmargin169, y, width, height), new Rectangle(0, 0, sprites[sprite].Width, sprites[sprite].Height), col, 0f, new Vector2(sprites[sprite].Width / 2, sprites[sprite].Height / 2), SpriteEffects.None, 1f);
        }
        /// <summary>
        /// Stop Drawing with graph engine (purge, flipflop)
        /// </summary>
        public void EndDrawing()
        {
            // Closes the batch opened by StartDrawing and sends the queued sprites and text to the
            // device.
            spriteBatch.End();
        }
        #endregion
    }
}
