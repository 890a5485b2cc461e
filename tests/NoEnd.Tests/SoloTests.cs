/*
 * Plays the story through Partie from the home menu. It covers lost lives with the pad's
 * vibration, and the defeat or victory menu with the record it saves. It covers the trial stopping
 * after level 5, the training grid and how it is browsed, the pause menu, and the options that
 * show the records and change the language. As the assertions read it, the config text holds the
 * language, the levels reached, the solo best and the co-op best, in that order.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using dalvavia;
using Microsoft.Xna.Framework.Input;
using welneza;
using Xunit;

namespace NoEnd.Tests
{
    /// <summary>Story, training, pause, options and rumble.</summary>
    public class SoloTests
    {
        /// <summary>
        /// Maps listed in cartesVides are emptied to "30", a map that simply runs to the end sign.
        /// </summary>
        static Partie Histoire(bool essai, string config, params string[] cartesVides)
        {
            Partie p = new Partie(essai, config: config);
            p.Demarre();
            foreach (string carte in cartesVides) p.Jeux.list_map[carte] = "30";
            p.Touche(Keys.Enter);
            // Two Enters from the home menu start the story on solo_1.
            p.Touche(Keys.Enter);
            return p;
        }

        [Fact]
        public void ChaqueChocCouteUneVieAvecVibrationEtLaCinquiemeDonneLaDefaiteEtLeRecord()
        {
            Partie p = Histoire(true, "1.0.0.0");
            Assert.Equal("solo_1", ActualGame.Map);
            joueur joueur = p.Joueur(0);
            // The original solo_1 costs a first life within 10 seconds.
            Assert.True(p.Attend(() => joueur.nbVie == 4, 10));
            Assert.True(joueur.waitingExplosion);
            Assert.False(joueur.showCrane);
            // During the crash, pad 1 has an entry in vibrationState.
            Assert.True(p.Jeu.DrawingItfc.vibrationState.ContainsKey(1));
            p.Secondes(0.6f);
            // 0.6 seconds, which is 36 frames, later the vibration has stopped.
            Assert.False(p.Jeu.DrawingItfc.vibrationState.ContainsKey(1));
            Assert.True(p.Attend(() => !joueur.waitingExplosion, 3));
            Assert.True(joueur.showCrane);
            // Once the explosion is over, the skull is back at scrollX 0, the start of the level.
            Assert.Equal(0, joueur.scrollX);

            // Up to 40 seconds for the four remaining lives to go.
            Assert.True(p.Attend(() => p.Menu("finSoloMenu").visible, 40));
            Assert.Equal(0, joueur.nbVie);
            Assert.Equal("Defaite !", p.Menu("finSoloMenu").Titre);
            Assert.True(ActualGame.showHightScore);
            Assert.Equal(joueur.score, ActualGame.scoreSolo);
            Assert.Matches("^[0-9a-f]{12}$", ActualGame.scoreClef);
            // The solo record fills the third field, and the language and level fields are
            // unchanged.
            Assert.Equal("1.0." + joueur.score + ".0", File.ReadAllText(p.Config));
        }

        [Fact]
        public void LePanneauMeneAuNiveauSuivantQuiEstSauveEtLeDernierALaVictoire()
        {
            Partie p = new Partie(false, config: "1.0.0.0");
            p.Demarre();
            p.HistoireDeDeuxNiveauxVides();
            p.Touche(Keys.Enter);
            p.Touche(Keys.Enter);
            Assert.True(p.Attend(() => ActualGame.Map == "solo_2", 10));
            // Finishing solo_1 writes 1 into the level field right away.
            Assert.Equal("1.1.0.0", File.ReadAllText(p.Config));
            // Finishing solo_1 also enables solo_2 in the training grid.
            Assert.True(Partie.Choix(p.Menu("selNiveauMenu"))["launch_solo_2"].enabled);

            Assert.True(p.Attend(() => p.Menu("finSoloMenu").visible, 10));
            Assert.Equal("Victoire !", p.Menu("finSoloMenu").Titre);
            int score = p.Joueur(0).score;
            // The score passes 10100 even though both levels are empty.
            Assert.True(score > 10100);
            // The victory stores level 2 and the score together.
            Assert.Equal("1.2." + score + ".0", File.ReadAllText(p.Config));
        }

        [Fact]
        public void EnEssaiLHistoireSArreteApresLeNiveau5()
        {
            // Six levels are emptied, so every one that is played ends at once.
            Partie p = Histoire(true, "1.0.0.0", "solo_1", "solo_2", "solo_3", "solo_4", "solo_5", "solo_6");
            Assert.True(p.Attend(() => p.Menu("startMenu").visible, 40));
            // The run stops on solo_5 and goes back home, with no end menu.
            Assert.Equal("solo_5", ActualGame.Map);
            Assert.False(p.Jeux.playing);
            Assert.False(p.Menu("finSoloMenu").visible);
            // The level field then reads 4.
            Assert.Equal("1.4.0.0", File.ReadAllText(p.Config));
        }

        [Fact]
        public void LEntrainementOffreLesNiveauxAtteintsLesJoueSansViesEtRevientALaGrille()
        {
            // With 2 in the level field, the grid enables levels 1 to 3.
            Partie p = new Partie(config: "1.2.0.0");
            p.Demarre();
            p.Touche(Keys.Enter);
            p.Touche(Keys.Down);
            // The second entry under the home menu's first entry opens the training grid.
            p.Touche(Keys.Enter);
            Slidingmenu grille = p.Menu("selNiveauMenu");
            Assert.True(grille.visible);
            Assert.Equal(new[] { "1", "2", "3" }, Partie.Choix(grille).Values.Where(c => c.enabled).Select(c => c.Texte));

            p.Jeux.list_map["solo_3"] = "30";
            p.Jeux.list_map["solo_1"] = "30.s.05";
            p.Touche(Keys.Down);
            p.Touche(Keys.Down);
            // Two Downs from level 1 pick level 3, which was emptied above.
            p.Touche(Keys.Enter);
            Assert.True(ActualGame.IsTraining);
            Assert.Equal("solo_3", ActualGame.Map);
            // Training hides the score.
            Assert.False(p.Jeux.ShowScore);
            // Finishing a training level brings the grid back.
            Assert.True(p.Attend(() => grille.visible, 10));

            p.Touche(Keys.Enter);
            joueur joueur = p.Joueur(0);
            Assert.True(p.Attend(() => joueur.waitingExplosion, 10));
            p.Images(1);
            // A crash in training leaves the 5 lives untouched, and play goes on.
            Assert.Equal(5, joueur.nbVie);
            Assert.True(p.Jeux.playing);
        }

        [Fact]
        public void LaGrilleDesNiveauxSeParcourtParCasesEtParLignesDeCinq()
        {
            SlidingmenuNiveau grille = new SlidingmenuNiveau(null, null, "Entrainement");
            for (int i = 1; i <= 30; i++) grille.AddMenuItem(new menuItem(i.ToString(), "launch_solo_" + i));
            List<string> clics = new List<string>();
            grille.MenuClickEvent += (texte, nom, touche) => clics.Add(texte);
            grille.ShowMenu();
            // Going from 1: dpDown moves a row of five to 6, dpRight to 7, dpUp to 2, and dpLeft
            // to 1. The last dpUp wraps from the first row to the last, giving 26.
            foreach (string touche in new[] { "dpDown", "dpRight", "dpUp", "dpLeft", "dpUp" })
            {
                grille.BoutonPressed("1" + touche);
                grille.BoutonPressed("1A");
            }
            Assert.Equal(new[] { "6", "7", "2", "1", "26" }, clics);
        }

        [Fact]
        public void StartMetEnPauseEtBOuReprendreRelancentEtRetourAccueilRamene()
        {
            Partie p = Histoire(true, "1.0.0.0");
            p.Secondes(3.5f);
            joueur joueur = p.Joueur(0);
            // F1 is pad 1's Start, and during play it opens the pause menu.
            p.Touche(Keys.F1);
            Assert.True(p.Menu("pauseMenu").visible);
            int x = joueur.scrollX;
            p.Secondes(1);
            // While paused, a whole second passes without scrollX moving.
            Assert.Equal(x, joueur.scrollX);
            // Escape resumes, just like the B button.
            p.Touche(Keys.Escape);
            Assert.True(p.Jeux.playing);
            Assert.True(joueur.scrollX > x);

            p.Touche(Keys.F1);
            Assert.False(p.Jeux.playing);
            // The pause menu's first entry also resumes.
            p.Touche(Keys.Enter);
            Assert.True(p.Jeux.playing);

            p.Touche(Keys.F1);
            p.Touche(Keys.Down);
            // The pause menu's second entry leaves for the home menu and ends the game.
            p.Touche(Keys.Enter);
            Assert.True(p.Menu("startMenu").visible);
            Assert.False(p.Menu("pauseMenu").visible);
            Assert.False(p.Jeux.playing);
        }

        [Fact]
        public void LesOptionsMontrentLesRecordsEtChangentLaLangue()
        {
            Partie p = new Partie(config: "1.0.1200.800");
            p.Demarre();
            p.Touche(Keys.Down);
            p.Touche(Keys.Down);
            // The third home entry opens the options, and its second entry opens the records.
            p.Touche(Keys.Enter);
            p.Touche(Keys.Down);
            p.Touche(Keys.Enter);
            Dictionary<string, menuItem> record = Partie.Choix(p.Menu("statMenu"));
            // The records are shown in English because Partie starts each game in language 1.
            Assert.Equal("Single: 1200", record["score_solo"].Texte);
            Assert.Equal("Co-op: 800", record["score_coop"].Texte);

            // Enter on the records goes back to the options.
            p.Touche(Keys.Enter);
            Assert.True(p.Menu("optionMenu").visible);
            p.Touche(Keys.Enter);
            // The first option, then the first language, saves language 0 and returns to the home
            // menu, where "Retour" now stays untranslated.
            p.Touche(Keys.Enter);
            Assert.Equal("0.0.1200.800", File.ReadAllText(p.Config));
            Assert.True(p.Menu("startMenu").visible);
            Assert.Equal("Retour", traductionEngine.getTexte("Retour"));
        }
    }
}
