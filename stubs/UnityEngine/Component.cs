// Stand-in for Unity's Component, Behaviour and MonoBehaviour: the component side of GameObject, the enabled
// state with OnEnable/OnDisable, coroutines and Invoke. The messages themselves are run by EngineLoop.
using System;
using System.Collections;
using System.Linq;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject m_GameObject;
        internal bool m_Awoken;
        internal bool m_Started;

        public GameObject gameObject { get { return m_GameObject; } }

        public Transform transform { get { return m_GameObject.transform; } }

        public string tag { get { return m_GameObject.tag; } }

        public bool CompareTag(string value) { return m_GameObject.CompareTag(value); }

        public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }

        public T GetComponentInChildren<T>() { return m_GameObject.GetComponentInChildren<T>(); }

        public T[] GetComponentsInChildren<T>() { return m_GameObject.GetComponentsInChildren<T>(); }

        public T GetComponentInParent<T>() { return m_GameObject.GetComponentInParent<T>(); }

        public T[] GetComponentsInParent<T>(bool includeInactive = false) { return m_GameObject.GetComponentsInParent<T>(includeInactive); }
    }

    public class Behaviour : Component
    {
        private bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                // While EngineLoop is suspended, the flag changes here with no OnEnable or
                // OnDisable; Unity has no such suspension and sends the message at once.
                if (!ReferenceEquals(m_GameObject, null) && m_GameObject.activeInHierarchy && m_Awoken && !EngineLoop.Suspended)
                {
                    if (value) EngineLoop.Enable(this); else EngineLoop.Disable(this);
                }
            }
        }

        /// <summary>
        /// Unity has no such member: it sets the flag without sending OnEnable or OnDisable.
        /// </summary>
        internal void SetEnabledSilently(bool value) { m_Enabled = value; }

        public bool isActiveAndEnabled { get { return m_Enabled && !ReferenceEquals(m_GameObject, null) && m_GameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (!ReferenceEquals(m_GameObject, null) && !m_GameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            return EngineLoop.StartCoroutine(this, routine);
        }

        public void StopAllCoroutines() { EngineLoop.StopAllCoroutines(this); }

        public void Invoke(string methodName, float time) { EngineLoop.Invoke(this, methodName, time); }
    }
}
