/*
 * Moves the scene's single player object between nodes in response to MessageKit messages.
 * FollowPath starts FollowPathIEnumerator, which hops from node to node with
 * JumpToPositionIEnumerator; after each hop it posts an undo record, PlayerArrivedOnCube and a
 * jump count. A path that arrives mid-walk is kept in nextPath and planned again from the node
 * reached once the current hop ends. Teleport relocates the player, waits, hops forward and then
 * turns on gravity, which Update applies until a linecast lands on a node. Falling below
 * DeathZoneY instead flashes the overlay and posts an undo.
 */
using System.Collections;
using System.Collections.Generic;
using Prime31.MessageKit;
using Jalvifen;
using Jalvifen.Audio;
using Jalvifen.Framework;
using static Jalvifen.Framework.Engine;
using static Jalvifen.Framework.SolutionRecorder;
using UnityEngine;
using beyond.MathTools;
using Event = Jalvifen.Framework.SolutionRecorder.Event;
using EventType = Jalvifen.Framework.SolutionRecorder.EventType;

public class PlayerAgent : MonoBehaviour
{
    [SerializeField] private Animator playerAnimator;
    [SerializeField] private Animator m_playerUiAnimator;
    /// <summary>
    /// Animator parameter hashes are computed once. JUMP_ANIMATION_NAME must match the jump state's
    /// name on layer 0, because the hop wait loop checks for it.
    /// </summary>
    private static readonly int JUMP_TRIGGER_ANIMATOR_ID = Animator.StringToHash("JumpTrigger");
    private static readonly int POP_TRIGGER_ANIMATOR_ID = Animator.StringToHash("Pop");
    private const string JUMP_ANIMATION_NAME = "Player_Jump";

    #region Private Fields

    private bool _isMoving;
    /// <summary>
    /// Scratch hit result, reused by every getCurrentNode raycast.
    /// </summary>
    private RaycastHit hitInfoGetNode;
    /// <summary>
    /// nextPath holds a path queued during a walk, currentPath the path being walked, and
    /// currentPathTargetNode the index of the next hop target in currentPath.
    /// </summary>
    private List<WELVEREX_NodeObject> nextPath;
    private List<WELVEREX_NodeObject> currentPath;
    private int currentPathTargetNode;
    private TransformLerpAnimation lerpTransform;
    /// <summary>
    /// Stays true from Teleport until gravity lands the player or the death zone resets it, and it
    /// blocks FollowPath for that whole time.
    /// </summary>
    private bool teleportationInProgress = false;
    private bool gravityEnabled = false;
    /// <summary>
    /// Read at the top of each FollowPathIEnumerator loop pass, so a stop takes effect after the
    /// hop in flight.
    /// </summary>
    private bool toBeStopped = false;

    // PlayerAgent is inactive if main level camera is active
    bool inactive = false;
    #endregion

    #region Static Fields

    private static PlayerAgent instance;
    private const float EPSILON = 0.001f;

    #endregion

    #region Properties

    private bool isMoving
    {
        get { return _isMoving; }
        set
        {
            _isMoving = value;
            // The broadcast merges teleporting into the moving flag. Changing
            // teleportationInProgress alone posts nothing; a post happens only when isMoving is
            // assigned.
            MessageKit<bool>.post(MessageType.PlayerIsMoving, _isMoving || teleportationInProgress);
        }
    }

    #endregion

    /// <summary>
    /// Every static member reads the single instance and does nothing, or returns a default, when
    /// there is none.
    /// </summary>
    public static void PlayPopUiAnimation()
    {
        if (instance == null) return;
        instance.m_playerUiAnimator.SetTrigger(POP_TRIGGER_ANIMATOR_ID);
    }
    
    public static Vector3 position
    {
        get
        {
            return (instance == null) ? Vector3.zero : instance.transform.position;
        }
    }

