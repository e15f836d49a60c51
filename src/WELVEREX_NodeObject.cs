/*
 * Represents one walkable cell of a navigation graph. During baking, each node moves itself to
 * layer 12, ensures a box collider hangs below its origin, then finds up to four neighbours at the
 * same height with physics casts and links them both ways. Blockers on layer 13 and nodes stacked
 * on top prevent links. The pathfinder reads neighbourNodeArray and writes its costs and
 * parentNode back onto the nodes, and gizmos draw the cell and its links. Awake caches the exit,
 * portal and trigger components found beside the node, which decide isExit, isPortal and
 * isDynamic.
 */
using System.Collections.Generic;
using Jalvifen.Framework;
using UnityEngine;

public class WELVEREX_NodeObject : MonoBehaviour
{
    private const float RAYCAST_DISTANCE = 1f;
    private const float RAYCAST_HEIGHT_TOLERANCE = 0.3f;
    
    /// <summary>
    /// Refers to NODE_COLLIDER_LAYER declared below; because that is a const, declaration order
    /// does not matter.
    /// </summary>
    private static readonly LayerMask NODE_LAYER_MASK = 1 << NODE_COLLIDER_LAYER;
    /// <summary>
    /// Any collider on layer 13 between two nodes prevents them from linking.
    /// </summary>
    private static readonly LayerMask BLOCK_CONNECTION_MASK = 1 << 13;

    private const int NODE_COLLIDER_LAYER = 12;

    /// <summary>
    /// Four slots filled in the order neighbours are found, not by direction; empty slots are null.
    /// </summary>
    public WELVEREX_NodeObject[] neighbourNodeArray;
    public WELVEREX_NodeObject topNode;
    public WELVEREX_NodeObject bottomNode;
    public WELVEREX_NodeObject parentNode;

    public bool _debugVisualisation;

    [Header("Node")] [SerializeField] private Vector3 playerPositionOffset = Vector3.zero;
    

    [SerializeField]
    private int id;

    public int Id { get => id; set => id = value; }


    /// <summary>
    /// Path costs that WELVEREX_Pathfinding writes during a search and leaves on the node
    /// afterwards.
    /// </summary>
    public int gCost { get; set; }
    public int hCost { get; set; }

    public int fCost
    {
        get { return gCost + hCost; }
    }

    /// <summary>
    /// Grid coordinates are world x and z rounded to integers; for example, position (2.6, 0, -1.4)
    /// gives gridX 3 and gridY -1. The pathfinder's distances use these values.
    /// </summary>
    public int gridX
    {
        get { return Mathf.RoundToInt(transform.position.x); }
    }

    public int gridY
    {
        get { return Mathf.RoundToInt(transform.position.z); }
    }

    private Vector3[] neighbourDirections = new Vector3[]
        { Vector3.forward, Vector3.right, Vector3.back, Vector3.left };

    private RaycastHit hitInfo;

    public Vector3 PlayerPosition => transform.position + playerPositionOffset;

    public NodeMechanismTrigger nodeMechanismTrigger { get; private set; }
    public ExitLevel exitLevelComponent { get; private set; }
    public TeleportationMechanism teleportationMechanism { get; private set; }


    /// <summary>
    /// Disables the node's own collider so the downward ray does not stop on it, then sets the
    /// offset height to where the ray lands, searching from 1 unit above to 1 unit below the
    /// origin. A node at y 0 whose ground hit is at 0.25 gets offset y 0.25. On a miss the offset
    /// is unchanged.
    /// </summary>
    [ContextMenu("Find Player Position Hight")]
    void FindPlayerPositionHight()
    {
        Collider collider = GetComponent<Collider>();

        if (collider != null)
        {
            collider.enabled = false;
        }

        RaycastHit hit;

        if (Physics.Raycast(new Ray(transform.position + Vector3.up, Vector3.down), out hit, 2f))
        {
            playerPositionOffset.y = hit.point.y - transform.position.y;
        }
        
        if (collider != null)
        {
            collider.enabled = true;
        }
    }

