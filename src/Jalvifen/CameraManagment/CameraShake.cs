/*
 * Shakes this object's local rotation when a rotation or transportation mechanism collision
 * message arrives. The shake adds random x and y Euler angles whose size falls linearly to zero
 * over the configured duration, then restores the rotation captured at the start. A new trigger
 * during a shake resets the amount and duration, which extends the running coroutine rather than
 * starting another.
 */
using System.Collections;
using Prime31.MessageKit;
using static Jalvifen.Framework.Engine;
using UnityEngine;

namespace Jalvifen.CameraManagment {
    public class CameraShake : MonoBehaviour {
        [SerializeField] private float m_StartShakeAmount = 1f;
        [SerializeField] private float m_StartShakeDuration = .1f;

        private float m_ShakePercentage;
        private float m_ShakeAmount;
        private float m_ShakeDuration;

        private Quaternion m_InitLocalRotation;
        private bool m_IsRunning;

        private void Start() {
            MessageKit.addObserver(MessageType.RotationMechanismCollision, ShakeCamera);
            MessageKit<Vector3, TRANSPOSE_DIRECTION>.addObserver(MessageType.TranspotationMechanismCollision,
                OnTransMechCollision);
        }

        private void OnDestroy() {
            MessageKit.removeObserver(MessageType.RotationMechanismCollision, ShakeCamera);
            MessageKit<Vector3, TRANSPOSE_DIRECTION>.removeObserver(MessageType.TranspotationMechanismCollision,
                OnTransMechCollision);
        }

        private void OnTransMechCollision(Vector3 hitPosition, TRANSPOSE_DIRECTION direction) {
            ShakeCamera();
        }

        [ContextMenu("Shake")]
        void ShakeCamera() {
            // The serialized start values are replaced from settings on every call, so inspector
            // values only matter before the first shake.
            m_StartShakeAmount = Jalvifen.Framework.Engine.Settings.Camera.ShakeAmount;
            m_StartShakeDuration = Jalvifen.Framework.Engine.Settings.Camera.ShakeDuration;
            m_ShakeAmount = m_StartShakeAmount;
            m_ShakeDuration = m_StartShakeDuration;

            if (!m_IsRunning)
                StartCoroutine(Shake());
        }

        IEnumerator Shake() {
            m_IsRunning = true;
            m_InitLocalRotation = transform.localRotation;

            while (m_ShakeDuration > 0.001f) {
                // Angles come from a random point in a sphere of radius m_ShakeAmount, and zeroing
                // z below keeps the camera from rolling.
                Vector3 shakeFactor = Random.insideUnitSphere * m_ShakeAmount;

                shakeFactor.z = 0;

                // Example: a start duration of 0.1 with 0.05 left gives 0.5, which halves the
                // amount used in the next frame.
                m_ShakePercentage = m_ShakeDuration / m_StartShakeDuration;
                m_ShakeAmount = m_StartShakeAmount * m_ShakePercentage;
                m_ShakeDuration -= Time.deltaTime;

                transform.localRotation = m_InitLocalRotation * Quaternion.Euler(shakeFactor);

                yield return null;
            }

            transform.localRotation = m_InitLocalRotation;
            m_IsRunning = false;
        }
    }
}
