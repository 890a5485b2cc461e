using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace welneza
{
    /// <summary>
    /// Une chaine d'un menu
    /// </summary>
    public class menuItem
    {
        #region Variables

        /// <summary>
        /// Indique si cet objet est un menu ou non.
        /// </summary>
        public bool isMenu = true;
        /// <summary>
        /// Le texte a afficher
        /// </summary>
        public string Texte;
        /// <summary>
        /// Le nom unique du texte
        /// </summary>
        public string Nom;
        /// <summary>
        /// Si utilise comme curseur.
        /// </summary>
        public int image = 0;
        /// <summary>
        ///  Indique si enabled.
        /// </summary>
        public bool enabled = true;
        /// <summary>
        /// Couleur cliquable
        /// </summary>
        public bool clickable = true;
        /// <summary>
        /// Si element choisit, la couleur a utiliser.
        /// </summary>
        public bool hasPersonalColor;
        /// <summary>
        /// Texte utilise lors du chois de ce menu
        /// </summary>
        public string Raccourci = "";
        /// <summary>
        /// Touche utilise pour activer le choix
        /// </summary>
        public string ToucheRaccourci = "";
        public Color SelColor;
        public Color StdColor;

        public bool isCursor = false;
        public int min;
        public int max;
        #endregion
        

        #region Constructeur

        /// <summary>
        /// Only the constructors that take colors set hasPersonalColor. The others leave it false,
        /// and SelColor and StdColor keep their default value.
        /// </summary>
        public menuItem(string _Texte, string _Nom, Color _SelColor, Color _StdColor, string _Raccourci, string _ToucheRaccourci,bool _enabled,bool _clickable)
        {
            this.SelColor = _SelColor;
            this.StdColor = _StdColor;
            this.clickable = _clickable;
            this.enabled = _enabled;
            this.Raccourci = _Raccourci;
            this.ToucheRaccourci = _ToucheRaccourci;
            this.hasPersonalColor = true;
            this.Texte = _Texte;
            this.Nom = _Nom;
        }
        /// <summary>
        /// enabled and clickable stay true here. Only the eight-argument form sets them.
        /// </summary>
        public menuItem(string _Texte, string _Nom, Color _SelColor, Color _StdColor, string _Raccourci, string _ToucheRaccourci)
        {
            this.SelColor = _SelColor;
            this.StdColor = _StdColor;
            this.Raccourci = _Raccourci;
            this.ToucheRaccourci = _ToucheRaccourci;
            this.hasPersonalColor = true;
            this.Texte = _Texte;
            this.Nom = _Nom;
        }
        public menuItem(string _Texte, string _Nom, Color _SelColor, Color _StdColor)
        {
            this.SelColor = _SelColor;
            this.StdColor = _StdColor;
            this.hasPersonalColor = true;
            this.Texte = _Texte;
            this.Nom = _Nom;
        }
        public menuItem(string _Texte, string _Nom)
        {
            this.Texte = _Texte;
            this.Nom = _Nom;
        }
        /// <summary>
        /// The parameter has the same name as the field, so "this." is required. Without it the
        /// parameter would be assigned to itself, and the item would stay enabled.
        /// </summary>
        public menuItem(string _Texte, string _Nom, bool enabled)
        {
            this.Texte = _Texte;
            this.Nom = _Nom;
            this.enabled = enabled;
        }
        /// <summary>
        /// Texte and Nom start as empty strings rather than null.
        /// </summary>
        public menuItem()
        {
            this.Texte = "";
            this.Nom = "";
        }
        #endregion
    }
}
