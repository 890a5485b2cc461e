/*
 * Builds the pieces behind the start, the menus and the music directly, without a game. Each is
 * stepped with a fixed GameTime of one sixtieth of a second, or driven through its key and button
 * handlers. The tests cover the translation table as the language changes, and when controleur
 * repeats and releases a held button. They also cover how Slidingmenu moves, wraps, skips entries
 * and clamps its cursors, how long MessageEcran stays up, and where the score key comes from.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using dalvavia;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using welneza;
using Xunit;

namespace NoEnd.Tests
{
    /// <summary>The rules that the start, the menus and the music rest on.</summary>
    public class ReglesTests
    {
        /// <summary>
        /// A total time of zero and an elapsed time of a sixtieth of a second: each Update call
        /// counts as one frame.
        /// </summary>
        static readonly GameTime image = new GameTime(TimeSpan.Zero, TimeSpan.FromTicks(TimeSpan.TicksPerSecond / 60));

        [Fact]
        public void LaTraductionSuitLaLangueEtRechargeSaTableQuandElleChange()
        {
            traductionEngine.Langue = 0;
            // Language 0 returns the French key unchanged.
            Assert.Equal("Retour", traductionEngine.getTexte("Retour"));
            Assert.StartsWith("Consultez", traductionEngine.getTexte(0));
            traductionEngine.Langue = 1;
            Assert.Equal("Back", traductionEngine.getTexte("Retour"));
            // A key missing from the table comes back as it was given.
            Assert.Equal("Texte inconnu", traductionEngine.getTexte("Texte inconnu"));
            Assert.NotEmpty(traductionEngine.traduction);
            traductionEngine.Langue = 1;
            // Setting the same language again keeps the loaded table.
            Assert.NotEmpty(traductionEngine.traduction);
            traductionEngine.Langue = 2;
            // Language 2 empties traduction, yet "Retour" is still translated, so its lookups do
            // not go through that table.
            Assert.Empty(traductionEngine.traduction);
            Assert.Equal("Vuelta", traductionEngine.getTexte("Retour"));
            // Langue is static, so it is set back to the value Partie starts every game with.
            traductionEngine.Langue = 1;
        }

        [Fact]
        public void UnBoutonTenuSeRepeteApres035SecondeEtSonRelachementEstSignale()
        {
            controleur manette = new controleur();
            List<string> presses = new List<string>(), enfonces = new List<string>(), relaches = new List<string>(), touches = new List<string>();
            manette.BoutonPressedEvent += presses.Add;
            manette.BoutonDownEvent += enfonces.Add;
            manette.BoutonUpEvent += relaches.Add;
            manette.KeyboardPressedEvent += touches.Add;

            Keyboard.SetKey(Keys.Space, true);
            Images(manette, 20);
            // 20 frames is 0.333 s, below the 0.35 s delay, so there is only the first press.
            Assert.Equal(new[] { "1A" }, presses);
            Assert.Equal(new[] { "1A" }, enfonces);
            Images(manette, 5);
            // 25 frames is 0.417 s, past the delay, so one repeat press is raised while BoutonDown
            // stays at a single event.
            Assert.Equal(new[] { "1A", "1A" }, presses);
            Assert.Equal(new[] { "1A" }, enfonces);
            Assert.Empty(relaches);
            Keyboard.SetKey(Keys.Space, false);
            Images(manette, 1);
            // The release is reported on the first update after the key is let go.
            Assert.Equal(new[] { "1A" }, relaches);

            Keyboard.SetKey(Keys.Enter, true);
            Images(manette, 1);
            Keyboard.SetKey(Keys.Enter, false);
            Assert.Equal("Enter", touches.Last());
            // Enter only raises the keyboard event and adds no pad press.
            Assert.Equal(2, presses.Count);
        }

        static void Images(controleur manette, int n)
        {
            for (int i = 0; i < n; i++) manette.Update(image, PlayerIndex.One);
        }

        [Fact]
        public void LeMenuPasseLesChoixInactifsEtFaitLeTour()
        {
            Slidingmenu menu = new Slidingmenu(null, null, "Test");
            menu.AddMenuItem(new menuItem("Un", "un"));
            menu.AddMenuItem(new menuItem("Deux", "deux", false));
            menu.AddMenuItemText(new menuItem("Texte", "texte"));
            menu.AddMenuItem(new menuItem("Trois", "trois"));
            List<string> clics = new List<string>(), changements = new List<string>();
            menu.MenuClickEvent += (texte, nom, touche) => clics.Add(nom);
            menu.MenuChangedEvent += (texte, nom) => changements.Add(nom);
            menu.ShowMenu();

            // From "un", Down skips the disabled "deux" and the text "texte" and lands on "trois".
            menu.KeyboardPressed("Down");
            menu.KeyboardPressed("Enter");
            // Down from the last entry wraps to "un"; the later Up wraps back to "trois".
            menu.KeyboardPressed("Down");
            menu.BoutonPressed("1A");
            menu.KeyboardPressed("Up");
            // Pad 2's Start clicks just as Enter and pad 1's A do.
            menu.BoutonPressed("2Start");
            Assert.Equal(new[] { "trois", "un", "trois" }, clics);
            // Each move raises one change event, so the changes match the clicks entry for entry.
            Assert.Equal(new[] { "trois", "un", "trois" }, changements);

            // the selected choice turned off takes no click, from the keyboard nor from a pad
            menu.ChangeEnabledMenuItem("trois", false);
            menu.KeyboardPressed("Enter");
            menu.BoutonPressed("1A");
            Assert.Equal(3, clics.Count);

            // a menu of texts alone shows
            Slidingmenu textes = new Slidingmenu(null, null, "Record");
            textes.AddMenuItemText(new menuItem("Mode Solo: 0", "score_solo"));
            textes.ShowMenu();
            // A menu made only of text entries still becomes visible.
            Assert.True(textes.visible);
        }

        [Fact]
        public void UnCurseurDeMenuChangeSaValeurDansSesBornes()
        {
            Slidingmenu menu = new Slidingmenu(null, null, "Test");
            menu.AddMenuItem(new menuItem("Volume|50", "volume"));
            menu.DoCursorMenuItem("volume", true, 0, 100);
            menu.ShowMenu();
            // The value after the bar starts at 50, and each press moves it by 10.
            menu.KeyboardPressed("Right");
            Assert.Equal(60, menu.GetIntValueMenu("volume"));
            menu.KeyboardPressed("Left");
            menu.KeyboardPressed("Left");
            Assert.Equal(40, menu.GetIntValueMenu("volume"));
            menu.ChangeValueMenuItem("volume", "95");
            menu.KeyboardPressed("Right");
            // 95 plus 10 is clamped to the upper bound of 100.
            Assert.Equal(100, menu.GetIntValueMenu("volume"));
        }

        [Fact]
        public void LeMessageSAfficheEtSeCacheApresSonTemps()
        {
            MessageEcran message = new MessageEcran(null);
            message.AfficheMessage("Metacid\nCyanuraga", 1f);
            // The message lasts 1 second, which is 60 frames; after 55 it is still shown.
            for (int i = 0; i < 55; i++) message.Update(image);
            Assert.True(message.visible);
            for (int i = 0; i < 20; i++) message.Update(image);
            // After 75 frames it has been hidden.
            Assert.False(message.visible);
        }

        [Fact]
        public void LaClefDuScoreEst12ChiffresDuSha1DuScore()
        {
            string clef = DrawingInterface.GetClef(1234);
            Assert.Matches("^[0-9a-f]{12}$", clef);
            // 1234, then 1234 / 4 chiffres tronque, then 1
            byte[] sha1 = System.Security.Cryptography.SHA1.Create().ComputeHash(System.Text.Encoding.ASCII.GetBytes("12343081"));
            string hex = string.Concat(sha1.Select(b => b.ToString("x2")));
            // The key must match one of three 12-character windows of the hex digest, starting at
            // 1, 11 or 21.
            Assert.Contains(clef, new[] { hex.Substring(1, 12), hex.Substring(11, 12), hex.Substring(21, 12) });
        }
    }
}