    /// <summary>
    /// Starts from four empty slots and moves the node to the layer that the neighbour casts
    /// search. It adds a box collider if none exists so that those casts can hit it.
    /// </summary>
    public void InitNode()
    {
        neighbourNodeArray = new WELVEREX_NodeObject[4];
        ClearAllConnections();

        gameObject.layer = NODE_COLLIDER_LAYER;

        BoxCollider boxCollider = gameObject.GetComponent<BoxCollider>();

        if (boxCollider == null)
        {
            boxCollider = gameObject.AddComponent<BoxCollider>();
        }

        InitBoxCollider(boxCollider);
    }

    /// <summary>
    /// Exit and portal components are looked up on the parent and its children, not on this object.
    /// InitBoxCollider(null) expects a BoxCollider to be present already.
    /// </summary>
    void Awake()
    {
        nodeMechanismTrigger = GetComponent<NodeMechanismTrigger>();

        if (transform.parent != null)
        {
            exitLevelComponent = transform.parent.GetComponent<ExitLevel>();
        }

        if (transform.parent != null)
        {
            teleportationMechanism = transform.parent.GetComponentInChildren<TeleportationMechanism>();
        }

        InitBoxCollider(null);
    }

    /// <summary>
    /// Shifts the collider so its top sits at the node's origin. With size.y 1, the centre becomes
    /// (0, -0.5, 0) and the box spans y -1 to 0.
    /// </summary>
    void InitBoxCollider(BoxCollider boxCollider)
    {
        if (boxCollider == null)
        {
            boxCollider = gameObject.GetComponent<BoxCollider>();
        }

        boxCollider.center = new Vector3(0f, boxCollider.size.y * -0.5f, 0f);
    }

    public bool isExit => exitLevelComponent != null;

    public bool isPortal => teleportationMechanism != null;
    public bool isDynamic => nodeMechanismTrigger != null;

    /// <summary>
    /// Links are cleared in any mode, but the collider is removed only outside play mode.
    /// </summary>
    public void ResetNode()
    {
        ClearAllConnections();

        if (Application.isPlaying)
        {
            return;
        }

        if (gameObject.GetComponent<BoxCollider>() != null)
        {
            DestroyImmediate(gameObject.GetComponent<BoxCollider>());
        }
    }

    /// <summary>
    /// With returnNodeList true, it only reports the neighbours that would link and changes no
    /// links. With false, it links both ways and returns null. topNode and bottomNode keep their
    /// earlier values when their rays miss.
    /// </summary>
    public List<WELVEREX_NodeObject> ExploreNeighbourNodes(bool returnNodeList)
    {
        List<WELVEREX_NodeObject> nodeArray = null;

        if (returnNodeList)
        {
            nodeArray = new List<WELVEREX_NodeObject>();
        }

        if (Physics.Raycast(transform.position + (Vector3.down * 0.5f), Vector3.down, out hitInfo, 1, NODE_LAYER_MASK))
        {
            bottomNode = hitInfo.transform.GetComponent<WELVEREX_NodeObject>();
        }

        // A node found above this one ends the search early, so a covered node gets no horizontal
        // neighbours.
        if (Physics.Raycast(transform.position + (Vector3.down * 0.5f), Vector3.up, out hitInfo, 1, NODE_LAYER_MASK))
        {
            topNode = hitInfo.transform.GetComponent<WELVEREX_NodeObject>();
            return returnNodeList ? nodeArray : null;
        }

        for (int i = 0; i < 4; i++)
        {
            bool connection = false;

            // Sweeps a sphere of radius 0.3 for 1 unit, and the hit node must be within 0.3 in
            // height. A neighbour 0.25 higher links, but one 0.5 higher does not.
            if (Physics.SphereCast(transform.position, RAYCAST_HEIGHT_TOLERANCE, neighbourDirections[i],
                out hitInfo, RAYCAST_DISTANCE, NODE_LAYER_MASK))
            {
                if (Mathf.Abs(hitInfo.transform.position.y - transform.position.y) <= RAYCAST_HEIGHT_TOLERANCE)
                {
                    connection = true;
                }
            }

            // This overload has no hit output, so hitInfo still holds the sphere-cast result used
            // below.
            if (Physics.Raycast(transform.position, neighbourDirections[i], RAYCAST_DISTANCE,
                BLOCK_CONNECTION_MASK))
            {
                connection = false;
            }

            // Rejects the neighbour if another node sits above it, matching the early return for
            // this node.
            if (connection && Physics.Raycast(hitInfo.transform.position + Vector3.down * 0.5f, Vector3.up,
                RAYCAST_DISTANCE, NODE_LAYER_MASK))
            {
                connection = false;
            }

            if (connection)
            {
                if (returnNodeList)
                {
                    nodeArray.Add(hitInfo.transform.GetComponent<WELVEREX_NodeObject>());
                }
                else
                {
                    // Linking is mutual. SetNeighbourNode ignores duplicates, so two nodes that
                    // explore each other do not add the link twice.
                    SetNeighbourNode(hitInfo.transform.GetComponent<WELVEREX_NodeObject>());
                    hitInfo.transform.GetComponent<WELVEREX_NodeObject>().SetNeighbourNode(this);
                }
            }
        }

        return returnNodeList ? nodeArray : null;
    }

