/*
 * Runs an XNA game. It builds the shared drawing interface, music, a bottom message bar, two logos
 * and a set of sliding menus as components, then sends controller and keyboard input either to
 * whichever menu is visible or to the players of the running jeux. The logos lead into a startup
 * step that takes the main controller from the first Start press, waits for a matching signed-in
 * profile and a storage device, and then loads a dot-separated config holding language, unlocked
 * solo level and two best scores. Each active frame, Update polls the controllers, counts down
 * vibrations and advances the game. It then turns losers and winners into lost lives, explosions,
 * level changes or end menus. Every menu selection arrives in MenuGeneralClick, which switches
 * menus by item name and starts games through dalvavia.ActualGame and jeux.launch.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Storage;

using dalvavia;
using ProjectMercury;
using ProjectMercury.Renderers;
using welneza;
namespace welneza
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public class gamewinxna : Microsoft.Xna.Framework.Game
    {
        /// <summary>
        /// Bottom-of-screen message component. The constructor gives it DrawOrder 120 and also
        /// hands it to the music component.
        /// </summary>
        MessageEcran MessageBasEcran;
        GraphicsDeviceManager graphics;
        SpriteBatch spriteBatch;
        /// <summary>
        /// The running game. The constructor publishes the same object as dalvavia.ActualGame.jeux.
        /// Its playing flag gates jumping, joining, pausing and particle updates in this class.
        /// </summary>
        public jeux j;
        /// <summary>
        /// Shared drawing interface, passed to every menu and to jeux. Update and Draw also read
        /// screen size, margins, sounds and the per-controller vibration timers from it.
        /// </summary>
        public dalvavia.DrawingInterface DrawingItfc;

        musique Musique;
        /// <summary>
        /// logo_ptpgame stays null until the first logo finishes; LogoOutNordetix creates it then.
        /// </summary>
        afficheur_logo logo_ptpgame, logo_nordetix;
        Slidingmenu finmultiCrMenu;
        Slidingmenu finmultiCoMenu;
        Slidingmenu pauseMenu;
        Slidingmenu statMenu;
        Slidingmenu multiMenu;
        Slidingmenu finSoloMenu;
        Slidingmenu startMenu;
        Slidingmenu optionMenu;
        Slidingmenu langueMenu;
        Slidingmenu soloMenu;
        /// <summary>
        /// Level-select menu with one item per solo level from 1 to 30, named launch_solo_N.
        /// </summary>
        SlidingmenuNiveau selNiveauMenu;
        /// <summary>
        /// Set when opening the marketplace failed. The next sign-in of the main controller's
        /// profile retries the marketplace and clears the flag.
        /// </summary>
        bool showMarketPlace = false;

        //cette variable definit si oui ou non la premiere fois qu'on charge le jeu on doit afficher le menu langue
        bool first = true;

        /// <summary>
        /// One explosion effect per player slot, indexed by joueur.id, so player ids must stay
        /// below the array length of 4.
        /// </summary>
        ParticleEffect[] effectExplosion;

        Renderer particleRenderer;

        /// <summary>
        /// While true, presses of A are dropped until A is released, because BoutonUp clears it. It
        /// is set when a jump was held as a menu opened or play resumed, so the held button does
        /// not also pick a menu item or start a jump.
        /// </summary>
        bool ignoreKey = false;
        /// <summary>
        /// Source of controller and keyboard events. Update polls it for four pads every active
        /// frame.
        /// </summary>
        public controleur manette1;
        /// <summary>
        /// Set after LogoOut opens the sign-in guide. Update clears it once the guide closes and
        /// then retries loading the config.
        /// </summary>
        bool WaitingForSignin;

        //0 = 1 ; 1 = 2 ... 29 = 30
        int niveauSolo;
        /// <summary>
        /// Best cooperation score, stored as the fourth field of the config file.
        /// </summary>
        int scoreMulti;

        /// <summary>
        /// Asks loadConfig to show the language menu on failure, or the start menu on success, once
        /// a delayed sign-in or storage choice completes. loadConfig clears it after showing one of
        /// them.
        /// </summary>
        bool showLangueMenu;

        /// <summary>
        /// Storage device for the config file. Null means none has been chosen yet or the main
        /// profile signed out; loadConfig and saveConfig then open the selector.
        /// </summary>
        StorageDevice device;
        /// <summary>
        /// Builds every component up front. Items added to Components are updated and drawn by the
        /// Game base class along with this class's own Update and Draw.
        /// </summary>
        public gamewinxna()
        {
            graphics = new GraphicsDeviceManager(this);

            Content.RootDirectory = "Content";


            // First logo. When it ends, LogoOutNordetix, hooked in LoadContent, replaces it with
            // the second logo.
            logo_nordetix = new afficheur_logo(this, "nordetix", 3f, 1f, 2f, "");
            Components.Add(logo_nordetix);

            DrawingItfc = new dalvavia.DrawingInterface(this);
            Components.Add(DrawingItfc);

            MessageBasEcran = new MessageEcran(this);
            MessageBasEcran.DrawOrder = 120;
            MessageBasEcran.position = 2;
            Components.Add(MessageBasEcran);
            //on joue la muzik
            Musique = new musique(this, MessageBasEcran);
            Components.Add(Musique);




            // Full screen with a 720-line back buffer. The width is 1280 on 16:9 and 960
            // otherwise, so the other case keeps a 4:3 shape (960 / 720 = 4/3).
            graphics.IsFullScreen = true;
            if (DrawingItfc.is16_9())
            {
                graphics.PreferredBackBufferWidth = 1280;
                graphics.PreferredBackBufferHeight = 720;
            }
            else
            {
                graphics.PreferredBackBufferWidth = 960;
                graphics.PreferredBackBufferHeight = 720;
            }

            // Each menu is a separate component. ShowMenu and HideMenu decide which one is on
            // screen, and the input handlers below act on the first visible one in their fixed
            // order.
            startMenu = new Slidingmenu(this, DrawingItfc, "Accueil");
            startMenu.texteDefilant = 0;
            Components.Add(startMenu);

            finmultiCrMenu = new Slidingmenu(this, DrawingItfc, "Resultat");
            Components.Add(finmultiCrMenu);

            finmultiCoMenu = new Slidingmenu(this, DrawingItfc, "Victoire !");
            Components.Add(finmultiCoMenu);

            multiMenu = new Slidingmenu(this, DrawingItfc, "Multijoueur");
            Components.Add(multiMenu);

            optionMenu = new Slidingmenu(this, DrawingItfc, "Option");
            Components.Add(optionMenu);

            langueMenu = new Slidingmenu(this, DrawingItfc, "Langue");
            Components.Add(langueMenu);

            soloMenu = new Slidingmenu(this, DrawingItfc, "Mode Solo");
            Components.Add(soloMenu);

            // Level select gets a cancel entry; in BoutonPressed, B returns from it to soloMenu.
            selNiveauMenu = new SlidingmenuNiveau(this, DrawingItfc, "Entrainement");
            selNiveauMenu.Retour = "Retour";
            selNiveauMenu.HaveCancel = true;
            Components.Add(selNiveauMenu);

            finSoloMenu = new Slidingmenu(this, DrawingItfc, "Victoire !");
            Components.Add(finSoloMenu);

            pauseMenu = new Slidingmenu(this, DrawingItfc, "Pause");
            Components.Add(pauseMenu);

            statMenu = new Slidingmenu(this, DrawingItfc, "Record");
            Components.Add(statMenu);

            // The particle renderer draws through the same graphics device manager; its content is
            // loaded in LoadContent.
            particleRenderer = new SpriteBatchRenderer
            {
                GraphicsDeviceService = graphics
            };

            // Fills each slot with an empty effect so the array holds no nulls before LoadContent
            // replaces each entry with the loaded explosion.
            effectExplosion = new ParticleEffect[4];
            for(int i=0;i<effectExplosion.Length;i++)     {
                effectExplosion[i] = new ParticleEffect();
            }

            if (Guide.IsTrialMode)
            {
                DoTrialMode();
            }

            ///jeu
            j = new jeux(DrawingItfc);
            // Other code reaches the running game through this static reference.
            dalvavia.ActualGame.jeux = j;
        }

        public void DoTrialMode()
        {
        }

        /// <summary>
        /// Allows the game to perform any initialization it needs to before starting to run.
        /// This is where it can query for any required services and load any non-graphic
        /// related content.  Calling base.Initialize will enumerate through any components
        /// and initialize them as well.
        /// </summary>
        protected override void Initialize()
        {
            // Guide and SignedInGamer, used throughout this class, rely on the gamer services
            // component. It is added before base.Initialize so it is initialized with the other
            // components.
            Components.Add(new GamerServicesComponent(this));

            // Handlers receive key strings with the controller number as the first character and
            // the button name after it, e.g. "2Start" for Start on controller 2.
            manette1 = new controleur();
            manette1.ConnectedManetteEvent += ConnectedManette;
            manette1.DisconnectedManetteEvent += DisconnectedManette;
            manette1.BoutonDownEvent += BoutonDown;
            manette1.BoutonUpEvent += BoutonUp;
            manette1.BoutonPressedEvent += BoutonPressed;
            manette1.KeyboardPressedEvent += KeyboardPressed;

            base.Initialize();
        }

        /// <summary>
        /// Frees the player slot bound to the disconnected controller by setting playerManette to
        /// -1. During play, any controller can then take that slot with Start. Only the first
        /// matching player is freed.
        /// </summary>
        public void DisconnectedManette(int idPlayer)
        {
            if (j.Joueur != null)
            {
                foreach (dalvavia.joueur p in j.Joueur)
                {
                    if (idPlayer == p.playerManette)
                    {
                        p.playerManette = -1;
                        return;
                    }
                }

            }
            return;
        }

        public void ConnectedManette(int idPlayer)
        {


            return;
        }


        /// <summary>
        /// Marks the jump button as held for the player bound to the pressing controller. Only the
        /// first character of the key is parsed as the controller, so "3A" means controller 3 and
        /// button A. Nothing happens when the game is not playing or while ignoreKey is set.
        /// </summary>
        public void BoutonDown(string key)
        {
            if (j.playing && key.Substring(1) == "A" && !ignoreKey)
            {
                //peut etre amélioré pour optimiser le temps de réponse en memorisant l'objet joueur directement (car je le parcour 2x, pour identifier
                // et pour faire l'action...
                //on parcoure 1x !!!!!!!!
                foreach (dalvavia.joueur p in j.Joueur)
                {
                    if (p.playerManette == Convert.ToInt16(key.Substring(0, 1)))
                    {
                        p.sauteEnfonce = true;
                        return;
                    }
                }
            }
            return;
        }
        public void BoutonUp(string key)
        {
            // Releasing A on any controller ends the ignore period, so the next press of A counts
            // again.
            if (ignoreKey && key.Substring(1) == "A")
            {
                ignoreKey = false;
            }
            // The held flag is cleared even on the same release that just ended ignoreKey, so the
            // jump state never stays stuck on.
            if (j.playing && key.Substring(1) == "A")
            {
                //peut etre amélioré pour optimiser le temps de réponse en memorisant l'objet joueur directement (car je le parcour 2x, pour identifier
                // et pour faire l'action...
                //on parcoure 1x !!!!!!!!
                foreach (dalvavia.joueur p in j.Joueur)
                {
                    if (p.playerManette == Convert.ToInt16(key.Substring(0, 1)))
                    {
                        p.sauteEnfonce = false;
                        return;
                    }
                }
            }
            return;
        }

        /// <summary>
        /// Handles a completed button press. Until a main controller exists, only Start counts: it
        /// makes the pressing controller the main one and runs LogoOut, even if logos are still
        /// showing. After that, presses from the main controller or the pausing controller go to
        /// the first visible menu in a fixed priority. During play, Start either joins a free
        /// player slot or pauses for a controller that is already bound.
        /// </summary>
        public void BoutonPressed(string key)
        {
            // No game input is taken while the system guide is over the screen.
            if (Guide.IsVisible) return;
            //on verifie si on a assigné les controles de la manette principale
            if (dalvavia.ActualGame.playerMainControler == -1)
            {
                // Only the first Start press gets here; e.g. "2Start" stores 2 as the main
                // controller.
                if (key.Substring(1) == "Start")
                {
                    dalvavia.ActualGame.playerMainControler = Convert.ToInt16(key.Substring(0, 1));
                    LogoOut();
                }
                return;
            }

            //on ignore le A car on vient peut etre de crever pour.....
            if (ignoreKey && key.Substring(1) == "A") return;

            // e.g. "2B" gives 2.
            int idPlayer = Convert.ToInt16(key.Substring(0, 1));
            // Only these two controllers drive menus. playerMain holds the controller that paused
            // the game and is reset to -1 on resume.
            if (idPlayer == dalvavia.ActualGame.playerMainControler || idPlayer == dalvavia.ActualGame.playerMain)
            {
                if (pauseMenu.visible)
                {
                    // B from either driving controller closes the pause menu and resumes play.
                    // Unlike the "reprendre" item, this path does not check held jumps.
                    if (key != dalvavia.ActualGame.playerMain.ToString() + "B" && key != dalvavia.ActualGame.playerMainControler.ToString() + "B")
                    {
                        pauseMenu.BoutonPressed(key);
                    }
                    else
                    {
                        pauseMenu.HideMenu();
                        dalvavia.ActualGame.playerMain = -1;
                        j.playing = true;
                    }

                }
                else if (finmultiCoMenu.visible)
                {
                    // End screens, the language menu and the start menu have no B shortcut; their
                    // own items lead back.
                    finmultiCoMenu.BoutonPressed(key);
                }
                else if (finmultiCrMenu.visible)
                {

                    finmultiCrMenu.BoutonPressed(key);

                }
                else if (multiMenu.visible)
                {
                    if (key != dalvavia.ActualGame.playerMain.ToString() + "B" && key != dalvavia.ActualGame.playerMainControler.ToString() + "B")
                    {
                        multiMenu.BoutonPressed(key);
                    }
                    else
                    {
                        multiMenu.HideMenu();
                        startMenu.ShowMenu();
                    }

                }
                else if (statMenu.visible)
                {
                    if (key != dalvavia.ActualGame.playerMain.ToString() + "B" && key != dalvavia.ActualGame.playerMainControler.ToString() + "B")
                    {
                        statMenu.BoutonPressed(key);
                    }
                    else
                    {
                        statMenu.HideMenu();
                        optionMenu.ShowMenu();
                    }
                }
                else if (finSoloMenu.visible)
                {
                    finSoloMenu.BoutonPressed(key);
                }
                else if (soloMenu.visible)
                {
                    if (key != dalvavia.ActualGame.playerMain.ToString() + "B" && key != dalvavia.ActualGame.playerMainControler.ToString() + "B")
                    {
                        soloMenu.BoutonPressed(key);
                    }
                    else
                    {
                        soloMenu.HideMenu();
                        startMenu.ShowMenu();
                    }

                }
                else if (optionMenu.visible)
                {
                    if (key != dalvavia.ActualGame.playerMain.ToString() + "B" && key != dalvavia.ActualGame.playerMainControler.ToString() + "B")
                    {
                        optionMenu.BoutonPressed(key);
                    }
                    else
                    {
                        optionMenu.HideMenu();
                        startMenu.ShowMenu();
                    }

                }
                else if (langueMenu.visible)
                {
                    langueMenu.BoutonPressed(key);
                }
                else if (startMenu.visible)
                {
                    startMenu.BoutonPressed(key);
                }
                else if (selNiveauMenu.visible)
                {
                    if (key != dalvavia.ActualGame.playerMain.ToString() + "B" && key != dalvavia.ActualGame.playerMainControler.ToString() + "B")
                    {
                        selNiveauMenu.BoutonPressed(key);
                    }
                    else
                    {
                        selNiveauMenu.HideMenu();
                        soloMenu.ShowMenu();
                    }
                }

            }

            if (j.playing && !pauseMenu.visible)
            {
                controleur.GetPIPlayerNumber(idPlayer);
                bool newPlayer = false;
                //verifie si on demande le démarrage d'un joueur
                if (key.Substring(1) == "Start")
                {
                    // Start during play. The first pass looks for this controller among the
                    // players. newPlayer turns true when a free slot (-1) is seen, but finding the
                    // controller already bound sets isJoined, clears newPlayer and stops the
                    // search.
                    bool isJoined = false;
                    foreach (dalvavia.joueur p in j.Joueur)
                    {
                        if (p.playerManette == -1)
                        {
                            newPlayer = true;
                        }
                        if (idPlayer == p.playerManette)
                        {
                            isJoined = true;
                            newPlayer = false;
                            break;
                        }
                    }
                    // Example: slot 0 is bound to controller 1 and slot 1 is free. Start from
                    // controller 2 takes slot 1 with its start counter at 3; Start from controller
                    // 1 opens the pause menu instead.
                    if (!isJoined)
                    {
                        if (newPlayer)
                        {
                            foreach (dalvavia.joueur p in j.Joueur)
                            {
                                if (p.playerManette == -1)
                                {
                                    p.playerManette = idPlayer;
                                    p.sauteEnfonce = false;
                                    p.StartCompteur = 3f;
                                    // In a one-slot game, the joining controller also becomes the
                                    // main controller.
                                    if (j.Joueur.Length == 1) dalvavia.ActualGame.playerMainControler = idPlayer;

                                    break;
                                }
                            }
                        }
                    }
                    // Not a join. If this controller is bound, it pauses the game and becomes
                    // playerMain so its B can resume. A controller that is neither bound nor able
                    // to join changes nothing.
                    if (!newPlayer)
                    {
                        foreach (dalvavia.joueur p in j.Joueur)
                        {
                            if (idPlayer == p.playerManette)
                            {
                                dalvavia.ActualGame.playerMain = idPlayer;
                                j.playing = false;
                                pauseMenu.ShowMenu();
                                return;
                            }
                        }

                    }


                }

            }

        }

        /// <summary>
        /// Sends keyboard keys to the first visible menu. The order differs slightly from
        /// BoutonPressed (finmultiCrMenu is checked before finmultiCoMenu), there is no B shortcut
        /// and no guide check, and nothing reaches the game while no menu is shown.
        /// </summary>
        public void KeyboardPressed(string key)
        {
            if (pauseMenu.visible)
            {
                pauseMenu.KeyboardPressed(key);
            }
            else if (finmultiCrMenu.visible)
            {
                finmultiCrMenu.KeyboardPressed(key);
            }
            else if (finmultiCoMenu.visible)
            {
                finmultiCoMenu.KeyboardPressed(key);
            }
            else if (multiMenu.visible)
            {
                multiMenu.KeyboardPressed(key);
            }
            else if (statMenu.visible)
            {
                statMenu.KeyboardPressed(key);
            }
            else if (finSoloMenu.visible)
            {
                finSoloMenu.KeyboardPressed(key);
            }
            else if (soloMenu.visible)
            {
                soloMenu.KeyboardPressed(key);
            }
            else if (optionMenu.visible)
            {
                optionMenu.KeyboardPressed(key);
            }
            else if (langueMenu.visible)
            {
                langueMenu.KeyboardPressed(key);
            }
            else if (startMenu.visible)
            {
                startMenu.KeyboardPressed(key);
            }
            else if (selNiveauMenu.visible)
            {
                selNiveauMenu.KeyboardPressed(key);
            }
        }

        /// <summary>
        /// LoadContent will be called once per game and is the place to load
        /// all of your content.
        /// </summary>
        protected override void LoadContent()
        {
            // Create a new SpriteBatch, which can be used to draw textures.
            spriteBatch = new SpriteBatch(GraphicsDevice);

            //Loading effects
            for (int i = 0; i < effectExplosion.Length; i++)
            {
                // Each slot gets the explosion asset and is loaded and initialised here, before
                // Update triggers it or Draw renders it.
                effectExplosion[i] = Content.Load<ParticleEffect>("particule\\BasicExplosion");
                effectExplosion[i].LoadContent(Content);
                effectExplosion[i].Initialise();
            }
            // The renderer needs its content before the first RenderEffect in Draw.
            particleRenderer.LoadContent(Content);

            //creation du menu
            menuItem m;

            //menu accueil (demarrage)
            m = new menuItem("Mode Solo", "solo");
            // The second argument of each item is the command name that MenuGeneralClick switches
            // on. "Retour" items reuse names such as startmenu or option so that choosing them
            // goes back.
            startMenu.AddMenuItem(m, true);

            m = new menuItem("Mode Multijoueur", "multi");
            startMenu.AddMenuItem(m);
            m = new menuItem("Option", "option");
            startMenu.AddMenuItem(m);

            m = new menuItem("Quitter", "end");
            startMenu.AddMenuItem(m);
            
            //selection de niveau
            m = new menuItem("1", "launch_solo_1",true);
            // Only level 1 is built with a third argument of true. Levels 2 to 30 start with false
            // until updateNiveau switches them on from niveauSolo.
            selNiveauMenu.AddMenuItem(m);
            for (int i = 2; i <=30; i++)
            {
                string s = i.ToString();
                m = new menuItem(s, "launch_solo_" + i.ToString(),false);
                selNiveauMenu.AddMenuItem(m);
            }

            //langue
            m = new menuItem("Francais", "0");
            // Language items are named "0" and "1"; MenuGeneralClick converts the name into
            // traductionEngine.Langue.
            langueMenu.AddMenuItem(m);
            m = new menuItem("English", "1");
            langueMenu.AddMenuItem(m);

            //menu multi
            m = new menuItem("Mode Survie", "multichrono");
            multiMenu.AddMenuItem(m);
            m = new menuItem("Mode Cooperation", "multicoop");
            multiMenu.AddMenuItem(m);
            m = new menuItem("Retour", "startmenu");
            multiMenu.AddMenuItem(m);


            //Fin mode chrono
            m = new menuItem("", "j1");
            // Text lines j1 and j2 are filled in by ShowFinVoletMultiChrono before this menu is
            // shown.
            m.image = 1;
            finmultiCrMenu.AddMenuItemText(m);
            m = new menuItem("", "j2");
            m.image = 2;
            finmultiCrMenu.AddMenuItemText(m);

            m = new menuItem("Recommencer", "multichrono");
            finmultiCrMenu.AddMenuItem(m);
            m = new menuItem("Retour", "startmenu");
            finmultiCrMenu.AddMenuItem(m);

            //Stats
            m = new menuItem("Mode Solo: 0", "score_solo");
            // The "record" case rewrites these two text lines with translated labels and current
            // scores before the menu opens.
            m.image = -1;
            statMenu.AddMenuItemText(m);

            m = new menuItem("Mode Cooperation: 0", "score_coop");
            m.image = -1;
            statMenu.AddMenuItemText(m);

            m = new menuItem("Retour", "option");
            statMenu.AddMenuItem(m);

            //fin mode coop
            m = new menuItem("", "score");
            // The score line is filled in by ShowFinVoletMulti.
            m.image = 1;
            finmultiCoMenu.AddMenuItemText(m);

            m = new menuItem("Recommencer", "multicoop");
            finmultiCoMenu.AddMenuItem(m);
            m = new menuItem("Retour", "startmenu");
            finmultiCoMenu.AddMenuItem(m);

            //menu mode solo
            m = new menuItem("Lancer partie", "launchSolo");
            soloMenu.AddMenuItem(m);
            m = new menuItem("Entrainement", "training");
            soloMenu.AddMenuItem(m);
            m = new menuItem("Retour", "startmenu");
            soloMenu.AddMenuItem(m);

            //menu option
            m = new menuItem("Langue", "langue");
            optionMenu.AddMenuItem(m);
            m = new menuItem("Record", "record");
            optionMenu.AddMenuItem(m);
            m = new menuItem("Retour", "startmenu");
            optionMenu.AddMenuItem(m);


            //pause
            m = new menuItem("Reprendre", "reprendre");
            pauseMenu.AddMenuItem(m);
            m = new menuItem("Retour accueil", "startmenu");
            pauseMenu.AddMenuItem(m);

            //fin solo
            m = new menuItem("", "scoresolo");
            // The score line is filled in by ShowFinVolet.
            m.image = 1;
            finSoloMenu.AddMenuItemText(m);
            m = new menuItem("Recommencer", "launchSolo");
            finSoloMenu.AddMenuItem(m);
            m = new menuItem("Entrainement", "training");
            finSoloMenu.AddMenuItem(m);
            m = new menuItem("Retour accueil", "startmenu");
            finSoloMenu.AddMenuItem(m);

            //on associe les menu a la meme fonction
            statMenu.MenuClickEvent += MenuGeneralClick;
            // Every menu reports to the same handler, which tells selections apart by item name or
            // by which menu is visible.
            pauseMenu.MenuClickEvent += MenuGeneralClick;
            finmultiCrMenu.MenuClickEvent += MenuGeneralClick;
            finmultiCoMenu.MenuClickEvent += MenuGeneralClick;
            multiMenu.MenuClickEvent += MenuGeneralClick;
            finSoloMenu.MenuClickEvent += MenuGeneralClick;
            soloMenu.MenuClickEvent += MenuGeneralClick;
            optionMenu.MenuClickEvent += MenuGeneralClick;
            langueMenu.MenuClickEvent += MenuGeneralClick;
            startMenu.MenuClickEvent += MenuGeneralClick;
            selNiveauMenu.MenuClickEvent += MenuGeneralClick;

            //signed in/out
            SignedInGamer.SignedIn += SignedInGamer_SignedIn;
            // Sign-in and sign-out of the main controller's profile reload the config or drop the
            // storage device.
            SignedInGamer.SignedOut += SignedInGamer_SignedOut;

            //on declenche l'affichage du logo suivant
            logo_nordetix.LogoTermineEvent += LogoOutNordetix;

            //position des notifications
            Guide.NotificationPosition = NotificationPosition.BottomLeft;

        }

        /// <summary>
        /// Runs when the first logo ends. It builds the second logo with its sound, chains that
        /// logo's end to LogoOut and removes the first logo.
        /// </summary>
        private void LogoOutNordetix()
        {

            //on affiche le logo suivant par code, car on peut pas chainer le NordetixHangar
            //on chaine les logos
            logo_ptpgame = new afficheur_logo(this, "ptpgame", 3f, 1f, 2f, "sound\\brirotec-game");
            Components.Add(logo_ptpgame);
            logo_ptpgame.LogoTermineEvent += LogoOut;

            //on supprime le composant du premier logo
            Components.Remove(logo_nordetix);
        }

        /// <summary>
        /// Ends the logo phase and starts profile and config loading. It is reached either when the
        /// second logo ends or on the first Start press, so it can run more than once and while
        /// logo_ptpgame is still null. For that reason each unsubscribe and removal sits in its own
        /// try block. With no main controller yet it stops after starting the music, and the next
        /// Start press calls it again.
        /// </summary>
        private void LogoOut()
        {

            //on desnasocie l'action
            dalvavia.ActualGame.played = false;
            try
            {
                logo_nordetix.LogoTermineEvent -= LogoOutNordetix;
            }
            catch
            {
            }
            try
            {
                logo_ptpgame.LogoTermineEvent -= LogoOut;
            }
            catch
            {
            }

            //suppression du logo
            try
            {
                Components.Remove(logo_nordetix);
            }
            catch
            {
            }
            try
            {
                Components.Remove(logo_ptpgame);
            }
            catch
            {
            }

            //on joue la muzik
            if (!dalvavia.ActualGame.MusiqueLanched)
            {
                Musique.PlayNewMusic();
                dalvavia.ActualGame.MusiqueLanched = true;
            }

            //si on ne connais pas le controleur primaire on s'arrete la
            if (dalvavia.ActualGame.playerMainControler == -1) return;

            //sinon, test si on a des utilisateurs qui sont connectés, si oui on affiche l'ecran lang et on charge la conf.
            SignedInGamer lesignedgamer = null;
            // Looks for the signed-in profile whose PlayerIndex matches the main controller. When
            // it is found, the config is loaded and the start menu shown if loading succeeded.
            try
            {
                if (SignedInGamer.SignedInGamers.Count > 0)
                {


                    foreach (SignedInGamer gamer in SignedInGamer.SignedInGamers)
                    {
                        if (gamer.PlayerIndex == controleur.GetPIPlayerNumber(dalvavia.ActualGame.playerMainControler))
                        {
                            lesignedgamer = gamer;
                            break;
                        }
                    }
                    if (lesignedgamer != null)
                    {
                        if (loadConfig()) startMenu.ShowMenu();
                    }

                }
            }
            catch
            { }
            // No matching profile: the sign-in guide opens for one pane. Update then retries
            // loadConfig once the guide closes.
            if (lesignedgamer == null)
            {
                //si pas de joueur, on attends... pour certaine manette il faut ails ne profil
                Guide.ShowSignIn(1, false);
                WaitingForSignin = true;
                //si pas de joueur, le menu de chargement sera affiché au gamer_signedin
                showLangueMenu = true;
            }
            else
            {
                // Profile found: with a device already chosen, the language menu is shown. Without
                // one, the flag lets loadConfig show a menu once the storage selector answers.
                if (this.device != null)
                {
                    langueMenu.ShowMenu();
                }
                else
                {
                    showLangueMenu = true;
                    //il se peut que les options de sauvegarde arrivent aprés le joueur sélectionné, le premier lancement on verra la menu langue au lieu du menu accueil, du a un probléme de timing
                }
            }

            //suppression du logo si celui ci est encore en display
            Components.Remove(logo_ptpgame);
        }

        /// <summary>
        /// Texte is the item's text, Nom its name and key the pressing key string. The language
        /// menu is checked first because its item names "0" and "1" match no case below. A choice
        /// sets the language, saves it and returns to the start menu.
        /// </summary>
        private void MenuGeneralClick(string Texte, string Nom, string key)
        {
            if (langueMenu.visible)
            {
                dalvavia.traductionEngine.Langue = Convert.ToInt16(Nom);
                saveConfig();
                langueMenu.HideMenu();
                startMenu.ShowMenu();
                return;
            }

            // Level items: "launch_solo_12" gives "solo_12" through Substring(7). That value sets
            // training mode and is the level id launched for one player. Requiring Length > 7
            // keeps Substring(0, 7) in range and leaves something after the prefix.
            if ((Nom.Length > 7) && (Nom.Substring(0, 7) == "launch_"))
            {
                dalvavia.ActualGame.Entrainement(Nom.Substring(7), Texte);
                selNiveauMenu.HideMenu();
                j.launch(Nom.Substring(7), getPlayer(1));
                return;
            }

            switch (Nom)
            {
                case "reprendre":
                    pauseMenu.HideMenu();
                    dalvavia.ActualGame.playerMain = -1;
                    // Resuming with a key other than Start, e.g. "1A", while some player's jump
                    // flag is held sets ignoreKey. The A still held then does nothing until it is
                    // released.
                    if (key.Substring(1) != "Start")
                    {
                        bool isPressed = false;
                        foreach (dalvavia.joueur p in j.Joueur)
                        {
                            if (p.sauteEnfonce)
                            {
                                isPressed = true;
                                break;
                            }
                        }
                        if (isPressed) ignoreKey = true;
                    }


                    j.playing = true;
                    return;
                case "multi":
                    // In trial mode, the multiplayer entry offers the marketplace instead of the
                    // menu.
                    if (Guide.IsTrialMode)
                    {
                        tryShowMarket();
                        return;
                    }
                    startMenu.HideMenu();
                    multiMenu.ShowMenu();
                    return;
                // Survival: a two-player game on level "multi". It also hides the results menu
                // because its Recommencer item uses the same name.
                case "multichrono":
                    multiMenu.HideMenu();
                    finmultiCrMenu.HideMenu();
                    dalvavia.ActualGame.MultiChrono("multi");
                    j.launch("multi", getPlayer(2));
                    return;
                // Cooperation starts at coop level 0 on level solo_1, with one player bound to the
                // main controller. Other controllers join during play by pressing Start.
                case "multicoop":
                    multiMenu.HideMenu();
                    finmultiCoMenu.HideMenu();
                    dalvavia.ActualGame.MultiCoop(0);
                    j.launch("solo_1", getPlayer(1));
                    return;

                // Story mode from solo_1; the solo end menu's Recommencer item reuses this case.
                case "launchSolo":
                    soloMenu.HideMenu();
                    finSoloMenu.HideMenu();
                    dalvavia.ActualGame.Histoire();
                    j.launch("solo_1", getPlayer(1));
                    return;

                // Also reached from the solo end menu, so both menus are hidden before level
                // select opens.
                case "training":
                    soloMenu.HideMenu();
                    finSoloMenu.HideMenu();
                    selNiveauMenu.ShowMenu();
                    return;

                // Also reached from the record menu's Retour item, which is why statMenu is hidden
                // too.
                case "option":
                    statMenu.HideMenu();
                    startMenu.HideMenu();
                    optionMenu.ShowMenu();
                    return;



                // Refreshes both score lines with translated labels before showing them, e.g.
                // "Mode Solo: 5200".
                case "record":

                    statMenu.UpdateTextMenuItem("score_solo", dalvavia.traductionEngine.getTexte("Mode Solo")+": " + dalvavia.ActualGame.scoreSolo.ToString());
                    statMenu.UpdateTextMenuItem("score_coop",dalvavia.traductionEngine.getTexte("Mode Cooperation")+ ": " + scoreMulti.ToString());

                    optionMenu.HideMenu();
                    statMenu.ShowMenu();

                    return;
                case "langue":
                    optionMenu.HideMenu();
                    langueMenu.ShowMenu();
                    return;

                // Hides every menu whose back item leads here, then shows the start menu.
                case "startmenu":
                    soloMenu.HideMenu();
                    finSoloMenu.HideMenu();
                    optionMenu.HideMenu();
                    multiMenu.HideMenu();
                    finmultiCrMenu.HideMenu();
                    finmultiCoMenu.HideMenu();
                    pauseMenu.HideMenu();
                    startMenu.ShowMenu();
                    return;
                case "solo":
                    startMenu.HideMenu();
                    soloMenu.ShowMenu();

                    return;
                // Quitting ends the game through Game.Exit.
                case "end":
                    Exit();
                    return;

            }
        }

        /// <summary>
        /// Creates nbj new players with ids 0 to nbj-1, matching the explosion slots. A single
        /// player is bound to the main controller so it plays without a Start press. With more
        /// players, the slots keep whatever binding the joueur constructor gives them.
        /// </summary>
        private joueur[] getPlayer(int nbj)
        {
            joueur[] result = new joueur[nbj];
            for (int i = 0; i < nbj; i++)
            {
                result[i] = new joueur(i);
            }

            //si un seul joueur on le mets dans multi de toute facon
            if (result.Length == 1)
            {
                result[0].playerManette = dalvavia.ActualGame.playerMainControler;
            }
            return result;
        }

        /// <summary>
        /// Picks the start menu background by language: demoScreen in trial mode, accueilScreen
        /// otherwise; e.g. language 1 outside trial gives "img\\accueilScreen-1". It assigns only
        /// when the name differs. It runs on every active frame and around config loads and saves.
        /// </summary>
        private void UpdateScreenImage()
        {
            //si demo on montre l'image demoscreen
            if (startMenu.ImageFond != "img\\demoScreen-" + traductionEngine.Langue && Guide.IsTrialMode)
            {
                startMenu.ImageFond = "img\\demoScreen-" + traductionEngine.Langue;
            }
            else if (startMenu.ImageFond != "img\\demoScreen-" + traductionEngine.Langue && startMenu.ImageFond != "img\\accueilScreen-" + traductionEngine.Langue)
            {
                //on verifie par sanity check si on affiche l'accueil pour gerer les changements de signin et en rentrer dans une variable locale
                startMenu.ImageFond = "img\\accueilScreen-" + traductionEngine.Langue;
            }
        }

        //le gamer connecté
        /// <summary>
        /// retourne vrai ou faux si le chargement de la config a fonctionné ou pas
        /// </summary>
        /// <returns></returns>
        private bool loadConfig()
        {
            // Loads language, unlocked level and best scores from config.txt in the "noend"
            // container of the chosen device. Without a device, it starts the asynchronous
            // selector, whose callback GetDevice2 calls back here, and returns false. It returns
            // true only when the file was read and parsed.
            UpdateScreenImage();

            bool Result = false;

            // This TitleLocation path is only a starting value; it is replaced once the container
            // opens.
            string filename = System.IO.Path.Combine(StorageContainer.TitleLocation, "config.txt");
            if (device == null)
            {

                SelectStorageDevice(true);

                return false;
            }

            StorageContainer container;
            try
            {
                // If the container cannot be opened, the language menu is shown so the player can
                // go on, and the load reports failure.
                container = device.OpenContainer("noend");
                filename = System.IO.Path.Combine(container.Path, "config.txt");
            }
            catch
            {
                langueMenu.ShowMenu();

                return false;
            }
            // First run: language defaults to 1 and all progress to 0. Returning false makes
            // callers show the language menu rather than the start menu.
            if (!System.IO.File.Exists(filename))
            {
                //on determine qu'il n'y a pas encore de sauvegarde.                 
                dalvavia.traductionEngine.Langue = 1;
                niveauSolo = 0;
                dalvavia.ActualGame.scoreSolo = 0;
                scoreMulti = 0;
                if (showLangueMenu) langueMenu.ShowMenu();
                container.Dispose();
                return Result;
            }

            System.IO.StreamReader file;

            //parce que ficher_txt n'a pas ete trouvé.
            //on continue
            try
            {
                file = System.IO.File.OpenText(filename);
                // The file holds four dot-separated fields in the order saveConfig writes them.
                // For example, "1.3.5200.800" gives language 1, niveauSolo 3, solo best 5200 and
                // coop best 800. Language and level are parsed as Int16, scores as Int32.
                string[] sp = file.ReadToEnd().Split('.');

                dalvavia.traductionEngine.Langue = Convert.ToInt16(sp[0]);
                niveauSolo = Convert.ToInt16(sp[1]);
                dalvavia.ActualGame.scoreSolo = Convert.ToInt32(sp[2]);
                // A file with only three fields leaves sp[3] out of range; the coop best then
                // falls back to 0 without failing the load.
                try
                {
                    scoreMulti = Convert.ToInt32(sp[3]);
                }
                catch
                {
                    scoreMulti = 0;
                }

                // Once progress is known, level items up to niveauSolo+1 are enabled.
                updateNiveau();

                Result = true;


                file.Close();

            }
            catch
            {
                // Any other read or parse failure resets all four values to their defaults and
                // reports failure.
                dalvavia.traductionEngine.Langue = 1;
                niveauSolo = 0;
                scoreMulti = 0;
                dalvavia.ActualGame.scoreSolo = 0;
                Result = false;

            }

            container.Dispose();

            // With a menu pending: failure shows the language menu and success shows the start
            // menu, and the flag is cleared either way.
            if (!Result && showLangueMenu)
            {
                langueMenu.ShowMenu();
                showLangueMenu = false;
            }
            else if (Result && showLangueMenu)
            {
                //dans ce cas, on a du se relogger a notre profil... la config a été chargée, on affiche l'accueil
                startMenu.ShowMenu();
                showLangueMenu = false;
            }


            UpdateScreenImage();

            return Result;
        }

        /// <summary>
        /// Sound names are passed unchanged to DrawingItfc.PlaySound.
        /// </summary>
        private void JoueSon(string son)
        {
            DrawingItfc.PlaySound(son);
        }

        /// <summary>
        /// Opens the asynchronous storage selector for the main controller's profile. It does
        /// nothing while the guide is already visible, leaving device as it was. Otherwise device
        /// is cleared first, so loads and saves see no device until the selector answers. load true
        /// routes the answer to GetDevice2, which reloads the config; false routes it to GetDevice,
        /// which saves.
        /// </summary>
        public void SelectStorageDevice(bool load)
        {
            if (!Guide.IsVisible)
            {
                device = null;

                object state = dalvavia.traductionEngine.getTexte("Selectionnez le peripherique de sauvegarde");
                if (load)
                {
                    Guide.BeginShowStorageDeviceSelector(controleur.GetPIPlayerNumber(dalvavia.ActualGame.playerMainControler), GetDevice2, state);
                }
                else
                {
                    Guide.BeginShowStorageDeviceSelector(controleur.GetPIPlayerNumber(dalvavia.ActualGame.playerMainControler), GetDevice, state);
                }
            }
        }

        /// <summary>
        /// Selector callback for saving: stores the chosen device and retries saveConfig. Any
        /// exception is swallowed, so the callback never throws. A null result makes saveConfig
        /// call SelectStorageDevice(false) again.
        /// </summary>
        void GetDevice(IAsyncResult result)
        {

            try
            {
                device = Guide.EndShowStorageDeviceSelector(result);

                saveConfig();

            }
            catch
            {
            }
        }

        /// <summary>
        /// Selector callback for loading. With no device chosen, the language menu lets play go on
        /// without saved settings; otherwise the config is loaded.
        /// </summary>
        void GetDevice2(IAsyncResult result)
        {
            device = Guide.EndShowStorageDeviceSelector(result);

            if (device == null)
            {
                langueMenu.ShowMenu();
                return;
            }
            loadConfig();

        }

        /// <summary>
        /// retourne vrai ou faux si ça a fonctionné
        /// </summary>
        /// <returns></returns>
        private bool saveConfig()
        {
            // Level unlocks and the background are refreshed first. Without a device, the selector
            // opens and false is returned; its GetDevice callback then saves.
            updateNiveau();
            UpdateScreenImage();
            if (device == null)
            {
                //tentative de relancer un selecteur de support
                SelectStorageDevice(false);

                return false;
            }

            string filename;

            //mydoc/my games/gamename/... = path'
            StorageContainer container;
            try
            {
                // If the container cannot be opened, nothing is written and the save reports
                // failure.
                container = device.OpenContainer("noend");
                filename = System.IO.Path.Combine(container.Path, "config.txt");
            }
            catch
            {
                return false;
            }

            System.IO.StreamWriter file;


            try
            {
                // CreateText replaces any existing file, so each save rewrites all four fields.
                file = System.IO.File.CreateText(filename);

                // Same field order that loadConfig reads; e.g. Langue 0, niveauSolo 7, scoreSolo
                // 12000 and scoreMulti 0 write "0.7.12000.0".
                file.Write(dalvavia.traductionEngine.Langue + "." + niveauSolo + "." + dalvavia.ActualGame.scoreSolo + "." + scoreMulti);
                file.Flush();
                file.Close();
            }
            catch
            {
            }
            container.Dispose();
            return true;
        }

        /// <summary>
        /// Enables level-select items 1 to niveauSolo+1: niveauSolo 0 enables only level 1, and 3
        /// enables levels 1 to 4. Nothing is disabled here, so unlocked levels stay on. Failures
        /// are swallowed only outside trial mode.
        /// </summary>
        private void updateNiveau()
        {
            if (!Guide.IsTrialMode)
            {
                try
                {
                    for (int i = 1; i <= niveauSolo + 1; i++)
                    {
                        selNiveauMenu.UpdateEnabledMenuItem("launch_solo_" + i, true);
                    }
                }
                catch
                {
                }
            }
            else
            {
                for (int i = 1; i <= niveauSolo + 1; i++)
                {
                    selNiveauMenu.UpdateEnabledMenuItem("launch_solo_" + i, true);
                }
            }
        }

        /// <summary>
        /// UnloadContent will be called once per game and is the place to unload
        /// all content.
        /// </summary>
        protected override void UnloadContent()
        {
        }

        /// <summary>
        /// When the main controller's profile signs out, the device is forgotten, so the next load
        /// or save asks for storage again.
        /// </summary>
        void SignedInGamer_SignedOut(object sender, SignedOutEventArgs e)
        {
            if (dalvavia.ActualGame.playerMainControler != -1 && e.Gamer.PlayerIndex == controleur.GetPIPlayerNumber(dalvavia.ActualGame.playerMainControler))
            {
                device = null;
            }
        }

        /// <summary>
        /// When the main controller's profile signs in, the config is reloaded and any marketplace
        /// request left by tryShowMarket is opened once.
        /// </summary>
        void SignedInGamer_SignedIn(object sender, SignedInEventArgs e)
        {
            if (dalvavia.ActualGame.playerMainControler != -1 && e.Gamer.PlayerIndex == controleur.GetPIPlayerNumber(dalvavia.ActualGame.playerMainControler))
            {

                loadConfig();
                if (showMarketPlace)
                {
                    try
                    {
                        Guide.ShowMarketplace(controleur.GetPIPlayerNumber(dalvavia.ActualGame.playerMainControler));
                    }
                    catch
                    {
                    }

                    showMarketPlace = false;
                }


            }
        }





        /// <summary>
        /// Allows the game to run logic such as updating the world,
        /// checking for collisions, gathering input, and playing audio.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Update(GameTime gameTime)
        {
            // All game logic runs only while the window is active. base.Update below always runs,
            // so components keep updating either way.
            if (IsActive)
            {
                UpdateScreenImage();

                // After LogoOut opened the sign-in guide, this waits for the guide to close, then
                // tries the config. Success shows the start menu. A device without a usable config
                // shows the language menu. With no device yet, the flag lets loadConfig show a
                // menu once the selector answers.
                if (WaitingForSignin && !Guide.IsVisible)
                {
                    WaitingForSignin = false;
                    //on peut tenter un chargement de config
                    if (loadConfig())
                    {
                        startMenu.ShowMenu();
                    }
                    else if (this.device != null)
                    {
                        langueMenu.ShowMenu();
                    }
                    else
                    {
                        showLangueMenu = true;
                        //il se peut que les options de sauvegarde arrivent aprés le joueur sélectionné, le premier lancement on verra la menu langue au lieu du menu accueil, du a un probléme de timing
                    }
                }

                // If the guide opens during play, the game stops and the pause menu appears.
                if (Guide.IsVisible && j.playing)
                {
                    j.playing = false;
                    pauseMenu.ShowMenu();
                }

                //avant toutes choses, on vérifie les claviers et les manettes (on peut pas passer cette methode car elle test (+)
                for (int i = 0; i < 4; i++)
                {
                    // Polls pad numbers 1 to 4 through GetPIPlayerNumber; the handlers above are
                    // called from these updates.
                    manette1.Update(gameTime, controleur.GetPIPlayerNumber(i + 1));
                }



                // Seconds since the last frame. They drive the vibration timers, jeux.update,
                // which returns this frame's losers and winners, and the particle effects.
                float deltaTime = (float)gameTime.ElapsedGameTime.TotalSeconds;

                //test the vibration controler
                if (DrawingItfc.vibrationState.Count > 0)
                {
                    // Vibration timers hold remaining seconds per controller number, and each
                    // frame subtracts deltaTime. At or below zero, the motors stop and the entry
                    // is removed; e.g. 0.05 left with a 0.0167 frame becomes 0.0333, while 0.01
                    // left stops. Changes are collected first and applied after the loop because a
                    // Dictionary cannot change while its Keys are enumerated.
                    List<int> toDelete = new List<int>();
                    Dictionary<int, float> stillVibrated = new Dictionary<int, float>();
                    foreach (int i in DrawingItfc.vibrationState.Keys)
                    {
                        float tmpTime = DrawingItfc.vibrationState[i];
                        if (tmpTime <= deltaTime)
                        {
                            GamePad.SetVibration(controleur.GetPIPlayerNumber(i), 0, 0);
                            toDelete.Add(i);
                        }
                        else
                        {
                            stillVibrated.Add(i, tmpTime - deltaTime);
                        }
                    }
                    if (toDelete.Count > 0)
                    {
                        foreach (int i in toDelete)
                        {
                            DrawingItfc.vibrationState.Remove(i);
                        }
                    }
                    if (stillVibrated.Count > 0)
                    {
                        foreach (KeyValuePair<int, float> i in stillVibrated)
                        {
                            DrawingItfc.vibrationState[i.Key] = i.Value;

                        }
                    }
                }

                //on update tous les etats
                gameResult result = j.update(deltaTime);
                //maintenant les mises a jours relatives a l'etat des joueurs
                //est ce qu'un des joueur est perdant
                if (result.perdant.Count > 0)
                {
                    foreach (joueur jer in result.perdant)
                    {
                        // Players already exploding are skipped, so each loss counts once until
                        // the explosion ends and reInit runs.
                        if (!jer.waitingExplosion)
                        {
                            if (!dalvavia.ActualGame.IsTraining)
                            {
                                // Story mode: a life is lost. At zero, the game stops and the solo
                                // end screen shows; otherwise a sound plays and the player's
                                // controller vibrates.
                                if (!dalvavia.ActualGame.IsMulti)
                                {
                                    jer.nbVie--;


                                    if (jer.nbVie <= 0)
                                    {
                                        j.playing = false;
                                        jer.StartCompteur = 0;
                                        ShowFinVolet(jer);
                                        JoueSon("Perdu");
                                    }
                                    else
                                    {
                                        JoueSon("PerdVie");
                                        DrawingItfc.Vibration(jer.playerManette, 1);
                                    }
                                }
                                else if (!dalvavia.ActualGame.IsChrono)
                                {
                                    // Cooperation: a loss also unbinds the controller (-1), so the
                                    // player must press Start to rejoin and gets a fresh start
                                    // counter. At zero lives, the coop end screen shows.
                                    jer.nbVie--;
                                    if (jer.nbVie <= 0)
                                    {
                                        j.playing = false;
                                        jer.StartCompteur = 0;
                                        ShowFinVoletMulti(jer);
                                        //l'autre a gagné

                                        JoueSon("Perdu");
                                    }
                                    else
                                    {
                                        JoueSon("PerdVie");
                                        DrawingItfc.Vibration(jer.playerManette, 1);
                                        jer.playerManette = -1;
                                    }
                                }
                                else
                                {
                                    // Survival: at zero lives, the round ends with this player as
                                    // the loser.
                                    jer.nbVie--;
                                    if (jer.nbVie <= 0)
                                    {
                                        j.playing = false;
                                        jer.StartCompteur = 0;
                                        JoueSon("Perdu");
                                        ShowFinVoletMultiChrono(jer, false);
                                    }
                                    else
                                    {
                                        JoueSon("PerdVie");
                                        DrawingItfc.Vibration(jer.playerManette, 1);
                                    }

                                }
                            }
                            else
                            {
                                // Training costs no lives; only the sound and vibration mark the
                                // loss.
                                JoueSon("PerdVie");
                                DrawingItfc.Vibration(jer.playerManette, 1);
                            }

                            // Starts the explosion on this player's effect slot. The horizontal
                            // position comes from screen width, block width and the 16:9 margin;
                            // the vertical one from the player's bottom minus its scroll.
                            effectExplosion[jer.id].Trigger(new Vector2(DrawingItfc.Width / 2 + j.BlocWidth / 2 - DrawingItfc.Xmargin169 - DrawingItfc.Width / 5, jer.bottom - jer.scrollY - j.BlocWidth + 6 + j.BlocWidth / 2));

                            // The skull is hidden and the player waits until the particles die out
                            // before being reset below.
                            jer.showCrane = false;
                            jer.waitingExplosion = true;
                        }
                    }
                }
                else
                {
                    //vie supplémentaire
                    if (dalvavia.ActualGame.IsMulti && !dalvavia.ActualGame.IsChrono)
                    {
                        // Cooperation bonus life: 2000 buffered points give one life; e.g. 2350
                        // gives one life and leaves 350. This runs at most once per player per
                        // frame and only on frames without losers.
                        foreach (joueur jer in j.Joueur)
                        {
                            if (jer.scoreBuffer >= 2000)
                            {
                                jer.nbVie++;
                                jer.scoreBuffer -= 2000;
                                jer.gainDeVieBuffer = 1f;
                                JoueSon("gainVie");
                            }
                        }
                    }
                }

                {

                    //et les gagnants
                    if (result.gagnant.Count > 0)
                    {
                        //on arrete la timechart pour laisser au client le temps de voir
                        j.playing = false;
                        // A winner stops the game, and the first winner gets Niveau * 100 bonus
                        // points, e.g. 500 on level 5.
                        result.gagnant[0].score += dalvavia.ActualGame.Niveau * 100;
                        if (dalvavia.ActualGame.IsMulti)
                        {
                            if (dalvavia.ActualGame.IsChrono)
                            {
                                // Survival ends with this player as the winner.
                                ShowFinVoletMultiChrono(result.gagnant[0], true);

                                JoueSon("Gagnant");
                            }
                            else
                            {
                                // Cooperation moves to the next coop level and launches it.
                                // launchNext returning false means there is no next level, so the
                                // end screen shows.
                                dalvavia.ActualGame.MultiCoop(dalvavia.ActualGame.Niveau + 1);
                                if (!j.launchNext())
                                {
                                    ShowFinVoletMulti(result.gagnant[0]);
                                    JoueSon("Gagnant");
                                }


                            }
                        }
                        else
                        {
                            // Training returns to level select, setting ignoreKey first if a jump
                            // is still held.
                            if (dalvavia.ActualGame.IsTraining)
                            {
                                //l'entrainement, on reaffiche le menu des niveaux
                                bool isPressed = false;
                                foreach (dalvavia.joueur p in j.Joueur)
                                {
                                    if (p.sauteEnfonce)
                                    {
                                        isPressed = true;
                                        break;
                                    }
                                }
                                if (isPressed) ignoreKey = true;
                                selNiveauMenu.ShowMenu();
                            }
                            else
                            {
                                // Trial mode stops the story at Niveau 4 or above, offering the
                                // marketplace and returning to the start menu.
                                if (Guide.IsTrialMode && dalvavia.ActualGame.Niveau >= 4)
                                {
                                    tryShowMarket();
                                    startMenu.ShowMenu();
                                }
                                else
                                {
                                    // Story: the next level is set. A Niveau above saved progress
                                    // is stored and saved, which unlocks level items through
                                    // updateNiveau. launchNext returning false means the story is
                                    // finished, so the victory screen shows.
                                    dalvavia.ActualGame.Histoire(dalvavia.ActualGame.Niveau + 1);
                                    if (dalvavia.ActualGame.Niveau > niveauSolo)
                                    {
                                        niveauSolo = dalvavia.ActualGame.Niveau;
                                        saveConfig();
                                    }
                                    if (!j.launchNext())
                                    {
                                        ShowFinVolet(result.gagnant[0]);
                                        JoueSon("Gagnant");
                                    }
                                }
                            }


                        }
                    }

                    //on arrette l'explosion particule

                    if (j.playing)
                    {
                        // Only while playing: players whose explosion has no particles left are
                        // reset. Effects also advance only while playing, so an explosion freezes
                        // during a pause.
                        foreach (joueur jer in j.Joueur)
                        {
                            if (jer.waitingExplosion)
                            {
                                if (effectExplosion[jer.id].ActiveParticlesCount == 0)
                                {
                                    jer.waitingExplosion = false;
                                    jer.reInit();
                                }
                            }
                        }
                        for (int i = 0; i < effectExplosion.Length; i++)
                        {
                            effectExplosion[i].Update(deltaTime);
                        }
                    }
                }
            }

            base.Update(gameTime);
        }

        /// <summary>
        /// If ShowMarketplace throws, the request is remembered and the sign-in guide opens.
        /// SignedInGamer_SignedIn then opens the marketplace once the main profile signs in.
        /// </summary>
        public void tryShowMarket()
        {
            try
            {
                Guide.ShowMarketplace(controleur.GetPIPlayerNumber(dalvavia.ActualGame.playerMainControler));
            }
            catch
            {
                showMarketPlace = true;
                Guide.ShowSignIn(1, true);
            }
        }

        /// <summary>
        /// Ends a survival round and fills the result lines. The parameter j is the player the
        /// result is about, and isGagnant says whether they won. It hides the field of the same
        /// name, so this.j is the game. Lines read "J" plus controller number, then the translated
        /// Gagnant or Perdant, winner first.
        /// </summary>
        public void ShowFinVoletMultiChrono(joueur j, bool isGagnant)
        {
            // launched is set to false to mark the game as over.
            dalvavia.ActualGame.launched = false;

            // A jump still held sets ignoreKey, so the same press of A cannot pick the first item
            // of the menu about to open.
            bool isPressed = false;
            foreach (dalvavia.joueur p in this.j.Joueur)
            {
                if (p.sauteEnfonce)
                {
                    isPressed = true;
                    break;
                }
            }
            if (isPressed) ignoreKey = true;

            // The other player is the last one in the list whose controller differs from the given
            // player's; if none differs, it stays the new joueur(9).
            joueur j2 = new joueur(9);
            foreach (joueur j1 in this.j.Joueur)
            {
                if (j1.playerManette != j.playerManette)
                {
                    j2 = j1;
                }


            }
            if (isGagnant)
            {
                finmultiCrMenu.UpdateTextMenuItem("j1", dalvavia.traductionEngine.getTexte("J") + j.playerManette + ":" + dalvavia.traductionEngine.getTexte("Gagnant"));
                finmultiCrMenu.UpdateTextMenuItem("j2", dalvavia.traductionEngine.getTexte("J") + j2.playerManette + ":" + dalvavia.traductionEngine.getTexte("Perdant"));
            }
            else
            {
                finmultiCrMenu.UpdateTextMenuItem("j1", dalvavia.traductionEngine.getTexte("J") + j2.playerManette + ":" + dalvavia.traductionEngine.getTexte("Gagnant"));
                finmultiCrMenu.UpdateTextMenuItem("j2", dalvavia.traductionEngine.getTexte("J") + j.playerManette + ":" + dalvavia.traductionEngine.getTexte("Perdant"));
            }


            finmultiCrMenu.ShowMenu();
        }


        /// <summary>
        /// Ends a cooperation run. The title is Defaite when the given player has no lives left,
        /// Victoire otherwise. A new best coop score is stored and saved, and the score line shows
        /// the controller number and score.
        /// </summary>
        public void ShowFinVoletMulti(joueur j)
        {
            dalvavia.ActualGame.launched = false;

            bool isPressed = false;
            foreach (dalvavia.joueur p in this.j.Joueur)
            {
                if (p.sauteEnfonce)
                {
                    isPressed = true;
                    break;
                }
            }
            if (isPressed) ignoreKey = true;
            if (j.nbVie <= 0)
            {
                finmultiCoMenu.Titre = "Defaite !";
            }
            else
            {
                finmultiCoMenu.Titre = "Victoire !";
            }
            if (scoreMulti < j.score)
            {
                scoreMulti = j.score;
                saveConfig();
            }


            finmultiCoMenu.UpdateTextMenuItem("score", dalvavia.traductionEngine.getTexte("J") + j.playerManette + ":" + j.score);

            finmultiCoMenu.ShowMenu();
        }

        /// <summary>
        /// Ends a story run. The result is judged by the given player's remaining lives.
        /// </summary>
        public void ShowFinVolet(joueur j)
        {
            dalvavia.ActualGame.launched = false;

            bool isPressed = false;
            foreach (dalvavia.joueur p in this.j.Joueur)
            {
                if (p.sauteEnfonce)
                {
                    isPressed = true;
                    break;
                }
            }
            if (isPressed) ignoreKey = true;
            if (j.nbVie <= 0)
            {
                finSoloMenu.Titre = "Defaite !";
            }
            else
            {
                finSoloMenu.Titre = "Victoire !";
                // A victory adds 10000 before the comparison with the best score, e.g. 8400
                // becomes 18400.
                j.score += 10000;
            }
            // A new best is stored, flagged for display through showHightScore and saved.
            if (dalvavia.ActualGame.scoreSolo < j.score)
            {
                dalvavia.ActualGame.scoreSolo = j.score;
                dalvavia.ActualGame.showHightScore = true;
                saveConfig();
            }

            finSoloMenu.UpdateTextMenuItem("scoresolo", dalvavia.traductionEngine.getTexte("J") + j.playerManette + ":" + j.score);

            finSoloMenu.ShowMenu();
        }

        /// <summary>
        /// This is called when the game should draw itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Draw(GameTime gameTime)
        {
            // Draws the game first, then the explosions of exploding players while playing.
            // base.Draw comes last, so components such as menus, logos and the message bar draw
            // over them.
            j.draw();
            if (j.playing)
            {
                foreach (dalvavia.joueur jer in j.Joueur)
                {
                    if (jer.waitingExplosion)
                    {
                        particleRenderer.RenderEffect(effectExplosion[jer.id]);
                    }
                }

            }


            base.Draw(gameTime);


        }
    }
}
