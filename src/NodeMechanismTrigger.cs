/*
 * Holds the movable mechanism attached to one node and handles the player's interactions with it:
 * picking it up into the inventory, dropping the inventory's mechanism onto an empty node, and
 * triggering it so the node moves. Input arrives two ways. BehaveInventoryMechanism and
 * BehaveTriggerMechanism are called directly. MessageKit validation messages carry a node id and a
 * bool callback so other systems can ask the same questions. Each pick-up or drop posts an undo
 * record. OnUndoEvent replays the opposite action with isUndo set, so it writes no new record. The
 * cube's colour, glow and _StateLerp material values are kept in step with the mechanism held.
 */
using UnityEngine;
using System;
using Prime31.MessageKit;
using Jalvifen;
using Jalvifen.FX;
using Jalvifen.Audio;
using Jalvifen.UI;
using Jalvifen.Framework;
using static Jalvifen.Framework.Engine;
using static Jalvifen.Framework.SolutionRecorder;
using Jalvifen.HintSystem;
using Jalvifen.Mechanics;
using Jalvifen.Settings;
using Jalvifen.LevelManagment;

public class NodeMechanismTrigger : MonoBehaviour, IReversible
{
    // ----------------------------------------------------

    #region PUBLIC METHOD

    #endregion

    // ----------------------------------------------------
    #region PRIVATE METHOD

    private void Update()
    {
        // Visibility is sampled once per frame and cached, so the behaviour methods read the value
        // from the latest Update instead of casting rays on every call.
        isVisible = m_VisibilityTest.isVisible;
    }

    void Awake()
    {
        // Both lookups fall back to components on this object or its children when not already
        // set. If either is still missing, the method logs and returns before creating the
        // visibility test, animation, trail effect and message subscriptions.
        if (thisNodeObject == null)
        {
            thisNodeObject = transform.GetComponent<WELVEREX_NodeObject>();
        }

        if (thisNodeObject == null)
        {
            Debug.LogError("WELVEREX_NodeObject is missing :: " + name);
            return;
        }

        if (meshRenderer == null)
        {
            meshRenderer = transform.GetComponentInChildren<MeshRenderer>();
        }

        if (meshRenderer == null)
        {
            Debug.LogError("MeshRenderer is missing :: " + name);
            return;
        }

        // The main camera is captured as it is now; VisibilityTest refetches Camera.main itself if
        // this reference later becomes null.
        m_VisibilityTest = new VisibilityTest(Camera.main, transform);

        dynamicCubeStateAnimation = gameObject.AddComponent<DynamicCubeStateAnimation>().Init(thisNodeObject, this);
        cubeTrailFx = Instantiate(Jalvifen.Framework.Engine.Settings.DynamicCubeSettings.CubeTrailFX, thisNodeObject.transform);

        // Every trigger instance receives every one of these messages and filters by node id in
        // its handler. OnDestroy removes them with the same delegates.
        MessageKit<Jalvifen.Framework.SolutionRecorder.Event>.addObserver(MessageType.UndoEvent, OnUndoEvent);
        MessageKit<int, Action<bool>>.addObserver(MessageType.TriggerNodeWithAttributeValidation, validateTrigger);
        MessageKit<int, Action<bool>>.addObserver(MessageType.GetAttributeFromNodeValidation, validateGetAttribute);
        MessageKit<int, Action<bool>>.addObserver(MessageType.ApplyAttributeToNodeValidation, validateApplyAttribute);
    }

    void OnDestroy()
    {
        MessageKit<Jalvifen.Framework.SolutionRecorder.Event>.removeObserver(MessageType.UndoEvent, OnUndoEvent);
        MessageKit<int, Action<bool>>.removeObserver(MessageType.TriggerNodeWithAttributeValidation, validateTrigger);
        MessageKit<int, Action<bool>>.removeObserver(MessageType.GetAttributeFromNodeValidation, validateGetAttribute);
        MessageKit<int, Action<bool>>.removeObserver(MessageType.ApplyAttributeToNodeValidation, validateApplyAttribute);
    }

    /// <summary>
    /// Messages for other nodes return without touching the callback, so only the trigger whose
    /// node id matches answers. With no mechanism held the answer is false; otherwise the
    /// mechanism's Behave decides and reports through the same callback.
    /// </summary>
    void validateTrigger(int nodeId, Action<bool> callback)
    {
        if (nodeId != thisNodeObject.Id)
        {
            return;
        }

        if (nodeMechanism == null)
        {
            callback(false);
            return;
        }

        nodeMechanism.Behave(callback);
    }

