/*
 * Invisible trigger that stands in for one node object while a mechanism moves and reports
 * overlaps. Init copies the node's pose and adds a kinematic rigidbody plus a disabled box or
 * sphere trigger chosen from engine settings. Each frame it follows the owning mechanism's
 * isChecking flag: it snaps to the node's pose and enables the trigger when checking starts, and
 * disables the trigger when checking stops. An overlap with a node object that the mechanism does
 * not move posts a collision message and sets the mechanism's hasBlocked flag.
 */
using UnityEngine;
using Prime31;
using static Jalvifen.Framework.Engine;
using Prime31.MessageKit;
using System;

namespace Jalvifen.Mechanics
{
    public class GhostColliderCheck : MonoBehaviour
    {
        [SerializeField] private TransformMechanism transformMechanism = default;
        [SerializeField] private Transform aliveTransform = default;
        /// <summary>
        /// Serialized so the last hit shows in the inspector; reset each time checking starts.
        /// </summary>
        [SerializeField] private bool isTriggered = default;

        private Rigidbody _rigidbody = default(Rigidbody);
        private Collider _Collider = default(Collider);
        /// <summary>
        /// This ghost's own copy of the checking state, compared with the mechanism's flag each
        /// frame to detect when checking starts and stops.
        /// </summary>
        private bool isChecking = default(bool);
        private WELVEREX_NodeObject m_otherNodeObject = default(WELVEREX_NodeObject);
        
        

        public void Init(Transform aliveTransform, TransformMechanism transformMechanism)
        {
            this.aliveTransform = aliveTransform;
            this.transformMechanism = transformMechanism;
            UpdateTransform();
            // A kinematic rigidbody lets trigger events fire without physics moving the ghost.
            _rigidbody = gameObject.AddComponent<Rigidbody>();
            _rigidbody.isKinematic = true;
            switch(Framework.Engine.Settings.Rotation.GhostCollider)
            {
                case Settings.RotationSettings.GhostColliderType.Box:
                    _Collider = gameObject.AddComponent<BoxCollider>();
                    _Collider.isTrigger = true;
                    (_Collider as BoxCollider).size = Vector3.one * Framework.Engine.Settings.Rotation.GhostColliderBoxSize;
                break;

                case Settings.RotationSettings.GhostColliderType.Sphere:
                    _Collider = gameObject.AddComponent<SphereCollider>();
                    _Collider.isTrigger = true;
                    (_Collider as SphereCollider).radius = Framework.Engine.Settings.Rotation.GhostColliderRange;
                break;
            }
            // Starts disabled, so the trigger is only live while the mechanism is checking.
            _Collider.enabled = false;
        }

        void UpdateTransform()
        {
            transform.position = aliveTransform.position;
            transform.rotation = aliveTransform.rotation;
        }

        private void StartChecking()
        {
            // Snaps to the node's current pose before enabling, so each check starts from where
            // the node really is.
            UpdateTransform();
            isTriggered = false;
            isChecking = true;
            _Collider.enabled = true;
        }

        private void StopChecking()
        {
            isChecking = false;
            _Collider.enabled = false;
        }

        private void Update()
        {
            // Handles at most one transition per frame; the early returns keep start and stop from
            // both running.
            if (transformMechanism.isChecking && !isChecking)
            {
                StartChecking();
                return;
            }
            if (!transformMechanism.isChecking && isChecking)
            {
                StopChecking();
                return;
            }
        }
       
        private void OnTriggerEnter(Collider other)
        {
            if (!transformMechanism.isChecking)
            {
                return;
            }
           
            m_otherNodeObject = other.GetComponent<WELVEREX_NodeObject>();
            if (m_otherNodeObject == null)
            {
                return;
            }
            // Overlaps with objects the mechanism moves itself are ignored, so its own nodes never
            // block it.
            if (transformMechanism.nodeObjectToBakeList.Contains(m_otherNodeObject))
            {
                return;
            }
            MessageKit.post(MessageType.RotationMechanismCollision);
            // hasBlocked stays set until the mechanism clears it at the start of its next move.
            transformMechanism.hasBlocked = true;
            isTriggered = true;
        }
    }
}
