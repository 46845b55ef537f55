// Stand-in for the Tapjoy Unity SDK (TapjoyUnity.Internal.ApiBindingAndroid): no native plugin here; prints the call.
using System;

namespace TapjoyUnity.Internal
{
    public static class ApiBindingAndroid
    {
        public static void Install()
        {
            Console.WriteLine("[Tapjoy] ApiBindingAndroid.Install");
        }
    }
}
