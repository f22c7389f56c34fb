// Stand-in for UnityEngine's animation types (Animator, AnimatorStateInfo, RuntimeAnimatorController, Animation, AnimationClip; engine not available here): they remember which state or clip was played, nothing is animated.
// An Animator whose controller has state data (a text file Resources/<path>.txt loaded as the RuntimeAnimatorController,
// e.g. "runtimeAnimatorController: @Animator/YangGuo_Fight" in a model view) plays it in the frame loop: one state a line,
//   <State> <length s> <then> [<Method>@<time s>[:<arg>] ...]      then = loop | stay | <next state>; '#' starts a comment
// Play(state) starts the state's clock (all layers share it); while the Animator is enabled the clock runs at speed, each
// event calls Method(arg) at its time on the Animator's GameObject (as an animation event: every component with that
// method, the arg converted to its parameter), and at its length the state loops, stays, or plays the next state.
using System;
using System.Collections.Generic;
using System.Globalization;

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
            if (runtimeAnimatorController != null && runtimeAnimatorController.states != null)
            {
                RuntimeAnimatorController.State s;
                if (!runtimeAnimatorController.states.TryGetValue(stateName, out s)) return;
                if (_cur == s && float.IsNegativeInfinity(normalizedTime)) return;
                _cur = s;
                _clock = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime * s.length;
                _fired = 0;
                while (_fired < s.events.Count && s.events[_fired].time < _clock) _fired++;
                return;
            }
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

        // The state data's clock: events due by now fire in order, then the state's end is handled.
        private RuntimeAnimatorController.State _cur;
        private float _clock;
        private int _fired;

        private void Update()
        {
            if (_cur == null) return;
            var s = _cur;
            _clock += Time.deltaTime * speed;
            while (_cur == s && _fired < s.events.Count && s.events[_fired].time <= _clock)
            {
                var e = s.events[_fired++];
                foreach (var c in gameObject.GetComponents<Component>())
                {
                    var m = Engine.FindMethod(c.GetType(), e.method, -1);
                    if (m == null || c.destroyed) continue;
                    var ps = m.GetParameters();
                    Engine.Call(c, m, ps.Length == 0 ? null : new[] { e.arg == null ? null : Convert.ChangeType(e.arg, ps[0].ParameterType, CultureInfo.InvariantCulture) });
                }
            }
            if (_cur != s || _clock < s.length) return;
            if (s.then == "loop") { _clock -= s.length; _fired = 0; }
            else if (s.then == "stay") _clock = s.length;
            else Play(s.then, -1, 0f);
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            if (_cur != null) return new AnimatorStateInfo(_cur.name, _cur.length > 0f ? _clock / _cur.length : 1f);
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
        internal sealed class State
        {
            public string name, then;
            public float length;
            public readonly List<(float time, string method, string arg)> events = new List<(float, string, string)>();
        }

        internal Dictionary<string, State> states;

        internal static RuntimeAnimatorController Parse(string text)
        {
            var c = new RuntimeAnimatorController { states = new Dictionary<string, State>() };
            foreach (var raw in text.Split('\n'))
            {
                var w = raw.Split('#')[0].Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                if (w.Length < 3) continue;
                var s = new State { name = w[0], length = float.Parse(w[1], CultureInfo.InvariantCulture), then = w[2] };
                for (int i = 3; i < w.Length; i++)
                {
                    var at = w[i].Split('@');
                    var tArg = at[1].Split(new[] { ':' }, 2);
                    s.events.Add((float.Parse(tArg[0], CultureInfo.InvariantCulture), at[0], tArg.Length > 1 ? tArg[1] : null));
                }
                s.events.Sort((a, b) => a.time.CompareTo(b.time));
                c.states[s.name] = s;
            }
            return c;
        }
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
