// Stand-in for the Unity engine: AndroidJavaClass; there is no device, so each call is printed.
using System;
using System.Collections;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// CallStatic only prints the call, where Unity invokes the Java method through JNI, and
    /// Dispose releases nothing.
    /// </summary>
    public class AndroidJavaClass : IDisposable
    {
        private readonly string className;

        public AndroidJavaClass(string className)
        {
            this.className = className;
        }

        public void CallStatic(string methodName, params object[] args)
        {
            Console.WriteLine("[Android] " + className + "." + methodName + "(" + string.Join(", ", args.Select(Show)) + ")");
        }

        private static string Show(object arg) =>
            arg is string s ? "\"" + s + "\"" : arg is IEnumerable e ? "[" + string.Join(", ", e.Cast<object>().Select(Show)) + "]" : arg is bool b ? (b ? "true" : "false") : arg?.ToString() ?? "null";

        public void Dispose()
        {
        }
    }
}