    /// <summary>
    /// Answers true only when the player stands on this node, the inventory is empty and this node
    /// holds a mechanism. The pick-up is performed as a new, recorded action before answering.
    /// </summary>
    void validateGetAttribute(int nodeId, Action<bool> callback)
    {
        if (nodeId != thisNodeObject.Id)
        {
            return;
        }

        if (thisNodeObject.IsPlayerOn() && PlayerInventory.CurrentMechanism == null && nodeMechanism != null)
        {
            AddMechanismToInventory(false);
            callback(true);
            return;
        }

        callback(false);
    }

    /// <summary>
    /// Mirror of the pick-up check: player on the node, inventory full, node empty. The mechanism
    /// is applied in its original location state, so the cube ends with _StateLerp 0.
    /// </summary>
    void validateApplyAttribute(int nodeId, Action<bool> callback)
    {
        if (nodeId != thisNodeObject.Id)
        {
            return;
        }

        if (thisNodeObject.IsPlayerOn() && PlayerInventory.CurrentMechanism != null && nodeMechanism == null)
        {
            ApplyMechanismFromInventory(false, true);
            callback(true);
            return;
        }

        callback(false);
    }

    #endregion

    // ----------------------------------------------------
    #region NODE TRIGGER API METHOD

    public Action onTriggered { get; set; }

    /// <summary>
    /// Called by the mechanism once it has found this trigger; the mechanism's Init links it back
    /// to this node. Colour and glow both take the mechanism's colour and the lerp starts at 0, the
    /// origin state. meshRenderer and cubeTrailFx are used unguarded, so Awake must have completed.
    /// The mechanism must be a TransportationMechanism or the cast throws.
    /// </summary>
    public void Init(NodeMechanismBehaviour nodeMechanismBehaviour)
    {
        nodeMechanism = nodeMechanismBehaviour;
        nodeMechanism.Init(thisNodeObject, this);

        SetMaterialValues(((TransportationMechanism)nodeMechanism).color, ((TransportationMechanism)nodeMechanism).color, 0f);

        if (dynamicCubeStateAnimation != null)
        {
            dynamicCubeStateAnimation.HasAttribute(true);
        }

        cubeTrailFx.SetTrail(nodeMechanismBehaviour.direction);
    }

    public void SetMaterialLerpValue(float value)
    {
        // Reading renderer.material gives this renderer its own material instance, so the value
        // changes only this cube.
        meshRenderer.material.SetFloat("_StateLerp", value);
    }

    void SetMaterialValues(Color color, float stateLerpValue)
    {
        SetMaterialValues(color, color, stateLerpValue);
    }

    void SetMaterialValues(Color color, Color glowColor, float stateLerpValue)
    {
        meshRenderer.material.SetColor("_Color", color);
        meshRenderer.material.SetColor("_GlowColor", glowColor);
        SetMaterialLerpValue(stateLerpValue);
    }

    #endregion

    // ----------------------------------------------------
    #region REVERSIBLE

    public bool isVisible { get; private set; }
    public NodeMechanismBehaviour nodeMechanism { get; private set; }
    public MeshRenderer meshRenderer { get; private set; }

    /// <summary>
    /// Snapshot taken at pick-up so OnUndo can restore the same mechanism, its lerp value and its
    /// location state after nodeMechanism has been cleared.
    /// </summary>
    NodeMechanismBehaviour undoNodeMechanism;
    float undoStateLerp;
    bool undoIsOriginalLocation;

    #region IREVERSIBLE

    /// <summary>
    /// Each undo event is replayed as its inverse. Undoing a SetColor (an apply) picks the
    /// mechanism back up. Undoing a GetColor (a pick-up) reapplies the inventory mechanism with the
    /// location state recorded at pick-up. isUndo true stops either path from recording a new undo
    /// event.
    /// </summary>
    void OnUndoEvent(Jalvifen.Framework.SolutionRecorder.Event _event)
    {
        if (_event.nodeId != thisNodeObject.Id)
        {
            return;
        }

        switch (_event.type)
        {
            case Jalvifen.Framework.SolutionRecorder.EventType.SetColor:

                AddMechanismToInventory(true);

                break;

            case Jalvifen.Framework.SolutionRecorder.EventType.GetColor:

                ApplyMechanismFromInventory(true, _event.transportationMechanismData.isOriginLocation);

                break;
        }
    }

