/*
 * Shared state for mechanisms that move a group of node objects. It holds the nodes to rebake,
 * their ghost triggers and pivot, and the isChecking and hasBlocked flags passed between a moving
 * mechanism and its ghosts.
 */
using UnityEngine;
using Prime31;
using System.Collections.Generic;

namespace Jalvifen.Mechanics
{
    public class TransformMechanism : WELVEREX_Behaviour
    {
        public bool ignoreNodeMechanismProgress = default(bool);
        [HideInInspector] public List<WELVEREX_NodeObject> nodeObjectToBakeList = default(List<WELVEREX_NodeObject>);
        [HideInInspector] public List<GhostColliderCheck> ghostColliderCheclList = default(List<GhostColliderCheck>);
        [HideInInspector] public Transform ghostPivotTransform = default(Transform);
        [HideInInspector] public bool isChecking = default(bool);
        [HideInInspector] public bool hasBlocked = default(bool);
    }
}
