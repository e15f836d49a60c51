/*
 * Base class for one tutorial step. It hides itself at Start. When a TutorialManager calls Init,
 * it moves the player to its start node, shows itself, sizes the progress manager to
 * m_NumberOfStates and calls OnBegin. Subclasses run their own state machine inside the virtual
 * On* hooks. They call PrepareNextState for each step, which passes the manager a text key built
 * from m_TextTagPrefix and the index, and they call Complete at the end so the manager moves to
 * the next component.
 */
using UnityEngine;
using Prime31.MessageKit;
using Jalvifen.UI;

namespace Jalvifen.Tutorial
{
    public class TutorialComponent : MonoBehaviour
    {
        [SerializeField]
        private WELVEREX_NodeObject m_StartNode;

        [SerializeField]
        private string m_TextTagPrefix;

        [SerializeField]
        private int m_NumberOfStates;

        private TutorialManager m_Manager;

        private void Start()
        {
            // Components begin hidden. Only Init makes them active again.
            gameObject.SetActive( false );
            OnStart();
        }

        protected virtual void OnStart() { }

        protected string MessageText( int stateIndex )
        {
            // For example, prefix "TUT_A_" with stateIndex 1 gives "TUT_A_1".
            return string.Format( "{0}{1}", m_TextTagPrefix, stateIndex );
        }

        public void Init( TutorialManager manager, TutorialProgressManager progressManager )
        {
            m_Manager = manager;
            // The player is placed at m_StartNode before the object is activated and before
            // OnBegin runs.
            MessageKit<Transform>.post( MessageType.LocatePlayer, m_StartNode.transform );
            gameObject.SetActive( true );
            // The progress manager must be sized before OnBegin, because subclasses call
            // PrepareNextState from OnBegin.
            progressManager.Init( m_NumberOfStates );
            OnBegin();
        }

        public void Close()
        {
            gameObject.SetActive( false );
        }

        /// <summary>
        /// Requires a prior Init: m_Manager is assigned only there.
        /// </summary>
        public void Complete()
        {
            m_Manager.HideSwipeHelpAnimation();
            m_Manager.PrepareNextComponent();
        }

        public void PrepareNextState( int stateIndex )
        {
            m_Manager.PrepareNextState( MessageText( stateIndex ), stateIndex );
        }

        public void ShowGoIndicator( WELVEREX_NodeObject node )
        {
            // The three indicator helpers forward to PlayerActionIndicatorUi.
            // TutorialComponent_Attribute also passes null between steps.
            PlayerActionIndicatorUi.ShowGoIndicator( node );
        }

        public void ShowGetSetIndicator( WELVEREX_NodeObject node )
        {
            PlayerActionIndicatorUi.ShowGetSetIndicator( node );
        }

        public void ShowMoveIndicator( WELVEREX_NodeObject node )
        {
            PlayerActionIndicatorUi.ShowMoveIndicator( node );
        }

        public void ShowSwipeHelpAnimation()
        {
            m_Manager.ShowSwipeHelpAnimation();
        }

        public void HideSwipeHelpAnimation()
        {
            m_Manager.HideSwipeHelpAnimation();
        }

        /// <summary>
        /// The hooks are empty by default, so a subclass overrides only the events its steps react
        /// to.
        /// </summary>
        public virtual void OnBegin() { }

        public virtual void OnNextStateBegin() { }

        public virtual void OnPlayerArrived( WELVEREX_NodeObject nodeObject ) { }

        public virtual void OnTriggerNode( WELVEREX_NodeObject nodeObject ) { }

        public virtual void OnApplyAttribute( WELVEREX_NodeObject nodeObject ) { }

        public virtual void OnGetAttribute( WELVEREX_NodeObject nodeObject ) { }
    }
}
