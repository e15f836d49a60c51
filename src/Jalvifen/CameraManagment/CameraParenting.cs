/*
 * Copies orthographic size, field of view or both from a parent camera to a child camera every
 * frame, as the two flags choose. Start fills any unassigned camera from this object's parent and
 * from this object, logs an error when one is still missing, and can activate the child camera's
 * GameObject.
 */
using UnityEngine;

namespace Jalvifen.CameraManagment {
    public class CameraParenting : MonoBehaviour {
        [SerializeField] private Camera parentCamera;
        [SerializeField] private Camera childCamera;
        [SerializeField] private bool fieldOfView;
        [SerializeField] private bool orthographicSize;
        [SerializeField] private bool enableChildCameraOnStart;

        private void Start() {
            if (parentCamera == null) {
                parentCamera = transform.parent.GetComponent<Camera>();
                if (parentCamera == null) {
                    Debug.LogError("Parent camera missing.");
                }
            }

            if (childCamera == null) {
                childCamera = GetComponent<Camera>();
                if (childCamera == null) {
                    Debug.LogError("Child camera missing.");
                }
            }

            if (enableChildCameraOnStart) {
                if (childCamera != null) {
                    childCamera.gameObject.SetActive(true);
                }
            }
        }

        private void Update() {
            if (orthographicSize) {
                // The copy runs each frame, so zoom changes on the parent carry over at once.
                childCamera.orthographicSize = parentCamera.orthographicSize;
            }

            if (fieldOfView) {
                childCamera.fieldOfView = parentCamera.fieldOfView;
            }
        }
    }
}
