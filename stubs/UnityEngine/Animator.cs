// Stand-in for Unity's Animator, Animation and StateMachineBehaviour. The Animator keeps its parameters
// (Set*/Get*); its states are rules given by the host (AddState): in the animator's update, which EngineLoop runs
// each frame after the scripts' Update as Unity does, the first state whose condition holds becomes current, and the
// StateMachineBehaviours attached to the states it leaves and enters get OnStateExit/OnStateEnter, so that code
// waiting on state callbacks runs. Nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class RuntimeAnimatorController : Object { }

    public struct AnimatorStateInfo
    {
        internal string m_Name;
        internal string m_Tag;

        public bool IsName(string name) { return m_Name == name; }

        public bool IsTag(string tag) { return m_Tag == tag; }
    }

    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }

        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public class Animator : Behaviour
    {
        private readonly Dictionary<int, object> m_Parameters = new Dictionary<int, object>();
        private readonly Dictionary<int, string> m_Names = new Dictionary<int, string>();
        private readonly List<State> m_States = new List<State>();
        private State m_Current;

        private sealed class State
        {
            public string Name;
            public string Tag;
            public Func<Animator, bool> Condition;
            public StateMachineBehaviour[] Behaviours;
            public AnimatorStateInfo Info { get { return new AnimatorStateInfo { m_Name = Name, m_Tag = Tag }; } }
        }

        public RuntimeAnimatorController runtimeAnimatorController { set { } }

        public float speed { set { } }

        public static int StringToHash(string name)
        {
            unchecked
            {
                int hash = (int)2166136261;
                foreach (char c in name) hash = (hash ^ c) * 16777619;
                return hash;
            }
        }

        /// <summary>The host's state rule: a state, its tag, when it is current, and its behaviours.</summary>
        public void AddState(string name, string tag, Func<Animator, bool> condition, params StateMachineBehaviour[] behaviours)
        {
            m_States.Add(new State { Name = name, Tag = tag, Condition = condition, Behaviours = behaviours });
        }

        private void Set(int id, object value) { m_Parameters[id] = value; }

        internal void Evaluate()
        {
            State next = m_States.FirstOrDefault(s => s.Condition(this));
            if (next == m_Current || next == null) return;
            State previous = m_Current;
            m_Current = next;
            if (previous != null) foreach (StateMachineBehaviour b in previous.Behaviours) b.OnStateExit(this, previous.Info, 0);
            foreach (StateMachineBehaviour b in next.Behaviours) b.OnStateEnter(this, next.Info, 0);
        }

        private int Id(string name)
        {
            int id = StringToHash(name);
            m_Names[id] = name;
            return id;
        }

        public void SetBool(string name, bool value) { Set(Id(name), value); }

        public void SetBool(int id, bool value) { Set(id, value); }

        public bool GetBool(string name) { return GetBool(StringToHash(name)); }

        public bool GetBool(int id) { return m_Parameters.TryGetValue(id, out object v) && v is bool b && b; }

        public void SetTrigger(int id)
        {
            int count = m_Parameters.TryGetValue(id, out object v) && v is int n ? n : 0;
            Triggers.Add(m_Names.TryGetValue(id, out string name) ? name : id.ToString());
            Set(id, count + 1);
        }

        /// <summary>The triggers that were set, in order (what an animation would have played).</summary>
        public readonly List<string> Triggers = new List<string>();

        public void SetInteger(int id, int value) { Set(id, value); }

        public int GetInteger(string name) { return GetInteger(StringToHash(name)); }

        public int GetInteger(int id) { return m_Parameters.TryGetValue(id, out object v) && v is int n ? n : 0; }

        public void SetFloat(string name, float value) { Set(Id(name), value); }

        public float GetFloat(string name) { return GetFloat(StringToHash(name)); }

        public float GetFloat(int id) { return m_Parameters.TryGetValue(id, out object v) && v is float f ? f : 0f; }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return m_Current == null ? new AnimatorStateInfo() : m_Current.Info;
        }
    }

    public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8 }

    public class AnimationClip : Object { }

    public class AnimationState
    {
        public float speed { set { } }

        public float time { set { } }
    }

    public class Animation : Behaviour
    {
        public AnimationState this[string name] { get { return new AnimationState(); } }

        public WrapMode wrapMode { set { } }

        /// <summary>How many times Play was called (the logo animation and the like are only recorded).</summary>
        public int PlayCount { get; private set; }

        public bool Play() { PlayCount++; return true; }

        public void Stop() { }
    }
}
