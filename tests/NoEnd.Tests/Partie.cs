using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using dalvavia;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using welneza;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace NoEnd.Tests
{
    /// <summary>A game made as Program makes it, driven frame by frame, saving in a folder of its own.</summary>
    public class Partie
    {
        public readonly gamewinxna Jeu;
        public readonly string Sauvegardes;

        /// <summary>
        /// These statics are shared by every game, which is why the assembly runs tests one at a
        /// time.
        /// </summary>
        public Partie(bool essai = true, string sauvegardes = null, string config = null)
        {
            // what an earlier game left in the statics of the game and of the stand-in
            Guide.Update();
            Guide.Update();
            // Releases keys an earlier test left held, such as Z when an assertion failed before
            // its release.
            foreach (Keys key in Keyboard.GetState().GetPressedKeys()) Keyboard.SetKey(key, false);
            ActualGame.launched = false;
            ActualGame.played = true;
            ActualGame.playerMain = -1;
            ActualGame.playerMainControler = -1;
            ActualGame.MusiqueLanched = false;
            ActualGame.showHightScore = false;
            ActualGame.IsMulti = false;
            ActualGame.IsChrono = false;
            ActualGame.IsTraining = false;
            traductionEngine.Langue = 1;

            Guide.SimulateTrialMode = essai;
            // A fresh folder for each game unless one is passed, so a config never leaks from one
            // test to the next.
            Sauvegardes = sauvegardes ?? Path.Combine(Path.GetTempPath(), "noend-tests", Guid.NewGuid().ToString());
            StorageContainer.SavedGamesRoot = Sauvegardes;
            if (config != null)
            {
                // The folder must exist before the file is written, so that the game finds the
                // file when it starts.
                Directory.CreateDirectory(Path.GetDirectoryName(Config));
                File.WriteAllText(Config, config);
            }
            Jeu = new gamewinxna();
        }

        public string Config { get { return Path.Combine(Sauvegardes, "noend", "config.txt"); } }

        /// <summary>START on pad 1 as the logos begin: the home menu, or the language menu on a first start.</summary>
        public void Demarre()
        {
            Images(1);
            Touche(Keys.F1);
        }

        public Slidingmenu Menu(string nom)
        {
            return Champ<Slidingmenu>(Jeu, nom);
        }

        public jeux Jeux { get { return Jeu.j; } }

        /// <summary>The story cut to two empty levels: the end of solo_2 ends it.</summary>
        public void HistoireDeDeuxNiveauxVides()
        {
            for (int n = 3; n <= 30; n++) Jeux.list_map.Remove("solo_" + n);
            Jeux.list_map["solo_1"] = Jeux.list_map["solo_2"] = "30";
        }

        public joueur Joueur(int i)
        {
            return Jeu.j.Joueur[i];
        }

        /// <summary>Frames until the condition holds, at most the given seconds of game.</summary>
        public bool Attend(Func<bool> condition, float secondes)
        {
            // 10 s gives up to 600 frames. The condition is checked before each frame and once
            // more after the last.
            for (int i = 0; i < secondes * 60; i++)
            {
                if (condition()) return true;
                Jeu.Tick();
            }
            return condition();
        }

        public void Images(int n)
        {
            for (int i = 0; i < n; i++) Jeu.Tick();
        }

        public void Secondes(float s)
        {
            // The frame count is truncated: 6.1 s gives 366 frames.
            Images((int)(s * 60));
        }

        /// <summary>A key of the keyboard or of a pad (see the stand-in's Input.cs) pressed for two frames.</summary>
        public void Touche(Keys key)
        {
            Keyboard.SetKey(key, true);
            // Two frames stay well under the 21 frames (0.35 s) after which a held button repeats.
            // The 30 released frames let menus finish moving before the next key.
            Images(2);
            Keyboard.SetKey(key, false);
            Images(30);
        }

        public static Dictionary<string, menuItem> Choix(Slidingmenu menu)
        {
            return Champ<Dictionary<string, menuItem>>(menu, "LstMenuItem");
        }

        public static T Champ<T>(object objet, string nom)
        {
            // Walks up the base types, since GetField with Instance finds no private field
            // declared in a base class. A name found nowhere reaches a null BaseType and throws
            // NullReferenceException.
            for (Type type = objet.GetType(); ; type = type.BaseType)
            {
                FieldInfo champ = type.GetField(nom, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
                if (champ != null) return (T)champ.GetValue(objet);
            }
        }
    }
}
