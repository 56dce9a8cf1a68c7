// Stand-in for the game engine (Unity 4 API): legacy Animation. Clips have a length and events;
// playing a clip sends each event's message to the animated object when its time is passed. A clip
// that neither loops nor ping-pongs stops at its end. Nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode
    {
        Default = 0,
        Once = 1,
        Loop = 2,
        PingPong = 4,
        ClampForever = 8
    }

    public class AnimationEvent
    {
        public float time;
        public string functionName;
        public string stringParameter;
        public float floatParameter;
    }

    public class AnimationClip : Object
    {
        internal readonly List<AnimationEvent> events = new List<AnimationEvent>();

        public float length { get; set; }

        public WrapMode wrapMode { get; set; }

        public void AddEvent(AnimationEvent evt)
        {
            events.Add(evt);
            events.Sort((a, b) => a.time.CompareTo(b.time));
        }
    }

    [Serializable]
    public class AnimationState
    {
        [SerializeField] internal string stateName;
        [SerializeField] internal AnimationClip stateClip;
        public float speed = 1;
        internal float time;
        internal bool playing;

        public AnimationClip clip { get { return stateClip; } }
    }

    public class Animation : Behaviour, IEnumerable
    {
        [SerializeField] private List<AnimationState> states = new List<AnimationState>();
        [SerializeField] private AnimationClip defaultClip;
        [SerializeField] private WrapMode mode;
        [SerializeField] private bool autoPlay = true;
        private int plays;

        public bool playAutomatically
        {
            get { return autoPlay; }
            set { autoPlay = value; }
        }

        public AnimationClip clip
        {
            get { return defaultClip; }
            set { defaultClip = value; }
        }

        public WrapMode wrapMode
        {
            get { return mode; }
            set { mode = value; }
        }

        /// <summary>The first clip added becomes the default clip.</summary>
        public void AddClip(AnimationClip clip, string newName)
        {
            states.Add(new AnimationState { stateName = newName, stateClip = clip });
            if (defaultClip == null) defaultClip = clip;
        }

        public int GetClipCount()
        {
            return states.Count;
        }

        public bool isPlaying
        {
            get { return states.Exists(s => s.playing); }
        }

        public bool Play()
        {
            return defaultClip != null && Play(defaultClip.name);
        }

        /// <summary>Stops the other clips; a clip that is already playing goes on.</summary>
        public bool Play(string animation)
        {
            AnimationState state = states.Find(s => s.stateName == animation);
            if (state == null)
            {
                Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!");
                return false;
            }
            foreach (AnimationState s in states)
            {
                if (s != state) s.playing = false;
            }
            if (!state.playing)
            {
                state.playing = true;
                state.time = 0;
                plays++;
            }
            return true;
        }

        public void Stop()
        {
            foreach (AnimationState s in states)
            {
                s.playing = false;
                s.time = 0;
            }
            plays++;
        }

        public void Rewind()
        {
            foreach (AnimationState s in states) s.time = 0;
            plays++;
        }

        public IEnumerator GetEnumerator()
        {
            return states.ToArray().GetEnumerator();
        }

        /// <summary>The default clip plays by itself when its object becomes active.</summary>
        internal override void OnEngineEnable()
        {
            if (autoPlay) Play();
        }

        internal void Advance(float deltaTime)
        {
            foreach (AnimationState s in states.ToArray())
            {
                if (s.playing) Advance(s, deltaTime);
            }
        }

        private void Advance(AnimationState s, float deltaTime)
        {
            WrapMode wrap = s.clip.wrapMode != WrapMode.Default ? s.clip.wrapMode : mode;
            // In this stub PingPong counts the same as Loop, so each cycle restarts at zero and
            // fires its events forward again. Unity plays every second pass backward.
            bool loops = wrap == WrapMode.Loop || wrap == WrapMode.PingPong;
            float length = s.clip.length;
            float from = s.time;
            if (wrap == WrapMode.ClampForever && from >= length) return;
            float to = from + deltaTime * s.speed;
            int play = plays;
            while (true)
            {
                bool end = to >= length;
                foreach (AnimationEvent e in s.clip.events)
                {
                    if (e.time >= from && (e.time < to || (end && e.time <= length)))
                    {
                        Engine.SendToObject(gameObject, e.functionName, e);
                        if (plays != play || !s.playing || destroyed) return;
                    }
                }
                if (!end)
                {
                    s.time = to;
                    return;
                }
                if (!loops || length <= 0)
                {
                    s.time = wrap == WrapMode.ClampForever ? length : 0;
                    s.playing = wrap == WrapMode.ClampForever;
                    return;
                }
                from = 0;
                to -= length;
            }
        }
    }
}
