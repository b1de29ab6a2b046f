// Stand-in for Unity's Animator: parameters and speed; a trigger plays the clip of that name from
// the RuntimeAnimatorController and fires the clip's AnimationEvents through SendMessage.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AnimationEvent
    {
        public float time;
        public string functionName;
    }

    public class AnimationClip : Object
    {
        public float length = 1f;
        public AnimationEvent[] events = new AnimationEvent[0];
    }

    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips = new AnimationClip[0];
    }

    public class AnimatorOverrideController : RuntimeAnimatorController
    {
    }

    public struct AnimatorStateInfo
    {
        public int shortNameHash { get; internal set; }
        public float length { get; internal set; }
    }

    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        public float speed = 1f;
        private readonly Dictionary<string, object> _parameters = new Dictionary<string, object>();
        private AnimationClip _playing;
        private float _clipTime;
        private int _nextEvent;

        public static int StringToHash(string name)
        {
            unchecked
            {
                int hash = 17;
                foreach (char c in name)
                {
                    hash = hash * 31 + c;
                }
                return hash;
            }
        }

        public void SetTrigger(string name)
        {
            _parameters[name] = true;
            AnimationClip clip = runtimeAnimatorController?.animationClips.FirstOrDefault(c => c.name == name);
            if (clip != null)
            {
                _parameters[name] = false;
                _playing = clip;
                _clipTime = 0;
                _nextEvent = 0;
            }
        }

        public void SetBool(string name, bool value)
        {
            _parameters[name] = value;
        }

        public void SetFloat(string name, float value)
        {
            _parameters[name] = value;
        }

        /// <summary>
        /// This stub sets the value at once and ignores dampTime and deltaTime, unlike Unity, which
        /// moves the parameter toward it over the damp time.
        /// </summary>
        public void SetFloat(string name, float value, float dampTime, float deltaTime)
        {
            _parameters[name] = value;
        }

        public bool GetBool(string name)
        {
            return _parameters.TryGetValue(name, out object v) && v is bool b && b;
        }

        public float GetFloat(string name)
        {
            return _parameters.TryGetValue(name, out object v) && v is float f ? f : 0f;
        }

        /// <summary>
        /// The layer index is ignored, and with no clip playing a fixed Idle hash and length 1 come
        /// back, unlike Unity, which reports the real state of that layer.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return _playing == null
                ? new AnimatorStateInfo { shortNameHash = StringToHash("Idle"), length = 1 }
                : new AnimatorStateInfo { shortNameHash = StringToHash(_playing.name), length = _playing.length };
        }

        internal void Tick()
        {
            if (_playing == null)
            {
                return;
            }
            _clipTime += Time.deltaTime * speed;
            AnimationEvent[] events = _playing.events.OrderBy(e => e.time).ToArray();
            while (_playing != null && _nextEvent < events.Length && events[_nextEvent].time <= _clipTime)
            {
                gameObject.SendMessage(events[_nextEvent++].functionName);
            }
            if (_playing != null && _clipTime >= _playing.length)
            {
                _playing = null;
            }
        }
    }
}
