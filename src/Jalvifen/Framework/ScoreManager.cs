/*
 * Tracks one level attempt between StartRecording and StopRecording. Jump and trigger counts come
 * from the Count and Remove calls, and a solution string is built from MessageKit messages the
 * constructor subscribes to. Recording calls are ignored while idle. The score properties compare
 * the counts with the level's minimums and scale them by multipliers and a difficulty factor from
 * Engine.Settings.
 */
using System.Collections.Generic;
using System.Text;
using Prime31.MessageKit;
using UnityEngine;

namespace Jalvifen.Framework
{
    public class ScoreManager
    {
        private float       currentStartTime;
        private ManagerState    managerState;

        // Set in StartRecording
        private Jalvifen.LevelManagment.Level m_currentLevel;
        /// <summary>
        /// Cap for solution recording: steps are appended only while CurrentJumps is at most this
        /// value.
        /// </summary>
        private int         m_CurrentLevelMinJumps;

        public int          CurrentJumps { get; private set; }
        public int          CurrentTriggers { get; private set; }
        public float        CurrentDuration { get; private set; }
        public string       CurrentSolution { get { return m_CurrentSolution.ToString(); } }

        /// <summary>
        /// Each step is written as an optional letter (T, S or G), then the node id and a
        /// semicolon; a trigger on node 12 followed by a path ending at node 5 gives T12;5;.
        /// </summary>
        private StringBuilder   m_CurrentSolution = new StringBuilder();

        enum ManagerState
        {
            Idle,
            Recording
        }
        /// <summary>
        /// Subscribes at construction, so messages arrive as soon as an instance exists, but
        /// RecordSolutionStep drops them unless recording.
        /// </summary>
        public ScoreManager()
        {
            MessageKit<List<WELVEREX_NodeObject>>.addObserver(MessageType.FollowPath, RecordFollowPath);

            MessageKit<WELVEREX_NodeObject>.addObserver(MessageType.TriggerNodeWithAttribute, RecordTriggerNode);
            MessageKit<WELVEREX_NodeObject>.addObserver(MessageType.ApplyAttributeToNode, RecordSetColor);
            MessageKit<WELVEREX_NodeObject>.addObserver(MessageType.GetAttributeFromNode, RecordGetColor);
        }

        /// <summary>
        /// Records only the path's final node; null or empty paths add nothing. Jumps are not
        /// counted here.
        /// </summary>
        public void RecordFollowPath(List<WELVEREX_NodeObject> nodeList)
        {
            if (nodeList == null) {
                return;
            }

            if (nodeList.Count == 0) {
                return;
            }

            RecordSolutionStep(nodeList[nodeList.Count - 1].Id);
        }

        public void RecordTriggerNode(WELVEREX_NodeObject node)
        {
            RecordSolutionStep(node.Id, "T");
        }

        public void RecordSetColor(WELVEREX_NodeObject node)
        {
            RecordSolutionStep(node.Id, "S");
        }

        public void RecordGetColor(WELVEREX_NodeObject node)
        {
            RecordSolutionStep(node.Id, "G");
        }

        /// <summary>
        /// CurrentJumps &lt; min + 1 means CurrentJumps &lt;= MinimumJumps: with a minimum of 3,
        /// steps are kept while the count is 0 to 3 and dropped from the fourth jump on.
        /// </summary>
        private void RecordSolutionStep(int nodeId, string prefix = null )
        {
            if (managerState != ManagerState.Recording) {
                return;
            }

            if (CurrentJumps < m_CurrentLevelMinJumps + 1) {
                if (prefix != null) {
                    m_CurrentSolution.Append(prefix);
                }

                m_CurrentSolution.Append(nodeId).Append(";");
            }
        }

        /// <summary>
        /// Resets the counts and the solution buffer. A null level is accepted, in which case the
        /// step cap is 0. CurrentDuration is not reset here; it changes only in StopRecording.
        /// </summary>
        public void StartRecording(LevelManagment.Level level)
        {
            CurrentJumps = 0;
            CurrentTriggers = 0;
            currentStartTime = Time.time;
            managerState = ManagerState.Recording;
            m_currentLevel = level;
            m_CurrentSolution.Length = 0;
            m_CurrentLevelMinJumps = level != null ? level.MinimumJumps : 0;
        }

        public void StopRecording()
        {
            managerState = ManagerState.Idle;
            CurrentDuration = Time.time - currentStartTime;
        }

        /// <summary>
        /// Posts the new count just as CountNewJump does.
        /// </summary>
        public void RemoveJumps(int jumps)
        {
            if (managerState != ManagerState.Recording) {
                return;
            }

            CurrentJumps -= jumps;

            MessageKit<int>.post(MessageType.OnJumpCountChanged, CurrentJumps);
        }

        public void CountNewJump()
        {
            if (managerState != ManagerState.Recording) {
                return;
            }

            CurrentJumps++;

            MessageKit<int>.post(MessageType.OnJumpCountChanged, CurrentJumps);
        }

        public void CountNewTrigger(WELVEREX_NodeObject node)
        {
            if (managerState != ManagerState.Recording) {
                return;
            }
            CurrentTriggers++;
        }

        /// <summary>
        /// Minimum over actual jumps: a minimum of 5 reached in 10 jumps gives 0.5. With zero
        /// jumps, the float division gives infinity, or NaN if the minimum is also zero.
        /// </summary>
        public float JumpsScoreNormalized {
            get {
                return (float) m_currentLevel.MinimumJumps / (float) CurrentJumps;
            }
        }

        /// <summary>
        /// A level with no required triggers scores 1, and using no triggers scores 0; otherwise 2
        /// required over 4 used gives 0.5.
        /// </summary>
        public float TriggersScoreNormalized {
            get {
                if (m_currentLevel.MinimumTriggers == 0) {
                    return 1f;
                }

                if (CurrentTriggers == 0) {
                    return 0f;
                }

                return (float) m_currentLevel.MinimumTriggers / (float) CurrentTriggers;
            }
        }

        public int JumpsScore {
            get {
                return Mathf.RoundToInt(JumpsScoreNormalized * Engine.Settings.Score.JumpsMultiplier);
            }
        }

        public int TriggersScore {
            get {
                return Mathf.RoundToInt(TriggersScoreNormalized * Engine.Settings.Score.TriggersMultiplier);
            }
        }

        public float DifficultyScore { 
            get {
                return getDifficultyScore(m_currentLevel);
            } 
        }

        /// <summary>
        /// Combines only the jump score with the difficulty factor: a JumpsScore of 500 and a
        /// factor of 1.5 give 750. TriggersScore is not included.
        /// </summary>
        public int CurrentScore {
            get {
                return Mathf.RoundToInt(JumpsScore * DifficultyScore);
            }
        }

        static float getDifficultyScore(LevelManagment.Level level)
        {
            
            return Engine.Settings.Score.GetDifficultyFactor(level.Difficulty);
        }

    }

}
