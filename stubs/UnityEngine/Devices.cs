// Stand-in for the Unity engine's devices: Input (mouse and touch, set from code one frame at a
// time, a touch also reported as the left mouse button as on a phone), Screen, Camera with a
// perspective projection on that fixed screen, and Handheld's activity indicator.
using System;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Ended }

    public struct Touch
    {
        public TouchPhase phase { get; set; }
        public Vector2 position { get; set; }
    }

    public static class Input
    {
        static Vector3 mouse;
        static bool held, down, up;
        static Touch[] touches = new Touch[0];

        public static Vector3 mousePosition => mouse;
        public static bool GetMouseButtonDown(int button) => button == 0 && down;
        public static bool GetMouseButton(int button) => button == 0 && held;
        public static bool GetMouseButtonUp(int button) => button == 0 && up;
        public static int touchCount => touches.Length;
        public static Touch GetTouch(int index) => touches[index];

        /// <summary>Device stand-in: the left button goes down at pos for the next frame and stays held.</summary>
        public static void MouseDown(Vector3 pos)
        {
            mouse = pos;
            down = held = true;
        }

        /// <summary>Device stand-in: the pointer moves to pos.</summary>
        public static void MouseMove(Vector3 pos) => mouse = pos;

        /// <summary>Device stand-in: the left button comes up at pos for the next frame.</summary>
        public static void MouseUp(Vector3 pos)
        {
            mouse = pos;
            held = false;
            up = true;
        }

        /// <summary>
        /// Device stand-in: one finger in the given phase at pos for the next frame, also reported
        /// as the left mouse button, as Unity does with its default simulateMouseWithTouches.
        /// </summary>
        public static void SetTouch(TouchPhase phase, Vector2 pos)
        {
            touches = new[] { new Touch { phase = phase, position = pos } };
            mouse = pos;
            down = phase == TouchPhase.Began;
            held = phase != TouchPhase.Ended;
            up = phase == TouchPhase.Ended;
        }

        internal static void EndFrame()
        {
            down = up = false;
            touches = new Touch[0];
        }

        internal static void Reset()
        {
            EndFrame();
            held = false;
            mouse = Vector3.zero;
        }
    }

    public static class Screen
    {
        public static int width => 1280;
        public static int height => 720;
    }

    public class Camera : Behaviour
    {
        const float fieldOfView = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;

        public static Camera main
        {
            get
            {
                foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera"))
                {
                    Camera c = go.GetComponent<Camera>();
                    if (c && c.enabled)
                    {
                        return c;
                    }
                }
                return null;
            }
        }

        float HalfHeight(float depth) => (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2) * depth;
        float Aspect => Screen.width / (float)Screen.height;

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float h = HalfHeight(p.z);
            Vector3 local = new Vector3((p.x / Screen.width * 2 - 1) * h * Aspect, (p.y / Screen.height * 2 - 1) * h, p.z);
            return transform.position + transform.rotation * local;
        }

        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (w - transform.position);
            float h = HalfHeight(local.z);
            return new Vector3((local.x / (h * Aspect) + 1) / 2 * Screen.width, (local.y / h + 1) / 2 * Screen.height, local.z);
        }

        public Ray ScreenPointToRay(Vector3 p)
        {
            Vector3 near = ScreenToWorldPoint(new Vector3(p.x, p.y, nearClipPlane));
            return new Ray(near, near - transform.position);
        }
    }

    public enum AndroidActivityIndicatorStyle { Large }

    public static class Handheld
    {
        /// <summary>Device stand-in: whether the indicator shows.</summary>
        public static bool activityIndicatorShown { get; private set; }

        public static void SetActivityIndicatorStyle(AndroidActivityIndicatorStyle style) { }
        public static void StartActivityIndicator() => activityIndicatorShown = true;

        internal static void Reset() => activityIndicatorShown = false;
    }
}
