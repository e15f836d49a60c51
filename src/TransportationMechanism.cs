/*
 * Moves its node back and forth along one axis by transposition units, toggling between an origin
 * state and a moved state. A trigger on the node calls Behave, and MoveNode probes the path with
 * raycasts. If something is in the way, the cube shakes in place. Otherwise an undo entry is
 * recorded and GoToLocation animates the node to its target, driving the trigger's material lerp
 * and rebaking the surrounding path graph. Static counters shared by all instances let
 * isInProgress report whether any cube is still moving or shaking, and they also track whether an
 * undo move is running. Undo events for this node's id animate it back to the recorded position
 * and state.
 */
using System;
using System.Collections;
using UnityEngine;
using Prime31.MessageKit;
using Jalvifen;
using Jalvifen.UI;
using Jalvifen.Audio;
using static Jalvifen.Framework.SolutionRecorder;
using Jalvifen.Mechanics;
using Jalvifen.Settings;
using System.Collections.Generic;
using static Jalvifen.Framework.Engine;
using Jalvifen.Framework;

/// <summary>
/// Undo payload: initPosition is where the node stood before a move and isOriginLocation is the
/// state it had then. Pick-up records set only the flag.
/// </summary>
public struct TransportationMechanismData
{
    public Vector3 initPosition { get; set; }
    public bool isOriginLocation { get; set; }
}

public class TransportationMechanism : NodeMechanismBehaviour
{
    /// <summary>
    /// Shared by all instances, created lazily by the first Start and kept inactive until a blocked
    /// shake needs it.
    /// </summary>
    static GameObject s_CubeColliderHelper;

    /// <summary>
    /// Raised when a move or undo move starts and lowered when its coroutine ends or MoveNode
    /// rejects it. isInProgress is true while the count is non-zero, and InitProgressCount resets
    /// both statics.
    /// </summary>
    static int s_InProgressCount = 0;
    static bool s_InUndoProgress = false;

    // ---------------------------------------

    public float transposition = 1;
    /// <summary>
    /// Overwritten from the settings on every successful move.
    /// </summary>
    public float duration = 1;


    Vector3 targetPosition;

    /// <summary>
    /// True at the origin. It is flipped after each successful move and restored from the record on
    /// undo.
    /// </summary>
    bool m_IsOriginLocation;

    TransformLerpAnimation lerpTransform;
    LerpAnimation lerpAnimation;
    bool isAnimate;

    AttributeStateLine stateLineUI;

    List<WELVEREX_NodeObject> nodeObjectList;

    // ---------------------------------------

    public static void InitProgressCount() { s_InProgressCount = 0; s_InUndoProgress = false; }

    public static bool isInProgress { get { return s_InProgressCount != 0; } }
    public bool IsOriginalLocation { get { return m_IsOriginLocation; } }

    /// <summary>
    /// Transportation mechanism : origin ( 0 ) , target ( 1 )
    /// </summary>
    public float StateLerpValue { get { return IsOriginalLocation ? 0f : 1f; } }

    // ---------------------------------------

    void Update()
    {
        // The state line is drawn only while the cube is idle away from its origin, from the
        // position it would return to back to the node. It is hidden during animation, at the
        // origin, and after Reset clears node.
        if (stateLineUI == null)
        {
            return;
        }

        if (node == null || lerpTransform.isAnimate || isAnimate || m_IsOriginLocation)
        {
            stateLineUI.HideLine();
            return;
        }

        CalculateTargetPosition();
        stateLineUI.UpdateLine(targetPosition, node.transform.position);
    }

    // ---------------------------------------

