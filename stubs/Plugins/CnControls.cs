// Stand-in for the CnControls on-screen joystick plug-in: nothing is drawn; the host sets the axes.
using System.Collections.Generic;

namespace CnControls
{
    public static class CnInputManager
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out var v) ? v : 0f;

        // Host setter: the joystick's value for this axis until set again.
        public static void SetAxis(string name, float value) => axes[name] = value;
    }
}
