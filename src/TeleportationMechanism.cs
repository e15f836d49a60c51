/*
 * Works as a portal trigger: when an object tagged Player enters, it plays the enter-portal sound
 * and broadcasts a Teleport message carrying the target transform and the duration. Awake creates
 * the portal effect under the parent and hands it to the GoToNodeCollider among the parent's
 * children, so one must exist there.
 */
using Jalvifen;
using Jalvifen.Audio;
using Jalvifen.Framework;
using Jalvifen.FX;
using UnityEngine;

public class TeleportationMechanism : MonoBehaviour
{
    private static readonly LayerMask NODE_LAYER_MASK = 1 << 12;
    public Transform locationTarget;
    public float teleportaionDuration;

    private PortalFx m_PortalFx;
    private bool teleportationInProgress;

    public bool active;
    private RaycastHit m_ObstacleHit;

    private void Awake()
    {
        m_PortalFx = PortalFx.Instantiate(transform.parent);
        
        transform.parent.GetComponentInChildren<GoToNodeCollider>().SetPortalFx(m_PortalFx);
    }

    public WELVEREX_NodeObject exitObstacle
    {
        get
        {
            // Casts 1 unit along the target's forward direction from half a unit above it, on
            // layer 12 only, and returns the node component of whatever it hits, or null.
            if (Physics.Raycast(locationTarget.position + (Vector3.up * 0.5f), locationTarget.forward, out m_ObstacleHit, 1, NODE_LAYER_MASK))
            {
                return m_ObstacleHit.transform.GetComponent<WELVEREX_NodeObject>();
            }
            return null;
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (teleportationInProgress)
        {
            return;
        }
        if (other.tag == "Player")
        {
            teleportationInProgress = true;
            
            this.PlaySoundFx(SoundFxEvent.EnterPortal);
            Prime31.MessageKit.MessageKit<Transform, float>.post(MessageType.Teleport, locationTarget, teleportaionDuration);
            
            teleportationInProgress = false;
        }
    }
}