    void Start()
    {
        if (s_CubeColliderHelper == null)
        {
            s_CubeColliderHelper = new GameObject("_CubeColliderHelper", typeof(BoxCollider));
            s_CubeColliderHelper.SetActive(false);
        }

        lerpTransform = gameObject.AddComponent<TransformLerpAnimation>();
        lerpTransform.smooth = true;

        lerpAnimation = gameObject.AddComponent<LerpAnimation>();

        if (Jalvifen.Framework.Engine.Settings.UI.UseAttributeStateLineUI)
        {
            stateLineUI = Instantiate(Jalvifen.Framework.Engine.Settings.UI.AttributeStateLinePrefab, transform);
            stateLineUI.Init(color);
        }

        // node must already be assigned when Start runs. The trigger is looked up under it, and
        // its Init calls back into Init below, setting the link and the initial origin state. The
        // undo subscription is made only when both are found.
        if (node == null)
        {
            Debug.LogError("Node is missing :: " + name);
            return;
        }

        nodeTrigger = node.transform.GetComponentInChildren<NodeMechanismTrigger>();

        if (nodeTrigger == null)
        {
            Debug.LogError("NodeMechanismTrigger is missing :: " + node.name);
            return;
        }

        nodeTrigger.Init(this);

        MessageKit<Jalvifen.Framework.SolutionRecorder.Event>.addObserver(MessageType.UndoEvent, OnUndoEvent);
    }

    void OnDestroy()
    {
        MessageKit<Jalvifen.Framework.SolutionRecorder.Event>.removeObserver(MessageType.UndoEvent, OnUndoEvent);
    }

    void OnUndoEvent(Jalvifen.Framework.SolutionRecorder.Event _event)
    {
        if (node == null)
        {
            return;
        }

        // Only MoveCube records for this node are replayed. The material lerp starts from the
        // opposite of the recorded state: a record taken at the origin (true) runs 1 to 0, since
        // the cube sits in the moved state. m_IsOriginLocation is restored only after
        // StartCoroutine has run GoToLocation to its first yield, so the sound chosen there
        // reflects the state before the restore.
        if (_event.type == Jalvifen.Framework.SolutionRecorder.EventType.MoveCube && _event.nodeId == node.Id)
        {
            inProgress = true;
            s_InUndoProgress = true;
            s_InProgressCount++;

            StartCoroutine(GoToLocation(_event.transportationMechanismData.initPosition, Jalvifen.Framework.Engine.Settings.DynamicCubeSettings.TranspositionUndoDuration, _event.transportationMechanismData.isOriginLocation ? 1f : 0f, null));
            m_IsOriginLocation = _event.transportationMechanismData.isOriginLocation;
        }
    }

    // ---------------------------------------

    public override void Init(WELVEREX_NodeObject nodeObject, NodeMechanismTrigger nodeTrigger)
    {
        // Every Init restarts in the origin state and recomputes the target from the node's
        // current position. nodeObjectList is seeded with the node's neighbours and afterwards
        // only grows.
        this.nodeTrigger = nodeTrigger;
        this.node = nodeObject;
        this.m_IsOriginLocation = true;

        CalculateTargetPosition();

        nodeObjectList = node.ExploreNeighbourNodes(true);
    }

    /// <summary>
    /// Used when the mechanism is put onto a node from the inventory or by undo, to override the
    /// origin state set by the base Init.
    /// </summary>
    public void Init(WELVEREX_NodeObject nodeObject, NodeMechanismTrigger nodeTrigger, bool isOriginalState)
    {
        Init(nodeObject, nodeTrigger);

        m_IsOriginLocation = isOriginalState;
    }

    // ---------------------------------------

    public Color color
    {
        // The colour depends on the axis and the sign of transposition; zero counts as negative,
        // and any other direction value gives white.
        get
        {
            switch (direction)
            {
                case TRANSPOSE_DIRECTION.VERTICAL:

                    return (transposition > 0) ? Jalvifen.Settings.Attribute.VERTICAL_UP.GetColor() : Jalvifen.Settings.Attribute.VERTICAL_DOWN.GetColor();

                case TRANSPOSE_DIRECTION.HORIZONTAL_X:

                    return (transposition > 0) ? Jalvifen.Settings.Attribute.HORIZONTAL_X.GetColor() : Jalvifen.Settings.Attribute.HORIZONTAL_X_MINUS.GetColor();

                case TRANSPOSE_DIRECTION.HORIZONTAL_Z:

                    return (transposition > 0) ? Jalvifen.Settings.Attribute.HORIZONTAL_Z.GetColor() : Jalvifen.Settings.Attribute.HORIZONTAL_Z_MINUS.GetColor();
            }

            return Color.white;
        }
    }

    // ---------------------------------------

