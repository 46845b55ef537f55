// Stand-in for the Tapjoy Unity SDK (TapjoyUnity.TapjoyRuntimeCallbacks): the component base the game's callbacks derive from.
using UnityEngine;

namespace TapjoyUnity
{
    public abstract class TapjoyRuntimeCallbacks : MonoBehaviour
    {
        public abstract string GetFyberUserId();
    }
}
