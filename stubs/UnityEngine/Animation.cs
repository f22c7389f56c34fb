// Stand-in for UnityEngine's animation types (Animator, AnimatorStateInfo, RuntimeAnimatorController, Animation, AnimationClip; engine not available here): they remember which state or clip was played, nothing is animated.
using System.Collections.Generic;

namespace UnityEngine
{
    // Each layer keeps the state last played on it (layer -1 means layer 0). A layer that was never played on
    // reports the state last played on any layer, standing in for the controller's default state.
    public class Animator : Behaviour
    {
        public float speed = 1f;
        public RuntimeAnimatorController runtimeAnimatorController;
        // Per layer: state name and start time (arrays, so that Instantiate gives the copy its own).
        private string[] _states = new string[0];
        private float[] _startTimes = new float[0];
        private string _lastState;

        public void Play(string stateName)
        {
            Play(stateName, -1, float.NegativeInfinity);
        }

        public void Play(string stateName, int layer)
        {
            Play(stateName, layer, float.NegativeInfinity);
        }

        // The default normalizedTime keeps a state that is already playing on that layer going.
        public void Play(string stateName, int layer, float normalizedTime)
        {
            if (layer < 0)
            {
                layer = 0;
            }
            if (layer >= _states.Length)
            {
                System.Array.Resize(ref _states, layer + 1);
                System.Array.Resize(ref _startTimes, layer + 1);
            }
            _lastState = stateName;
            if (_states[layer] == stateName && float.IsNegativeInfinity(normalizedTime))
            {
                return;
            }
            _states[layer] = stateName;
            _startTimes[layer] = Time.time - (float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime);
        }

        public void CrossFade(string stateName, float transitionDuration, int layer, float normalizedTime)
        {
            Play(stateName, layer, normalizedTime);
        }

        public void CrossFade(string stateName, float transitionDuration)
        {
            Play(stateName, -1, float.NegativeInfinity);
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            if (layerIndex < 0 || layerIndex >= _states.Length || _states[layerIndex] == null)
            {
                return new AnimatorStateInfo(_lastState, 0f);
            }
            return new AnimatorStateInfo(_states[layerIndex], (Time.time - _startTimes[layerIndex]) * speed);
        }

        public void StopPlayback()
        {
        }

        public void StopRecording()
        {
        }
    }

    // Clip lengths are not known, so normalizedTime counts seconds since the state started (a 1 s clip).
    public struct AnimatorStateInfo
    {
        private readonly string _name;
        private readonly float _normalizedTime;

        public AnimatorStateInfo(string name, float normalizedTime)
        {
            _name = name;
            _normalizedTime = normalizedTime;
        }

        public float normalizedTime { get { return _normalizedTime; } }
        public float length { get { return 1f; } }

        public bool IsName(string name)
        {
            return _name != null && _name == name;
        }
    }

    public class RuntimeAnimatorController : Object
    {
    }

    public class AnimationClip : Object
    {
        public float length = 1f;
    }

    // Legacy Animation: Play starts the clip (isPlaying for clip.length seconds of game time); no curves run.
    public class Animation : Behaviour
    {
        public AnimationClip clip;
        private List<string> _clipNames = new List<string>();
        private List<AnimationClip> _clips = new List<AnimationClip>();
        private AnimationClip _playing;
        private float _endTime;

        public void AddClip(AnimationClip clip, string newName)
        {
            int i = _clipNames.IndexOf(newName);
            if (i >= 0)
            {
                _clips[i] = clip;
                return;
            }
            _clipNames.Add(newName);
            _clips.Add(clip);
        }

        public AnimationClip GetClip(string name)
        {
            int i = _clipNames.IndexOf(name);
            return i >= 0 ? _clips[i] : null;
        }

        public bool Play()
        {
            return Start(clip);
        }

        public bool Play(string animation)
        {
            AnimationClip c = GetClip(animation);
            if (c == null && clip != null && clip.name == animation)
            {
                c = clip;
            }
            return Start(c);
        }

        public void Stop()
        {
            _playing = null;
        }

        public bool isPlaying
        {
            get { return _playing != null && Time.time < _endTime; }
        }

        public bool IsPlaying(string name)
        {
            return isPlaying && (_playing.name == name || GetClip(name) == _playing);
        }

        private bool Start(AnimationClip c)
        {
            if (c == null)
            {
                return false;
            }
            _playing = c;
            _endTime = Time.time + c.length;
            return true;
        }
    }
}
