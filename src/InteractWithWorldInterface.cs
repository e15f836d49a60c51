/*
 * Turns taps and swipes into world actions for the puzzle. Both inputs raycast from the main
 * camera against layerMask and classify the hit with GetRaycastedObjectType. That call also stores
 * any GoToNodeCollider it finds in m_CurrentGoToNodeCollider, so the portal handling that follows
 * depends on it running first. Swipes only fire trigger mechanisms on cubes that hold one, while
 * taps send portals through ProcessGoToNodeCollider and every other hit through
 * ProcessRaycastAction. Path requests, whether from taps or from messages 200 and 300, end in
 * WELVEREX_Pathfinding and are announced to other systems through MessageKit ids. A tap whose five
 * rays about its world point hit more than one object opens the enlarge view (150) instead, and a
 * tap on that view (152) is cast through the enlarged camera.
 */
using beyond;
using beyond.Inputs;
using System;
using System.Collections.Generic;
using UnityEngine;
using Prime31.MessageKit;
using Jalvifen;
using Jalvifen.Framework;
using static Jalvifen.Framework.Engine;
using Jalvifen.HintSystem;

public class InteractWithWorldInterface : MonoBehaviour
{
    const float RaySpread = 0.1f;

    RaySystem m_raySystem = new RaySystem();
    [SerializeField] LayerMask layerMask;
    Transform[] m_raycastedTransforms = new Transform[5];

    RaycastHit m_hit;

    bool drawPath;
    bool debugModeTeleportation;

    Camera m_mainCamera;
    Camera m_enlargedCamera;

    [SerializeField] private HintSystemManager hintSystemManager;
    /// <summary>
    /// Side output of GetRaycastedObjectType: it is overwritten on every classification and stays
    /// null unless the last hit was a portal collider.
    /// </summary>
    private GoToNodeCollider m_CurrentGoToNodeCollider;
    private Vector3 m_worldTapPosition;

    void OnEnable()
    {
        InputManager.onTapAction += OnSingleTap;
        InputManager.onSwipe += SwipeOnCube;
        // Message 300 asks whether a node id is reachable and answers through the callback;
        // message 200 requests a walk to a node. OnDisable removes both, so a disabled object
        // stops reacting to them.
        MessageKit<int, Action<bool>>.addObserver(MessageType.GoToNodeValidation, goToNodeValidation);
        MessageKit<WELVEREX_NodeObject>.addObserver(MessageType.GoToNode, tryToFollowPath);
        MessageKit<Vector2, Camera>.addObserver(MessageType.TapOnEnlargeImage, OnEnlargedTap);
    }

    void OnDisable()
    {
        InputManager.onTapAction -= OnSingleTap;
        InputManager.onSwipe -= SwipeOnCube;
        MessageKit<int, Action<bool>>.removeObserver(MessageType.GoToNodeValidation, goToNodeValidation);
        MessageKit<WELVEREX_NodeObject>.removeObserver(MessageType.GoToNode, tryToFollowPath);
        MessageKit<Vector2, Camera>.removeObserver(MessageType.TapOnEnlargeImage, OnEnlargedTap);
    }

    Camera MainCamera
    {
        get
        {
            // Cached after the first lookup and looked up again only while it is still null.
            if (m_mainCamera == null)
            {
                m_mainCamera = Camera.main;
            }

            return m_mainCamera;
        }
    }

    Camera EnlargedCamera
    {
        get
        {
            if (m_enlargedCamera == null)
            {
                // Found by tag only on first access and then cached.
                m_enlargedCamera = GameObject.FindGameObjectWithTag("EnlargedCamera")
                    .GetComponent<Camera>();
            }

            return m_enlargedCamera;
        }
    }

    void SwipeOnCube(Vector2 touchPosition)
    {
        if (MainCamera == null)
        {
            return;
        }

        RaycastHit hit;
        if (Physics.Raycast(MainCamera.ScreenToWorldPoint(touchPosition),
            MainCamera.transform.forward, out hit, 1000f, layerMask))
        {
            WELVEREX_NodeObject nodeObject;
            var typeOfRaycastedObject = GetRaycastedObjectType(hit, out nodeObject);

            // Swipes act only on dynamic cubes whose trigger holds a mechanism; every other hit is
            // ignored.
            if (typeOfRaycastedObject == TypeOfRaycastedObject.SideDynamicCubeWithAttribute || typeOfRaycastedObject == TypeOfRaycastedObject.TopSideDynamicCubeWithAttribute)
            {
                nodeObject.nodeMechanismTrigger.BehaveTriggerMechanism(hintSystemManager);
            }
        }
    }

