/*
 * Plays the two multiplayer modes from the home menu through Partie, and checks the trial case
 * where that menu stays shut. In survival, both pads join by pressing Start and play in two
 * stacked views. The result menu names the winner either as the last one alive or as the first to
 * reach the end. In co-op a single joueur passes from pad to pad after each life, and lives are
 * earned from the score. A defeat saves the best co-op score in the config's fourth field.
 * Partie's false argument turns the trial off, and the config text is preset before the game
 * starts.
 */
using System.IO;
using System.Linq;
using dalvavia;
using Microsoft.Xna.Framework.Input;
using welneza;
using Xunit;

namespace NoEnd.Tests
{
    /// <summary>Survival and co-op, bought (the trial is turned off by the test), and the trial's answer.</summary>
    public class MultiTests
    {
        /// <summary>From the home menu: Mode Multijoueur, then its mode (0 survival, 1 co-op).</summary>
        static void Multijoueur(Partie p, int mode)
        {
            p.Touche(Keys.Down);
            // The home menu's second entry is Mode Multijoueur.
            p.Touche(Keys.Enter);
            Assert.True(p.Menu("multiMenu").visible);
            for (int i = 0; i < mode; i++) p.Touche(Keys.Down);
            p.Touche(Keys.Enter);
        }

        static System.Drawing.Color Pixel(Partie p, int x, int y)
        {
            return p.Jeu.GraphicsDevice.BackBuffer.GetPixel(x, y);
        }

        [Fact]
        public void EnSurvieLesDeuxManettesJouentChacuneSaMoitieEtLeDernierEnVieOuLePremierArriveGagne()
        {
            Partie p = new Partie(false, config: "1.0.0.0");
            p.Demarre();
            Multijoueur(p, 0);
            // Survival runs as a timed mode, while co-op does not.
            Assert.True(ActualGame.IsChrono);
            p.Touche(Keys.F1);
            p.Touche(Keys.F2);
            // Each Start adds a joueur for its pad, in the order of the presses.
            Assert.Equal(new[] { 1, 2 }, p.Jeux.Joueur.Select(j => j.playerManette));
            p.Secondes(2);
            System.Drawing.Color ciel = System.Drawing.Color.FromArgb(111, 168, 220), sol = System.Drawing.Color.FromArgb(107, 79, 42);
            // At x 1000, rows 100 and 460 show sky and rows 320 and 680 show ground, one
            // sky-and-ground band per player.
            Assert.Equal(new[] { ciel, sol, ciel, sol }, new[] { 100, 320, 460, 680 }.Select(y => Pixel(p, 1000, y)));

            // pad 2 keeps jumping, pad 1 never does
            Slidingmenu resultat = p.Menu("finmultiCrMenu");
            Keyboard.SetKey(Keys.Z, true);
            // Up to 60 seconds, which is 3600 frames, for pad 1 to lose every life.
            Assert.True(p.Attend(() => resultat.visible, 60));
            Keyboard.SetKey(Keys.Z, false);
            Assert.Equal(0, p.Joueur(0).nbVie);
            Assert.True(p.Joueur(1).nbVie > 0);
            // The entry keyed j1 carries the winner, whichever pad it is.
            Assert.Equal("P2:Winner", Partie.Choix(resultat)["j1"].Texte);
            Assert.Equal("P1:Loser", Partie.Choix(resultat)["j2"].Texte);

            // Recommencer: this time pad 2 jumps the hole and reaches the end first
            p.Jeux.list_map["multi"] = "30.s.015";
            // The result menu's first entry starts a new round, and both pads must press Start
            // again.
            p.Touche(Keys.Enter);
            p.Touche(Keys.F1);
            p.Touche(Keys.F2);
            Keyboard.SetKey(Keys.Z, true);
            Assert.True(p.Attend(() => resultat.visible, 20));
            Keyboard.SetKey(Keys.Z, false);
            // Pad 1 still has lives, so this win comes from reaching the end first, not from being
            // the last one alive.
            Assert.True(p.Joueur(0).nbVie > 0);
            Assert.Equal("P2:Winner", Partie.Choix(resultat)["j1"].Texte);

            p.Touche(Keys.Down);
            // The result menu's second entry goes back home.
            p.Touche(Keys.Enter);
            Assert.True(p.Menu("startMenu").visible);
        }

