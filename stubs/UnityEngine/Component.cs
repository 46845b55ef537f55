// Stand-in for the Unity engine: Component and Behaviour (enabled drives OnEnable/OnDisable).
using System;

namespace UnityEngine
{
    public class Component : Object
    {
        [field: NonSerialized]
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T GetComponentInChildren<T>(bool includeInactive = false) => gameObject.GetComponentInChildren<T>(includeInactive);

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
    }

    public class Behaviour : Component
    {
        [SerializeField] bool m_Enabled = true;
        [NonSerialized] internal bool awoken, on, started;   // Awake called, OnEnable in force, Start called

        public bool enabled
        {
            get => m_Enabled;
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                Engine.UpdateState(this);
            }
        }
    }
}