    /// <summary>
    /// Takes whatever the inventory currently holds, without a null check here. The location flag
    /// chooses the material lerp: true gives 0 (origin) and false gives 1 (moved).
    /// </summary>
    void ApplyMechanismFromInventory(bool isUndo, bool isOriginalLocation)
    {
        nodeMechanism = PlayerInventory.CurrentMechanism;
        ((TransportationMechanism)nodeMechanism).Init(thisNodeObject, this, isOriginalLocation);

        // The inventory is told to clear only after its mechanism has been stored in
        // nodeMechanism, so the reference is kept.
        MessageKit.post(MessageType.ApplyMechanismFromInventory);
        MessageKit.post(MessageType.ClearInventroy);

        this.PlaySoundFx(SoundFxEvent.GetSetColorSplash);
        this.PlaySoundFx(SoundFxEvent.SetColorInstrument);

        if (isOriginalLocation)
        {
            SetMaterialValues(((TransportationMechanism)nodeMechanism).color, 0f);
        }
        else
        {
            SetMaterialValues(((TransportationMechanism)nodeMechanism).color, 1f);
        }

        if (dynamicCubeStateAnimation != null)
        {
            dynamicCubeStateAnimation.HasAttribute(true);
            dynamicCubeStateAnimation.SetAttributeOnCube(((TransportationMechanism)nodeMechanism).color);
        }

        cubeTrailFx.SetTrail(nodeMechanism.direction);

        if (!isUndo)
        {
            MessageKit<int>.post(MessageType.RecordUndoSetColorEvent, thisNodeObject.Id);
        }

        // The ApplyAttributeToNode notification goes out last, after material, animation and trail
        // are already updated.
        MessageKit<WELVEREX_NodeObject>.post(MessageType.ApplyAttributeToNode, thisNodeObject);
    }

    void AddMechanismToInventory(bool isUndo)
    {
        // A level flagged without an inventory makes pick-up a no-op; a null current level does
        // not block it.
        if (LevelManager.CurrentLevel != null && !LevelManager.CurrentLevel.HasInventory)
        {
            return;
        }
        cubeTrailFx.UnsetTrail();

        MessageKit<NodeMechanismBehaviour>.post(MessageType.AddMechanismToInventory, nodeMechanism);

        this.PlaySoundFx(SoundFxEvent.GetSetColorSplash);
        this.PlaySoundFx(SoundFxEvent.GetColorInstrument);

        // The snapshot must be taken before Reset and the null assignment below, after which this
        // trigger holds no other reference to the mechanism.
        undoNodeMechanism = nodeMechanism;
        undoStateLerp = ((TransportationMechanism)nodeMechanism).StateLerpValue;
        undoIsOriginalLocation = ((TransportationMechanism)nodeMechanism).IsOriginalLocation;

        // Registers this trigger as the reversible action whose OnUndo restores the snapshot.
        MessageKit<IReversible>.post(MessageType.RecordReversibleAction, this);

        // The cube body turns white while the glow keeps the mechanism's colour.
        SetMaterialValues(Color.white, ((TransportationMechanism)nodeMechanism).color, 0f);

        if (dynamicCubeStateAnimation != null)
        {
            dynamicCubeStateAnimation.HasAttribute(false);
            dynamicCubeStateAnimation.GetAttributeFromCube(((TransportationMechanism)nodeMechanism).color);
        }

        if (!isUndo)
        {
            // The record stores the location state the mechanism had on this node, so a later undo
            // can reapply it in the same state.
            MessageKit<int, TransportationMechanismData>.post(MessageType.RecordUndoGetColorEvent, thisNodeObject.Id, new TransportationMechanismData() { isOriginLocation = ((TransportationMechanism)nodeMechanism).IsOriginalLocation });
        }

        // Reset detaches the mechanism from its node and trigger, which also makes its Update hide
        // the state line.
        nodeMechanism.Reset();
        nodeMechanism = null;

        MessageKit<WELVEREX_NodeObject>.post(MessageType.GetAttributeFromNode, thisNodeObject);
    }

    /// <summary>
    /// Restores the snapshot from the last pick-up: the same mechanism object, relinked to this
    /// node with its saved location state, and the saved lerp (0 or 1) for the material.
    /// </summary>
    public void OnUndo()
    {
        nodeMechanism = undoNodeMechanism;
        ((TransportationMechanism)nodeMechanism).Init(thisNodeObject, this, undoIsOriginalLocation);
        SetMaterialValues(((TransportationMechanism)undoNodeMechanism).color, undoStateLerp);

        if (dynamicCubeStateAnimation != null)
        {
            dynamicCubeStateAnimation.HasAttribute(true);
        }

        MessageKit.post(MessageType.VibrationHeavy);
    }

