/*
 * Translates interface strings by looking up the current language number followed by the source
 * text in one shared static dictionary, which getTexte fills on its first call while the table is
 * empty. Langue holds the active language, and changing it empties the table so the next lookup
 * rebuilds it. The string overloads treat language 0 as the source text and return it untouched.
 * The int overload always goes through the table, so numbered messages have an entry for every
 * language, including 0. A key missing from the table falls back to the text that was asked for.
 */
using System;
using System.Collections.Generic;

namespace dalvavia
{
    /// <summary>
    /// Moteur de traduction
    /// </summary>
    public class traductionEngine
    {
        /// <summary>
        /// Active language number, starting at 1; it becomes the start of every lookup key, so
        /// language 2 and the text "Pause" give the key "2Pause".
        /// </summary>
        private static int m_langue = 1;

        /// <summary>
        /// Holds every language at once, keyed by language number followed by source text; being
        /// public and static, all callers share the same entries, and a Clear anywhere forces the
        /// full table to be rebuilt on the next lookup.
        /// </summary>
        public static Dictionary<string, string> traduction = new Dictionary<string, string>();

        public static int Langue
        {
            get
            {
                return m_langue;
            }
            set
            {
                // Only a real change empties the table; setting the same value keeps it. After a
                // clear, getTexte sees Count 0 and re-adds the same entries for all languages, so
                // the clear costs a rebuild but does not change what any key returns.
                if (m_langue != value)
                {
                    traduction.Clear();
                }
                m_langue = value;
            }
        }

        /// <summary>
        /// Looks up numbered messages, whose keys are the language, an underscore and the number:
        /// with language 3, getTexte(0) reads the key "3_0".
        /// </summary>
        public static string getTexte(int txt)
        {
            // Passing true skips the language-0 shortcut, so language 0 also reads its own entry
            // "0_0" instead of getting "_0" back; a number with no entry comes back as "_" plus
            // the number, e.g. "_7".
            return getTexte("_" + txt.ToString(),true);
        }

        /// <summary>
        /// Translates a source-language string; with language 0 it returns the string unchanged
        /// without building or reading the table.
        /// </summary>
        public static string getTexte(string txt)
        {
            return getTexte(txt,false);
        }