    /// <summary>
    /// Removes this node from each neighbour's array before emptying its own slot, which keeps
    /// links symmetric. A null array is skipped.
    /// </summary>
    public void ClearAllConnections()
    {
        for (int i = 0; i < 4; i++)
        {
            if (neighbourNodeArray != null && neighbourNodeArray[i] != null)
            {
                ClearConnection(i);
            }
        }
    }

    /// <summary>
    /// Expects the slot to be non-null. Every slot in that neighbour that points back here is
    /// cleared.
    /// </summary>
    void ClearConnection(int connectionIndex)
    {
        for (int i = 0; i < 4; i++)
        {
            if (neighbourNodeArray[connectionIndex].neighbourNodeArray[i] != null &&
                neighbourNodeArray[connectionIndex].neighbourNodeArray[i] == this)
            {
                neighbourNodeArray[connectionIndex].neighbourNodeArray[i] = null;
            }
        }

        neighbourNodeArray[connectionIndex] = null;
    }

    /// <summary>
    /// Takes the first empty slot; if all four are filled, the node is not added.
    /// </summary>
    void SetNeighbourNode(WELVEREX_NodeObject nodeObject)
    {
        if (HasConnectionToNode(nodeObject)) return;

        for (int i = 0; i < 4; i++)
        {
            if (neighbourNodeArray[i] == null)
            {
                neighbourNodeArray[i] = nodeObject;
                return;
            }
        }
    }

