// Stand-in for Unity's Animator, AnimatorStateInfo, RuntimeAnimatorController and
// StateMachineBehaviour: the animator keeps its parameters and the state last asked for with Play
// or CrossFade, and reports that state (its name hash, IsName, and a normalized time that runs on
// with game time over an assumed one-second clip); no pose is computed. Unity is not available here.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum AnimatorCullingMode { AlwaysAnimate = 0, CullUpdateTransforms = 1, CullCompletely = 2 }
    public enum AnimatorUpdateMode { Normal = 0, AnimatePhysics = 1, UnscaledTime = 2 }
    public enum AnimatorControllerParameterType { Float = 1, Int = 3, Bool = 4, Trigger = 9 }

    public class AnimatorControllerParameter
    {
        public string name { get; set; }
        public int nameHash { get { return Animator.StringToHash(name); } }
        public AnimatorControllerParameterType type { get; set; }
        public float defaultFloat { get; set; }
        public int defaultInt { get; set; }
        public bool defaultBool { get; set; }
    }

    public struct AnimatorStateInfo
    {
        internal int pathHash;
        internal int shortHash;
        internal float normalized;
        internal float clipLength;
        internal float speedValue;
        internal bool looping;
        internal int tag;

        public int fullPathHash { get { return pathHash; } }
        public int shortNameHash { get { return shortHash; } }
        public int nameHash { get { return pathHash; } }
        public float normalizedTime { get { return normalized; } }
        public float length { get { return clipLength; } }
        public float speed { get { return speedValue; } }
        /// <summary>
        /// Fixed at 1 in this stub; Unity reports the state's speed parameter multiplier.
        /// </summary>
        public float speedMultiplier { get { return 1f; } }
        public int tagHash { get { return tag; } }
        public bool loop { get { return looping; } }

        public bool IsName(string name)
        {
            int h = Animator.StringToHash(name);
            return h == pathHash || h == shortHash;
        }

        public bool IsTag(string tag)
        {
            return Animator.StringToHash(tag) == this.tag;
        }
    }

    public struct AnimatorClipInfo
    {
        internal AnimationClip clipValue;
        internal float weightValue;

        public AnimationClip clip { get { return clipValue; } }
        public float weight { get { return weightValue; } }
    }

    public class RuntimeAnimatorController : Object
    {
        internal readonly List<AnimationClip> clips = new List<AnimationClip>();

        public AnimationClip[] animationClips
        {
            get { return clips.ToArray(); }
        }
    }

    public class AnimatorOverrideController : RuntimeAnimatorController
    {
        readonly Dictionary<string, AnimationClip> overrides = new Dictionary<string, AnimationClip>();

        public AnimatorOverrideController()
        {
        }

        public AnimatorOverrideController(RuntimeAnimatorController controller)
        {
            runtimeAnimatorController = controller;
        }

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }

        public AnimationClip this[string name]
        {
            get { AnimationClip c; return overrides.TryGetValue(name, out c) ? c : null; }
            set { overrides[name] = value; }
        }

        public AnimationClip this[AnimationClip clip]
        {
            get { return clip == null ? null : this[clip.name]; }
            set { if (clip != null) overrides[clip.name] = value; }
        }

        public int overridesCount
        {
            get { return overrides.Count; }
        }
    }

    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateMove(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateIK(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateMachineEnter(Animator animator, int stateMachinePathHash) { }
        public virtual void OnStateMachineExit(Animator animator, int stateMachinePathHash) { }
    }

    public class Animator : Behaviour
    {
        sealed class LayerState
        {
            public int shortHash;
            public int pathHash;
            public float startTime;
            public float startNormalized;
            public float weight = 1f;
        }

        readonly Dictionary<int, float> floats = new Dictionary<int, float>();
        readonly Dictionary<int, int> ints = new Dictionary<int, int>();
        readonly Dictionary<int, bool> bools = new Dictionary<int, bool>();
        readonly Dictionary<int, string> parameterNames = new Dictionary<int, string>();
        readonly Dictionary<int, LayerState> layers = new Dictionary<int, LayerState>();
        readonly List<StateMachineBehaviour> behaviours = new List<StateMachineBehaviour>();
        float speedValue = 1f;

        /// <summary>Assumed clip length in seconds for every state; no clip data is loaded.</summary>
        const float StateLength = 1f;

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public Avatar avatar { get; set; }
        public bool applyRootMotion { get; set; }
        public AnimatorCullingMode cullingMode { get; set; }
        public AnimatorUpdateMode updateMode { get; set; }
        public bool keepAnimatorControllerStateOnDisable { get; set; }
        public bool fireEvents { get; set; } = true;
        public bool logWarnings { get; set; } = true;

        public float speed
        {
            get { return speedValue; }
            set
            {
                foreach (LayerState s in layers.Values)
                {
                    s.startNormalized = Normalized(s);
                    s.startTime = Time.time;
                }
                speedValue = value;
            }
        }

        public bool isInitialized
        {
            get { return gameObject != null && gameObject.activeInHierarchy; }
        }

        public bool hasBoundPlayables
        {
            get { return runtimeAnimatorController != null; }
        }

        public int layerCount
        {
            // Counts only layers that Play or the layer-weight calls have touched, with a minimum
            // of 1. Unity reports the layers of the controller.
            get { return Math.Max(1, layers.Count); }
        }

        public int parameterCount
        {
            get { return parameterNames.Count; }
        }

        /// <summary>
        /// Lists only parameters set by name, and triggers come out as Bool. Unity lists the
        /// parameters declared in the controller.
        /// </summary>
        public AnimatorControllerParameter[] parameters
        {
            get
            {
                List<AnimatorControllerParameter> list = new List<AnimatorControllerParameter>();
                foreach (var p in parameterNames)
                {
                    AnimatorControllerParameter a = new AnimatorControllerParameter { name = p.Value };
                    if (floats.ContainsKey(p.Key)) { a.type = AnimatorControllerParameterType.Float; a.defaultFloat = floats[p.Key]; }
                    else if (ints.ContainsKey(p.Key)) { a.type = AnimatorControllerParameterType.Int; a.defaultInt = ints[p.Key]; }
                    else { a.type = AnimatorControllerParameterType.Bool; a.defaultBool = bools.ContainsKey(p.Key) && bools[p.Key]; }
                    list.Add(a);
                }
                return list.ToArray();
            }
        }

        /// <summary>A stable 32-bit hash of the name (FNV-1a); the same name always gives the same value.</summary>
        public static int StringToHash(string name)
        {
            if (name == null) return 0;
            unchecked
            {
                uint h = 2166136261;
                foreach (char c in name)
                {
                    h ^= c;
                    h *= 16777619;
                }
                return (int)h;
            }
        }

        int Remember(string name)
        {
            int h = StringToHash(name);
            if (name != null) parameterNames[h] = name;
            return h;
        }

        public void SetFloat(string name, float value) { floats[Remember(name)] = value; }
        public void SetFloat(int id, float value) { floats[id] = value; }
        /// <summary>
        /// dampTime and deltaTime are ignored and the value is set at once; Unity damps toward it
        /// over time.
        /// </summary>
        public void SetFloat(string name, float value, float dampTime, float deltaTime) { SetFloat(name, value); }
        public void SetFloat(int id, float value, float dampTime, float deltaTime) { SetFloat(id, value); }
        public float GetFloat(string name) { return GetFloat(StringToHash(name)); }
        public float GetFloat(int id) { float v; return floats.TryGetValue(id, out v) ? v : 0f; }
        public void SetInteger(string name, int value) { ints[Remember(name)] = value; }
        public void SetInteger(int id, int value) { ints[id] = value; }
        public int GetInteger(string name) { return GetInteger(StringToHash(name)); }
        public int GetInteger(int id) { int v; return ints.TryGetValue(id, out v) ? v : 0; }
        public void SetBool(string name, bool value) { bools[Remember(name)] = value; }
        public void SetBool(int id, bool value) { bools[id] = value; }
        public bool GetBool(string name) { return GetBool(StringToHash(name)); }
        public bool GetBool(int id) { bool v; return bools.TryGetValue(id, out v) && v; }
        /// <summary>
        /// A trigger stays true until ResetTrigger is called; in Unity, a transition that uses the
        /// trigger consumes it.
        /// </summary>
        public void SetTrigger(string name) { bools[Remember(name)] = true; }
        public void SetTrigger(int id) { bools[id] = true; }
        public void ResetTrigger(string name) { bools[Remember(name)] = false; }
        public void ResetTrigger(int id) { bools[id] = false; }

        /// <summary>
        /// Always false here; Unity reports whether an animation curve drives the parameter.
        /// </summary>
        public bool IsParameterControlledByCurve(string name) { return false; }
        public bool IsParameterControlledByCurve(int id) { return false; }

        LayerState Layer(int layer)
        {
            if (layer < 0) layer = 0;
            LayerState s;
            if (!layers.TryGetValue(layer, out s))
            {
                s = new LayerState { startTime = Time.time };
                layers[layer] = s;
            }
            return s;
        }

        float Normalized(LayerState s)
        {
            return s.startNormalized + (Time.time - s.startTime) * speedValue / StateLength;
        }

        /// <summary>
        /// The state changes at once, and OnStateExit and OnStateEnter run during the Play call
        /// itself. In Unity, a Play request takes effect on the animator's next update, and the
        /// callbacks run then.
        /// </summary>
        void Enter(int stateHash, int layer, float normalizedTime, string name)
        {
            LayerState s = Layer(layer);
            AnimatorStateInfo before = Info(s);
            bool changed = s.shortHash != stateHash && s.pathHash != stateHash;
            s.shortHash = stateHash;
            s.pathHash = name == null ? stateHash : StringToHash("Base Layer." + name);
            if (name != null && name.Contains(".")) s.pathHash = stateHash;
            if (changed || !float.IsNegativeInfinity(normalizedTime))
            {
                s.startNormalized = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime;
                s.startTime = Time.time;
            }
            if (!changed) return;
            AnimatorStateInfo after = Info(s);
            foreach (StateMachineBehaviour b in behaviours.ToArray())
            {
                try
                {
                    if (before.shortNameHash != 0) b.OnStateExit(this, before, Math.Max(0, layer));
                    b.OnStateEnter(this, after, Math.Max(0, layer));
                }
                catch (Exception e)
                {
                    Debug.LogException(e, this);
                }
            }
        }

        AnimatorStateInfo Info(LayerState s)
        {
            return new AnimatorStateInfo
            {
                pathHash = s.pathHash,
                shortHash = s.shortHash,
                normalized = Normalized(s),
                clipLength = StateLength,
                speedValue = speedValue,
                looping = false
            };
        }

        public void Play(string stateName) { Play(stateName, -1, float.NegativeInfinity); }
        public void Play(string stateName, int layer) { Play(stateName, layer, float.NegativeInfinity); }

        public void Play(string stateName, int layer, float normalizedTime)
        {
            string shortName = stateName == null ? string.Empty : stateName.Substring(stateName.LastIndexOf('.') + 1);
            Enter(StringToHash(shortName), layer, normalizedTime, stateName);
            if (stateName != null && stateName.Contains(".")) Layer(layer).pathHash = StringToHash(stateName);
        }

        public void Play(int stateNameHash) { Play(stateNameHash, -1, float.NegativeInfinity); }
        public void Play(int stateNameHash, int layer) { Play(stateNameHash, layer, float.NegativeInfinity); }
        public void Play(int stateNameHash, int layer, float normalizedTime) { Enter(stateNameHash, layer, normalizedTime, null); }
        public void PlayInFixedTime(string stateName, int layer = -1, float fixedTime = float.NegativeInfinity) { Play(stateName, layer, float.IsNegativeInfinity(fixedTime) ? fixedTime : fixedTime / StateLength); }
        public void PlayInFixedTime(int stateNameHash, int layer = -1, float fixedTime = float.NegativeInfinity) { Play(stateNameHash, layer, float.IsNegativeInfinity(fixedTime) ? fixedTime : fixedTime / StateLength); }
        /// <summary>
        /// All CrossFade overloads ignore the transition duration and jump straight to the state.
        /// Because of that, IsInTransition is always false and the next-state info is always empty.
        /// </summary>
        public void CrossFade(string stateName, float normalizedTransitionDuration) { Play(stateName, -1, float.NegativeInfinity); }
        public void CrossFade(string stateName, float normalizedTransitionDuration, int layer) { Play(stateName, layer, float.NegativeInfinity); }
        public void CrossFade(string stateName, float normalizedTransitionDuration, int layer, float normalizedTimeOffset) { Play(stateName, layer, normalizedTimeOffset); }
        public void CrossFade(int stateHashName, float normalizedTransitionDuration, int layer = -1, float normalizedTimeOffset = float.NegativeInfinity) { Play(stateHashName, layer, normalizedTimeOffset); }
        public void CrossFadeInFixedTime(string stateName, float fixedTransitionDuration, int layer = -1, float fixedTimeOffset = 0f) { Play(stateName, layer, fixedTimeOffset / StateLength); }
        public void CrossFadeInFixedTime(int stateHashName, float fixedTransitionDuration, int layer = -1, float fixedTimeOffset = 0f) { Play(stateHashName, layer, fixedTimeOffset / StateLength); }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return Info(Layer(layerIndex));
        }

        public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo();
        }

        public bool IsInTransition(int layerIndex)
        {
            return false;
        }

        /// <summary>
        /// No clip info is ever reported, unlike Unity, which lists the clips playing on the layer.
        /// </summary>
        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
        {
            return new AnimatorClipInfo[0];
        }

        public AnimatorClipInfo[] GetNextAnimatorClipInfo(int layerIndex)
        {
            return new AnimatorClipInfo[0];
        }

        public int GetCurrentAnimatorClipInfoCount(int layerIndex)
        {
            return 0;
        }

        public float GetLayerWeight(int layerIndex)
        {
            return layerIndex == 0 ? 1f : Layer(layerIndex).weight;
        }

        public void SetLayerWeight(int layerIndex, float weight)
        {
            Layer(layerIndex).weight = weight;
        }

        public int GetLayerIndex(string layerName)
        {
            // Only "Base Layer" is known here; Unity looks the name up among the controller's
            // layers.
            return layerName == "Base Layer" ? 0 : -1;
        }

        public string GetLayerName(int layerIndex)
        {
            return layerIndex == 0 ? "Base Layer" : null;
        }

        public bool HasState(int layerIndex, int stateID)
        {
            // Always true here; Unity checks whether the controller has that state.
            return true;
        }

        public T GetBehaviour<T>() where T : StateMachineBehaviour
        {
            foreach (StateMachineBehaviour b in behaviours)
            {
                if (b is T t) return t;
            }
            return null;
        }

        public T[] GetBehaviours<T>() where T : StateMachineBehaviour
        {
            List<T> list = new List<T>();
            foreach (StateMachineBehaviour b in behaviours)
            {
                if (b is T t) list.Add(t);
            }
            return list.ToArray();
        }

        /// <summary>Adds a state machine behaviour; Play and CrossFade then call its OnStateExit/OnStateEnter.</summary>
        internal void AddBehaviour(StateMachineBehaviour b)
        {
            if (b != null) behaviours.Add(b);
        }

        public void Rebind()
        {
            layers.Clear();
        }

        /// <summary>
        /// Update, StartPlayback, StopPlayback and WriteDefaultValues do nothing here. In Unity,
        /// Update advances the animator by deltaTime.
        /// </summary>
        public void Update(float deltaTime)
        {
        }

        public void StopPlayback()
        {
        }

        public void StartPlayback()
        {
        }

        public void WriteDefaultValues()
        {
        }

        public Transform GetBoneTransform(HumanBodyBones humanBoneId)
        {
            return null;
        }
    }

    public enum HumanBodyBones { Hips = 0, Head = 10, LeftHand = 17, RightHand = 18, LastBone = 55 }

    public class Avatar : Object
    {
        /// <summary>
        /// Fixed values here; Unity reports them from the avatar asset.
        /// </summary>
        public bool isValid { get { return true; } }
        public bool isHuman { get { return false; } }
    }
}
