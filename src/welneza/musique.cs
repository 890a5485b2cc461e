/*
 * Plays background music through XACT: musique loads the audio engine and banks, builds a list of
 * musiqueInfo records from a packed string, then plays random cues one after another and shows
 * each artist and title through a MessageEcran. Update pumps the audio engine each frame, starts a
 * new random track when the current cue stops, and stops playback at once when the game loses
 * control of the media player. Nothing plays until PlayNewMusic is first called, because Update
 * only reacts to an existing cue.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Audio;

namespace welneza
{
    /// <summary>
    /// Informations a propos des musiques
    /// </summary>
    public class musiqueInfo
    {
        #region Variables

        public string Artiste = "";
        public string Album = "";
        public string Genre = "";
        public string Titre = "";

        /// <summary>
        /// Cue fetched at load; PlayNewMusic fetches a fresh cue by the same name when this one is
        /// no longer prepared, without storing it back here.
        /// </summary>
        public Cue Snd;

        #endregion
        #region Constructeur

        public musiqueInfo(string _Artiste, string _Album, string _Genre, string _Titre, Cue _Snd)
        {
            this.Titre = _Titre;
            this.Album = _Album;
            this.Genre = _Genre;
            this.Artiste = _Artiste;
            this.Snd = _Snd;
        }

        #endregion
    }
    /// <summary>
    /// Class Musique
    /// </summary>
    public class musique : Microsoft.Xna.Framework.GameComponent
    {
        #region Variables

        /// <summary>
        /// Randomizer de musique
        /// </summary>
        private Random rand;
        /// <summary>
        /// Musique jouee actuellement.
        /// </summary>
        private Cue actual = null;
        /// <summary>
        /// Moteur pour Xnafx 3.1
        /// </summary>
        private AudioEngine engine;
        /// <summary>
        /// Banc de sons
        /// </summary>
        private SoundBank soundBank;
        /// <summary>
        /// Wavebank (???)
        /// </summary>
        private WaveBank waveBank;
        /// <summary>
        /// Used by PlayNewMusic to show the track's artist and title, so it must be set before any
        /// track plays.
        /// </summary>
        private MessageEcran msg;


        /// <summary>
        /// Liste des musiques
        /// </summary>
        private List<musiqueInfo> musiqueList = new List<musiqueInfo>();
        /// <summary>
        /// Derniere musique jouee
        /// </summary>
        private int lastplayed = -1;

        #endregion
        #region Constructeur

        public musique(Game game, MessageEcran _msg)
            : base(game)
        {
            msg = _msg;
        }

        #endregion
        #region Methodes

        /// <summary>
        /// Initialisation
        /// </summary>
        public override void Initialize()
        {
            #region loadAudioSystem
            // Both banks need the engine, so it is created first; cues from the sound bank play
            // wave data held in the wave bank.
            engine = new AudioEngine(@"Content\xact\noend.xgs");
            soundBank = new SoundBank(engine, @"Content\xact\Sound Bank.xsb");
            waveBank = new WaveBank(engine, @"Content\xact\Wave Bank.xwb");
            rand = new Random();
            #endregion
            #region loadMusic

            string sounds = "";

            // Each record is five '|' fields ended by '²': genre, cue name in the sound bank,
            // title, artist, album.
            sounds += "Metacid|02|Shadows Mirror|Metacid|The Black Universe²";
            sounds += "Metacid|03|Cyanuraga|Metacid|The Black Universe²";
            sounds += "Metacid|01|Lair of the Dead|Metacid|The Black Universe²";
            sounds += "Metacid|04|Progressive Death|Metacid|The Black Universe²";
            sounds += "Metacid|05|My Black Universe|Metacid|The Black Universe²";

            sounds += "Heet Seas|201|Little City We Live In|Heet Seas|[2]²";
            sounds += "Heet Seas|202|Early Old|Heet Seas|[2]²";
            sounds += "Heet Seas|203|Fat|Heet Seas|[2]²";
            sounds += "Heet Seas|204|Mesopotamia Room|Heet Seas|[2]²";
            sounds += "Heet Seas|207|Prick Of Darkness|Heet Seas|[2]²";
            sounds += "Heet Seas|208|Tekikoa, The Love Singer|Heet Seas|[2]²";
            sounds += "Heet Seas|211|Smell It Dead|Heet Seas|[2]²";

            sounds += "EndZeit-Effekt|301|Tausend Sonnen|EndZeit-Effekt|See No Evil²";
            sounds += "EndZeit-Effekt|302|Cyber bitch|EndZeit-Effekt|See No Evil²";
            sounds += "EndZeit-Effekt|303|See no evil|EndZeit-Effekt|See No Evil²";
            sounds += "EndZeit-Effekt|304|Noisehead 3|EndZeit-Effekt|See No Evil²";
            sounds += "EndZeit-Effekt|305|Die Welt ist Stein|EndZeit-Effekt|See No Evil²";

            // The final '²' leaves an empty last piece, which the length check skips.
            string[] songs = sounds.Split('²');
            foreach (string chain in songs)
            {
                if (chain.Length > 0 && chain.Contains('|'))
                {
                    string[] cinfo = chain.Split('|');
                    Cue snd = soundBank.GetCue(cinfo[1]);
                    // Field order differs from the constructor's: fields 3, 4, 0 and 2 become
                    // artist, album, genre and title.
                    musiqueInfo musInfo = new musiqueInfo(cinfo[3], cinfo[4], cinfo[0], cinfo[2], snd);
                    this.musiqueList.Add(musInfo);
                }
            }

            AudioCategory category = engine.GetCategory("Music");
            category.SetVolume(0.5f);

            #endregion
            base.Initialize();
        }
        /// <summary>
        /// Lorsque la musique jouee change
        /// </summary>
        /// <param name="sender">Object</param>
        /// <param name="e">Event de type EventArgs</param>
        private void ActiveSongChanged(object sender, EventArgs e)
        {
            if (MediaPlayer.GameHasControl && MediaPlayer.State == MediaState.Stopped)
                this.PlayNewMusic();
        }
        /// <summary>
        /// Jouer nouvelle musique
        /// </summary>
        public void PlayNewMusic()
        {
            int music = rand.Next(0, this.musiqueList.Count);
            this.PlayNewMusic(music);
        }
        /// <summary>
        /// Jouer nouvelle musique
        /// </summary>
        /// <param name="music">Numero de la musique a jouer</param>
        public void PlayNewMusic(int music)
        {
            if (MediaPlayer.GameHasControl)
            {
                // Avoids repeating the last track: one re-roll, then a step up, a clamp to the
                // last index, and 0 as a last resort. With 17 tracks and last 16, a re-roll of 16
                // becomes 17, is clamped to 16 and ends at 0.
                if (this.lastplayed == music)
                {
                    music = rand.Next(0, this.musiqueList.Count);
                    if (this.lastplayed == music)
                        music++;

                    if (music >= this.musiqueList.Count)
                        music = this.musiqueList.Count - 1;

                    if (this.lastplayed == music)
                        music = 0;
                }
                musiqueInfo musiqueActuelle = this.musiqueList[music];
                actual = musiqueActuelle.Snd;
                // A cue that has already played is no longer prepared, so a fresh cue with the
                // same name is fetched from the sound bank.
                if (!actual.IsPrepared) {
                    actual = soundBank.GetCue(actual.Name);
                }
                
                actual.Play();
                // Set only after Play; it both prevents repeats and tells Update that music is
                // active.
                this.lastplayed = music;
                msg.AfficheMessage(musiqueActuelle.Artiste + "\n" + musiqueActuelle.Titre, 4.0f);
            }
        }
        
        public override void Update(GameTime gameTime)
        {
            // The XACT engine must be updated each frame for cues to advance and report their
            // state.
            engine.Update();
            // After a stop for lost control, actual stays stopped, so this branch calls
            // PlayNewMusic every frame; that call does nothing until the game regains control,
            // then resumes with a random track.
            if (actual != null && actual.IsStopped)
            {
                PlayNewMusic();
            }
            else if (lastplayed != -1 && !MediaPlayer.GameHasControl)
            {
                // Reset first so that this stop runs once rather than on every following frame.
                this.lastplayed = -1;
                actual.Stop(AudioStopOptions.Immediate);
            }
            base.Update(gameTime);
        }

        #endregion
    }
}
