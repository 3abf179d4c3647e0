// Stand-in for Unity's Input: reads what Host set for this frame.
namespace UnityEngine
{
    /// <summary>
    /// GetAxis here equals GetAxisRaw, unsmoothed, unlike Unity's GetAxis; the mouse always sits
    /// mid-screen.
    /// </summary>
    public static class Input
    {
        public static bool GetKeyUp(KeyCode key) { return Host.input.keys.Contains(key); }
        public static float GetAxis(string axisName) { return Host.input.Axis(axisName); }
        public static float GetAxisRaw(string axisName) { return Host.input.Axis(axisName); }
        public static bool GetButton(string buttonName) { return Host.input.held.Contains(buttonName); }
        public static bool GetButtonDown(string buttonName) { return Host.input.down.Contains(buttonName); }
        public static bool GetButtonUp(string buttonName) { return Host.input.up.Contains(buttonName); }
        public static bool GetMouseButtonDown(int button) { return button == 0 && Host.input.click != null; }
        public static Vector3 mousePosition { get { return new Vector3(Screen.width / 2, Screen.height / 2, 0f); } }
    }
}
