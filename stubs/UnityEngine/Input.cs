// Stand-in for the Unity engine: Input; the player sets the mouse, and button edges last one frame.
namespace UnityEngine
{
    /// <summary>
    /// Mouse state comes only from SetMousePosition and SetMouseButton, whereas Unity reads the
    /// device.
    /// </summary>
    public static class Input
    {
        static readonly bool[] held = new bool[3], down = new bool[3], up = new bool[3];

        public static Vector3 mousePosition { get; private set; }

        public static bool multiTouchEnabled { get; set; } = true;

        public static bool GetMouseButton(int button) => held[button];

        public static bool GetMouseButtonDown(int button) => down[button];

        public static bool GetMouseButtonUp(int button) => up[button];

        public static void SetMousePosition(Vector3 p) => mousePosition = p;

        public static void SetMouseButton(int button, bool isDown)
        {
            if (held[button] == isDown) return;
            held[button] = isDown;
            (isDown ? down : up)[button] = true;
        }

        internal static void EndFrame()
        {
            for (int i = 0; i < 3; i++) down[i] = up[i] = false;
        }

        internal static void Clear()
        {
            EndFrame();
            for (int i = 0; i < 3; i++) held[i] = false;
            mousePosition = Vector3.zero;
        }
    }
}
