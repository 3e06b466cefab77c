// Stand-in for UnityEngine.Camera and Screen (Unity 4): cameras render nothing; Camera.main is the first
// enabled camera on an active object tagged "MainCamera". Point conversions use a plain pinhole model of the
// camera's transform, field of view and the fixed 960x540 screen.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        static readonly List<Camera> s_Cameras = new List<Camera>();

        public Camera() { s_Cameras.Add(this); }

        internal override void OnEngineDestroy()
        {
            base.OnEngineDestroy();
            s_Cameras.Remove(this);
        }

        public static Camera main
        {
            get
            {
                s_Cameras.RemoveAll(c => c == null);
                foreach (Camera c in s_Cameras)
                {
                    if (c.enabled && c.gameObject.activeInHierarchy && c.gameObject.tag == "MainCamera")
                        return c;
                }
                return null;
            }
        }

        public float fieldOfView { get; set; } = 60f;
        /// <summary>
        /// Always 960/540, about 1.78, and read-only here; Unity's aspect can be assigned.
        /// </summary>
        public float aspect { get { return (float)Screen.width / Screen.height; } }

        // Half height and half width of the view at distance 1.
        void HalfExtents(out float halfH, out float halfW)
        {
            halfH = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            halfW = halfH * aspect;
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float halfH, halfW;
            HalfExtents(out halfH, out halfW);
            if (local.z == 0f) return new Vector3(0.5f, 0.5f, 0f);
            return new Vector3(0.5f + local.x / (local.z * halfW) * 0.5f, 0.5f + local.y / (local.z * halfH) * 0.5f, local.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float halfH, halfW;
            HalfExtents(out halfH, out halfW);
            Vector3 local = new Vector3((position.x - 0.5f) * 2f * halfW * position.z, (position.y - 0.5f) * 2f * halfH * position.z, position.z);
            return transform.position + transform.rotation * local;
        }

        public Vector3 WorldToScreenPoint(Vector3 position) { return ViewportToScreenPoint(WorldToViewportPoint(position)); }

        public Vector3 ViewportToScreenPoint(Vector3 position)
        {
            return new Vector3(position.x * Screen.width, position.y * Screen.height, position.z);
        }

        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            return new Vector3(position.x / Screen.width, position.y / Screen.height, position.z);
        }

        public Ray ViewportPointToRay(Vector3 position)
        {
            Vector3 far = ViewportToWorldPoint(new Vector3(position.x, position.y, 1f));
            // The ray starts at the camera's own position here, while Unity starts it on the near
            // clip plane; its direction runs through the viewport point at distance 1.
            return new Ray(transform.position, far - transform.position);
        }

        public Ray ScreenPointToRay(Vector3 position) { return ViewportPointToRay(ScreenToViewportPoint(position)); }
    }

    public sealed class Screen
    {
        public static int width { get { return 960; } }
        public static int height { get { return 540; } }
    }
}