    /// <summary>
    /// Runs a fresh downward raycast on every read.
    /// </summary>
    public static WELVEREX_NodeObject GetCurrentNode
    {
        get { return (instance == null) ? null : instance.getCurrentNode(); }
    }

    public static bool IsTeleporting
    {
        get { return (instance == null) ? false : instance.teleportationInProgress; }
    }

    public static bool IsMoving
    {
        get { return (instance == null) ? false : (instance.isMoving || instance.teleportationInProgress); }
    }


    private WELVEREX_NodeObject getCurrentNode()
    {
        // Casts 2 units down from half a unit above the player. With the player at y 1.0, it finds
        // node colliders between y 1.5 and y -0.5.
        if (Physics.Raycast(instance.transform.position + Vector3.up * 0.5f, Vector3.down, out hitInfoGetNode, 2, (int)Settings.Player.NodeLayerMask))
        {
            return hitInfoGetNode.transform.GetComponent<WELVEREX_NodeObject>();
        }

        return null;
    }
    #region FSM

    private enum PlayerState
    {
        Idle,
        Moving,
        Teleporting
    }

    private PlayerState playerState;

    private void changeState(PlayerState state)
    {
        switch (playerState)
        {
            case PlayerState.Idle:
                break;
            case PlayerState.Moving:
                break;
            case PlayerState.Teleporting:
                break;
            default:
                break;
        }
    }

    #endregion

    public static void Hide()
    {
        if (instance == null) return;
        // Deactivating the GameObject also stops any running coroutines on it.
        instance.gameObject.SetActive(false);
    }

    private void Awake()
    {
        // A second agent logs the error and returns before it subscribes to any message, so the
        // first instance keeps control.
        if (instance != null)
        {
            Debug.LogError("You can not have more than one PlayerAgent in one scene");
            return;
        }
        instance = this;

        MessageKit.addObserver(MessageType.CompleteLevel, setPlayerAgentInactive);
        MessageKit.addObserver(MessageType.StopFollowPath, StopFollowPath);
        MessageKit<List<WELVEREX_NodeObject>>.addObserver(MessageType.FollowPath, FollowPath);
        MessageKit<Transform>.addObserver(MessageType.LocatePlayer, Locate);
        MessageKit<Transform, float>.addObserver(MessageType.Teleport, Teleport);
        MessageKit<Event>.addObserver(MessageType.UndoEvent, OnUndoEvent);

        lerpTransform = GetComponent<TransformLerpAnimation>();

        playerState = PlayerState.Idle;


        // set the position on first node
        getCurrentNode();
        // The agent must start within raycast reach of a node; it is snapped onto that node,
        // raised by DistanceFromGround.
        transform.position = getCurrentNode().transform.position + Vector3.up * Settings.Player.DistanceFromGround;

    }

    IEnumerator Start()
    {
        // Waiting one frame means the first arrival is posted after the Start methods of objects
        // already in the scene have run.
        yield return null;
        MessageKit<WELVEREX_NodeObject>.post(MessageType.PlayerArrivedOnCube, getCurrentNode());
    }

    void OnDestroy()
    {
        MessageKit.removeObserver(MessageType.CompleteLevel, setPlayerAgentInactive);
        MessageKit.removeObserver(MessageType.StopFollowPath, StopFollowPath);
        MessageKit<List<WELVEREX_NodeObject>>.removeObserver(MessageType.FollowPath, FollowPath);
        MessageKit<Transform>.removeObserver(MessageType.LocatePlayer, Locate);
        MessageKit<Transform, float>.removeObserver(MessageType.Teleport, Teleport);
        MessageKit<Event>.removeObserver(MessageType.UndoEvent, OnUndoEvent);
    }

    /// <summary>
    /// Level is completed, PlayerAgent is hidden and level Camera is shown
    /// </summary>
    void setPlayerAgentInactive()
    {
        inactive = true;
    }

    void Update()
    {
        // Once the level is complete, gravity and death-zone checks stop; FollowPath also refuses
        // new paths.
        if (inactive) return;

        ApplyGravity();
        CheckDeathZone();
    }