    Vector3 CalculateTargetPosition()
    {
        // At the origin the target lies transposition units along the positive axis; otherwise it
        // lies the same distance back. With HORIZONTAL_X and transposition 2, a node at (0,0,0) in
        // the origin state targets (2,0,0). After the move the state flips and the target becomes
        // (0,0,0). The result is also stored in targetPosition for Update and MoveNode.
        float multiplier = m_IsOriginLocation ? 1 : -1f;

        switch (direction)
        {
            case TRANSPOSE_DIRECTION.HORIZONTAL_X:
                targetPosition = node.transform.position + Vector3.right * transposition * multiplier;
                break;

            case TRANSPOSE_DIRECTION.HORIZONTAL_Z:
                targetPosition = node.transform.position + Vector3.forward * transposition * multiplier;
                break;

            case TRANSPOSE_DIRECTION.VERTICAL:
                targetPosition = node.transform.position + Vector3.up * transposition * multiplier;
                break;

            default:
                targetPosition = node.transform.position;
                break;
        }

        return targetPosition;
    }

    // ---------------------------------------

    public override void Reset()
    {
        // Detaches from node and trigger; Update then hides the line, and OnUndoEvent ignores
        // every event until Init relinks it.
        node = null;
        nodeTrigger = null;
    }

    // ---------------------------------------

    public override void Behave(Action<bool> callback = null)
    {
        // A move is refused with callback(false) while an undo move runs, while the player is
        // moving, or when the player stands on this node. Otherwise the shared count is raised
        // before MoveNode, whose paths each lower it again.
        if (s_InUndoProgress)
        {
            if (callback != null)
            {
                callback(false);
            }
        }
        else if (PlayerAgent.IsMoving)
        {
            if (callback != null)
            {
                callback(false);
            }
        }
        else if (PlayerAgent.GetCurrentNode == node)
        {
            if (callback != null)
            {
                callback(false);
            }
        }
        else
        {
            s_InProgressCount++;
            inProgress = true;

            MoveNode(callback);
        }
    }

    // ---------------------------------------

    const float blockedShakeRange = 0.1f;

    void DisableColliders()
    {
        nodeTrigger.GetComponent<Collider>().enabled = false;
        node.GetComponent<Collider>().enabled = false;
    }

    void EnableColliders()
    {
        nodeTrigger.GetComponent<Collider>().enabled = true;
        node.GetComponent<Collider>().enabled = true;
    }

