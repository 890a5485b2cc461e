/*
 * Drives whole games through Partie at 60 frames a second to check the start of the game. It
 * covers the two logo components in turn, the title screen, the Start press that fixes the main
 * controller and starts the music, and the first-start language choice that writes the config
 * file. It also covers the home menu, the music changing tracks, and the frame counter drawn in a
 * bare Game. Each test makes a fresh Partie, which resets the statics it lists and saves to a new
 * folder.
 */
using System.IO;
using System.Linq;
using dalvavia;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;
using welneza;
using Xunit;

namespace NoEnd.Tests
{
    /// <summary>Start, saved settings, menus, music and FrameRateCounter.</summary>
    public class DemarrageTests
    {
        [Fact]
        public void LesDeuxLogosPuisLeTitrePuisStartDonneLaManettePrincipaleEtLaMusique()
        {
            Partie p = new Partie();
            // One frame is enough for the first logo component to be added.
            p.Images(1);
            afficheur_logo nordetix = p.Jeu.Components.OfType<afficheur_logo>().Single();
            // 6.1 seconds is 366 frames; after them a different logo component is the single one
            // present.
            p.Secondes(6.1f);
            afficheur_logo ptpgame = p.Jeu.Components.OfType<afficheur_logo>().Single();
            Assert.NotSame(nordetix, ptpgame);
            p.Secondes(6.1f);
            Assert.Empty(p.Jeu.Components.OfType<afficheur_logo>());
            // Partie sets played to true, so false here means the game cleared it once the logos
            // ended.
            Assert.False(ActualGame.played);
            Assert.Equal(-1, ActualGame.playerMainControler);

            // F2 stands for pad 2's Start, so pad 2 becomes the main controller.
            p.Touche(Keys.F2);
            Assert.Equal(2, ActualGame.playerMainControler);
            MessageEcran message = p.Jeu.Components.OfType<MessageEcran>().Single();
            Assert.True(message.visible);
            Assert.Contains("\n", Partie.Champ<string>(message, "texte"));
        }

        [Fact]
        public void StartPendantLesLogosLesPasse()
        {
            Partie p = new Partie();
            p.Secondes(1);
            // One second in, the first logo is still up; Start removes every logo component at
            // once and launches the music.
            p.Touche(Keys.F1);
            Assert.Empty(p.Jeu.Components.OfType<afficheur_logo>());
            Assert.Equal(1, ActualGame.playerMainControler);
            Assert.True(ActualGame.MusiqueLanched);
        }

        [Fact]
        public void LaLangueChoisieAuPremierDemarrageEstGardeePourLeSuivant()
        {
            Partie p = new Partie();
            p.Demarre();
            Assert.True(p.Menu("langueMenu").visible);
            // No config file exists until a language is picked.
            Assert.False(File.Exists(p.Config));
            p.Touche(Keys.Down);
            p.Touche(Keys.Enter);
            // The saved text carries the chosen language in its first field and zeros elsewhere.
            Assert.Equal("1.0.0.0", File.ReadAllText(p.Config));
            Assert.True(p.Menu("startMenu").visible);
            Assert.False(p.Menu("langueMenu").visible);

            // best scores beyond 32767, as the 10000 points of a victory soon give
            File.WriteAllText(p.Config, "0.3.40000.36000");
            // Reusing the first game's save folder makes the second game read the file just
            // written.
            Partie suivante = new Partie(sauvegardes: p.Sauvegardes);
            suivante.Demarre();
            Assert.True(suivante.Menu("startMenu").visible);
            Assert.False(suivante.Menu("langueMenu").visible);
            // Partie set Langue to 1, so 0 here can only come from the config's first field.
            Assert.Equal(0, traductionEngine.Langue);
            Assert.Equal(40000, ActualGame.scoreSolo);
            Assert.Equal(36000, Partie.Champ<int>(suivante.Jeu, "scoreMulti"));
        }

        [Fact]
        public void LeMenuAccueilSeParcourtEtQuitterFinitLeJeu()
        {
            Partie p = new Partie();
            p.Demarre();
            // On a first start the language menu is up, so this Enter picks a language and brings
            // up the home menu.
            p.Touche(Keys.Enter);
            p.Touche(Keys.Down);
            p.Touche(Keys.Down);
            // The third home entry opens the options.
            p.Touche(Keys.Enter);
            Assert.True(p.Menu("optionMenu").visible);
            Assert.False(p.Menu("startMenu").visible);
            p.Touche(Keys.Escape);
            Assert.True(p.Menu("startMenu").visible);
            Assert.False(p.Menu("optionMenu").visible);

            bool fini = false;
            p.Jeu.Exiting += delegate { fini = true; };
            p.Touche(Keys.Up);
            // Space sends pad 1's A, which clicks the selected entry just as Enter does.
            p.Touche(Keys.Space);
            Assert.True(fini);
        }

        [Fact]
        public void LaMusiqueNeRejoueJamaisLeMemeMorceauEtEnchaineQuandIlFinit()
        {
            Partie p = new Partie();
            p.Demarre();
            musique musique = p.Jeu.Components.OfType<musique>().Single();
            MessageEcran message = p.Jeu.Components.OfType<MessageEcran>().Single();
            for (int morceau = 0; morceau < 17; morceau++)
            {
                // asked for the track just played, it plays another
                while (Partie.Champ<int>(musique, "lastplayed") != morceau) musique.PlayNewMusic(morceau);
                musique.PlayNewMusic(morceau);
                // Asking for the track that has just played never leaves lastplayed on that index,
                // for each index from 0 to 16.
                Assert.NotEqual(morceau, Partie.Champ<int>(musique, "lastplayed"));
            }

            Cue joue = Partie.Champ<Cue>(musique, "actual");
            string texte = Partie.Champ<string>(message, "texte");
            // Stopping the cue as authored ends the track the way it would end by itself.
            joue.Stop(AudioStopOptions.AsAuthored);
            p.Images(1);
            // One frame later the component holds a new cue and has shown a new message, so an
            // ended track is followed by the next one.
            Assert.NotSame(joue, Partie.Champ<Cue>(musique, "actual"));
            Assert.NotEqual(texte, Partie.Champ<string>(message, "texte"));
            Assert.True(message.visible);
        }

        /// <summary>
        /// A Game holding nothing but the counter, so nothing else is drawn or updated.
        /// </summary>
        class JeuFps : Game
        {
            public JeuFps()
            {
                new GraphicsDeviceManager(this);
                Content.RootDirectory = "Content";
                Components.Add(new FrameRateCounter(this));
            }
        }

        [Fact]
        public void FrameRateCounterAfficheLesImagesParSeconde()
        {
            JeuFps jeu = new JeuFps();
            // At the fixed 60-frame step, 125 ticks are a little over two seconds of game time.
            for (int i = 0; i < 125; i++) jeu.Tick();
            Assert.Equal(60, Partie.Champ<int>(jeu.Components.Single(), "frameRate"));
            System.Drawing.Bitmap image = jeu.GraphicsDevice.BackBuffer;
            // Range(50, 60) covers x from 50 to 109 on row 60, where the counter's digits must put
            // some red above 128.
            Assert.Contains(Enumerable.Range(50, 60), x => image.GetPixel(x, 60).R > 128);
        }
    }
}
