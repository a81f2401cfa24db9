/*
 * Process-wide singleton that maps song ids to MediaPlayer instances, and Play pauses every
 * playing one before starting another.
 */
using System.Collections.Generic;
using Android.Media;

namespace YourTime.Droid
{

    public class AudioPlayer
    {
        public enum Songs
        {
            IdTick,
            IdFinal,
            IdSafeClicking,
            IdSafeCreaking,
            IdSafeMuzlo
        }

        private static AudioPlayer _Instance;
        private const float DEF_VOLUME = 0.1f;

        public static AudioPlayer Instance
        {
            get
            {
                // Locking the type makes the lazy creation run once even when several threads ask
                // at the same time.
                lock (typeof(AudioPlayer))
                {
                    if(_Instance == null)
                    {
                        _Instance = new AudioPlayer();
                    }
                }

                return _Instance;
            }
        }

        private Dictionary<AudioPlayer.Songs, MediaPlayer> players = new Dictionary<AudioPlayer.Songs, MediaPlayer>();

        protected AudioPlayer()
        {
        }

        /// <summary>
        /// Returns false when the id has no entry or a null player. Otherwise it rewinds the player
        /// and starts it at the fixed 0.1 volume on both channels.
        /// </summary>
        public bool Play(AudioPlayer.Songs name, bool looping)
        {
            if (!players.ContainsKey(name))
                return false;

            // Runs before the null check, so an id mapped to null still silences whatever was
            // playing.
            Stop();

            MediaPlayer p = players[name];

            if (p == null)
                return false;

            p.Looping = looping;
            p.SeekTo(0);
            p.SetVolume(DEF_VOLUME, DEF_VOLUME);
            p.Start();

            return true;
        }

        /// <summary>
        /// Pausing keeps each player prepared, and Play's SeekTo(0) rewinds it before the next
        /// start.
        /// </summary>
        public void Stop()
        {
            foreach (MediaPlayer p in players.Values)
                if (p.IsPlaying)
                    p.Pause();
        }
    }
}
