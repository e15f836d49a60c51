/*
 * Abstract contract for node mechanisms: Init binds a node and its trigger, Behave runs the
 * mechanism with an optional bool callback, and the static inProgress flag is shared by every
 * instance.
 */
using UnityEngine;

public abstract class NodeMechanismBehaviour : Mechanism
{
    public static bool inProgress;

    public WELVEREX_NodeObject node;
    public Material material;

    [HideInInspector]
    public NodeMechanismTrigger nodeTrigger;
    public TRANSPOSE_DIRECTION direction = TRANSPOSE_DIRECTION.VERTICAL;

    public abstract void Init(WELVEREX_NodeObject nodeObject, NodeMechanismTrigger nodeTrigger);
    public abstract void Reset();
    public abstract void Behave(System.Action<bool> callback = null);
}