    #region Location

    /// <summary>
    /// Used for undoing a teleport. isMoving goes true and then false in the same call, so both
    /// broadcasts go out within one frame.
    /// </summary>
    void Locate(WELVEREX_NodeObject node)
    {
        isMoving = true;
        lerpTransform.Locate(node.PlayerPosition);
        MessageKit<WELVEREX_NodeObject>.post(MessageType.PlayerArrivedOnCube, node);
        getCurrentNode();
        isMoving = false;
    }

    void Locate(Transform location)
    {
        StartCoroutine(LocateCoroutine(location));
    }

    /// <summary>
    /// Relocation waits until no hop or gravity fall has isMoving set.
    /// </summary>
    IEnumerator LocateCoroutine(Transform location)
    {
        while (isMoving) yield return null;

        lerpTransform.Locate(location, false);
        getCurrentNode();
    }

    void Teleport(Transform location, float waitDuration)
    {
        // The flag is raised at once, before the coroutine waits, so IsTeleporting and IsMoving
        // report true and FollowPath refuses paths right away.
        teleportationInProgress = true;
        StartCoroutine(TeleportCoroutine(location, waitDuration));
    }

    IEnumerator TeleportCoroutine(Transform location, float waitDuration)
    {
        while (isMoving) yield return null;

        lerpTransform.Locate(location, true);
        yield return null;
        
        yield return new WaitForSeconds(waitDuration);
        PlaySoundFx(false);
        // Hops one unit along the target's forward from the relocated position. The gravity turned
        // on next then drops the player onto whatever node lies below.
        yield return StartCoroutine(JumpToPositionIEnumerator(transform.position + location.forward, Settings.Player.InitMoveDuration));

        gravityEnabled = true;

    }

    #endregion

    #region Undo

    void OnUndoEvent(Event _event)
    {

        // Only Jump events are handled. A teleport is undone by relocating at once, and any other
        // jump is undone by animating a hop back at the current move speed.
        if(_event.type==EventType.Jump)
        {
            PlaySoundFx(true);
            if (_event.isTeleport)
            {
                Locate(_event.nodeId.GetNodeById());
                return;
            }

            float time;

            if (PlayerInventory.HasAttribute)
            {
                time = Settings.Player.AttributeMoveDuration;
            }
            else
            {
                time = Settings.Player.InitMoveDuration;
            }

            // Raised before the hop so that waiting Locate and Teleport coroutines hold off until
            // OnUndoEventCoroutine clears it.
            isMoving = true;
            StartCoroutine(OnUndoEventCoroutine(_event.nodeId.GetNodeById(),time));
        }
    }
    #endregion

    IEnumerator OnUndoEventCoroutine(WELVEREX_NodeObject targetNode, float duration)
    {
        yield return StartCoroutine(JumpToPositionIEnumerator(targetNode.PlayerPosition, duration));
        MessageKit<WELVEREX_NodeObject>.post(MessageType.PlayerArrivedOnCube, targetNode);
        isMoving = false;
    }

    
    private void PlaySoundFx(bool isUndo)
    {
        if (isUndo)
        {
            SoundFxEvent soundFx = PlayerInventory.HasAttribute
                ? SoundFxEvent.UndoJumpWithColor
                : SoundFxEvent.UndoJump;

            this.PlaySoundFx(soundFx);            
        }
        else
        {
            SoundFxEvent soundFx = PlayerInventory.HasAttribute
                ? SoundFxEvent.JumpWithColor
                : SoundFxEvent.Jump;

            this.PlaySoundFx(soundFx); 
        }
    }
    
