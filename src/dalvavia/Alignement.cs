namespace dalvavia
{
    /// <summary>
    /// Alignement horizontal d'un texte (a gauche sinon)
    /// </summary>
    public enum Alignement
    {
        /// <summary>
        /// Any other value would draw left-aligned, because the text methods only shift x for these
        /// two.
        /// </summary>
        CENTRE,
        DROITE
    }
}
