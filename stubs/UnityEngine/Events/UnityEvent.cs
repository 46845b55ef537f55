// Stand-in for the Unity engine: UnityEvent and UnityEvent<T0> with runtime listeners (UnityEngine.Events).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    [Serializable]
    public class UnityEvent
    {
        // Runtime listeners are not serialized, so a copied object starts without them, as in Unity.
        [NonSerialized] List<UnityAction> calls;

        public void AddListener(UnityAction call) => (calls ??= new List<UnityAction>()).Add(call);

        public void RemoveListener(UnityAction call) => calls?.Remove(call);

        public void RemoveAllListeners() => calls?.Clear();

        public void Invoke()
        {
            foreach (UnityAction call in calls?.ToArray() ?? Array.Empty<UnityAction>())
            {
                call();
            }
        }
    }

    [Serializable]
    public class UnityEvent<T0>
    {
        [NonSerialized] List<UnityAction<T0>> calls;

        public void AddListener(UnityAction<T0> call) => (calls ??= new List<UnityAction<T0>>()).Add(call);

        public void RemoveListener(UnityAction<T0> call) => calls?.Remove(call);

        public void RemoveAllListeners() => calls?.Clear();

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in calls?.ToArray() ?? Array.Empty<UnityAction<T0>>())
            {
                call(arg0);
            }
        }
    }
}