    void MoveNode(Action<bool> callback)
    {
        // A node already sliding or shaking gives back the increment made by Behave and ignores
        // the request; the callback is not called.
        if (lerpTransform.isAnimate || isAnimate)
        {
            s_InProgressCount--;
            return;
        }

        CalculateTargetPosition();

        // Rays start 0.5 below the transform and reach abs(transposition) + 0.45, so with
        // transposition 2 they probe 2.45 units towards the target.
        Vector3 origin = node.transform.position + Vector3.down * 0.5f;
        Vector3 targetDirection = targetPosition - node.transform.position;
        float distance = Mathf.Abs(transposition) + 0.45f;

        int rayHitId = 0;

        // The node's and trigger's own colliders are switched off so the probes cannot hit the
        // moving cube itself. They are switched back on before any result is used.
        DisableColliders();
        RaycastHit hit;

        // Vertical moves probe the centre plus four points offset 0.45 along x and z. Horizontal
        // moves probe the centre, points 0.45 above and below, then 0.45 to either side across the
        // direction of travel. Probing stops at the first hit, and only whether rayHitId is
        // non-zero matters below.
        if (direction == TRANSPOSE_DIRECTION.VERTICAL)
        {
            if (Physics.Raycast(origin, targetDirection, out hit, distance))
            {
                rayHitId++;
            }
            else if (Physics.Raycast(origin + Vector3.left * 0.45f, targetDirection, out hit, distance))
            {
                rayHitId++;
            }
            else if (Physics.Raycast(origin + Vector3.right * 0.45f, targetDirection, out hit, distance))
            {
                rayHitId++;
            }
            else if (Physics.Raycast(origin + Vector3.forward * 0.45f, targetDirection, out hit, distance))
            {
                rayHitId++;
            }
            else if (Physics.Raycast(origin + Vector3.back * 0.45f, targetDirection, out hit, distance))
            {
                rayHitId++;
            }
        }
        else
        {
            if (Physics.Raycast(origin, targetDirection, out hit, distance))
            {
                rayHitId = 1;
            }
            else if (Physics.Raycast(origin + Vector3.up * 0.45f, targetDirection, out hit, distance))
            {
                rayHitId = 2;
            }
            else if (Physics.Raycast(origin + Vector3.down * 0.45f, targetDirection, out hit, distance))
            {
                rayHitId = 3;
            }

            if (rayHitId == 0 && direction == TRANSPOSE_DIRECTION.HORIZONTAL_X)
            {
                if (Physics.Raycast(origin + Vector3.forward * 0.45f, targetDirection, out hit, distance))
                {
                    rayHitId = 4;
                }
                else if (Physics.Raycast(origin + Vector3.back * 0.45f, targetDirection, out hit, distance))
                {
                    rayHitId = 5;
                }
            }

            if (rayHitId == 0 && direction == TRANSPOSE_DIRECTION.HORIZONTAL_Z)
            {
                if (Physics.Raycast(origin + Vector3.left * 0.45f, targetDirection, out hit, distance))
                {
                    rayHitId = 6;
                }
                else if (Physics.Raycast(origin + Vector3.right * 0.45f, targetDirection, out hit, distance))
                {
                    rayHitId = 7;
                }
            }
        }

        EnableColliders();

        if (rayHitId > 0)
        {
            // For horizontal moves, the reported point keeps the probe origin's other coordinates
            // and takes only the hit's coordinate along the axis of motion. Vertical moves report
            // the raw hit point.
            Vector3 hitPosition = hit.point;

            switch (direction)
            {
                case TRANSPOSE_DIRECTION.HORIZONTAL_X:
                    hitPosition = new Vector3(hit.point.x, origin.y, origin.z);
                    break;

                case TRANSPOSE_DIRECTION.HORIZONTAL_Z:
                    hitPosition = new Vector3(origin.x, origin.y, hit.point.z);
                    break;
            }
            MessageKit<Vector3, TRANSPOSE_DIRECTION>.post(MessageType.TranspotationMechanismCollision, hitPosition, direction);

            this.PlaySoundFx(SoundFxEvent.CubeMovementBlock);
            // The shake lowers the shared count and clears inProgress when it ends, balancing
            // Behave's increment on this path.
            StartCoroutine(BlockedAnimation());

            if (callback != null)
            {
                callback(false);
            }
        }
        else
        {
            // The record holds the position and state from before the move, which OnUndoEvent uses
            // to go back.
            MessageKit<int, TransportationMechanismData>.post(MessageType.RecordUndoCubeMovementEvent, node.Id, new TransportationMechanismData { initPosition = node.transform.position, isOriginLocation = m_IsOriginLocation });

            // Duration grows linearly with distance. For example, a shift of 0.2 s and 0.1 s per
            // unit give 0.4 s for transposition 2 or -2.
            duration = Jalvifen.Framework.Engine.Settings.DynamicCubeSettings.TranspositionDurationInitShift + Mathf.Abs(transposition) * Jalvifen.Framework.Engine.Settings.DynamicCubeSettings.TranspositionDurationPerDistance;

            // The state flips only after the coroutine has started, so GoToLocation's sound choice
            // sees the state being left.
            StartCoroutine(GoToLocation(targetPosition, duration, m_IsOriginLocation ? 0f : 1f, callback));
            m_IsOriginLocation = !m_IsOriginLocation;
        }
    }

