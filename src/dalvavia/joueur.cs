/*
 * Holds one player's state in public fields that other code reads and writes: lives starting at 5,
 * score and scoreBuffer, scroll offsets, jump progress, controller index and a start countdown.
 * saute begins a jump and charges a score penalty, while reInit resets position, countdown and
 * jump fields but leaves score, scoreBuffer and nbVie unchanged.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.IO.IsolatedStorage;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using ProjectMercury.Emitters;
using ProjectMercury.Renderers;
namespace dalvavia
{
    public class joueur
    {
        public float vitesseSaut = 7;
        public int lscrollY;
        public int scrollY;
        public bool sauteEnfonce;
        public bool showCrane=true;
        public bool isPlaying=false;
        public int nbVie = 5;
        public int encoursdesaut;
        public int progdesaut;
        public int id = -1;
        public int score;
        public int scoreBuffer;
        public int bottom;
        public float gainDeVieBuffer;
        public int playerManette=-1;
        public float angleCrane;
        public int scrollX;
        public int lscrollX;
        public bool waitingExplosion;
        public object dat1;
        public float StartCompteur=3;
        public int StartCompteurEtapeSon=3;
        /// <summary>
        /// Only id is set here; every other field keeps its initial value, such as five lives and a
        /// countdown of 3.
        /// </summary>
        public joueur(int id)
        {
            this.id = id;
        }
        public void saute(float def_vitesseSaut)
        {
            
            // A new jump starts only while encoursdesaut is 0; reInit is one place that sets it
            // back to 0.
            if (this.encoursdesaut == 0)
            {
                this.vitesseSaut = def_vitesseSaut;
                this.progdesaut = 0;
                this.encoursdesaut = 1;
                // Each jump costs 30 points from both totals, floored at zero: a score of 100
                // drops to 70, a score of 20 drops to 0.
                score = Math.Max(0, score - 30);
                scoreBuffer = Math.Max(0, scoreBuffer - 30);
            }
        }
        public void reInit()
        {
            this.scrollX=0;
            this.showCrane = true;
            this.StartCompteur = 3;
            this.angleCrane = 0;
            this.scrollY = 0;
            this.progdesaut = 0;
            this.encoursdesaut = 0;
        }
        public void update(float dt)
        {
        }
    }
}