    public void BehaveInventoryMechanism(HintSystemManager hintSystemManager)
    {
        // Nothing happens unless the player stands on this node and is not moving. A pick-up or
        // drop first needs the cube to be visible and the hint system to accept the action. An
        // invisible cube instead posts TryToUseAnInactiveNode.
        if (thisNodeObject.IsPlayerOn() && !PlayerAgent.IsMoving)
        {
            // NOTE : Check if inventory is empty and pick up mechanism
            if (PlayerInventory.CurrentMechanism == null)
            {
                if (nodeMechanism == null)
                {
                    return;
                }

                if (!isVisible)
                {
                    TryToUseAnInactiveNode();
                    return;
                }

                if (!hintSystemManager.TestPlayerAction(ActionType.GetAttributeFromNode, thisNodeObject.Id))
                {
                    return;
                }

                AddMechanismToInventory(false);

                HintActionCompleted();
            }
            else
            {
                if (!isVisible)
                {
                    TryToUseAnInactiveNode();
                    return;
                }

                // NOTE : If current node has a mechanism and player has a mechanism in inventory play "Sorry" sound effect 
                if (nodeMechanism != null)
                {
                    // Both player and node hold a mechanism, so nothing transfers; the block sound
                    // and black animation signal the refusal.
                    this.PlaySoundFx(SoundFxEvent.CubeMovementBlock);

                    dynamicCubeStateAnimation.PlayBlackAnimation();
                }
                else // NOTE : If current node has no attribute and player has an attribute in inventory , transfer 
                {
                    if (!hintSystemManager.TestPlayerAction(ActionType.ApplyAttributeToNode, thisNodeObject.Id))
                    {
                        return;
                    }

                    // A mechanism dropped by the player always starts in its original location
                    // state, whatever state it had when picked up.
                    ApplyMechanismFromInventory(false, true);

                    HintActionCompleted();
                }
            }
        }
    }

    #endregion

    void HintActionCompleted()
    {
        MessageKit.post(MessageType.HintActionCompleted);
    }

    void TryToUseAnInactiveNode()
    {
        MessageKit<WELVEREX_NodeObject>.post(MessageType.TryToUseAnInactiveNode, thisNodeObject);
    }

    public void BehaveTriggerMechanism(HintSystemManager hintSystemManager)
    {
        // A player standing still on the node cannot trigger it and gets a pop animation and sound
        // instead. A player on the node but still moving falls through to the else branch, where
        // the mechanism's Behave refuses while the player moves.
        if (thisNodeObject.IsPlayerOn() && !PlayerAgent.IsMoving)
        {
            PlayerAgent.PlayPopUiAnimation();
            this.PlaySoundFx(SoundFxEvent.CubeInvisibleSides);
        }
        else
        {
            if (!isVisible)
            {
                TryToUseAnInactiveNode();
                return;
            }

            // Another behaviour still in progress blocks triggering.
            if (WELVEREX_Behaviour.inProgress)
            {
                return;
            }

            if (nodeMechanism == null)
            {
                return;
            }

            if (!hintSystemManager.TestPlayerAction(ActionType.TriggerNodeWithAttribute, thisNodeObject.Id))
            {
                return;
            }

            // onTriggered fires once Behave has been called, whether the move then runs or is
            // blocked, because Behave reports the outcome only through a callback, which is not
            // passed here.
            nodeMechanism.Behave();

            if (onTriggered != null)
            {
                onTriggered();
            }
        }
    }

    #endregion

    // ----------------------------------------------------
    #region ATTRIBUTE API METHOD

    public bool hasAttribute
    {
        get { return nodeMechanism != null; }
    }

    /// <summary>
    /// Reports white when no mechanism is held, matching the white body colour set at pick-up.
    /// </summary>
    public Color attributeColor
    {
        get
        {
            if (!hasAttribute)
            {
                return Color.white;
            }
            return ((TransportationMechanism)nodeMechanism).color;
        }
    }

    #endregion

    // ----------------------------------------------------

    WELVEREX_NodeObject thisNodeObject;
    DynamicCubeStateAnimation dynamicCubeStateAnimation;
    CubeTrailFX cubeTrailFx;

    VisibilityTest m_VisibilityTest;
}