    /// <summary>
    /// Animator speed is set to 1/duration: with duration 0.25 the speed is 4, so a 1 s jump clip
    /// plays in 0.25 s. The target is raised by DistanceFromGround, and the coroutine ends only
    /// once both the lerp has stopped and layer 0 has left the jump state.
    /// </summary>
    private IEnumerator JumpToPositionIEnumerator(Vector3 towardPosition, float duration)
    {
        // Animator adjust
        playerAnimator.speed = 1f / duration;
        playerAnimator.SetTrigger(JUMP_TRIGGER_ANIMATOR_ID);

        // Move to position
        lerpTransform.Lerp(transform.position, towardPosition + Vector3.up * Settings.Player.DistanceFromGround, duration);
        // Wait for both finish
        while (lerpTransform.isAnimate || playerAnimator.GetCurrentAnimatorStateInfo(0).IsName(JUMP_ANIMATION_NAME)) yield return null;
    }

    #region Path

    void StopFollowPath()
    {
        // The hop in flight still finishes. Clearing nextPath stops the walk from being planned
        // again after it.
        toBeStopped = true;
        nextPath = null;
    }

    void FollowPath(List<WELVEREX_NodeObject> path)
    {
        FollowPath(path, Settings.Player.InitMoveDuration);
    }

    void FollowPath(List<WELVEREX_NodeObject> path, float initMoveDuration)
    {
        // player agent not available
        if (inactive) return;
        // empty path, nothing to do here
        if (path == null) return;
        if (path.Count == 0) return;

        // during gravity we can not do following path
        if (gravityEnabled || teleportationInProgress) return;

        // set the target path
        nextPath = path;

        // While moving, the new path only replaces nextPath. The running coroutine sees it at the
        // next loop test, breaks, and plans a path to its last node.
        if (isMoving)
        {
            // not allowed when path is changed on agent without clicking on path 
        }
        else
        {
            // start moving along to new path
            currentPath = nextPath;
            nextPath = null;

            currentPathTargetNode = 0;
            this.toBeStopped = false;
            isMoving = true;

            //log target node id to autogenerate solution in WELVEREX_LiveSolution.cs
            MessageKit<WELVEREX_NodeObject>.post(MessageType.OnStartFollowingPath, path[path.Count - 1]);
            StartCoroutine(FollowPathIEnumerator());
        }
    }

    bool IsAligned(WELVEREX_NodeObject nodeA, WELVEREX_NodeObject nodeB, WELVEREX_NodeObject nodeC)
    {
        if (!MathExtension.IsEqual(nodeA.PlayerPosition.y, nodeB.PlayerPosition.y, EPSILON)) return false;
        if (!MathExtension.IsEqual(nodeB.PlayerPosition.y, nodeC.PlayerPosition.y, EPSILON)) return false;

        if (MathExtension.IsEqual(nodeA.PlayerPosition.x, nodeB.PlayerPosition.x, EPSILON) && MathExtension.IsEqual(nodeB.PlayerPosition.x, nodeC.PlayerPosition.x, EPSILON)) return true;
        if (MathExtension.IsEqual(nodeA.PlayerPosition.z, nodeB.PlayerPosition.z, EPSILON) && MathExtension.IsEqual(nodeB.PlayerPosition.z, nodeC.PlayerPosition.z, EPSILON)) return true;

        return false;
    }

    #endregion

    #region Agent Movement

