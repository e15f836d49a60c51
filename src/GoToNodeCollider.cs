/*
 * Marks a portal collider that broadcasts the node to travel to over MessageKit; it does no moving
 * itself. On Awake it first lays out the colliders under its parent, then works out its portal
 * type from the parent. An ExitLevel component on the parent means Exit. Failing that, a
 * TeleportationMechanism on the parent or below it means Teleportation; otherwise the type stays
 * Unknown and an error is logged. A PortalFx can be handed in through SetPortalFx, and it is
 * played only once set.
 */
using Prime31.MessageKit;
using Jalvifen;
using Jalvifen.FX;
using UnityEngine;

public class GoToNodeCollider : MonoBehaviour
{
    public enum PortalType
    {
        Exit,
        Teleportation,
        Unknown
    }

    public WELVEREX_NodeObject nodeObjectToGo;
    public PortalType portalType { get; private set; }
    /// <summary>
    /// Assigned only in FindPortalType and only on the non-Exit path, so it is null for Exit
    /// portals.
    /// </summary>
    public TeleportationMechanism teleportation { get; private set; }

    private PortalFx m_PortalFx;

    public void Awake()
    {
        InitColliders();
        FindPortalType();
    }

    private void FindPortalType()
    {
        portalType = PortalType.Unknown;
        if (transform.parent == null)
        {
            Debug.LogError("Unkown portal type! No parent.");
            return;
        }

        if (transform.parent.GetComponent<ExitLevel>() != null)
        {
            portalType = PortalType.Exit;
            return;
        }

        // GetComponentInChildren also checks the parent itself, not only its descendants.
        teleportation = transform.parent.GetComponentInChildren<TeleportationMechanism>();

        if (teleportation != null)
        {
            portalType = PortalType.Teleportation;
            return;
        }
        Debug.LogError("Unkown portal type!");
    }

    public void TryToGoToNode()
    {
        // Every GoToNode observer receives nodeObjectToGo, whatever portalType is.
        MessageKit<WELVEREX_NodeObject>.post(MessageType.GoToNode, nodeObjectToGo);
    }

    public void PlayPortalAnimFX()
    {
        if(m_PortalFx != null)
        {
            m_PortalFx.PlayPortalAnimFX();
        }
    }

    public void SetPortalFx(PortalFx portalFx)
    {
        m_PortalFx = portalFx;
    }

    public void InitColliders()
    {
        if (transform.parent != null)
        {
            // Centres this object on its parent at unit scale before the sibling colliders are
            // placed.
            transform.localPosition = new Vector3(0f, 0f, 0f);
            transform.localScale = new Vector3(1f, 1f, 1f);
            // Matching is by exact GameObject name, and any collider with another name is left
            // untouched. The left and right walls sit at z -0.43 and 0.43 with depth 0.1, and the
            // top sits at y 0.43 with height 0.1.
            Collider[] componentsInChildren = transform.parent.GetComponentsInChildren<Collider>();
            foreach (Collider component in componentsInChildren)
            {
                switch (component.name)
                {
                    case "collider left":
                        component.transform.localPosition = new Vector3(0f, 0f, -0.43f);
                        component.transform.localScale = new Vector3(1f, 1f, 0.1f);
                        break;
                    case "collider right":
                        component.transform.localPosition = new Vector3(0f, 0f, 0.43f);
                        component.transform.localScale = new Vector3(1f, 1f, 0.1f);
                        break;
                    case "collider top":
                        component.transform.localPosition = new Vector3(0f, 0.43f, 0f);
                        component.transform.localScale = new Vector3(1f, 0.1f, 1f);
                        break;
                }
            }
        }
    }
}