    void OnSingleTap(Vector2 tapPosition, bool isUI)
    {
        // Taps over UI are dropped so they don't also act on the world behind it.
        if (isUI)
        {
            return;
        }

        if (MainCamera == null)
        {
            return;
        }

        // Five rays about the tap: when they hit more than one object the tap is ambiguous, and the
        // enlarge view opens there instead.
        m_worldTapPosition = MainCamera.ScreenToWorldPoint(tapPosition);
        m_raySystem.SetCentralPoint(m_worldTapPosition, MainCamera.transform, RaySpread);
        for (int i = 0; i < m_raycastedTransforms.Length; i++)
        {
            RaycastHit hit;
            m_raycastedTransforms[i] = Physics.Raycast(m_raySystem.GetPoint(i), MainCamera.transform.forward, out hit, 1000f, layerMask) ? hit.transform : null;
        }

        Transform first = Array.Find(m_raycastedTransforms, t => t != null);
        if (Array.Exists(m_raycastedTransforms, t => t != null && t != first))
        {
            MessageKit<Vector3>.post(MessageType.ActivateEnlargeSystem, m_worldTapPosition);
            return;
        }

        CertainRaycastScreen(tapPosition, MainCamera);
    }

    void OnEnlargedTap(Vector2 viewportPoint, Camera camera)
    {
        CertainRaycastScreen(EnlargedCamera.ViewportToScreenPoint(viewportPoint), EnlargedCamera);
    }

    void CertainRaycastScreen(Vector2 screenPoint, Camera raycastCamera)
    {
        if (Physics.Raycast(raycastCamera.ScreenPointToRay(screenPoint), out m_hit, 1000f, layerMask))
        {
            WELVEREX_NodeObject nodeObject;

            var typeOfRaycastedObject = GetRaycastedObjectType(m_hit, out nodeObject);

            if (typeOfRaycastedObject == TypeOfRaycastedObject.Portal)
            {
                // Non-null here, because Portal is returned only after the classification stored a
                // collider.
                m_CurrentGoToNodeCollider.PlayPortalAnimFX();

                ProcessGoToNodeCollider(nodeObject);

                return;
            }

            ProcessRaycastAction(nodeObject, m_hit);
        }
    }

    TypeOfRaycastedObject GetRaycastedObjectType(RaycastHit hit, out WELVEREX_NodeObject nodeObject)
    {
        nodeObject = null;

        m_CurrentGoToNodeCollider = hit.transform.GetComponent<GoToNodeCollider>();

        if (m_CurrentGoToNodeCollider != null)
        {
            nodeObject = m_CurrentGoToNodeCollider.nodeObjectToGo;

            return TypeOfRaycastedObject.Portal;
        }

        nodeObject = hit.transform.GetComponent<WELVEREX_NodeObject>();

        if (nodeObject == null)
        {
            return TypeOfRaycastedObject.DefaultCollider;
        }

        //This gets hit position in object local cordinates
        var hitPosition = nodeObject.transform.InverseTransformPoint(hit.point);

        // For cubes with no trigger, a side hit below SideMovementThreshold in local height counts
        // as DefaultCollider, so only the upper part of a side face is treated as the cube.
        if (nodeObject.nodeMechanismTrigger == null)
        {
            switch (GetNodeHitSide(hit, nodeObject))
            {
                //X or Z side hit
                case HIT_SIDE.SIDE_X:
                case HIT_SIDE.SIDE_Z:
                    if (hitPosition.y < Settings.DynamicCubeSettings.SideMovementThreshold)
                    {
                        return TypeOfRaycastedObject.DefaultCollider;
                    }
                    return TypeOfRaycastedObject.SideStaticCube;

                //Y side hit 
                case HIT_SIDE.SIDE_Y:
                    return TypeOfRaycastedObject.TopSideStaticCube;
            }
        }

        switch (GetNodeHitSide(hit, nodeObject))
        {
            case HIT_SIDE.SIDE_X:
            case HIT_SIDE.SIDE_Z:
                if (nodeObject.nodeMechanismTrigger.nodeMechanism == null)
                {
                    // A player standing on the cube is checked before the height threshold, so any
                    // side hit on that cube is classified this way.
                    if (nodeObject.IsPlayerOn())
                    {
                        return TypeOfRaycastedObject.SideDynamicCubeWithoutAttributeWithPlayer;
                    }

                    if (hitPosition.y < Settings.DynamicCubeSettings.SideMovementThreshold)
                    {
                        return TypeOfRaycastedObject.DefaultCollider;
                    }
                    return TypeOfRaycastedObject.SideDynamicCubeWithoutAttribute;
                }
                return TypeOfRaycastedObject.SideDynamicCubeWithAttribute;

            case HIT_SIDE.SIDE_Y:
                if (nodeObject.nodeMechanismTrigger.nodeMechanism != null)
                {
                    return TypeOfRaycastedObject.TopSideDynamicCubeWithAttribute;
                }

                return TypeOfRaycastedObject.TopSideDynamicCubeWithoutAttribute;
        }

        // Reached for hits on faces that GetNodeHitSide reports as UNDEFINED.
        return TypeOfRaycastedObject.DefaultCollider;
    }