        /// <summary>
        /// Lookup shared by both overloads; pass says whether language 0 must still go through the
        /// table.
        /// </summary>
        public static string getTexte(string txt,bool pass)
        {
            // Language 0 is the source text itself, so plain strings need no lookup and the table
            // is not built on this path.
            if (Langue == 0 && !pass) { return txt; }
            #region loadTree
            // Fills the table only when it is empty, which is at first use and after Langue
            // changes. Dictionary.Add throws on a duplicate key, so each new entry needs a prefix
            // and text pair not already present; a throw part way through would leave the table
            // partly filled and not rebuilt.
            if (traduction.Count == 0)
            {
                traduction.Add("2Autre joueur, prenez votre manette et appuyer sur START", "Otro jugador, tome su manecilla y apretar a START");
                traduction.Add("3Autre joueur, prenez votre manette et appuyer sur START", "Anderer Spieler, nehmen Sie Ihr Hebel und auf START zu drücken");
                traduction.Add("4Autre joueur, prenez votre manette et appuyer sur START", "Altro giocatore, prendete la vostra manetta ed appoggiare su START");

                traduction.Add("2Pressez START", "Press START");
                traduction.Add("3Pressez START", "Press START");
                traduction.Add("4Pressez START", "Press START");

                // Player labels: with language 1, "J2" gives "P2"; "1J" is its own key, and since
                // keys only match exactly, "J" alone is translated and "J2" never matches it.
                traduction.Add("1J1", "P1");
                traduction.Add("1J2", "P2");
                traduction.Add("1J3", "P3");
                traduction.Add("1J4", "P4");
                traduction.Add("1J", "P");

                // Numbered messages under "_0", with an entry for language 0 as well, because the
                // int overload reaches the table even in language 0.
                traduction.Add("0_0", "Consultez notre site internet pour connaitre les evenements organises autour de ce jeu ! http://www.studio.example/no-end/ - Vous y trouverez les meilleurs scores et pourrez les comparer au votre !");
                traduction.Add("1_0", "Visit our website to know the events organized around this game! - http://www.studio.example/no-end/ - There you will find the best scores and will be able to compare them with yours!");
                traduction.Add("2_0", "Visite nuestro sitio web para conocer los eventos organizados en torno a este juego! http://www.studio.example/no-end/ - Encontraras las mejores puntuaciones y se puede comparar su rendimiento!");
                traduction.Add("3_0", "Besuchen Sie unsere Website zu wissen, die Ereignisse rund um dieses Spiel organisiert! http://www.studio.example/no-end/ - Hier finden Sie die besten Ergebnisse und konnen mit Ihrer Leistung zu vergleichen!");
                traduction.Add("4_0", "Visita il nostro sito per conoscere le manifestazioni organizzate attorno a questo gioco! http://www.studio.example/no-end/ - Troverete i migliori punteggi e puo confrontare con le tue prestazioni!");

                traduction.Add("2Record", "HighScore");
                traduction.Add("3Record", "HighScore");
                traduction.Add("4Record", "HighScore");

                traduction.Add("2Reprendre", "Reanudar");
                traduction.Add("3Reprendre", "Wieder aufnehmen");
                traduction.Add("4Reprendre", "Riprendere");

                // Language 1 entries. Language 2 has no entry for the storage-device prompt, so
                // with language 2 that prompt comes back as its source text.
                traduction.Add("1Pressez START", "Press START");
                traduction.Add("1Record", "HighScore");
                traduction.Add("1Reprendre", "Resume game");

                traduction.Add("1Autre joueur, prenez votre manette et appuyer sur START", "Other player, take your gamepad and press START");
                traduction.Add("1Niveau", "Level");
                traduction.Add("1Selectionnez le peripherique de sauvegarde", "Select storage device");
                traduction.Add("1Pause", "Pause");
                traduction.Add("1Gagnant", "Winner");
                traduction.Add("1Perdant", "Loser");
                traduction.Add("1perd...", "lose...");
                traduction.Add("1gagne !", "win !");
                traduction.Add("1Resultat", "Game result");
                traduction.Add("1Mode Survie", "Survival game");
                traduction.Add("1Mode Cooperation", "Co-op");
                traduction.Add("1Defaite !", "You lose !");
                traduction.Add("1Victoire !", "You win !");
                traduction.Add("1Retour accueil", "Go home");
                traduction.Add("1Recommencer", "Restart game");
                traduction.Add("1Lancer partie", "Launch game");
                traduction.Add("1Entrainement", "Training");
                traduction.Add("1veuillez prendre une manette et appuyer sur START", "please take your gamepad and press start");
                traduction.Add("1Progression", "Progress");
                traduction.Add("1Score", "Score");
                traduction.Add("1Joueur", "Player");
                traduction.Add("1Accueil", "Home");
                traduction.Add("1Option", "Option");
                traduction.Add("1Langue", "Language");
                traduction.Add("1Mode Solo", "Single");
                traduction.Add("1Mode Multijoueur", "Multiplayer");
                traduction.Add("1Mode Tournois", "Tournament");
                traduction.Add("1Quitter", "Exit");
                traduction.Add("1Retour", "Back");

                traduction.Add("2Niveau", "Nivel");
                traduction.Add("2Pause", "Pausa");
                traduction.Add("2perd...", "Pierde...");
                traduction.Add("2gagne !", "Gana !");
                traduction.Add("2Resultat", "Tanteo");
                traduction.Add("2Mode Survie", "Modo supervivencia");
                traduction.Add("2Mode Cooperation", "Modo cooperacion ");
                traduction.Add("2Defaite !", "Pierdes  !");
                traduction.Add("2Victoire !", "Ganas !");
                traduction.Add("2Retour accueil", "Vuelta inicio");
                traduction.Add("2Recommencer", "Empezar de nuevo");
                traduction.Add("2Lancer partie", "Lanzar la parte ");
                traduction.Add("2Entrainement", "Entrainement");
                traduction.Add("2veuillez prendre une manette et appuyer sur START", "Por favor, tome una manecilla y apriete en START");
                traduction.Add("2Progression", "Progresion");
                traduction.Add("2Score", "Tanteo");
                traduction.Add("2Joueur", "Jugador");
                traduction.Add("2Accueil", "Inicio");
                traduction.Add("2Option", "Option");
                traduction.Add("2Langue", "Lengua");
                traduction.Add("2Mode Solo", "1 jugador");
                traduction.Add("2Mode Multijoueur", "Multijugador");
                traduction.Add("2Mode Tournois", "Torneos");
                traduction.Add("2Quitter", "Salida");
                traduction.Add("2Retour", "Vuelta");
                traduction.Add("2Gagnant", "ganando");
                traduction.Add("2Perdant", "perdiendo");
                
                traduction.Add("3Niveau", "Niveau");
                traduction.Add("3Selectionnez le peripherique de sauvegarde", "Wahlen Sie die Geratetreiber-Backup");
                traduction.Add("3Pause", "Pause");
                traduction.Add("3perd...", "verloren ...");
                traduction.Add("3gagne !", "Win!");
                traduction.Add("3Resultat", "Ergebnis");
                traduction.Add("3Mode Survie", "Survival-Modus");
                traduction.Add("3Mode Cooperation", "Zusammenarbeit Mode");
                traduction.Add("3Defaite !", "Niederlage!");
                traduction.Add("3Victoire !", "Sieg!");
                traduction.Add("3Retour accueil", "Zuruck zur Startseite");
                traduction.Add("3Recommencer", "Wieder aufnehmen");
                traduction.Add("3Lancer partie", "Werfen gegangen");
                traduction.Add("3Entrainement", "Ausbildung");
                traduction.Add("3veuillez prendre une manette et appuyer sur START", "Bitte nehmen Sie sich einen Controller, und drucken Sie START");
                traduction.Add("3Progression", "Progression");
                traduction.Add("3Score", "Partitur");
                traduction.Add("3Joueur", "Spieler");
                traduction.Add("3Accueil", "Willkommen");
                traduction.Add("3Option", "Option");
                traduction.Add("3Langue", "Sprache");
                traduction.Add("3Mode Solo", "Solo-Modus");
                traduction.Add("3Mode Multijoueur", "Modus Multispieler");
                traduction.Add("3Mode Tournois", "Tournament Mode");
                traduction.Add("3Quitter", "Verlassen");
                traduction.Add("3Retour", "Ruckkehr");
                traduction.Add("3Gagnant", "Gewinner");
                traduction.Add("3Perdant", "Verlierer");

                traduction.Add("4Niveau", "Livello");
                traduction.Add("4Selectionnez le peripherique de sauvegarde", "Selezionare il backup driver di periferica");
                traduction.Add("4Pause", "Pausa");
                traduction.Add("4perd...", "perduto ...");
                traduction.Add("4gagne !", "Win!");
                traduction.Add("4Resultat", "Risultato");
                traduction.Add("4Mode Survie", "Survival Mode");
                traduction.Add("4Mode Cooperation", "Modalita di cooperazione");
                traduction.Add("4Defaite !", "Sconfitta!");
                traduction.Add("4Victoire !", "Vittoria!");
                traduction.Add("4Retour accueil", "Torna alla Home");
                traduction.Add("4Recommencer", "Riprendere");
                traduction.Add("4Lancer partie", "Launch Party");
                traduction.Add("4Entrainement", "Formazione");
                traduction.Add("4veuillez prendre une manette et appuyer sur START", "si prega di prendere un controller e premere START");
                traduction.Add("4Progression", "Progressione");
                traduction.Add("4Score", "Punteggio");
                traduction.Add("4Joueur", "Giocatore");
                traduction.Add("4Accueil", "Benvenuto");
                traduction.Add("4Option", "Opzione");
                traduction.Add("4Langue", "Lingua");
                traduction.Add("4Mode Solo", "Solo Mode");
                traduction.Add("4Mode Multijoueur", "Multiplayer");
                traduction.Add("4Mode Tournois", "Tournament Mode");
                traduction.Add("4Quitter", "Congedo");
                traduction.Add("4Retour", "Ritorno");
                traduction.Add("4Gagnant", "Vincitore");
                traduction.Add("4Perdant", "Loser");

            }
            #endregion
            // The int language is concatenated with the text, e.g. 4 and "Quitter" give
            // "4Quitter"; a missing key returns the requested text itself, so untranslated strings
            // show in the source language instead of throwing.
            if (!traduction.ContainsKey(Langue + txt)) return txt;
            // Reached only after ContainsKey succeeded, so the indexer cannot throw
            // KeyNotFoundException here.
            return traduction[(Langue + txt)];
        }
    }
}