    bool HasConnectionToNode(WELVEREX_NodeObject node)
    {
        for (int i = 0; i < 4; i++)
        {
            if (neighbourNodeArray[i] == node)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Tells whether the link is two-way; gizmos colour two-way links blue and one-way links gray.
    /// </summary>
    bool HasConnectionFromNode(WELVEREX_NodeObject node)
    {
        for (int i = 0; i < 4; i++)
        {
            if (node.neighbourNodeArray[i] == this)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Scans every loaded node object and returns the first with a matching id, or null. With
    /// duplicate ids, the result depends on search order.
    /// </summary>
    public static WELVEREX_NodeObject GetNodeWithId(int id)
    {
        WELVEREX_NodeObject[] nodeArray = FindObjectsOfType<WELVEREX_NodeObject>();

        if (nodeArray == null || nodeArray.Length == 0)
        {
            return null;
        }

        for (int i = 0; i < nodeArray.Length; i++)
        {
            if (nodeArray[i].id == id)
            {
                return nodeArray[i];
            }
        }

        return null;
    }
    
    void OnDrawGizmos()
    {
        Gizmos.color = Color.blue;
        Gizmos.DrawSphere(PlayerPosition, 0.1f);
        Gizmos.color = Color.gray;
        Gizmos.DrawLine(transform.position, PlayerPosition);
        Gizmos.matrix = transform.localToWorldMatrix;
        Gizmos.color = new Color(1, 1, 1, 0.3f);
        Gizmos.DrawCube(Vector3.zero, new Vector3(1, 0.1f, 1));
        Gizmos.color = Color.black;
        Gizmos.DrawWireCube(Vector3.zero, new Vector3(1, 0f, 1));
        Gizmos.color = Color.magenta;
        Gizmos.DrawWireCube(Vector3.zero, new Vector3(1, 0.3f, 1));
        Gizmos.matrix = Matrix4x4.identity;

        if (neighbourNodeArray == null) return;



        for (int i = 0; i < neighbourNodeArray.Length; i++)
        {
            if (neighbourNodeArray[i] != null)
            {
                if (HasConnectionFromNode(neighbourNodeArray[i]))
                {
                    Gizmos.color = Color.blue;
                }
                else
                {
                    Gizmos.color = Color.gray;
                }

                Gizmos.DrawLine(transform.position, neighbourNodeArray[i].transform.position);
            }
        }

        // Draws each cast direction in red and fills the end sphere when the same sphere cast and
        // height test used by ExploreNeighbourNodes would accept a node.
        if (_debugVisualisation)
        {
            for (int i = 0; i < 4; i++)
            {
                bool connection = false;

                Gizmos.color = Color.red;
                Gizmos.DrawLine(transform.position, transform.position + neighbourDirections[i] * RAYCAST_DISTANCE);
                Gizmos.DrawWireSphere(transform.position + neighbourDirections[i] * RAYCAST_DISTANCE,
                    0.3f);

                Gizmos.color = Color.red;

                if (Physics.SphereCast(transform.position, RAYCAST_HEIGHT_TOLERANCE, neighbourDirections[i],
                    out hitInfo, RAYCAST_DISTANCE, NODE_LAYER_MASK))
                {
                    if (Mathf.Abs(hitInfo.transform.position.y - transform.position.y) <= RAYCAST_HEIGHT_TOLERANCE)
                    {
                        Gizmos.DrawSphere(
                            transform.position + neighbourDirections[i] * RAYCAST_DISTANCE,
                            0.3f);
                        connection = true;
                    }
                }

                if (Physics.Raycast(transform.position, neighbourDirections[i], RAYCAST_DISTANCE,
                    BLOCK_CONNECTION_MASK))
                {
                    connection = false;
                }
            }
        }
    }

    void OnDrawGizmosSelected()
    {
        Gizmos.matrix = transform.localToWorldMatrix;
        Gizmos.color = new Color(1, 0, 0, 0.6f);
        Gizmos.DrawCube(Vector3.zero, new Vector3(1, 0.1f, 1));
    }
}

public static class WELVEREX_NodeObjectExtensions
{
    /// <summary>
    /// True only when the GoToNodeCollider found under the node's parent is a direct child of that
    /// parent. GetComponentInChildren returns the first match, which may be on the parent itself or
    /// on a deeper descendant.
    /// </summary>
    public static bool HasGoToNodeCollider(this WELVEREX_NodeObject node)
    {
        if (node.transform.parent == null)
        {
            return false;
        }
        
        var goToNodeCollider = node.transform.parent.GetComponentInChildren<GoToNodeCollider>();
        
        if (goToNodeCollider != null && goToNodeCollider.transform.parent == node.transform.parent)
        {
            return true;
        }
        
        return false;
    }
    
    /// <summary>
    /// Falls back to PlayerPosition unless the same direct-child check passes. When it passes, it
    /// returns a point half a unit along the collider's right axis.
    /// </summary>
    public static Vector3 IndicatorPosition(this WELVEREX_NodeObject node)
    {
        if (node.transform.parent == null)
        {
            return node.PlayerPosition;
        }
        
        var goToNodeCollider = node.transform.parent.GetComponentInChildren<GoToNodeCollider>();
        
        if (goToNodeCollider != null && goToNodeCollider.transform.parent == node.transform.parent)
        {
            return goToNodeCollider.transform.position + (goToNodeCollider.transform.right * 0.5f);
        }
        
        return node.PlayerPosition;
    }
}
