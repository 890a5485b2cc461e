/*
 * Tests jeux and joueur without menus. Maps are parsed into their block, spike and hole tables and
 * a length. A one-player run is stepped through jeux.update at 1/60 s while a look-ahead sets the
 * jump key. The run must end in a loss on an obstacle or a win at the end sign. The file also
 * checks Truncate, a line drawn through DrawingInterface, and the 30 points a jump costs.
 */
using System.Collections.Generic;
using System.Linq;
using dalvavia;
using Xunit;

namespace NoEnd.Tests
{
    /// <summary>The rules that jeux and joueur play by: maps, the run, obstacles, the jump and the score.</summary>
    public class JeuxTests
    {
        [Fact]
        public void UneCarteDonneSesBlocsPicsEtTrousEtSaLongueur()
        {
            // A jeux built with no game is enough to parse maps.
            jeux j = new jeux(null);
            j.loadMap("30.b.126.230.a36.g.13.135.s.027.028");
            Assert.Equal(new[] { 1 }, j.bloc[27]);
            Assert.Equal(new[] { 2 }, j.bloc[31]);
            Assert.Equal(new[] { 10 }, j.bloc[37]);
            Assert.Equal(new[] { 1 }, j.griffe[4]);
            Assert.Equal(new[] { 0 }, j.sol[29]);
            Assert.Equal(42, j.tailleTotal);
            // The constructor alone already fills list_map with 30 maps whose keys start with
            // solo_.
            Assert.Equal(30, j.list_map.Count(m => m.Key.StartsWith("solo_")));
        }

        /// <summary>Runs the map alone with one player, the pad held when the skull is that close to an obstacle.</summary>
        static KeyValuePair<string, joueur> Court(string carte, int sauteA = 0)
        {
            Partie p = new Partie();
            p.Images(1);
            // A joueur is only made after this frame; new joueur(0) with pad 1 is then the only
            // runner.
            ActualGame.Histoire();
            p.Jeux.list_map["test"] = carte;
            joueur joueur = new joueur(0) { playerManette = 1 };
            p.Jeux.launch("test", new[] { joueur });
            // 1200 frames is 20 seconds of game; a run still going after them returns "rien".
            for (int i = 0; i < 60 * 20; i++)
            {
                // devant is scrollX moved back 560 px. Column x of the map lies x * 80 px in, and
                // the jump is held while any obstacle is strictly between 0 and sauteA px past
                // devant. With the default sauteA of 0 that range is empty, so the player never
                // jumps.
                int devant = joueur.scrollX - 640 + 80;
                joueur.sauteEnfonce = p.Jeux.griffe.Keys.Concat(p.Jeux.bloc.Keys).Concat(p.Jeux.sol.Keys).Any(x => x * 80 - devant > 0 && x * 80 - devant < sauteA);
                gameResult resultat = p.Jeux.update(1 / 60f);
                // A loss is checked before a win, so a frame that reports both counts as lost.
                if (resultat.perdant.Contains(joueur)) return new KeyValuePair<string, joueur>("perdu " + resultat.position, joueur);
                if (resultat.gagnant.Contains(joueur)) return new KeyValuePair<string, joueur>("gagne " + resultat.position, joueur);
            }
            return new KeyValuePair<string, joueur>("rien", joueur);
        }

        [Fact]
        public void UnTrouUnMurOuUnPicArreteLeCraneEtLePanneauFinitLeNiveau()
        {
            Assert.Equal("perdu 6", Court("30.s.05").Key);
            Assert.Equal("perdu 6", Court("30.b.15").Key);
            Assert.Equal("perdu 6", Court("30.g.15").Key);
            Assert.Equal("gagne 12", Court("30.b.36").Key);
            Assert.Equal("gagne 5", Court("30").Key);
        }

        [Fact]
        public void TruncateGardeLaPartieEntiere()
        {
            // the countdown's last frames: tiny values written with an exponent
            Assert.Equal(0, jeux.Truncate(1e-5f));
            // Both the float and the double overloads must give 0.
            Assert.Equal(0, jeux.Truncate(2.5e-5));
            // 2.9 gives 2: the fraction is dropped, not rounded.
            Assert.Equal(2, jeux.Truncate(2.9));
        }

        [Fact]
        public void UnTraitHorizontalALEpaisseurEtLaCouleurDuStylo()
        {
            Partie p = new Partie();
            p.Images(1);
            // DrawingItfc is read by reflection, because the test draws on it directly between
            // StartDrawing and EndDrawing.
            DrawingInterface dessin = Partie.Champ<DrawingInterface>(p.Jeu, "DrawingItfc");
            dessin.StartDrawing();
            dessin.DrawLine(new penStyle(255, 130, 0, 2), 100, 100, 300, 100);
            dessin.EndDrawing();
            // Row 101 lies just below the line drawn at y 100, so it is coloured only if the pen's
            // width of 2 is applied.
            System.Drawing.Color point = p.Jeu.GraphicsDevice.BackBuffer.GetPixel(200, 101);
            Assert.Equal(new[] { 255, 130, 0 }, new int[] { point.R, point.G, point.B });
        }

        [Fact]
        public void LeSautPasseUnPicEtCoute30Points()
        {
            // saut jumps with an 80 px look-ahead on a map with a spike; plat runs a map of the
            // same length with the other letter and never jumps.
            KeyValuePair<string, joueur> saut = Court("30.g.115", 80), plat = Court("30.s.115");
            // Without a jump the same spike map ends in a loss.
            Assert.Equal("perdu 16", Court("30.g.115").Key);
            Assert.Equal("gagne 21", saut.Key);
            Assert.Equal("gagne 21", plat.Key);
            // scrollY back at 0 shows the jump landed before the end.
            Assert.Equal(0, saut.Value.scrollY);
            // The two runs end alike, so the 30-point gap can only come from the jump.
            Assert.Equal(plat.Value.score - 30, saut.Value.score);
        }
    }
}