    /// <summary>
    /// GoToPosition portals walk to their target node. Teleportation portals post message 4016 with
    /// the exit node, and fall back to a walk when no exit is set. Other portal types do nothing.
    /// </summary>
    void ProcessGoToNodeCollider(WELVEREX_NodeObject nodeObject)
    {
        if (m_CurrentGoToNodeCollider.portalType == GoToNodeCollider.PortalType.Exit)
        {
            tryToFollowPath(nodeObject);

            return;
        }

        if (m_CurrentGoToNodeCollider.portalType == GoToNodeCollider.PortalType.Teleportation)
        {
            var exitNodeObject = m_CurrentGoToNodeCollider.teleportation.exitObstacle;
            if (exitNodeObject == null)
            {
                tryToFollowPath(nodeObject);

                return;
            }

            MessageKit<WELVEREX_NodeObject>.post(MessageType.TeleportationExitObstacle, exitNodeObject);
        }
    }

    void ProcessRaycastAction(WELVEREX_NodeObject nodeObject, RaycastHit hit)
    {
        if (nodeObject == null)
        {
            return;
        }

        // Exit and portal nodes ignore taps on their own collider.
        if (nodeObject.isExit || nodeObject.isPortal) { return; }

        //Player is not on the node
        if (!nodeObject.IsPlayerOn())
        {
            var hitSide = GetNodeHitSide(hit, nodeObject);

            switch (hitSide)
            {
                //Top side hit
                case HIT_SIDE.SIDE_Y:
                    tryToFollowPath(nodeObject);
                    break;

                //X or Z side hit
                case HIT_SIDE.SIDE_X:
                case HIT_SIDE.SIDE_Z:

                    // Classifies the same hit again to learn whether the trigger holds a
                    // mechanism. This also resets m_CurrentGoToNodeCollider and reassigns
                    // nodeObject to the same node.
                    var raycastedObject = GetRaycastedObjectType(hit, out nodeObject);

                    if (raycastedObject == TypeOfRaycastedObject.SideDynamicCubeWithAttribute ||
                        raycastedObject == TypeOfRaycastedObject.TopSideDynamicCubeWithAttribute)
                    {
                        nodeObject.nodeMechanismTrigger.BehaveTriggerMechanism(hintSystemManager);
                    }
                    break;
            }

            return;
        }

        //Player is on the node that has a mechanism trigger
        if (nodeObject.nodeMechanismTrigger != null)
        {
            nodeObject.nodeMechanismTrigger.BehaveInventoryMechanism(hintSystemManager);
        }
    }

    void goToNodeValidation(int nodeId, Action<bool> callback)
    {
        var node = WELVEREX_NodeObject.GetNodeWithId(nodeId);

        // The path is searched from the player's current node; on success the node's transform is
        // posted on 1001 before the callback gets true.
        if (WELVEREX_Pathfinding.FindPath(PlayerAgent.GetCurrentNode, node))
        {
            MessageKit<Transform>.post(MessageType.LocatePlayer, node.transform);
            callback(true);

            return;
        }

        callback(false);
    }

