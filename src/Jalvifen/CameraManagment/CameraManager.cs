/*
 * Exposes the player camera statically, controls its image effects and offers a screen-point hit
 * test. Awake publishes the serialized camera, sets edge detection from the engine settings and
 * subscribes three MessageKit toggles. Each toggle flips one effect's enabled flag and reports the
 * new state through the callback carried by the message. OnDestroy removes the same observers.
 */
using Prime31.MessageKit;
using System;
using UnityEngine;
using UnityStandardAssets.ImageEffects;

namespace Jalvifen.CameraManagment
{
    public class CameraManager : MonoBehaviour
    {
        [SerializeField] Camera m_PlayerCamera;
        [SerializeField] private EdgeDetection edgeDetectionScript;
        [SerializeField] private ScreenOverlay screenOverlayScript;
        [SerializeField] private Antialiasing antialiasingScript;

        public static Camera PlayerCamera { get; private set; }

        private void Awake()
        {
            PlayerCamera = m_PlayerCamera;

            // Only edge detection is initialised from settings; the overlay and antialiasing keep
            // their serialized enabled state until toggled.
            edgeDetectionScript.enabled = Jalvifen.Framework.Engine.Settings.Camera.EdgeDetectionEnabled;

            MessageKit<Action<bool>>.addObserver(MessageType.ToggleEdgeDetection, toggleEdgeDetection);
            MessageKit<Action<bool>>.addObserver(MessageType.ToggleScreenOverlay, toggleScreenOverlay);
            MessageKit<Action<bool>>.addObserver(MessageType.ToggleAntialiasing, toggleAntialiasing);
        }

        private void OnDestroy()
        {
            MessageKit<Action<bool>>.removeObserver(MessageType.ToggleEdgeDetection, toggleEdgeDetection);
            MessageKit<Action<bool>>.removeObserver(MessageType.ToggleScreenOverlay, toggleScreenOverlay);
            MessageKit<Action<bool>>.removeObserver(MessageType.ToggleAntialiasing, toggleAntialiasing);
        }

        /// <summary>
        /// The callback receives the state after the flip, not before it.
        /// </summary>
        void toggleEdgeDetection(Action<bool> callback)
        {
            edgeDetectionScript.enabled = !edgeDetectionScript.enabled;
            callback(edgeDetectionScript.enabled);
        }

        void toggleScreenOverlay(Action<bool> callback)
        {
            screenOverlayScript.enabled = !screenOverlayScript.enabled;
            callback(screenOverlayScript.enabled);
        }

        void toggleAntialiasing(Action<bool> callback)
        {
            antialiasingScript.enabled = !antialiasingScript.enabled;
            callback(antialiasingScript.enabled);
        }

        /// <summary>
        /// Returns false when no camera is published or the engine settings are null. Otherwise it
        /// casts up to 1000 units through the screen point against the node layer mask. It returns
        /// true only if the hit transform carries a NodeMechanismTrigger, and that transform is the
        /// attached rigidbody's when the collider has one.
        /// </summary>
        public static bool IsRaycastADynamicCube(Vector2 touchPosition)
        {
            if (PlayerCamera == null || Jalvifen.Framework.Engine.Settings == null)
            {
                return false;
            }

            RaycastHit hit;

            return Physics.Raycast(PlayerCamera.ScreenPointToRay(touchPosition), out hit, 1000, Jalvifen.Framework.Engine.Settings.Input.nodeLayerMask) && hit.transform.GetComponent<NodeMechanismTrigger>() != null;
        }
    }
}
