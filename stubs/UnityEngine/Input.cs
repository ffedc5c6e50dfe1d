// Stand-in for Unity's Input: the host sets mouse, touch, scroll and key state between frames; the
// engine calls NewFrame at the start of each frame to work out the press/release edges and to send
// OnMouseDown/OnMouseUp to the object whose collider is under the pointer.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId, tapCount;
        public Vector2 position, deltaPosition;
        public TouchPhase phase;
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z
    }

    public static class Input
    {
        static bool pressedSet, pressed, wasPressed;
        static Vector2 scrollSet;
        static Touch[] touchList = new Touch[0];
        static readonly HashSet<KeyCode> keysSet = new HashSet<KeyCode>();
        static HashSet<KeyCode> keys = new HashSet<KeyCode>(), lastKeys = new HashSet<KeyCode>();
        static GameObject mouseTarget;

        public static Vector3 mousePosition { get; private set; }
        public static Vector2 mouseScrollDelta { get; private set; }
        /// <summary>
        /// Only button 0 is tracked here, so any other button reads false, unlike Unity, where
        /// buttons 1 and 2 report the right and middle mouse buttons.
        /// </summary>
        public static bool GetMouseButton(int button) => button == 0 && pressed;
        public static bool GetMouseButtonDown(int button) => button == 0 && pressed && !wasPressed;
        public static bool GetMouseButtonUp(int button) => button == 0 && !pressed && wasPressed;
        public static int touchCount => touchList.Length;
        public static Touch GetTouch(int index) => touchList[index];
        public static bool GetKey(KeyCode key) => keys.Contains(key);
        public static bool GetKeyDown(KeyCode key) => keys.Contains(key) && !lastKeys.Contains(key);

        // Host-facing: the state the next frames see. Mouse and touches last until changed;
        // a scroll delta lasts one frame.
        public static void SetMouse(Vector3 position, bool isPressed) { mousePosition = position; pressedSet = isPressed; }
        public static void SetScroll(Vector2 delta) => scrollSet = delta;
        public static void SetTouches(params Touch[] touches) => touchList = touches ?? new Touch[0];
        public static void SetKey(KeyCode key, bool down) { if (down) keysSet.Add(key); else keysSet.Remove(key); }

        internal static void NewFrame()
        {
            wasPressed = pressed;
            pressed = pressedSet;
            mouseScrollDelta = scrollSet;
            scrollSet = Vector2.zero;
            lastKeys = keys;
            keys = new HashSet<KeyCode>(keysSet);
            // Only OnMouseDown and OnMouseUp are sent here, on the press and release edges; Unity
            // also sends OnMouseEnter, OnMouseOver, OnMouseExit, OnMouseDrag and
            // OnMouseUpAsButton.
            if (pressed && !wasPressed)
            {
                mouseTarget = null;
                var cam = Camera.main;
                if (cam)
                {
                    var ray = cam.ScreenPointToRay(mousePosition);
                    if (Physics.Raycast(ray.origin, ray.direction, out var hit, cam.farClipPlane, Physics.DefaultRaycastLayers))
                    {
                        mouseTarget = hit.collider.gameObject;
                        mouseTarget.SendMessage("OnMouseDown", null, SendMessageOptions.DontRequireReceiver);
                    }
                }
            }
            else if (!pressed && wasPressed)
            {
                var target = mouseTarget;
                mouseTarget = null;
                if (target) target.SendMessage("OnMouseUp", null, SendMessageOptions.DontRequireReceiver);
            }
        }
    }
}
