// Stand-in for UnityEngine's AudioSource and AudioClip (engine not available here): no sound; a source counts as playing for its clip's length (real time) unless it loops.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length = 1f;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public bool mute;
        public bool playOnAwake = true;
        public bool bypassReverbZones;
        private bool _playing;
        private float _endTime;

        public bool isPlaying
        {
            get { return _playing && (loop || Time.realtimeSinceStartup < _endTime); }
        }

        public void Play()
        {
            if (clip == null)
            {
                return;
            }
            _playing = true;
            _endTime = Time.realtimeSinceStartup + clip.length;
        }

        public void PlayOneShot(AudioClip oneShot)
        {
            PlayOneShot(oneShot, 1f);
        }

        public void PlayOneShot(AudioClip oneShot, float volumeScale)
        {
            if (oneShot == null)
            {
                return;
            }
            _playing = true;
            _endTime = System.Math.Max(isPlaying ? _endTime : 0f, Time.realtimeSinceStartup + oneShot.length);
        }

        /// <summary>
        /// Pause is the same as Stop here and keeps no play position, whereas Unity's Pause lets
        /// UnPause resume where it stopped.
        /// </summary>
        public void Pause()
        {
            _playing = false;
        }

        public void Stop()
        {
            _playing = false;
        }
    }
}
