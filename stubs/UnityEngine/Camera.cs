// Stand-in for Unity's Camera (UnityEngine): Camera.main by the "MainCamera" tag, and the orthographic and
// perspective projections between world, viewport (0..1) and screen (pixels, origin bottom-left) points.
// The camera looks along its transform's forward (+Z); a point's z is its distance along that forward.
// Nothing is rendered.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [Flags]
    public enum DepthTextureMode { None = 0, Depth = 1 }

    public class Camera : Behaviour
    {
        private static readonly List<Camera> s_Cameras = new List<Camera>();

        [SerializeField] private bool m_Orthographic;
        [SerializeField] private float m_OrthographicSize = 5f;
        [SerializeField] private float m_FieldOfView = 60f;
        [SerializeField] private float m_NearClipPlane = 0.3f;
        [SerializeField] private DepthTextureMode m_DepthTextureMode;
        [SerializeField] private Color m_BackgroundColor = new Color(0.19215687f, 0.3019608f, 0.4745098f, 0f);

        protected Camera()
        {
            s_Cameras.Add(this);
        }

        /// <summary>The first enabled Camera on an active object tagged "MainCamera".</summary>
        public static Camera main
        {
            get
            {
                s_Cameras.RemoveAll(c => c.m_Destroyed);
                foreach (Camera c in s_Cameras)
                {
                    if (c.isActiveAndEnabled && c.CompareTag("MainCamera")) return c;
                }
                return null;
            }
        }

        public bool orthographic { set { m_Orthographic = value; } }

        /// <summary>Half the view's height in world units (orthographic).</summary>
        public float orthographicSize { get { return m_OrthographicSize; } set { m_OrthographicSize = value; } }

        /// <summary>The vertical field of view in degrees (perspective).</summary>
        public float fieldOfView { get { return m_FieldOfView; } set { m_FieldOfView = value; } }

        /// <summary>Width / height: the screen's.</summary>
        public float aspect
        {
            get { return (float)Screen.width / Screen.height; }
        }

        public DepthTextureMode depthTextureMode { get { return m_DepthTextureMode; } set { m_DepthTextureMode = value; } }

        public Color backgroundColor { get { return m_BackgroundColor; } set { m_BackgroundColor = value; } }

        // ---- projections ----

        /// <summary>Half extents of the view at a distance along forward (x right, y up).</summary>
        private void HalfExtents(float depth, out float halfWidth, out float halfHeight)
        {
            halfHeight = m_Orthographic ? m_OrthographicSize : depth * (float)Math.Tan(m_FieldOfView * 0.5 * Math.PI / 180.0);
            halfWidth = halfHeight * aspect;
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Transform t = transform;
            Vector3 local = Quaternion.Inverse(t.rotation) * (position - t.position);
            HalfExtents(local.z, out float hw, out float hh);
            return new Vector3(0.5f + 0.5f * local.x / hw, 0.5f + 0.5f * local.y / hh, local.z);
        }

        /// <summary>To pixels (origin bottom-left); z is the distance along forward. The host uses it to aim
        /// taps at objects.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
        }

        public Vector3 ViewportToScreenPoint(Vector3 position)
        {
            return new Vector3(position.x * Screen.width, position.y * Screen.height, position.z);
        }

        /// <summary>A viewport point (z = distance along forward) to the world.</summary>
        private Vector3 ViewportToWorld(float vx, float vy, float depth)
        {
            Transform t = transform;
            HalfExtents(depth, out float hw, out float hh);
            Vector3 local = new Vector3((vx * 2f - 1f) * hw, (vy * 2f - 1f) * hh, depth);
            return t.position + t.rotation * local;
        }

        /// <summary>A screen point in pixels; its z is the distance along forward from the camera.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return ViewportToWorld(position.x / Screen.width, position.y / Screen.height, position.z);
        }

        /// <summary>The ray from the near plane through a screen point: along forward when orthographic, away
        /// from the camera position when perspective.</summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            Transform t = transform;
            Vector3 origin = ViewportToWorld(position.x / Screen.width, position.y / Screen.height, m_NearClipPlane);
            Vector3 direction = m_Orthographic ? t.forward : (origin - t.position).normalized;
            return new Ray(origin, direction);
        }
    }
}
