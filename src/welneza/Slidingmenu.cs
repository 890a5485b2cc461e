/*
 * Implements a sliding side menu as an XNA drawable component. Items live in a dictionary keyed by
 * name, and that dictionary's enumeration order is both the navigation order and the drawing
 * order. BoutonPressed and KeyboardPressed turn key names into shortcut clicks, value changes on
 * cursor items, Enter clicks and selection moves, which raise MenuClickEvent and MenuChangedEvent.
 * Update drives backgroundScale and backgroundAlpha between 0 and 1 while the menu is shown or
 * hiding. Draw uses those two values to slide the panel in from the right edge, fade its rows,
 * title, cancel hint and scrolling text, and optionally draw a score panel. LoadContent must have
 * run, and ShowMenu must have been called on a non-empty menu, before Update or Draw do anything.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework.Audio;

namespace welneza
{
    /// <summary>
    /// Items whose text has the form "label|value" are value rows: the part after the first '|' is
    /// read and rewritten by the value helpers, and cursor items step that number within their min
    /// and max.
    /// </summary>
    public class Slidingmenu : Microsoft.Xna.Framework.DrawableGameComponent
    {
        /// <summary>
        /// Raised after a selection move with the newly selected item's text and name.
        /// </summary>
        public delegate void MenuChanged(string Texte, string Nom);
        /// <summary>
        /// Also carries the key string that triggered the click: a matched shortcut, "Enter", or
        /// the full gamepad key including its first character.
        /// </summary>
        public delegate void MenuClick(string Texte, string Nom, string key);

        /// <summary>
        /// Pixel offset of the scrolling text. Update grows it by 100 per second while
        /// texteDefilant is not -1. ShowMenu resets it to 0, and Draw resets it once the text has
        /// fully left the left edge.
        /// </summary>
        public float texteDefilantScroll;
        /// <summary>
        /// -1 turns the scrolling text off. Any other value is passed to traductionEngine.getTexte
        /// to get the string to scroll.
        /// </summary>
        public int texteDefilant = -1;

        /// <summary>
        /// A zero vector means "centre of the screen". Draw uses the resulting point for row
        /// heights and for align 1 text, not for the panel strip.
        /// </summary>
        public Microsoft.Xna.Framework.Vector2 position = new Microsoft.Xna.Framework.Vector2();
        protected Microsoft.Xna.Framework.Graphics.SpriteFont ToucheXbox;
        /// <summary>
        /// Name of the item that ShowMenu reselects. It is set by AddMenuItem for the first item
        /// added, or for a later one added with selected true.
        /// </summary>
        protected string defaultmenu = "";
        /// <summary>
        /// Text key for the cancel line. It is translated and drawn only when HaveCancel is set.
        /// </summary>
        public string Retour = "";
        public string Titre = "";

        /// <summary>
        /// Starts as a blank placeholder. AddMenuItem treats an empty Nom here as "nothing selected
        /// yet".
        /// </summary>
        protected menuItem selectedMenu = new menuItem();
        private MenuChanged menuChanged;
        private MenuClick menuClick;
        /// <summary>
        /// 0 centres menu text on the button column at the right edge. 1 left-aligns it from the
        /// anchor point, scaled by backgroundScale. Any other value draws no text for menu rows.
        /// </summary>
        public int align = 0;
        //largeur fixe du menu glissant
        protected const int FixedWidth = 305;

        /// <summary>
        /// Dictionary.Add throws ArgumentException on a duplicate name, so each item's Nom must be
        /// unique. Text rows and menu rows share this collection.
        /// </summary>
        protected System.Collections.Generic.Dictionary<string, menuItem> LstMenuItem = new System.Collections.Generic.Dictionary<string, menuItem>();

        /// <summary>
        /// The add and remove accessors wrap the private delegate, so only this class can invoke
        /// it.
        /// </summary>
        public event MenuChanged MenuChangedEvent
        {
            add { menuChanged += value; }
            remove { menuChanged -= value; }
        }

        public event MenuClick MenuClickEvent
        {
            add { menuClick += value; }
            remove { menuClick -= value; }
        }

        private string _ImageFond = "";
        /// <summary>
        /// Setting a new non-empty asset name loads the texture. A load failure is swallowed, which
        /// leaves the previous ImageFondText in place. The name is stored in every case, and
        /// setting "" stops ShowImageFond from drawing without releasing the texture.
        /// </summary>
        public string ImageFond
        {
            get { return _ImageFond; }
            set
            {
                if (_ImageFond != value && value != "")
                {
                    try
                    {
                        ImageFondText = Game.Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>(value);
                    }
                    catch { }
                }
                _ImageFond = value;
            }
        }

        /// <summary>
        /// Both values stay within 0..1. Scale drives the slide-in offset and the text scale for
        /// align 1; alpha fades every sprite and string.
        /// </summary>
        protected float backgroundScale;
        protected float backgroundAlpha;
        /// <summary>
        /// When set, Draw covers the whole screen with black at half of the current alpha.
        /// </summary>
        public bool blackScreen;
        /// <summary>
        /// Blocks clicks from Enter, A and Start only. Shortcut keys still fire through
        /// checkRaccourci.
        /// </summary>
        public bool desactiveEnter;

        protected Microsoft.Xna.Framework.Graphics.Texture2D ImageFondText;
        protected Microsoft.Xna.Framework.Graphics.Texture2D background;
        protected Microsoft.Xna.Framework.Graphics.Texture2D backgroundbtn;
        protected Microsoft.Xna.Framework.Graphics.Texture2D backgroundbtn2;
        protected Microsoft.Xna.Framework.Graphics.Texture2D backgroundbtn3;
        protected Microsoft.Xna.Framework.Graphics.Texture2D backgroundbtnsel;
        /// <summary>
        /// Stays true from HideMenu until Update has shrunk the scale to 0 and cleared visible.
        /// </summary>
        protected bool isHiding;
        public bool visible;
        public bool HaveCancel;
        protected Microsoft.Xna.Framework.Graphics.SpriteFont Font1;
        protected dalvavia.DrawingInterface DrawingItfc;
        protected SoundEffect soundEffect;
        public bool haveSound;

        protected Microsoft.Xna.Framework.Graphics.Texture2D pixel;
        protected Microsoft.Xna.Framework.Graphics.SpriteBatch spriteBatch;

        /// <summary>
        /// haveSound gates the Play call in ChangeSelected. RemoveSoundEffect only clears the flag
        /// and keeps the reference.
        /// </summary>
        public void SetSoundEffect(SoundEffect _SoundEffect)
        {
            soundEffect = _SoundEffect;
            haveSound = true;
        }
        public void RemoveSoundEffect()
        {
            haveSound = false;
        }

        /// <summary>
        /// The title is a text key that is translated at draw time. An empty title skips the title
        /// line.
        /// </summary>
        public Slidingmenu(Microsoft.Xna.Framework.Game game, dalvavia.DrawingInterface drawingItfc, string _titre)
            : base(game)
        {
            Titre = _titre;
            DrawingItfc = drawingItfc;
        }

        /// <summary>
        /// Compares key case-insensitively with the Raccourci of every enabled item, including text
        /// rows because isMenu is not checked. The first match fires menuClick and returns true
        /// even when no handler is attached, which stops further handling of that key.
        /// </summary>
        private bool checkRaccourci(string key)
        {
            foreach (menuItem e in LstMenuItem.Values)
            {
                if (e.enabled && e.Raccourci.ToLower()==key.ToLower())
                {
                    if (menuClick != null) menuClick(e.Texte, e.Nom, key);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Every comparison uses the key without its first character, so the key must have at least
        /// one character or Substring throws. For example, "xRT" is handled as "RT". A matched
        /// shortcut ends the call before any cursor or navigation handling.
        /// </summary>
        public void BoutonPressed(string key)
        {
            if(checkRaccourci(key.Substring(1))) return;

            // Triggers change a cursor value by 10% of max and shoulders by 1%, clamped to [min,
            // max]. With max 200 and value 195, RT adds round(20) and clamps 215 down to 200. With
            // max 40 the 1% step rounds 0.4 to 0, so shoulders do nothing. The current value must
            // parse as an int.
            if (selectedMenu.isCursor)
            switch (key.Substring(1))
            {
                case "RT":
                    // Max is applied before Min, so if min exceeds max the result is always max.
                    int max2 = System.Math.Min(selectedMenu.max,System.Math.Max(selectedMenu.min,GetIntValueMenu(selectedMenu.Nom) + (int)System.Math.Round(selectedMenu.max*0.1f)));
                    ChangeValueMenuItem(selectedMenu.Nom, max2.ToString());
                    break;
                case "RightShoulder":
                    max2 = System.Math.Min(selectedMenu.max, System.Math.Max(selectedMenu.min, GetIntValueMenu(selectedMenu.Nom) + (int)System.Math.Round(selectedMenu.max * 0.01f)));
                    ChangeValueMenuItem(selectedMenu.Nom, max2.ToString());
                    break;
                case "LT":
                    max2 = System.Math.Min(selectedMenu.max, System.Math.Max(selectedMenu.min, GetIntValueMenu(selectedMenu.Nom) - (int)System.Math.Round(selectedMenu.max * 0.1f)));
                    ChangeValueMenuItem(selectedMenu.Nom, max2.ToString());
                    break;
                case "LeftShoulder":
                    max2 = System.Math.Min(selectedMenu.max, System.Math.Max(selectedMenu.min, GetIntValueMenu(selectedMenu.Nom) - (int)System.Math.Round(selectedMenu.max * 0.01f)));
                    ChangeValueMenuItem(selectedMenu.Nom, max2.ToString());
                    break;
            }

            switch (key.Substring(1))
            {
                // Clicks only an item that is both enabled and clickable. The original unstripped
                // key is passed to handlers.
                case "A":case "Start":
                    if(!desactiveEnter && selectedMenu.enabled && selectedMenu.clickable && menuClick!=null)
                    menuClick(selectedMenu.Texte, selectedMenu.Nom, key);
                    break;
                // Down moves forward in enumeration order and up moves backward; both wrap around.
                case "lsDown":case "dpDown":
                    ChangeSelected(false);
                    break;
                case "lsUp": case "dpUp":
                    ChangeSelected(true);
                    break;
            }
        }
        /// <summary>
        /// Same flow as BoutonPressed, but the key is used unchanged and only the 10% step exists,
        /// mapped to Right and Left.
        /// </summary>
        public void KeyboardPressed(string key)
        {
            if (checkRaccourci(key)) return;

            if (selectedMenu.isCursor)
            switch (key)
            {
                case "Right":
                    // Example: with min 0, max 50 and value 3, Left subtracts round(5) to give -2,
                    // which Max clamps back to 0.
                    int max2 = System.Math.Min(selectedMenu.max, System.Math.Max(selectedMenu.min, GetIntValueMenu(selectedMenu.Nom) + (int)System.Math.Round(selectedMenu.max * 0.1f)));
                    ChangeValueMenuItem(selectedMenu.Nom, max2.ToString());
                    break;
                case "Left":
                    max2 = System.Math.Min(selectedMenu.max, System.Math.Max(selectedMenu.min, GetIntValueMenu(selectedMenu.Nom) - (int)System.Math.Round(selectedMenu.max * 0.1f)));
                    ChangeValueMenuItem(selectedMenu.Nom, max2.ToString());
                    break;
            }

            switch (key)
            {
                case "Enter":
                    if (menuClick != null && !desactiveEnter && selectedMenu.enabled && selectedMenu.clickable) 
                        menuClick(selectedMenu.Texte, selectedMenu.Nom,key);
                    break;
                case "Down":
                    ChangeSelected(false);
                    break;
                case "Up":
                    ChangeSelected(true);
                    break;
            }
        }

        /// <summary>
        /// Adds the item without forcing it to be the default selection.
        /// </summary>
        public void AddMenuItem(welneza.menuItem item)
        {
            AddMenuItem(item, false);
        }
        /// <summary>
        /// The first item added, or any item added with selected true, becomes both the current
        /// selection and the one ShowMenu restores. The item's isMenu flag is left as given.
        /// </summary>
        public void AddMenuItem(welneza.menuItem item, bool selected)
        {
            if (selectedMenu.Nom == "" || selected)
            {
                defaultmenu = item.Nom;
                selectedMenu = item;
            }
            LstMenuItem.Add(item.Nom, item);
        }
        /// <summary>
        /// Forces isMenu false, so navigation skips the item and Draw renders it as a label or
        /// image row. The current selection and default are not touched.
        /// </summary>
        public void AddMenuItemText(welneza.menuItem item)
        {
            item.isMenu = false;
            LstMenuItem.Add(item.Nom, item);
        }

        /// <summary>
        /// Unknown names are silently ignored. This does the same thing as UpdateEnabledMenuItem.
        /// </summary>
        public void ChangeEnabledMenuItem(string nom, bool _enabled)
        {
            if (LstMenuItem.ContainsKey(nom))
            {
                menuItem item = LstMenuItem[nom];

                item.enabled = _enabled;
            }
        }

        /// <summary>
        /// Only texts containing '|' are rewritten. Everything after the first '|' is replaced, so
        /// "Volume|5|x" with value "7" becomes "Volume|7". Unknown names and plain texts are
        /// ignored.
        /// </summary>
        public void ChangeValueMenuItem(string nom, string value)
        {
            if (LstMenuItem.ContainsKey(nom))
            {
                menuItem item = LstMenuItem[nom];
                string[] valStr = item.Texte.Split('|');
                if (valStr.Length > 1)
                {
                    item.Texte = valStr[0] + "|" + value;
                }
            }
        }

        /// <summary>
        /// Returns false for unknown names.
        /// </summary>
        public bool GetIfCursorMenuItem(string nom)
        {
            if (LstMenuItem.ContainsKey(nom))
            {
                menuItem item = LstMenuItem[nom];
                return item.isCursor;
            }
            return false;
        }

        /// <summary>
        /// The range set here drives both the clamping and the step size in the key handlers. The
        /// item's text must hold "label|integer" for those handlers to work.
        /// </summary>
        public void DoCursorMenuItem(string nom, bool _enabled,int min, int max)
        {
            if (LstMenuItem.ContainsKey(nom))
            {
                menuItem item = LstMenuItem[nom];
                item.isCursor = _enabled;
                item.min = min;
                item.max = max;
            }
        }

        /// <summary>
        /// Replaces the whole text. A text without '|' turns the item into a plain row that
        /// ChangeValueMenuItem no longer updates.
        /// </summary>
        public void UpdateTextMenuItem(string nom, string texte)
        {
            if (LstMenuItem.ContainsKey(nom))
            {
                menuItem item = LstMenuItem[nom];

                item.Texte = texte;
            }
        }

        public void UpdateEnabledMenuItem(string nom, bool en)
        {
            if (LstMenuItem.ContainsKey(nom))
            {
                menuItem item = LstMenuItem[nom];

                item.enabled = en;
            }
        }

        /// <summary>
        /// Returns "" for an unknown name.
        /// </summary>
        public string GetStrValueMenu(string nom)
        {
            if (LstMenuItem.ContainsKey(nom))
            {
                menuItem item = LstMenuItem[nom];

                return GetSelectedValue(item.Texte);
            }
            return "";
        }
        /// <summary>
        /// Returns the trimmed text after the first '|'. With no '|', IndexOf gives -1, so the
        /// start index is 0 and the whole trimmed text comes back: "Volume | 5" gives "5", while
        /// "Play" gives "Play".
        /// </summary>
        protected static string GetSelectedValue(string Texte)
        {
            return Texte.Substring(Texte.IndexOf('|') + 1).Trim();
        }

        /// <summary>
        /// Convert.ToInt32 throws FormatException on "" or non-numeric text, which includes the
        /// result for an unknown name.
        /// </summary>
        public int GetIntValueMenu(string nom)
        {
            return System.Convert.ToInt32(GetStrValueMenu(nom));
        }

        public override void Initialize()
        {
            base.Initialize();
        }

        /// <summary>
        /// Creates the sprite batch and loads every texture and font that Draw uses. Draw would
        /// fail on null textures if it ran before this.
        /// </summary>
        protected override void LoadContent()
        {
            spriteBatch = new Microsoft.Xna.Framework.Graphics.SpriteBatch(Game.GraphicsDevice);


            background = Game.Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("menu\\menu_close");

            pixel = Game.Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("pixel");


            background = Game.Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("menu\\menu_close");


            backgroundbtn = Game.Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("menu\\btn");

            backgroundbtnsel = Game.Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("menu\\btnsel");
            
            backgroundbtn = Game.Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("menu\\btn");

            // These two textures are picked for text rows whose image field is 1 or 2.
            backgroundbtn2 = Game.Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("menu\\winner");

            backgroundbtn3 = Game.Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("menu\\loser");

            // Glyph font used for the shortcut labels and for the ")" symbol drawn beside the
            // cancel text.
            ToucheXbox = Game.Content.Load<Microsoft.Xna.Framework.Graphics.SpriteFont>("ToucheXbox");

            Font1 = Game.Content.Load<Microsoft.Xna.Framework.Graphics.SpriteFont>("police_menu");
            
        }

        /// <summary>
        /// Does nothing for an empty menu. It only starts the fade-out; Update clears visible
        /// later.
        /// </summary>
        public void HideMenu()
        {
            if (LstMenuItem.Count == 0) return;

            isHiding = true;
        }
        /// <summary>
        /// Does nothing for an empty menu. The scale and alpha are not reset, so reopening a
        /// half-hidden menu continues the animation from its current values.
        /// </summary>
        public void ShowMenu()
        {
            if (LstMenuItem.Count == 0) return;

            texteDefilantScroll = 0;
            if (defaultmenu != "") selectedMenu = LstMenuItem[defaultmenu];
            visible = true;
            isHiding = false;
        }

        /// <summary>
        /// A hidden menu returns at once, so its animation values stay frozen until ShowMenu.
        /// </summary>
        public override void Update(Microsoft.Xna.Framework.GameTime gameTime)
        {
            if (!visible) return;
            float lapsTime = (float)gameTime.ElapsedGameTime.TotalSeconds;

            if (texteDefilant != -1)
            {
                texteDefilantScroll += lapsTime * 100f;
            }

            // Opening raises scale and alpha at 1/0.4 per second, so both are full after 0.4 s. At
            // 60 fps each frame adds about 0.042, about 24 frames in all. The exact test against 1
            // works because the clamp lands on 1.
            if (!isHiding && visible && backgroundScale != 1)
            {
                backgroundScale += lapsTime / 0.4f;
                backgroundAlpha += lapsTime / 0.4f;
                backgroundScale = Microsoft.Xna.Framework.MathHelper.Clamp(backgroundScale, 0, 1f);
                backgroundAlpha = Microsoft.Xna.Framework.MathHelper.Clamp(backgroundAlpha, 0, 1f);
            }
            else
            if (isHiding)
            {
                // Closing shrinks the scale over 0.2 s but fades alpha over 0.3 s. When the scale
                // hits 0 and visible is cleared, alpha is still about 1 - 0.2/0.3 ≈ 0.33, and a
                // later ShowMenu starts from that alpha.
                backgroundScale -= lapsTime / 0.2f;
                backgroundAlpha -= lapsTime / 0.3f;
                backgroundScale = Microsoft.Xna.Framework.MathHelper.Clamp(backgroundScale, 0, 1f);
                backgroundAlpha = Microsoft.Xna.Framework.MathHelper.Clamp(backgroundAlpha, 0, 1f);
                // The equality test works because Clamp stores exactly 0 once the scale would go
                // below it.
                if (backgroundScale == 0)
                {
                    visible = false;
                }
            }
            base.Update(gameTime);
        }

        /// <summary>
        /// true means up, one step backward; false means down, one step forward.
        /// </summary>
        protected  void ChangeSelected(bool AddOrRemove) {
            if(AddOrRemove)
            {
                ChangeSelected(-1);
            }
            else
            {
                ChangeSelected(1);
            }
        }
        /// <summary>
        /// Moves the selection |AddOrRemove| single steps among rows that are menu, enabled and
        /// clickable. A magnitude above 1 is first treated as a page jump and adjusted so that it
        /// wraps past either end.
        /// </summary>
        protected void ChangeSelected(int AddOrRemove)
        {
            bool change = false;
            if (System.Math.Abs(AddOrRemove) > 1)
            {
                int remaining=0;

                bool select = false;
                // Counts the selectable rows after the current one; for example, 2 when the
                // current row is third from last.
                foreach(menuItem ms in LstMenuItem.Values)
                {
                    if (ms.isMenu && ms.enabled && ms.clickable )
                    {
                        if (select) remaining++;
                        if (selectedMenu == ms) select = true;
                    }
                }

                int total = LstMenuItem.Count;
                int after = remaining;
                // total counts every row, text rows included, so remaining is the number of rows
                // before the current one only when all rows are selectable.
                remaining = total - remaining-1;
                int pages = remaining / AddOrRemove;
                int step = System.Math.Abs(AddOrRemove);

                // Forward page past the end. With 10 selectable rows, the current row at index 7
                // and a jump of 3: after=2, remaining=7, pages=2, so AddOrRemove=10-6=4 and the
                // selection moves 7→8→9→0→1.
                if (AddOrRemove > 0 && after < AddOrRemove)
                {
                    AddOrRemove = total - (pages * step);
                }else
                if (AddOrRemove < 0)
                {

                    // total / step is integer division before the float cast, so rest is what is
                    // left after whole pages; 10 rows with step 3 give 10-9=1.
                    int rest = total - (dalvavia.jeux.Truncate((float)(total / step))*step);
                    // Backward page past the start. With 10 rows, step 3 and the current row at
                    // index 1: remaining=1 < 3 and 2 > rest 1, so AddOrRemove=-4 and the selection
                    // moves 1→0→9→8→7.
                    if (remaining < -AddOrRemove)
                    {
                        if (remaining + 1 > rest)
                        {
                            AddOrRemove = -1 * rest - step;
                        }
                        else
                        {
                            AddOrRemove = -1 * rest;
                        }
                    }
                }
            }

            int i = AddOrRemove;
            for (int j = 0; j < System.Math.Abs(i); j++)
            {
                if (AddOrRemove > 0)
                {
                    AddOrRemove--;
                    bool success = false;
                    // Finds the first selectable row after the current one. If the current row is
                    // the last selectable row, success stays true and the next loop wraps to the
                    // first. If the current row is not selectable or is not found, the selection
                    // does not change.
                    foreach (menuItem ms in LstMenuItem.Values)
                    {
                        if (ms.isMenu && ms.enabled && ms.clickable)
                        {
                            if (success)
                            {
                                selectedMenu = ms;
                                success = false;
                                break;
                            }
                            if (selectedMenu == ms)
                            {
                                success = true;
                            }
                        }
                    }
                    if (success)
                    {
                        foreach (menuItem ms in LstMenuItem.Values)
                        {
                            if (ms.isMenu && ms.enabled && ms.clickable)
                            {
                                selectedMenu = ms;
                                break;
                            }
                        }
                    }
                    change = true;
                }
                else
                {
                    AddOrRemove++;
                    // Tracks the last selectable row seen before the current one, matched by Nom.
                    // If the current row is the first selectable row or is not found, first stays
                    // true and the selection wraps to the last selectable row. With no selectable
                    // rows at all, it becomes the blank placeholder.
                    bool first = true;
                    string ultimeNom = "";
                    menuItem ultimeMenu = new menuItem();
                    foreach (menuItem ms in LstMenuItem.Values)
                    {

                        if (ms.isMenu && ms.enabled && ms.clickable)
                        {
                            if (selectedMenu.Nom == ms.Nom && ultimeNom != "")
                            {
                                selectedMenu = ultimeMenu;
                                first = false;
                                break;
                            }
                            ultimeNom = ms.Nom;
                            ultimeMenu = ms;
                        }
                    }
                    if (first)
                    {
                        selectedMenu = ultimeMenu;
                    }
                    change = true;
                }
            }
            // Fires after any step, even when the selection ended on the same row, as with a
            // single selectable row. Only a count of 0 skips the sound and the event.
            if (change)
            {
                if (haveSound)
                    soundEffect.Play();
                if (menuChanged != null)
                    menuChanged(selectedMenu.Texte, selectedMenu.Nom);
            }
        }

        /// <summary>
        /// Draws the texture at its own size, centred on the screen, faded by backgroundAlpha. It
        /// must run inside the sprite batch that Draw opens.
        /// </summary>
        public void ShowImageFond(int screenWidth, int screenHeight)
        {
            if (ImageFond != "" && ImageFondText != null)
            {
                spriteBatch.Draw( ImageFondText, new Microsoft.Xna.Framework.Rectangle(
                    screenWidth / 2,
                    screenHeight / 2,
                    ImageFondText.Width,
                    ImageFondText.Height),
                    null, new Microsoft.Xna.Framework.Graphics.Color(Microsoft.Xna.Framework.Graphics.Color.White, backgroundAlpha), 0, new Microsoft.Xna.Framework.Vector2(ImageFondText.Width / 2, ImageFondText.Height / 2), Microsoft.Xna.Framework.Graphics.SpriteEffects.None, 0.99f);
            }
        }
        /// <summary>
        /// Everything is drawn in one sprite batch. The panel's horizontal placement comes from
        /// decalImg; rows, title and cancel line stack vertically from the anchor point.
        /// </summary>
        public override void Draw(Microsoft.Xna.Framework.GameTime gameTime)
        {
            if (!visible) return;

            spriteBatch.Begin();

            int width = DrawingItfc.Width;
            int height = DrawingItfc.Height;

            int screenWidth = width;
            int screenHeight = height;

            int decalMax = FixedWidth;
            // Distance of the panel from the right edge. It grows with the scale up to 305 plus
            // the margins. With scale 0.5 and zero margins, Convert.ToInt32 rounds 152.5 to the
            // even 152.
            int decalImg = System.Convert.ToInt32(decalMax * backgroundScale) + DrawingItfc.Xmargin + DrawingItfc.Xmargin169 * 2;
            // The scrolling text appears only once the fade is above 0.8. It starts 20 pixels
            // right of the panel's left edge and moves left, and its origin at LineSpacing places
            // its baseline at height - Ymargin.
            if (texteDefilant != -1 && backgroundAlpha > 0.8f)
            {
                string strHS= dalvavia.traductionEngine.getTexte(texteDefilant);
                Microsoft.Xna.Framework.Vector2 posHS=new Microsoft.Xna.Framework.Vector2(screenWidth - texteDefilantScroll - decalImg + 20, height - DrawingItfc.Ymargin);
                spriteBatch.DrawString(Font1, strHS, posHS,
                    Microsoft.Xna.Framework.Graphics.Color.White, 0, new Microsoft.Xna.Framework.Vector2(0, Font1.LineSpacing),
                    1f, Microsoft.Xna.Framework.Graphics.SpriteEffects.None, 1f);
                // Once the text's right end is at or past x = 0, the offset resets so the text
                // loops from the start.
                if (screenWidth - texteDefilantScroll - decalImg + Font1.MeasureString(strHS).X + 20 <= 0)
                {
                    texteDefilantScroll = 0f;
                }
            }
            if (blackScreen)
            {
                spriteBatch.Draw(pixel, new Microsoft.Xna.Framework.Rectangle(
                                 0,
                                 0,
                                 width,
                                 height),
                                 new Microsoft.Xna.Framework.Graphics.Color(Microsoft.Xna.Framework.Graphics.Color.Black, 
                                 backgroundAlpha * 0.5f));
            }
            int x,y;
            if(position==new Microsoft.Xna.Framework.Vector2()){
                x = screenWidth / 2;
                y = screenHeight / 2;
            }else{
             x = (int)position.X;
                y=(int)position.Y;
            }

            // Every row takes one button-texture height. Text rows count too, so they take a slot
            // in the stacking and in the box height.
            float heightSpace = backgroundbtn.Height;
            float heightItems = (heightSpace) * LstMenuItem.Count;
            int indice = 0;
            int XSpace = 15;
            int ArrawSpace = 30;
            int maxWidth = 0;
            foreach (menuItem ms in LstMenuItem.Values)
            {
                // Cursor rows are measured with extra room for the "- " and " +" decorations that
                // align 1 adds.
                if (ms.isCursor) maxWidth = System.Math.Max(maxWidth, (int)Font1.MeasureString(ms.Texte+"+  -").X);
                else
                maxWidth = System.Math.Max(maxWidth, (int)Font1.MeasureString(ms.Texte).X);
            }
            // Adds 15 pixels of padding on each side plus 30 more. The widthBackgroundE version
            // shrinks with the scale, while clamping uses the full size.
            int widthBackground = maxWidth+XSpace*2+30;
            int heightBackground = (int)heightItems + XSpace * 2;
            int widthBackgroundE = (int)(widthBackground * backgroundScale);
            int heightBackgroundE = heightBackground;
            // Each check shifts the anchor by half the box size when that edge would leave the
            // screen. With y=20 and a box 200 high, y moves to 120.
            if (y - heightBackground / 2 < 0)
            {
                y += heightBackground / 2;
            }
            if (x - widthBackground / 2 < 0)
            {
                x += widthBackground / 2;

            }
            if (y + heightBackground / 2 > screenHeight)
            {
                y -= heightBackground / 2;

            }
            if (x + widthBackground / 2 > screenWidth)
            {
                x -= widthBackground / 2;

            }

            ShowImageFond(screenWidth, screenHeight);

            // Vertical strip whose left edge sits at screenWidth - decalImg, so it slides in with
            // the scale. It is as tall as the screen and is anchored on its vertical centre.
            spriteBatch.Draw(background, new Microsoft.Xna.Framework.Rectangle(
                 screenWidth - decalImg,
                 (screenHeight / 2),
                 background.Width,
                 height),
                 null, new Microsoft.Xna.Framework.Graphics.Color(Microsoft.Xna.Framework.Graphics.Color.White, backgroundAlpha), 0, new Microsoft.Xna.Framework.Vector2(0, background.Height / 2), Microsoft.Xna.Framework.Graphics.SpriteEffects.None, 0.99f);

            // A stretched pixel fills decalImg pixels to the right of the strip, behind the button
            // column.
            spriteBatch.Draw(pixel, new Microsoft.Xna.Framework.Rectangle(
            screenWidth - decalImg + background.Width,
            0,
            decalImg,
            height),
            null, new Microsoft.Xna.Framework.Graphics.Color(Microsoft.Xna.Framework.Graphics.Color.White, backgroundAlpha), 0, new Microsoft.Xna.Framework.Vector2(0, 0), Microsoft.Xna.Framework.Graphics.SpriteEffects.None, 0.99f);

            float down = 0;
            // The title is centred on the button column, two line spacings above the first row's
            // centre, in a fixed green faded by alpha.
            if(Titre!=""){
                string strtitre = dalvavia.traductionEngine.getTexte(Titre);
                down = y - heightBackgroundE / 2 + heightSpace / 2 - Font1.LineSpacing *2;
                Microsoft.Xna.Framework.Vector2 pos = new Microsoft.Xna.Framework.Vector2(
                                                                            screenWidth - decalImg + background.Width+backgroundbtn.Width/2,
                                                                            down
                                                                            );
                Microsoft.Xna.Framework.Vector2 m = Font1.MeasureString(strtitre);

                spriteBatch.DrawString(Font1, strtitre, pos, 
                    new Microsoft.Xna.Framework.Graphics.Color(new Microsoft.Xna.Framework.Graphics.Color(130,194,35),backgroundAlpha), 0,
                    new Microsoft.Xna.Framework.Vector2((m.X) / 2, Font1.LineSpacing / 2),
                    1f, Microsoft.Xna.Framework.Graphics.SpriteEffects.None, 1f);
            }
            // Row centre = y - boxHeight/2 + rowHeight/2 + rowHeight*index + 15. With rowHeight
            // 40, three rows (box 150) and y=360, the rows sit at 320, 360 and 400.
            foreach (menuItem ms in LstMenuItem.Values)
            {
                string text = ms.Texte;

                
                float alpha = backgroundAlpha;
                // Disabled rows are drawn at 30% of the current alpha.
                if (!ms.enabled)
                {
                    alpha = backgroundAlpha * 0.3f;
                }
                down = y - heightBackgroundE / 2 + heightSpace / 2 + heightSpace * indice + XSpace;
                // The selected menu row uses the highlighted texture; other menu rows use the
                // normal one, 10 pixels shorter.
                if (ms.isMenu)
                {
                    if (selectedMenu.Nom == ms.Nom)
                    {
                        spriteBatch.Draw(backgroundbtnsel, new Microsoft.Xna.Framework.Rectangle(
                                        screenWidth - decalImg + background.Width,
                                        (int)down,
                                        backgroundbtn.Width,
                                        backgroundbtn.Height),
                                        null,
                                        new Microsoft.Xna.Framework.Graphics.Color(Microsoft.Xna.Framework.Graphics.Color.White, alpha),
                                        0, new Microsoft.Xna.Framework.Vector2(0, backgroundbtn.Height / 2), Microsoft.Xna.Framework.Graphics.SpriteEffects.None, 0.99f);
                    }
                    else
                    {
                        spriteBatch.Draw(backgroundbtn, new Microsoft.Xna.Framework.Rectangle(
                                      screenWidth - decalImg + background.Width,
                                      (int)down,
                                      backgroundbtn.Width,
                                      backgroundbtn.Height - 10),
                                      null,
                                      new Microsoft.Xna.Framework.Graphics.Color(Microsoft.Xna.Framework.Graphics.Color.White, alpha),
                                      0, new Microsoft.Xna.Framework.Vector2(0, backgroundbtn.Height / 2), Microsoft.Xna.Framework.Graphics.SpriteEffects.None, 0.99f);
                    }
                }
                else
                {
                    // For text rows, image -1 draws no backdrop. Other values pick a texture, and
                    // values other than 1 and 2 fall back to the normal button, centred on the
                    // column.
                    Microsoft.Xna.Framework.Graphics.Texture2D img = backgroundbtn;
                    if (ms.image == 1)
                    {
                        img = backgroundbtn2;
                    }else if (ms.image == 2)
                    {
                        img = backgroundbtn3;
                    }
                    if (ms.image != -1)
                    {
                        spriteBatch.Draw(img, new Microsoft.Xna.Framework.Rectangle(
                                                          screenWidth - decalImg + background.Width + backgroundbtn.Width / 2 - img.Width / 2,
                                                          (int)down,
                                                          img.Width,
                                                          img.Height),
                                                          null,
                                                          new Microsoft.Xna.Framework.Graphics.Color(Microsoft.Xna.Framework.Graphics.Color.White, alpha),
                                                          0, new Microsoft.Xna.Framework.Vector2(0, img.Height / 2), Microsoft.Xna.Framework.Graphics.SpriteEffects.None, 0.99f);
                    }
                }
                // The shortcut glyph is scaled so its width equals the font's line spacing, and it
                // is drawn left of the panel by half the scaled box width minus 15. It also resets
                // ArrawSpace, which carries over to later rows in this frame.
                if (ms.ToucheRaccourci != "")
                {
                    Microsoft.Xna.Framework.Vector2 m2 = ToucheXbox.MeasureString(ms.ToucheRaccourci);
                    float scale = (Font1.LineSpacing / m2.X);

                    float decalTouche = (widthBackgroundE / 2) - XSpace;
                    Microsoft.Xna.Framework.Vector2 pos2 = new Microsoft.Xna.Framework.Vector2(screenWidth - decalImg - decalTouche,
                                                        down);
                    ArrawSpace = XSpace + (int)(m2.X*scale);
                    Microsoft.Xna.Framework.Vector2 orig2 = new Microsoft.Xna.Framework.Vector2(m2.X / 2, m2.Y / 2 * backgroundScale);
                    spriteBatch.DrawString(ToucheXbox, ms.ToucheRaccourci, pos2,
                            new Microsoft.Xna.Framework.Graphics.Color(Microsoft.Xna.Framework.Graphics.Color.White, backgroundAlpha), 0,
                            orig2,
                            backgroundScale*scale,
                            Microsoft.Xna.Framework.Graphics.SpriteEffects.None, 1f);

                }

                // Menu rows default to mid grey, the selected row to dark grey, and text rows to
                // black. Items with personal colours use StdColor or SelColor instead. The row
                // alpha is applied afterwards.
                Microsoft.Xna.Framework.Graphics.Color color = new Microsoft.Xna.Framework.Graphics.Color(146, 146, 146);
                if (ms.hasPersonalColor)
                {
                    color = ms.StdColor;
                }

                if (selectedMenu.Nom == ms.Nom)
                {
                    if (ms.hasPersonalColor)
                    {
                        color = ms.SelColor;
                    }
                    else
                    {
                        color = new Microsoft.Xna.Framework.Graphics.Color(69, 69, 69);
                    }
                }
                else if (!ms.isMenu)
                {
                    if (ms.hasPersonalColor)
                    {
                        color = ms.StdColor;
                    }
                    else
                    {
                        color = Microsoft.Xna.Framework.Graphics.Color.Black;
                    }
                }

                color = new Microsoft.Xna.Framework.Graphics.Color(color, alpha);

                Microsoft.Xna.Framework.Vector2 pos;
                if (ms.isMenu)
                {
                    switch(align){
                        case 0:
                            // For "label|value", the label is translated with a space added and
                            // the value is drawn untranslated in white, the pair centred together.
                            // Label 60 wide and value 40 wide: decal=50 puts the label at -50..+10
                            // and dec=-10 starts the value at +10.
                            pos = new Microsoft.Xna.Framework.Vector2(screenWidth - decalImg + background.Width + backgroundbtn.Width / 2,
                                                                 down);
                            if (text.Contains('|'))
                            {
                                string texteR = text.Substring(text.IndexOf('|') + 1).Trim();
                                text = dalvavia.traductionEngine.getTexte(text.Substring(0, text.IndexOf('|')).Trim()) +" ";

                                float decal = (Font1.MeasureString(text).X + Font1.MeasureString(texteR).X) / 2;
                                float dec = decal - Font1.MeasureString(text).X;

                                spriteBatch.DrawString(Font1, text, pos, color, 0,
                                    new Microsoft.Xna.Framework.Vector2(decal, Font1.LineSpacing / 2),
                                                1f, Microsoft.Xna.Framework.Graphics.SpriteEffects.None, 1f);
                                color = new Microsoft.Xna.Framework.Graphics.Color(Microsoft.Xna.Framework.Graphics.Color.White, alpha);
                                spriteBatch.DrawString(Font1, texteR, pos, color, 0,
                                    new Microsoft.Xna.Framework.Vector2(dec, Font1.LineSpacing / 2),
                                                1f, Microsoft.Xna.Framework.Graphics.SpriteEffects.None, 1f);
                            }
                            else
                            {
                                text = dalvavia.traductionEngine.getTexte(text);
                                spriteBatch.DrawString(Font1, text, pos, color, 0, new Microsoft.Xna.Framework.Vector2(Font1.MeasureString(text).X / 2, Font1.LineSpacing / 2),
                                                1f, Microsoft.Xna.Framework.Graphics.SpriteEffects.None, 1f);
                            }
                            break;
                        case 1:
                            // Left-aligned at the box's left edge plus ArrawSpace and scaled with
                            // the slide. The value's negative origin equal to the label width
                            // places it right after the label; that offset is scaled as well. Only
                            // align 1 adds the "- v +" cursor decoration.
                            pos = new Microsoft.Xna.Framework.Vector2(x - widthBackgroundE / 2 + ArrawSpace,
                                                                 down);

                            if (text.Contains('|'))
                            {
                                string texteR = text.Substring(text.IndexOf('|') + 1).Trim();
                                if (ms.isCursor)
                                {
                                    texteR = "- " + texteR + " +";
                                }
                                text = dalvavia.traductionEngine.getTexte(text.Substring(0, text.IndexOf('|')).Trim()) + " ";

                                pos = new Microsoft.Xna.Framework.Vector2(x - widthBackgroundE / 2 + ArrawSpace,
                                                                 pos.Y);

                                spriteBatch.DrawString(Font1, text, pos, color, 0,
                                   new Microsoft.Xna.Framework.Vector2(0, Font1.LineSpacing / 2),
                                                backgroundScale, Microsoft.Xna.Framework.Graphics.SpriteEffects.None, 1f);
                                pos = new Microsoft.Xna.Framework.Vector2(x - widthBackgroundE / 2 + ArrawSpace,
                                                             pos.Y);
                                color = new Microsoft.Xna.Framework.Graphics.Color(Microsoft.Xna.Framework.Graphics.Color.White, alpha);
                                spriteBatch.DrawString(Font1, texteR, pos, color, 0,
                                    new Microsoft.Xna.Framework.Vector2(-Font1.MeasureString(text).X, Font1.LineSpacing / 2),
                                                backgroundScale, Microsoft.Xna.Framework.Graphics.SpriteEffects.None, 1f);
                            }
                            else
                            {
                                spriteBatch.DrawString(Font1, dalvavia.traductionEngine.getTexte(text), pos, color, 0,
                                    new Microsoft.Xna.Framework.Vector2(0, Font1.LineSpacing / 2),
                                                backgroundScale, Microsoft.Xna.Framework.Graphics.SpriteEffects.None, 1f);
                            }
                            break;
                    }
                    

                }
                else
                {
                    // Text rows show words only when their text contains ':'. The translated label
                    // starts 12 pixels inside the image's left edge, and the untranslated value is
                    // right-aligned 20 pixels inside its right edge.
                    if (text.Contains(':'))
                    {
                        Microsoft.Xna.Framework.Graphics.Texture2D img = backgroundbtn;
                        if (ms.image == 1)
                        {
                            img = backgroundbtn2;
                        }
                        else if (ms.image == 2)
                        {
                            img = backgroundbtn3;
                        }
                        pos = new Microsoft.Xna.Framework.Vector2(screenWidth - decalImg + background.Width + backgroundbtn.Width / 2,
                                                                 down);

                        string texteR = text.Substring(text.IndexOf(':') + 1).Trim();
                        text = dalvavia.traductionEngine.getTexte(text.Substring(0, text.IndexOf(':')).Trim()) + " ";

                        // The image width picks the text span even when image is -1, in which case
                        // the normal button width is used.
                        float dec = -img.Width / 2 + 12;

                        spriteBatch.DrawString(Font1, text, new Microsoft.Xna.Framework.Vector2(pos.X + dec, pos.Y), color, 0,
                                        new Microsoft.Xna.Framework.Vector2(0, Font1.LineSpacing / 2),
                                                    1f, Microsoft.Xna.Framework.Graphics.SpriteEffects.None, 1f);
                        spriteBatch.DrawString(Font1, texteR, new Microsoft.Xna.Framework.Vector2(pos.X + img.Width / 2 - 20, pos.Y), color, 0,
                                            new Microsoft.Xna.Framework.Vector2( Font1.MeasureString(texteR).X, Font1.LineSpacing / 2),
                                                        1f, Microsoft.Xna.Framework.Graphics.SpriteEffects.None, 1f);
                    }
                }
                // The index advances for every row, so text rows without ':' still leave an empty
                // slot.
                indice += 1;
            }
            if (HaveCancel)
            {
                // down still holds the last row's centre, or the title's line if there are no
                // rows, so the cancel line sits two line spacings below it.
                down += Font1.LineSpacing*2;
                string strRetour = dalvavia.traductionEngine.getTexte(Retour);
                Microsoft.Xna.Framework.Vector2 m2 = Font1.MeasureString(strRetour);
                Microsoft.Xna.Framework.Vector2 m3 = ToucheXbox.MeasureString(")");
                // The ")" glyph at half size and the green cancel text sit side by side around the
                // panel's centre, screenWidth + 305/2 - decalImg, so they slide with the panel.
                Microsoft.Xna.Framework.Vector2 pos = new Microsoft.Xna.Framework.Vector2(screenWidth + decalMax / 2 - decalImg - m3.X / 2,
                                                                    down
                                                                    );
                spriteBatch.DrawString(ToucheXbox, ")", pos,
                        new Microsoft.Xna.Framework.Graphics.Color(Microsoft.Xna.Framework.Graphics.Color.White, backgroundAlpha), 0,
                        new Microsoft.Xna.Framework.Vector2((m3.X) / 2, ToucheXbox.LineSpacing / 2),
                        0.5f, Microsoft.Xna.Framework.Graphics.SpriteEffects.None, 1f);

                pos = new Microsoft.Xna.Framework.Vector2(screenWidth + decalMax / 2 - decalImg + m3.X / 2,
                                                                down
                                                                );
                spriteBatch.DrawString(Font1, strRetour, pos,
                    new Microsoft.Xna.Framework.Graphics.Color(new Microsoft.Xna.Framework.Graphics.Color(130, 194, 35), backgroundAlpha), 0,
                    new Microsoft.Xna.Framework.Vector2((m2.X) / 2, Font1.LineSpacing / 2),
                                1f, Microsoft.Xna.Framework.Graphics.SpriteEffects.None, 1f);
            }

            // Drawn inside the same batch, after the rows, with the fixed panel width.
            ShowScore(decalMax);

            spriteBatch.End();
            base.Draw(gameTime);
        }

        /// <summary>
        /// When the high-score flag is set, draws the language-specific score sprite centred in the
        /// area left of the panel. Two values are right-aligned at fixed offsets from the sprite's
        /// top-left: 341 across, and 117 and 153 down.
        /// </summary>
        public void ShowScore(int decalMax)
        {
            if (dalvavia.ActualGame.showHightScore)
            {
                Microsoft.Xna.Framework.Graphics.Texture2D spr = DrawingItfc.sprites["score-" + dalvavia.traductionEngine.Langue];

                spriteBatch.Draw(spr, new Microsoft.Xna.Framework.Rectangle(
                                                      (DrawingItfc.Width - decalMax)/2 + DrawingItfc.Xmargin- DrawingItfc.Xmargin169,
                                                      DrawingItfc.Height / 2,
                                                      spr.Width,
                                                      spr.Height),
                                                      null,
                                                      new Microsoft.Xna.Framework.Graphics.Color(Microsoft.Xna.Framework.Graphics.Color.White, backgroundAlpha),
                                                      0, new Microsoft.Xna.Framework.Vector2(spr.Width / 2, spr.Height / 2), Microsoft.Xna.Framework.Graphics.SpriteEffects.None, 0.99f);

                   
                string score = dalvavia.ActualGame.scoreSolo.ToString();
                Microsoft.Xna.Framework.Vector2 pos2 = new Microsoft.Xna.Framework.Vector2((DrawingItfc.Width - decalMax)/2 + DrawingItfc.Xmargin - DrawingItfc.Xmargin169-spr.Width / 2+ 341,
                                                                          (DrawingItfc.Height / 2) - spr.Height / 2 +117);
                spriteBatch.DrawString(Font1, score, pos2, Microsoft.Xna.Framework.Graphics.Color.Black, 0, new Microsoft.Xna.Framework.Vector2(Font1.MeasureString(score).X, Font1.LineSpacing / 2),
                                            1f, Microsoft.Xna.Framework.Graphics.SpriteEffects.None, 1f);

                score = dalvavia.ActualGame.scoreClef;
                pos2 = new Microsoft.Xna.Framework.Vector2((DrawingItfc.Width - decalMax)/2 + DrawingItfc.Xmargin - DrawingItfc.Xmargin169 - spr.Width / 2 + 341,
                                                                            (DrawingItfc.Height / 2) - spr.Height / 2 + 153);
                spriteBatch.DrawString(Font1, score, pos2, Microsoft.Xna.Framework.Graphics.Color.Black, 0, new Microsoft.Xna.Framework.Vector2(Font1.MeasureString(score).X, Font1.LineSpacing / 2),
                                            1f, Microsoft.Xna.Framework.Graphics.SpriteEffects.None, 1f);
            }
        }
    }
}