    /// <summary>
    /// Moves player agent from node to node in neighbourhood
    /// </summary>
    /// <returns></returns>
    IEnumerator FollowPathIEnumerator()
    {
        // Each undo record logs the node being left. The first one is the node under the player
        // when the walk starts.
        WELVEREX_NodeObject prevNode = getCurrentNode();
        WELVEREX_NodeObject nextNode = null;

        // player move to target nodes, break loop if there is new path to follow or stop following path detected
        while (currentPathTargetNode < currentPath.Count && toBeStopped == false)
        {
            // if new path to follow is detected
            if (nextPath != null) break;

            // The duration is read again for every hop, so gaining an attribute mid-walk changes
            // the speed from the next hop on.
            float time = PlayerInventory.HasAttribute ? Settings.Player.AttributeMoveDuration : Settings.Player.InitMoveDuration;

            nextNode = currentPath[currentPathTargetNode];
            PlaySoundFx(false);
            // Wait until current movement is over and move again
            yield return StartCoroutine(JumpToPositionIEnumerator(nextNode.PlayerPosition, time));
                
            // Log event
            MessageKit<int, bool>.post(MessageType.RecordUndoPathEvent, prevNode.Id, IsTeleporting);

            // post current node to update neighbours visibility (prev node can be delocated now)
            prevNode = nextNode;
            MessageKit<WELVEREX_NodeObject>.post(MessageType.PlayerArrivedOnCube, nextNode);
            MessageKit.post(MessageType.PlayerCountJump);
            ++currentPathTargetNode;
        }

        // finish following path
        isMoving = false;

        // recalculate path if target param is changed
        if (nextPath != null)
        {
            // safety is better than program error (nextPath goes negative, path contains only start node)
            if (nextPath.Count-1 < 0)
            {
                Debug.LogWarningFormat("nextPath.Count - 1 = {0}", nextPath.Count - 1);
            }
            else
                if (WELVEREX_Pathfinding.FindPath(getCurrentNode(), nextPath[nextPath.Count - 1]))
            {
                // Plans from the node actually reached to the queued path's last node. isMoving is
                // already false, so FollowPath starts a new walk at once; if FindPath fails, the
                // player stays where it is.
                FollowPath(WELVEREX_Pathfinding.GetPath());
            }
        }

        // Notify we after moving
        MessageKit<WELVEREX_NodeObject>.post(MessageType.OnCompleteFollowingPath, nextNode);
        
        // Log
        MessageKit.post(MessageType.HintActionCompleted);
    }

    #endregion

    #region Gravity move

    /// <summary>
    /// Node player moving on is missing, we must apply gravity
    /// </summary>
    private void ApplyGravity()
    {
        if (!gravityEnabled) return;

        // While falling, this assigns isMoving every frame, so PlayerIsMoving is posted every
        // frame.
        isMoving = true;

        // The fall has a constant speed of GravityAcceleration units per second. At 10 units per
        // second and 0.02 s per frame, the player drops 0.2 units in that frame.
        nextPosition = transform.position + Vector3.down * Settings.Player.GravityAcceleration * Time.deltaTime;

        // we hit some node, stop gravity
        if (Physics.Linecast(transform.position, nextPosition, out hitInfoGravity, (int)Settings.Player.NodeLayerMask))
        {
            // On a hit, the player first snaps to the hit object's position, and then to
            // PlayerPosition if that object is a node.
            nextPosition = hitInfoGravity.transform.position;
            gravityEnabled = false;
            teleportationInProgress = false;
            isMoving = false;

            WELVEREX_NodeObject node = hitInfoGravity.transform.GetComponent<WELVEREX_NodeObject>();

            if ( node != null )
            {
                nextPosition = node.PlayerPosition;
                MessageKit<WELVEREX_NodeObject>.post(MessageType.PlayerArrivedOnCube, node);
            }
        }
        transform.position = nextPosition;
    }

    /// <summary>
    /// Player can't fall deeper then floor height
    /// </summary>
    private void CheckDeathZone()
    {
        // If the player fell through the floor, restart the level.
        if (transform.position.y < Settings.Player.DeathZoneY)
        {
            // These posts repeat on every Update while the player is below DeathZoneY, so
            // observers of UndoEvent must move it back up.
            MessageKit<float>.post(MessageType.FlashUi, 0.5f);
            
            isMoving = false;
            teleportationInProgress = false;
            gravityEnabled = false;
            MessageKit.post(MessageType.UndoEvent);
            MessageKit.post(MessageType.OnDeathZone);
        }
    }

    /// <summary>
    /// Scratch state used only by ApplyGravity.
    /// </summary>
    private RaycastHit hitInfoGravity;
    private Vector3 nextPosition;

    #endregion
}
