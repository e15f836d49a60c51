/*
 * Keeps an undo stack of player actions for the current level. The constructor subscribes to
 * MessageKit record messages that push Event entries. It also subscribes to the parameterless
 * UndoEvent message, whose handler pops the newest entry and re-posts it as a MessageKit<Event>
 * message for other code to reverse. Undoing a jump also takes one jump off the ScoreManager.
 * onUndoExistsChanged reports whether anything is left to undo. StartRecorder must run before any
 * record message arrives, since it creates the stack.
 */
using System;
using System.Collections.Generic;
using Prime31.MessageKit;
using UnityEngine;

namespace Jalvifen.Framework
{
    public class SolutionRecorder
    {
        /// <summary>
        /// A record of one undoable action; the setters are private, so values are fixed by the
        /// constructors.
        /// </summary>
        public struct Event
        {
            public EventType type { get; private set; }
            public int nodeId { get; private set; }
            public TransportationMechanismData transportationMechanismData { get; private set; }
            public bool isTeleport { get; private set; }

            /// <summary>
            /// create Jump or MoveCube event data
            /// </summary>
            /// <param name="type"> "Jump" or "MoveCube" </param>
            /// <param name="nodeId"> for Jump - it's prev node, for MoveCube - it's cube node id </param>
            public Event(EventType type, int nodeId)
            {
                // Each constructor assigns every property and stores a default
                // TransportationMechanismData where no data is given.
                this.type = type;
                this.nodeId = nodeId;
                this.transportationMechanismData = new TransportationMechanismData();
                this.isTeleport = false;
            }

            public Event(EventType type, int nodeId, bool isTeleport)
            {
                this.type = type;
                this.nodeId = nodeId;
                this.transportationMechanismData = new TransportationMechanismData();
                this.isTeleport = isTeleport;
            }

            /// <summary>
            /// create GetColor or SetColor event data
            /// </summary>
            /// <param name="type"> "GetColor" or "SetColor" </param>
            /// <param name="nodeId"> node id </param>
            /// <param name="tData"> get says weather color changed or not, set says the new color </param>
            public Event(EventType type, int nodeId, TransportationMechanismData tData)
            {
                this.type = type;
                this.nodeId = nodeId;
                this.transportationMechanismData = tData;
                this.isTeleport = false;
            }
        }

        public enum EventType
        {
            Jump,
            Teleport,
            MoveCube,
            SetColor,
            GetColor
        }


        /// <summary>
        /// Static, so every recorder instance shares the same subscribers. It is raised with true
        /// after each push, and with false when the stack is reset or emptied by an undo.
        /// </summary>
        public static event Action<bool> onUndoExistsChanged;

        private Stack<Event> m_EventList;
        private ScoreManager m_ScoreManager;

        public SolutionRecorder(ScoreManager scoreManager)
        {
            m_ScoreManager = scoreManager;
            MessageKit<int, TransportationMechanismData>.addObserver(MessageType.RecordUndoCubeMovementEvent, RecordUndoCubeMovementEvent);
            MessageKit<int, TransportationMechanismData>.addObserver(MessageType.RecordUndoGetColorEvent, RecordUndoGetColorEvent);
            MessageKit<int>.addObserver(MessageType.RecordUndoSetColorEvent, RecordUndoSetColorEvent);
            MessageKit<int, bool>.addObserver(MessageType.RecordUndoPathEvent, RecordJump);
            MessageKit.addObserver(MessageType.UndoEvent, UndoEvent);
        }

        /// <summary>
        /// Replaces the stack rather than clearing it, dropping all earlier entries, and tells
        /// listeners that nothing is undoable.
        /// </summary>
        public void StartRecorder()
        {
            m_EventList = new Stack<Event>();
            if (onUndoExistsChanged != null) {
                onUndoExistsChanged(false);
            }
        }

        /// <summary>
        /// The record handlers dereference m_EventList, so they need StartRecorder to have run
        /// first.
        /// </summary>
        void RecordJump(int prevNode, bool isTeleport)
        {
            m_EventList.Push(new Event(EventType.Jump, prevNode ,isTeleport));
            if (onUndoExistsChanged != null) {
                onUndoExistsChanged(true);
            }
        }

        void RecordUndoCubeMovementEvent(int nodeId, TransportationMechanismData data)
        {
            if (onUndoExistsChanged != null) {
                onUndoExistsChanged(true);
            }
            m_EventList.Push(new Event(EventType.MoveCube, nodeId, data));
        }

        /// <summary>
        /// Set-color entries use the two-argument constructor, so they carry only a default
        /// TransportationMechanismData.
        /// </summary>
        void RecordUndoSetColorEvent(int nodeId)
        {
            if (onUndoExistsChanged != null) {
                onUndoExistsChanged(true);
            }
            m_EventList.Push(new Event(EventType.SetColor, nodeId));
        }

        void RecordUndoGetColorEvent(int nodeId, TransportationMechanismData data)
        {
            if (onUndoExistsChanged != null) {
                onUndoExistsChanged(true);
            }
            m_EventList.Push(new Event(EventType.GetColor, nodeId, data));
        }

        /// <summary>
        /// An undo is refused while the player or a transportation mechanism is moving, and the
        /// entry stays on the stack for a later attempt.
        /// </summary>
        void UndoEvent()
        {
            if (m_EventList.Count == 0) {
                return;
            }

            if (PlayerAgent.IsMoving || TransportationMechanism.isInProgress) {
                return;
            }

            var ev = m_EventList.Pop();

            if (ev.type == EventType.Jump) {
                m_ScoreManager.RemoveJumps(1);
            }

            // MessageKit<Event> is a different closed generic type from the parameterless
            // MessageKit, so reusing the UndoEvent type here reaches the Event observers and does
            // not call this method again.
            MessageKit<Event>.post(MessageType.UndoEvent, ev);
            if (m_EventList.Count == 0 && onUndoExistsChanged != null) {
                onUndoExistsChanged(false);
            }
        }
    }
}
