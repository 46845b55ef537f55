// Stand-in for the Unity engine: UnityEngine.Object (names, Unity's null for destroyed objects, Instantiate, Destroy).
using System;

namespace UnityEngine
{
    public class Object
    {
        static int lastId;
        [NonSerialized] int id;
        [NonSerialized] internal bool destroyed;
        string m_Name = string.Empty;

        public string name
        {
            get { return this is Component c ? c.gameObject.name : m_Name; }
            set
            {
                if (this is Component c) c.gameObject.name = value;
                else m_Name = value;
            }
        }

        /// <summary>
        /// Ids are given on the first call, counting up from 1 across all objects; Unity gives each
        /// object its id when the object is created.
        /// </summary>
        public int GetInstanceID() => id != 0 ? id : (id = ++lastId);

        static bool IsNull(Object o) => (object)o == null || o.destroyed;

        public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && IsNull(this);
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name + " (" + GetType().FullName + ")";

        public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Copy(original, null);

        /// <summary>The copy goes under parent with the original's local values.</summary>
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Cloner.Copy(original, parent);

        public static Object Instantiate(Object original) => Cloner.Copy(original, null);

        /// <summary>Destroys at the end of the frame, or t seconds later.</summary>
        public static void Destroy(Object obj, float t = 0f)
        {
            if (!IsNull(obj)) Engine.destroyQueue.Add((obj, Time.now + t));
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target is Component c ? c.gameObject : target as GameObject;
            if (go == null) return;
            if (go.transform.parent == null) go.keep = true;
            else Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
        }

        /// <summary>The first active component of type T in the loaded scenes.</summary>
        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject go in Engine.objects.ToArray())
            {
                if (!go.destroyed && go.activeInHierarchy && go.GetComponent<T>() is T t) return t;
            }
            return null;
        }
    }
}
