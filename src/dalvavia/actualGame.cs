using System;

namespace dalvavia
{
    /// <summary>
    /// Global state for the selected game mode. The mode methods set it, and jeux and
    /// DrawingInterface read it.
    /// </summary>
    public static class ActualGame
    {
        /// <summary>
        /// Mode solo histoire
        /// </summary>
        /// <param name="level">Niveau</param>
        public static void Histoire(int level)
        {
            // The level is zero-based: level 0 loads map "solo_1". When the next key is missing,
            // launchNext returns false.
            ActualGame.launched = true;
            ActualGame.played = true;
            ActualGame.IsMulti = false;
            ActualGame.IsTraining = false;
            ActualGame.Niveau = level;
            ActualGame.IsChrono = false;
            // Niveau and Map are kept in step, so the level shown (Niveau + 1) matches the map
            // number.
            ActualGame.Map = "solo_" + (level + 1);
            ActualGame.showHightScore = false;
        }
        /// <summary>
        /// Mode solo histoire
        /// </summary>
        public static void Histoire()
        {
            ActualGame.Histoire(0);
        }
        /// <summary>
        /// Mode entrainement
        /// </summary>
        /// <param name="_map">Chemin</param>
        /// <param name="niveauLevel">Niveau</param>
        public static void Entrainement(string _map, String niveauLevel)
        {
            ActualGame.played = true;
            ActualGame.IsMulti = false;
            ActualGame.IsTraining = true;
            ActualGame.IsChrono = false;
            // niveauLevel is one-based text. "3" gives Niveau 2, and non-numeric text throws
            // FormatException.
            ActualGame.Niveau = Convert.ToInt16(niveauLevel) - 1;
            ActualGame.Map = _map;
            ActualGame.showHightScore = false;
            launched = true;
        }
        /// <summary>
        /// Mode coop histoire
        /// </summary>
        /// <param name="level">Niveau</param>
        public static void MultiCoop(int level)
        {
            ActualGame.played = true;
            ActualGame.IsMulti = true;
            ActualGame.IsTraining = false;
            ActualGame.IsChrono = false;
            ActualGame.Niveau = level;
            ActualGame.Map = "solo_" + (level + 1);
            ActualGame.showHightScore = false;
            launched = true;
        }
        /// <summary>
        /// Mode multijoueur chrono
        /// </summary>
        /// <param name="_map">Chemin</param>
        public static void MultiChrono(string _map)
        {
            // Chrono mode always runs as level 0 on the map it is given.
            played = true;
            ActualGame.IsMulti = true;
            ActualGame.IsTraining = false;
            ActualGame.IsChrono = true;
            ActualGame.Niveau = 0;
            ActualGame.Map = _map;
            ActualGame.showHightScore = false;
            launched = true;
        }

        #region Variables
        /// <summary>
        /// Indique si un jeu est lance ou non
        /// </summary>
        public static bool launched = false;
        /// <summary>
        /// Si un jeu est en mode pause ou non
        /// </summary>
        public static bool played = true;
        /// <summary>
        /// Objet liant le code et le shader
        /// </summary>
        public static jeux jeux = null;
        /// <summary>
        /// si le mode est multijoueur
        /// </summary>
        public static bool IsMulti = false;
        /// <summary>
        /// Si le mode est autre
        /// </summary>
        public static bool IsTraining = false;
        /// <summary>
        /// Si le mode est chrono
        /// </summary>
        public static bool IsChrono = false;

        /// <summary>
        /// Si doit montrer le highscore
        /// </summary>
        public static bool showHightScore = false;

        /// <summary>
        /// Score actuel
        /// </summary>
        private static int mscore = 0;
        /// <summary>
        /// Every assignment recomputes scoreClef, even when the value is unchanged.
        /// </summary>
        public static int scoreSolo
        {
            get
            {
                return ActualGame.mscore;
            }
            set
            {
                ActualGame.mscore = value;
                // GetClef picks a random slice, so setting the same score twice can give a
                // different key.
                ActualGame.scoreClef = DrawingInterface.GetClef(ActualGame.mscore);
            }
        }
        public static int playerMain = -1;
        /// <summary>
        /// -1 means no controller yet. Clear then shows the "Pressez START" overlay.
        /// </summary>
        public static int playerMainControler = -1;
        /// <summary>
        /// Si musique lancee
        /// </summary>
        public static bool MusiqueLanched = false;

        /// <summary>
        /// scoreClef
        /// </summary>
        public static string scoreClef = "";
        #endregion

        /// <summary>
        /// Zero-based. Screens add 1 before showing it.
        /// </summary>
        public static int Niveau = 0;
        public static string Map = "";
    }
}