    /// <summary>
    /// Shakes the cube five times, 0.05 s apart (about 0.25 s), by up to 0.1 on each axis, then
    /// puts it back exactly where it started. While it shakes, the shared helper box collider
    /// stands at the cube's resting centre. isAnimate stops MoveNode from starting another move
    /// meanwhile.
    /// </summary>
    IEnumerator BlockedAnimation()
    {
        isAnimate = true;

        Vector3 currentPosition = node.transform.position;
        s_CubeColliderHelper.transform.position = currentPosition + Vector3.down * 0.5f;
        s_CubeColliderHelper.SetActive(true);

        const int shakeCount = 5;
        const float waitingDuration = 0.05f;

        for (int i = 0; i < shakeCount; i++)
        {
            node.transform.position = new Vector3(currentPosition.x + UnityEngine.Random.Range(-blockedShakeRange, blockedShakeRange), currentPosition.y + UnityEngine.Random.Range(-blockedShakeRange, blockedShakeRange), currentPosition.z + UnityEngine.Random.Range(-blockedShakeRange, blockedShakeRange));
            yield return new WaitForSeconds(waitingDuration);
        }

        node.transform.position = currentPosition;
        s_CubeColliderHelper.SetActive(false);

        s_InProgressCount--;
        inProgress = false;

        isAnimate = false;
    }

    IEnumerator GoToLocation(Vector3 position, float duration, float materialLerpBeginValue, Action<bool> callback)
    {
        // The lerp ends at the complement of where it begins, so a begin of 0 runs to 1 and a
        // begin of 1 runs to 0.
        float materialLerpTargetValue = 1f - materialLerpBeginValue;

        MessageKit<WELVEREX_NodeObject>.post(MessageType.TriggerNodeWithAttribute, node);

        if (m_IsOriginLocation)
        {
            this.PlaySoundFx(SoundFxEvent.CubeMovementBegin);
        }
        else
        {
            this.PlaySoundFx(SoundFxEvent.CubeReverseMovementBegin);
        }

        // Connections are cleared before the move, and the current bottom node is kept in the list
        // so the path left behind is rebaked too.
        node.ClearAllConnections();

        if (node.bottomNode != null && !nodeObjectList.Contains(node.bottomNode))
        {
            nodeObjectList.Add(node.bottomNode);
        }

        // CleanAndBakeSubpath is registered under this node id before moving; RebakePotentialPath
        // at the end uses the same id.
        RuntimeBakeManager.AddToPotentialRebakePath(node.Id, CleanAndBakeSubpath);

        lerpTransform.Lerp(position, duration, node.transform);
        lerpAnimation.SmoothStep(materialLerpBeginValue, materialLerpTargetValue, duration);

        // Each frame copies the smooth-step value into the trigger's material while the transform
        // lerp runs. Position and lerp are then set to their end values explicitly.
        while (lerpTransform.isAnimate)
        {
            nodeTrigger.SetMaterialLerpValue(lerpAnimation.currentValue);
            yield return null;
        }

        node.transform.position = position;
        nodeTrigger.SetMaterialLerpValue(materialLerpTargetValue);

        CleanAndBakeSubpath();

        RuntimeBakeManager.RebakePotentialPath(node.Id);

        // Releases the shared count and clears the undo flag, for both normal and undo moves.
        s_InProgressCount--;
        s_InUndoProgress = false;
        inProgress = false;

        MessageKit.post(MessageType.HintActionCompleted);

        if (callback != null)
        {
            callback(true);
        }
    }

    /// <summary>
    /// Adds neighbours at the current position and the bottom node to nodeObjectList without
    /// removing earlier ones. The list therefore covers the neighbourhoods the cube has been in
    /// since Init, and paths across all of them are cleared and baked again.
    /// </summary>
    void CleanAndBakeSubpath()
    {
        foreach (WELVEREX_NodeObject nodeObject in node.ExploreNeighbourNodes(true))
        {
            if (!nodeObjectList.Contains(nodeObject))
            {
                nodeObjectList.Add(nodeObject);
            }
        }

        if (node.bottomNode != null && !nodeObjectList.Contains(node.bottomNode))
        {
            nodeObjectList.Add(node.bottomNode);
        }

        WELVEREX_PathAPI.ClearPath(nodeObjectList.ToArray());
        WELVEREX_PathAPI.BakePath(nodeObjectList.ToArray());
    }

    /// <summary>
    /// Produces text such as "Node List : a , b , ", with a trailing separator.
    /// </summary>
    void debugLogNodeList(List<WELVEREX_NodeObject> nodeList)
    {
        string text = "Node List : ";
        foreach (WELVEREX_NodeObject nodeObject in nodeList)
        {
            text += nodeObject.name + " , ";
        }
        Debug.Log(text);
    }
}
