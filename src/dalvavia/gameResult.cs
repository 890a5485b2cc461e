/*
 * Holds one game outcome: a position number plus lists of losing and winning joueur objects, which
 * start empty and are filled through addPerdant and addGagnant after construction.
 */
using System.Collections.Generic;

namespace dalvavia
{
    public class gameResult
    {
        public int position;

        public List<joueur> perdant = new List<joueur>();

        public List<joueur> gagnant = new List<joueur>();

        public gameResult(int position)
        {
            this.position = position;
        }

        public void addPerdant(joueur perdant)
        {
            this.perdant.Add(perdant);
        }

        public void addGagnant(joueur gagnant)
        {
            this.gagnant.Add(gagnant);
        }
    }
}
