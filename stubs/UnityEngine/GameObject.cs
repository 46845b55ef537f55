// Stand-in for the Unity engine: GameObject (components, activation, hierarchy search).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// AddComponent here does not refuse a second Transform, whereas Unity rejects it with an
    /// error.
    /// </summary>
    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> components = new List<Component>();
        [NonSerialized] internal bool active = true;
        [NonSerialized] internal bool asset;   // made by Engine.CreatePrefab: no messages, in no scene
        [NonSerialized] internal bool keep;    // DontDestroyOnLoad

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            Attach(new Transform());
            asset = Engine.prefabBuilding > 0;
            if (!asset) Engine.objects.Add(this);
            foreach (Type t in components) AddComponent(t);
        }

        public Transform transform => (Transform)components[0];

        public GameObject gameObject => this;

        public bool activeSelf => active;

        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            Engine.Refresh(this);
        }

        internal void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        /// <summary>Adding a RectTransform replaces the Transform, as UI objects do in Unity.</summary>
        public Component AddComponent(Type type)
        {
            if (type == typeof(RectTransform)) return transform as RectTransform ?? transform.Replace(new RectTransform());
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            if (c is Behaviour b) Engine.UpdateState(b);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T t) return t;
            }
            return default;
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(list, includeInactive);
            return list.ToArray();
        }

        void Collect<T>(List<T> list, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) return;
            foreach (Component c in components)
            {
                if (c is T t) list.Add(t);
            }
            foreach (Transform child in transform.children.ToArray()) child.gameObject.Collect(list, includeInactive);
        }
    }
}
