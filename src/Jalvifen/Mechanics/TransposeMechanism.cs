/*
 * Slides its children by a set distance along one world axis over a set time, and undoes the slide
 * if a ghost reports a collision. Start builds one ghost trigger per child node object under a
 * pivot. Behave and BehaveReverse start the move forward or the opposite way when no other move is
 * running. The coroutine clears paths, steps the move, rolls back if hasBlocked is set, snaps to
 * the exact end, rebakes, and marks itself done a frame later.
 */
using UnityEngine;
using System.Collections;
using Prime31;
using System.Collections.Generic;

namespace Jalvifen.Mechanics
{
    public class TransposeMechanism : TransformMechanism
    {
        public TRANSPOSE_DIRECTION direction = TRANSPOSE_DIRECTION.VERTICAL;
        /// <summary>
        /// Signed distance: the sign picks the direction along the axis and the magnitude sets the
        /// length.
        /// </summary>
        public float transposition = 1;
        /// <summary>
        /// Seconds for a full move. It must be above zero, since the step speed is the distance
        /// divided by it.
        /// </summary>
        public float transposeDuration = 1;


        private void Start()
        {
            nodeObjectToBakeList = new List<WELVEREX_NodeObject>();
            ghostColliderCheclList = new List<GhostColliderCheck>();
            GameObject _ghostPivot = new GameObject("ghost pivot");
            ghostPivotTransform = _ghostPivot.transform;
            ghostPivotTransform.position = transform.position;
            ghostPivotTransform.rotation = transform.rotation;
            foreach (WELVEREX_NodeObject nodeObject in transform.GetComponentsInChildren<WELVEREX_NodeObject>())
            {
                nodeObjectToBakeList.Add(nodeObject);
                GameObject _ghost = new GameObject("ghost");
                _ghost.AddComponent<GhostColliderCheck>();
                // Init copies the node's world pose onto the ghost before the ghost is parented to
                // the pivot.
                _ghost.GetComponent<GhostColliderCheck>().Init(nodeObject.transform, this);
                _ghost.transform.parent = ghostPivotTransform;
                // Parenting the pivot under this object makes the ghosts travel with the
                // mechanism.
                ghostPivotTransform.parent = transform;
                ghostColliderCheclList.Add(_ghost.GetComponent<GhostColliderCheck>());
            }
        }
        #region [ Behaviours ]
        public override bool Behave()
        {
            // Refuses while a node mechanism is in progress, unless told to ignore that, and while
            // its own previous move is unfinished.
            if (NodeMechanismBehaviour.inProgress && !ignoreNodeMechanismProgress)
            {
                return false;
            }
            if (behaveIsDone)
            {
                inProgress = true;
                behaveIsDone = false;
                Transpose(false);
                return true;
            }
            return false;
        }
        /// <summary>
        /// Same guards as Behave, but the move runs the opposite way.
        /// </summary>
        public override bool BehaveReverse()
        {
            if (NodeMechanismBehaviour.inProgress && !ignoreNodeMechanismProgress)
            {
                return false;
            }
            if (behaveIsDone)
            {
                inProgress = true;
                behaveIsDone = false;
                Transpose(true);
                return true;
            }
            return false;
        }

        float Transpose(bool reverse)
        {
            StartCoroutine(TransposeIEnumerator(reverse));
            // The returned duration is nominal; a blocked move takes longer because it rolls back.
            return transposeDuration;
        }
        #endregion
        IEnumerator TransposeIEnumerator(bool reverse)
        {
            hasBlocked = false;
            isChecking = true;
            // A multiplier of -1 flips the axis for reverse moves.
            int _reverse = reverse ? -1 : 1;
            // Paths through the moving nodes are cleared before they move and rebaked only after
            // they settle.
            WELVEREX_PathAPI.ClearPath(nodeObjectToBakeList.ToArray());

            float _transpositionGoal = Mathf.Abs(transposition);
            Vector3 _axis = Vector3.up;
            Vector3 _initPosition = transform.position;
            switch (direction)
            {
                case TRANSPOSE_DIRECTION.VERTICAL:
                    // The axis combines the sign of transposition with reverse; transposition -2
                    // moved in reverse gives up * -1 * -1 = up, with length 2.
                    _axis = Vector3.up * Mathf.Sign(transposition) * _reverse;
                    break;
                case TRANSPOSE_DIRECTION.HORIZONTAL_X:
                    _axis = Vector3.right * Mathf.Sign(transposition) * _reverse;
                    break;
                case TRANSPOSE_DIRECTION.HORIZONTAL_Z:
                    _axis = Vector3.forward * Mathf.Sign(transposition) * _reverse;
                    break;
            }
            // Speed in units per second; 2 units over 1 s moves 2 * deltaTime each frame.
            float _transpositionStep = _transpositionGoal / transposeDuration;
            float _transpositionCounter = 0;
            bool _transpose = true;
            while (_transpose)
            {
                _transpositionCounter += _transpositionStep * Time.deltaTime;
                // A step that would pass the goal is not applied; the snap after the loop closes
                // the remaining gap.
                if (_transpositionCounter > _transpositionGoal)
                {
                    _transpose = false;
                }
                else
                {
                    transform.Translate(_axis * _transpositionStep * Time.deltaTime, Space.World);
                }
                // A block breaks out with _transpose still true, which is what lets the rollback
                // loop run.
                if (hasBlocked)
                {
                    break;
                }
                yield return null;
            }
            if (hasBlocked)
            {
                // Rolls back exactly the distance already covered, at the same speed.
                float _reverseTranspositionGoal = _transpositionCounter;
                // A goal of 0 makes the final snap return to the start position.
                _transpositionGoal = 0;
                _transpositionCounter = 0;
                while (_transpose)
                {
                    _transpositionCounter += _transpositionStep * Time.deltaTime;
                    if (_transpositionCounter > _reverseTranspositionGoal)
                    {
                        _transpose = false;
                    }
                    else
                    {
                        transform.Translate(_axis * -1 * _transpositionStep * Time.deltaTime, Space.World);
                    }
                    yield return null;
                }
            }
            // The snap removes drift from frame steps: a finished move ends at start +
            // axis*distance, and a blocked move ends at start.
            transform.position = _initPosition + _axis * _transpositionGoal;
            WELVEREX_PathAPI.BakePath(nodeObjectToBakeList.ToArray());
            // One frame passes after baking before the flags clear and the ghosts stop checking.
            yield return null;
            isChecking = false;
            inProgress = false;
            behaveIsDone = true;
        }
    }
}
