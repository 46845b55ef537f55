/*
 * Overrides a Tapjoy runtime callback to return an empty user ID.
 */
using UnityEngine;
using System;
using TapjoyUnity;

namespace TapjoyUnity
{
    public class TapjoyCallbacksSample : TapjoyRuntimeCallbacks
    {
        public override string GetFyberUserId()
        {
            return String.Empty;
        }
    }  
}