    void tryToFollowPath(WELVEREX_NodeObject node)
    {
        if (PlayerAgent.IsTeleporting) { return; }

        // Posted before the hint check, so listeners on 990 hear every request even when the hint
        // system rejects it.
        MessageKit<WELVEREX_NodeObject>.post(MessageType.TryToFollowPath, node);

        if (!hintSystemManager.TestPlayerAction(ActionType.GoToNode, node.Id)) { return; }

        if (WELVEREX_Pathfinding.FindPath(PlayerAgent.GetCurrentNode, node))
        {
            MessageKit.post(MessageType.ClearReversibleAction);
            MessageKit<List<WELVEREX_NodeObject>>.post(MessageType.FollowPath, WELVEREX_Pathfinding.GetPath());
            drawPath = true;

            // The indicator duration is path length times Player.InitMoveDuration, so a length of
            // 4 at 0.25 s gives 1 s. Nodes with a portal collider get -1 instead.
            var duration = node.HasGoToNodeCollider() ? -1 : WELVEREX_Pathfinding.GetPathLength() * Settings.Player.InitMoveDuration;
            MessageKit<Vector3, float>.post(MessageType.TapToGoAndFollowPath, node.IndicatorPosition(), duration);

            return;
        }

        drawPath = false;

        // A failed path shows the 4002 indicator only for nodes without a portal collider.
        if (!node.HasGoToNodeCollider())
        {
            MessageKit<Vector3>.post(MessageType.TapToGoAndPathNotFound, node.IndicatorPosition());
        }
    }

    void TryToTriggerMechanism(NodeMechanismTrigger nodeMechanismTrigger)
    {
        nodeMechanismTrigger.BehaveTriggerMechanism(hintSystemManager);
    }

    /// <summary>
    /// Rounds each component of the normal, so a slightly tilted normal still counts: (0.98, 0.1,
    /// 0) becomes +X. Only the +X, +Y and +Z faces are recognised; -X, -Z and bottom faces return
    /// UNDEFINED.
    /// </summary>
    public static HIT_SIDE GetNodeHitSide(RaycastHit hit, WELVEREX_NodeObject nodeObject)
    {
        int x = (int)Mathf.Round(hit.normal.x);
        int y = (int)Mathf.Round(hit.normal.y);
        int z = (int)Mathf.Round(hit.normal.z);

        if (x == 1 && y == 0 && z == 0)
        {
            //Hit on X
            return HIT_SIDE.SIDE_X;
        }

        if (x == 0 && y == 1 && z == 0)
        {
            //Hit on Y
            return HIT_SIDE.SIDE_Y;
        }

        if (x == 0 && y == 0 && z == 1)
        {
            //Hit on Z
            return HIT_SIDE.SIDE_Z;
        }

        return HIT_SIDE.UNDEFINED;
    }

    /// <summary>
    /// Each name combines the face that was hit (top or side) with the kind of cube: static, or
    /// dynamic with or without a mechanism in its trigger.
    /// </summary>
    enum TypeOfRaycastedObject
    {
        DefaultCollider,
        TopSideStaticCube,
        SideStaticCube,
        TopSideDynamicCubeWithoutAttribute,
        SideDynamicCubeWithoutAttribute,
        TopSideDynamicCubeWithAttribute,
        SideDynamicCubeWithAttribute,
        Portal,
        SideDynamicCubeWithoutAttributeWithPlayer
    }

    /// <summary>
    /// Builds a centre point and four corners offset by size along the given transform's right and
    /// up vectors. GetPoint(0) returns the centre and 1 to 4 return the corners, so size 0.5 on an
    /// unrotated transform puts the corners at ±0.5 on x and y.
    /// </summary>
    class RaySystem
    {
        Vector3 centralWorldPoint;
        Vector3[] otherVectors = new Vector3[4];

        public void SetCentralPoint(Vector3 point, Transform direction, float size)
        {
            centralWorldPoint = point;

            otherVectors[0] = point + direction.right * size + direction.up * size;
            otherVectors[1] = point + direction.right * size - direction.up * size;
            otherVectors[2] = point - direction.right * size + direction.up * size;
            otherVectors[3] = point - direction.right * size - direction.up * size;
        }

        public Vector3 GetPoint(int index)
        {
            if (index == 0)
            {
                return centralWorldPoint;
            }

            return otherVectors[index - 1];
        }
    }
}
