// Stand-in for UnityEngine's ParticleSystem (engine not available here): remembers whether it plays; no particles.
namespace UnityEngine
{
    /// <summary>
    /// Play and Stop only set a playing flag, also on child systems when asked; Clear does nothing.
    /// </summary>
    public class ParticleSystem : Component
    {
        public float startSize = 1f;
        private bool _playing;

        public bool isPlaying { get { return _playing; } }

        public void Play()
        {
            Play(true);
        }

        public void Play(bool withChildren)
        {
            Set(withChildren, true);
        }

        public void Stop()
        {
            Stop(true);
        }

        public void Stop(bool withChildren)
        {
            Set(withChildren, false);
        }

        public void Clear()
        {
        }

        public void Clear(bool withChildren)
        {
        }

        private void Set(bool withChildren, bool playing)
        {
            _playing = playing;
            if (withChildren)
            {
                foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>(true))
                {
                    ps._playing = playing;
                }
            }
        }
    }
}
