// Stand-in for XNA Framework 3.1 (not the real XNA): sound with no sound device. Sound effects and
// XACT cues play nothing; no XACT file is read; a cue is prepared until played, stopped once stopped.
using System;

namespace Microsoft.Xna.Framework.Audio
{
    public enum AudioStopOptions { AsAuthored, Immediate }

    public class SoundEffect
    {
        internal SoundEffect() { }

        public bool Play() { return true; }
    }

    public class AudioEngine : IDisposable
    {
        public AudioEngine(string settingsFile) { }

        public void Update() { }

        public AudioCategory GetCategory(string name) { return new AudioCategory(); }

        public void Dispose() { }
    }

    public struct AudioCategory
    {
        public void SetVolume(float volume) { }
    }

    public class WaveBank
    {
        public WaveBank(AudioEngine audioEngine, string nonStreamingWaveBankFilename) { }
    }

    public class SoundBank
    {
        public SoundBank(AudioEngine audioEngine, string filename) { }

        public Cue GetCue(string name) { return new Cue(name); }
    }

    public class Cue
    {
        enum State { Prepared, Playing, Stopped }

        State state = State.Prepared;

        internal Cue(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
        public bool IsPrepared { get { return state == State.Prepared; } }
        public bool IsStopped { get { return state == State.Stopped; } }

        public void Play()
        {
            if (state != State.Prepared) throw new InvalidOperationException("A cue plays once: get a new one from the sound bank.");
            state = State.Playing;
        }

        public void Stop(AudioStopOptions options)
        {
            state = State.Stopped;
        }
    }
}

namespace Microsoft.Xna.Framework.Media
{
    public enum MediaState { Stopped, Playing, Paused }

    /// <summary>No player of the user's own music here: the game always has control.</summary>
    public static class MediaPlayer
    {
        public static bool GameHasControl { get { return true; } }
        public static MediaState State { get { return MediaState.Stopped; } }
    }
}
