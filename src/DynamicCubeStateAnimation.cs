/*
 * Drives the glow Animator of a dynamic cube from player and inventory events. Init must run
 * first: it adds the Animator with the shared controller, stores the node and its trigger, and
 * subscribes to messages 1003 (player moving) and 1004 (player arrived). OnDestroy removes both
 * subscriptions. Each frame the trigger's visibility is copied into isDisabled, and most setters
 * go through canPlayAnimation, so nothing is written before Init or while the object is inactive.
 */
using UnityEngine;
using Prime31.MessageKit;
using Jalvifen;
using Jalvifen.Framework;
using static Jalvifen.Framework.Engine;

public class DynamicCubeStateAnimation : MonoBehaviour
{
    /// <summary>
    /// Parameter names are hashed once per instance so Animator calls skip string lookups.
    /// </summary>
    readonly int HAS_ATTRIBUTE_PARAM_ID = Animator.StringToHash("hasAttribute");
    readonly int HAS_PLAYER_PARAM_ID = Animator.StringToHash("hasPlayer");
    readonly int IS_INACTIVE_PARAM_ID = Animator.StringToHash("isInactive");
    readonly int CAN_GET_SET_ATTRIBUTE_STATE_PARAM_ID = Animator.StringToHash("canGetSetAttributeState");
    readonly int IS_DISABLED_PARAM_ID = Animator.StringToHash("isDisabled");
    readonly int BLACK_TRIGGER_PARAM_ID = Animator.StringToHash("black");

    WELVEREX_NodeObject nodeObject;
    NodeMechanismTrigger nodeMechanismTrigger;

    MeshRenderer m_MeshRenderer;

    Animator animator;

    public DynamicCubeStateAnimation Init(WELVEREX_NodeObject nodeObject, NodeMechanismTrigger nodeMechanismTrigger)
    {
        animator = gameObject.AddComponent<Animator>();
        animator.runtimeAnimatorController = Settings.DynamicCubeSettings.AnimatorController;

        this.nodeObject = nodeObject;
        this.nodeMechanismTrigger = nodeMechanismTrigger;
        m_MeshRenderer = nodeMechanismTrigger.meshRenderer;

        MessageKit<bool>.addObserver(MessageType.PlayerIsMoving, playerIsMoving);
        MessageKit<WELVEREX_NodeObject>.addObserver(MessageType.PlayerArrivedOnCube, onPlayerArrivedOnCube);

        return this;
    }

    void OnDestroy()
    {
        MessageKit<bool>.removeObserver(MessageType.PlayerIsMoving, playerIsMoving);
        MessageKit<WELVEREX_NodeObject>.removeObserver(MessageType.PlayerArrivedOnCube, onPlayerArrivedOnCube);
    }

    public void PlayBlackAnimation()
    {
        animator.SetTrigger(BLACK_TRIGGER_PARAM_ID);
    }

    public void HasAttribute(bool hasAttribute)
    {
        if (!canPlayAnimation) { return; }

        animator.SetBool(HAS_ATTRIBUTE_PARAM_ID, hasAttribute);
    }

    public void GetAttributeFromCube(Color color)
    {
        canGetSetAttribute(color, true);
    }

    public void SetAttributeOnCube(Color color)
    {
        canGetSetAttribute(color, false);
    }

    void Update()
    {
        animator.SetBool(IS_DISABLED_PARAM_ID, !nodeMechanismTrigger.isVisible);
    }

    /// <summary>
    /// A cube glows as a hand-off target only when exactly one side holds a mechanism. A player
    /// holding one on an empty cube gives state 2 with the held color, and an empty-handed player
    /// on a loaded cube gives state 1 with the cube's color. Both holding, both empty, or arrival
    /// on another node clears the state.
    /// </summary>
    void onPlayerArrivedOnCube(WELVEREX_NodeObject node)
    {
        if (node != nodeObject)
        {
            hasPlayer(false);
            resetGetSetAttribute();
            return;
        }

        if (PlayerInventory.CurrentMechanism != null && nodeMechanismTrigger.nodeMechanism == null)
        {
            hasPlayer(true);
            // Both mechanisms are cast to TransportationMechanism to read their color, so any
            // other mechanism type here throws InvalidCastException.
            canGetSetAttribute(((TransportationMechanism)PlayerInventory.CurrentMechanism).color, true);

            return;
        }

        if (PlayerInventory.CurrentMechanism == null && nodeMechanismTrigger.nodeMechanism != null)
        {
            hasPlayer(true);
            canGetSetAttribute(((TransportationMechanism)nodeMechanismTrigger.nodeMechanism).color, false);

            return;
        }

        hasPlayer(false);
        resetGetSetAttribute();
    }

    void hasPlayer(bool hasPlayerState)
    {
        if (!canPlayAnimation) { return; }

        animator.SetBool(HAS_PLAYER_PARAM_ID, hasPlayerState);
    }

    void canGetSetAttribute(Color color, bool reverseGlow)
    {
        if (!canPlayAnimation) { return; }

        // Reading .material gives this renderer its own material instance, so the glow color
        // changes only on this cube.
        m_MeshRenderer.material.SetColor("_GlowColor", color);
        animator.SetInteger(CAN_GET_SET_ATTRIBUTE_STATE_PARAM_ID, reverseGlow ? 2 : 1);
    }

    void resetGetSetAttribute()
    {
        if (!canPlayAnimation) { return; }

        animator.SetInteger(CAN_GET_SET_ATTRIBUTE_STATE_PARAM_ID, 0);
    }

    void playerIsMoving(bool isMoving)
    {
        if (!canPlayAnimation) { return; }

        // Dimmed while the player moves only if this cube holds a mechanism; otherwise the flag is
        // always cleared.
        if (nodeMechanismTrigger.nodeMechanism != null)
        {
            animator.SetBool(IS_INACTIVE_PARAM_ID, isMoving);
            return;
        }

        animator.SetBool(IS_INACTIVE_PARAM_ID, false);
    }

    bool canPlayAnimation
    {
        get
        {
            if (animator == null) { return false; }
            if (!gameObject.activeInHierarchy) { return false; }

            return true;
        }
    }
}
