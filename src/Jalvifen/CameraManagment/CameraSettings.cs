/*
 * Serializable bundle of camera tuning values, edited in the inspector and exposed through
 * read-only properties. The Range attribute keeps follow padding within 0–1, and the zoom defaults
 * place the initial zoom of 9.5 between the minimum of 8 and the maximum of 12.
 */
using System;
using UnityEngine;

namespace Jalvifen.CameraManagment
{
    /// <summary>
    /// Camera controller settings.
    /// </summary>
    [Serializable]
    public class CameraSettings
    {
        [Header("Follow")]
        [SerializeField, Range(0f, 1f)] private float m_FollowPadding = 0.35f;
        [SerializeField] private float m_FollowSpeed = 30f;
        [SerializeField] private float m_ReboundSpeed = 5f;

        [Header("Rebound")]
        [SerializeField] private AnimationCurve m_ReboundSpeedCurve;

        [Header("Zoom")]
        [SerializeField] private float m_ZoomMin = 8f;
        [SerializeField] private float m_ZoomMax = 12f;
        [SerializeField] private float m_ZoomInit = 9.5f;
        [SerializeField] private float m_PinchZoomSpeed = 0.05f;
        [SerializeField] private float m_MouseWheelZoomSpeed = 0.5f;

        /// <summary>
        /// Each property only returns its serialized field, so values change only through
        /// serialization or the inspector.
        /// </summary>
        public float followPadding { get { return this.m_FollowPadding; } }
        public float followSpeed { get { return this.m_FollowSpeed; } }
        public AnimationCurve reboundSpeedCurve { get { return this.m_ReboundSpeedCurve; } }
        public float reboundSpeed { get { return this.m_ReboundSpeed; } }

        public float pinchZoomSpeed { get { return this.m_PinchZoomSpeed; } }
        public float mouseWheelZoomSpeed { get { return this.m_MouseWheelZoomSpeed; } }
        public float zoomMin { get { return this.m_ZoomMin; } }
        public float zoomMax { get { return this.m_ZoomMax; } }
        public float zoomInit { get { return this.m_ZoomInit; } }
    }
}
