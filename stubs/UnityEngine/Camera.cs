// Stand-in for Unity's UnityEngine.Camera: Camera.main and the perspective or orthographic
// projection between world, viewport and screen points, from the camera's transform (it looks
// along its +z; the screen's origin is bottom-left; a screen point's z is the distance along the
// view direction). Nothing is rendered.
using System;

namespace UnityEngine
{
    [Flags] public enum DepthTextureMode { None = 0, Depth = 1 }

    public sealed class Camera : Behaviour
    {
        public bool orthographic;
        public float orthographicSize = 5f;
        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;
        public DepthTextureMode depthTextureMode;

        // The first enabled camera on an active object tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (Camera c in FindObjectsOfType<Camera>()) if (c.enabled && c.CompareTag("MainCamera")) return c;
                return null;
            }
        }
        public float aspect { get { return Screen.width / (float)Screen.height; } }

        // Half the view's height and width at distance z in front of the camera.
        Vector2 HalfExtent(float z)
        {
            float h = orthographic ? orthographicSize : z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            return new Vector2(h * aspect, h);
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            Vector2 e = HalfExtent(p.z);
            return new Vector3(0.5f + 0.5f * p.x / e.x, 0.5f + 0.5f * p.y / e.y, p.z);
        }
        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            Vector2 e = HalfExtent(position.z);
            Vector3 p = new Vector3((position.x * 2f - 1f) * e.x, (position.y * 2f - 1f) * e.y, position.z);
            return transform.position + transform.rotation * p;
        }
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
        }
        // The ray from the near plane through the screen point (parallel to the view when orthographic).
        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 origin = ViewportToWorldPoint(new Vector3(position.x / Screen.width, position.y / Screen.height, nearClipPlane));
            return new Ray(origin, orthographic ? transform.forward : origin - transform.position);
        }
    }
}
