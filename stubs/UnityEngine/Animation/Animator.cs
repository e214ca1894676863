// Stand-in for UnityEngine.Animator and AnimatorStateInfo (Unity engine): parameters (bool, int, float,
// trigger) are stored and readable by name or hash; CrossFadeInFixedTime makes the named state
// current on its layer, timed from then on with speed; no state machine. Disabling resets it, as Unity
// does by default.
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        private sealed class State
        {
            public string name;
            public float seconds;
            public float stamp;
        }

        [SerializeField] private RuntimeAnimatorController controller;
        private readonly Dictionary<int, bool> bools = new Dictionary<int, bool>();
        private readonly Dictionary<int, int> ints = new Dictionary<int, int>();
        private readonly Dictionary<int, float> floats = new Dictionary<int, float>();
        private readonly Dictionary<int, State> states = new Dictionary<int, State>();
        private float playSpeed = 1f;

        public static int StringToHash(string name)
        {
            return (int)Png.Crc32(Encoding.UTF8.GetBytes(name));
        }

        /// <summary>Setting another controller starts it afresh: parameters and states at their defaults.</summary>
        public RuntimeAnimatorController runtimeAnimatorController
        {
            get { return controller; }
            set
            {
                if (controller != value) Rebind();
                controller = value;
            }
        }

        public float speed
        {
            get { return playSpeed; }
            set
            {
                foreach (State s in states.Values)
                {
                    s.seconds = Elapsed(s);
                    s.stamp = Time.time;
                }
                playSpeed = value;
            }
        }

        /// <summary>No root motion: the animation never moves the object.</summary>
        public Vector3 deltaPosition
        {
            get { return Vector3.zero; }
        }

        public void SetBool(string name, bool value) { SetBool(StringToHash(name), value); }
        public void SetBool(int id, bool value) { bools[id] = value; }
        public bool GetBool(string name) { return GetBool(StringToHash(name)); }
        public bool GetBool(int id) { bool v; return bools.TryGetValue(id, out v) && v; }
        public void SetTrigger(string name) { SetTrigger(StringToHash(name)); }
        public void SetTrigger(int id) { bools[id] = true; }
        public void SetInteger(string name, int value) { SetInteger(StringToHash(name), value); }
        public void SetInteger(int id, int value) { ints[id] = value; }
        public int GetInteger(string name) { return GetInteger(StringToHash(name)); }
        public int GetInteger(int id) { int v; return ints.TryGetValue(id, out v) ? v : 0; }
        public void SetFloat(string name, float value) { SetFloat(StringToHash(name), value); }
        public void SetFloat(int id, float value) { floats[id] = value; }
        public float GetFloat(string name) { return GetFloat(StringToHash(name)); }
        public float GetFloat(int id) { float v; return floats.TryGetValue(id, out v) ? v : 0f; }

        public void CrossFadeInFixedTime(string stateName, float fixedTransitionDuration, int layer = -1, float fixedTimeOffset = 0f)
        {
            Enter(stateName, layer, fixedTimeOffset);
        }

        private void Enter(string stateName, int layer, float seconds)
        {
            states[Mathf.Max(layer, 0)] = new State { name = stateName, seconds = seconds, stamp = Time.time };
        }

        private float Elapsed(State s)
        {
            return s.seconds + (Time.time - s.stamp) * playSpeed;
        }

        // The length of the controller's clip named like the state; 1 second for a state without one.
        private float Length(string stateName)
        {
            AnimationClip clip = controller == null ? null : controller.animationClips.FirstOrDefault(c => c != null && c.name == stateName);
            return clip != null && clip.length > 0f ? clip.length : 1f;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            State s;
            if (!states.TryGetValue(layerIndex, out s)) return new AnimatorStateInfo(1f);
            return new AnimatorStateInfo(Length(s.name));
        }

        /// <summary>Back to the defaults: no parameter set, no state played.</summary>
        public void Rebind()
        {
            bools.Clear();
            ints.Clear();
            floats.Clear();
            states.Clear();
        }

        private void OnDisable()
        {
            Rebind();
        }
    }

    public struct AnimatorStateInfo
    {
        internal AnimatorStateInfo(float length)
        {
            this.length = length;
        }

        public float length { get; }
    }
}
