// Stand-in for Unity's Camera: projection maths only (screen point <-> world ray), nothing is rendered.
// Screen (0,0) is the bottom-left corner; the screen size comes from Screen.width/height.
using System;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f, orthographicSize = 5f, nearClipPlane = 0.3f, farClipPlane = 1000f;
        public bool orthographic;

        // The first enabled camera on an active object tagged "MainCamera".
        public static Camera main => Engine.Live<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera"));

        public int pixelWidth => Screen.width;
        public int pixelHeight => Screen.height;
        public float aspect => (float)Screen.width / Screen.height;
        float TanHalf => (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);

        public Ray ScreenPointToRay(Vector3 pos)
        {
            float x = 2f * pos.x / pixelWidth - 1f, y = 2f * pos.y / pixelHeight - 1f;
            var t = transform;
            if (orthographic)
                return new Ray(t.position + t.rotation * new Vector3(x * orthographicSize * aspect, y * orthographicSize, nearClipPlane), t.forward);
            var local = new Vector3(x * TanHalf * aspect, y * TanHalf, 1f);
            return new Ray(t.position + t.rotation * (local * nearClipPlane), t.rotation * local);
        }

        // x, y in pixels from the bottom-left; z is the depth in front of the camera (negative behind it).
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            var local = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            float hx = orthographic ? orthographicSize * aspect : local.z * TanHalf * aspect;
            float hy = orthographic ? orthographicSize : local.z * TanHalf;
            return new Vector3((local.x / hx + 1f) * 0.5f * pixelWidth, (local.y / hy + 1f) * 0.5f * pixelHeight, local.z);
        }
    }
}