        [Fact]
        public void EnCooperationUneManettePrendLaReleveApresChaqueVieEtLaDefaiteSauveLeMeilleurScore()
        {
            Partie p = new Partie(false, config: "1.0.0.0");
            p.Demarre();
            // In co-op, solo_1 is replaced by a short map that keeps costing lives.
            p.Jeux.list_map["solo_1"] = "30.s.05";
            Multijoueur(p, 1);
            joueur joueur = p.Joueur(0);
            Assert.False(ActualGame.IsChrono);
            // No pad holds the joueur until someone presses Start.
            Assert.Equal(-1, joueur.playerManette);
            p.Touche(Keys.F1);
            Assert.Equal(1, joueur.playerManette);
            // After each lost life the joueur lets go of its pad (-1) and waits for a new Start.
            Assert.True(p.Attend(() => joueur.playerManette == -1, 10));
            Assert.Equal(4, joueur.nbVie);
            p.Secondes(1);
            Assert.Equal(3, joueur.StartCompteur);
            p.Touche(Keys.F2);
            Assert.Equal(2, joueur.playerManette);
            // Any pad's Start takes the joueur over and also becomes the main controller.
            Assert.Equal(2, ActualGame.playerMainControler);

            // a life every 2000 points
            joueur.scoreBuffer = 2000;
            p.Images(1);
            // In a single frame the 2000 buffered points turn into one more life, and the buffer
            // is emptied.
            Assert.Equal(5, joueur.nbVie);
            Assert.Equal(0, joueur.scoreBuffer);

            Slidingmenu fin = p.Menu("finmultiCoMenu");
            // From 5 lives down to 1, each lost life is followed by pad 2 taking over again; the
            // last life lost ends the game.
            for (int vie = 5; vie > 1; vie--)
            {
                Assert.True(p.Attend(() => joueur.playerManette == -1, 10));
                p.Touche(Keys.F2);
            }
            Assert.True(p.Attend(() => fin.visible, 10));
            Assert.Equal("Defaite !", fin.Titre);
            Assert.Equal("P2:" + joueur.score, Partie.Choix(fin)["score"].Texte);
            // The co-op best goes into the fourth field, and the other fields stay as they were.
            Assert.Equal("1.0.0." + joueur.score, File.ReadAllText(p.Config));
        }

        [Fact]
        public void EnCooperationLesNiveauxSuiventLHistoireJusquALaVictoire()
        {
            Partie p = new Partie(false, config: "1.0.0.5000");
            p.Demarre();
            p.HistoireDeDeuxNiveauxVides();
            Multijoueur(p, 1);
            p.Touche(Keys.F1);
            // Finishing the empty solo_1 moves the story on to solo_2.
            Assert.True(p.Attend(() => ActualGame.Map == "solo_2", 10));
            // A new level also releases the pad, so Start is needed again to go on.
            Assert.Equal(-1, p.Joueur(0).playerManette);
            p.Touche(Keys.F1);
            Slidingmenu fin = p.Menu("finmultiCoMenu");
            Assert.True(p.Attend(() => fin.visible, 10));
            Assert.Equal("Victoire !", fin.Titre);
            Assert.Equal("1.0.0.5000", File.ReadAllText(p.Config));
        }

        [Fact]
        public void EnEssaiLeModeMultijoueurNOuvrePasSonMenu()
        {
            // essai defaults to true, so this game is a trial.
            Partie p = new Partie(config: "1.0.0.0");
            p.Demarre();
            p.Touche(Keys.Down);
            p.Touche(Keys.Enter);
            Assert.True(p.Menu("startMenu").visible);
            Assert.False(p.Menu("multiMenu").visible);
            // Refusing the mode created no players at all.
            Assert.Null(p.Jeux.Joueur);
        }
    }
}
