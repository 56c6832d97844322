// Stand-in for UnityEngine.Camera: settings, Camera.main, and real projections of world points to viewport and screen points.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Camera : Behaviour, ICloneState
    {
        public float fieldOfView = 60f;
        public bool orthographic;
        public float orthographicSize = 5f;
        /// <summary>The part of the screen drawn to, in 0..1 viewport units.</summary>
        public Rect rect = new Rect(0f, 0f, 1f, 1f);

        /// <summary>The first enabled camera on an active object tagged "MainCamera", else the first enabled camera.</summary>
        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (Camera c in allCameras)
                {
                    if (c.CompareTag("MainCamera")) return c;
                    if (first == null) first = c;
                }
                return first;
            }
        }
        public static Camera[] allCameras
        {
            get
            {
                var found = new List<Camera>();
                foreach (GameObject go in EngineHost.SceneObjects())
                    if (go.activeInHierarchy)
                        foreach (Component c in go.components)
                            if (c is Camera cam && !cam.destroyed && cam.enabled) found.Add(cam);
                return found.ToArray();
            }
        }

        public Rect pixelRect
        {
            get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); }
        }
        public float aspect { get { Rect p = pixelRect; return p.height > 0f ? p.width / p.height : 1f; } }

        // Half the view's height at distance 1 (perspective) or in world units (orthographic).
        float HalfHeight(float z)
        {
            if (orthographic) return orthographicSize;
            if (Math.Abs(z) < 1e-6f) z = z < 0f ? -1e-6f : 1e-6f;
            return z * (float)Math.Tan(fieldOfView * Math.PI / 360.0);
        }

        /// <summary>x and y in 0..1 across the camera's rect; z is the distance in front of the camera.</summary>
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float h = HalfHeight(local.z);
            return new Vector3(local.x / (h * aspect) * 0.5f + 0.5f, local.y / h * 0.5f + 0.5f, local.z);
        }
        public Vector3 ViewportToScreenPoint(Vector3 position)
        {
            Rect p = pixelRect;
            return new Vector3(p.x + position.x * p.width, p.y + position.y * p.height, position.z);
        }
        /// <summary>Pixels from the screen's bottom-left corner; z is the distance in front of the camera.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position) { return ViewportToScreenPoint(WorldToViewportPoint(position)); }

        void ICloneState.CopyStateTo(Component clone, Func<object, object> remap) { ComponentState.Copy(this, clone, remap); }
    }
}
