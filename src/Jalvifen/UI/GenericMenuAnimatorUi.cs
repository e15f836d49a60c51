using UnityEngine;

namespace Jalvifen.UI
{
    /// <summary>
    /// This class has 2 goals:
    /// 1. provide methods to handle main menu visibility
    /// 2. provide exit actions for panel manager
    /// </summary>
    public class GenericMenuAnimatorUi : MonoBehaviour
    {
        private static readonly int STATUS_INT_PARAM_ID = Animator.StringToHash("Status");

        [SerializeField] private Animator m_Animator;
        [SerializeField] private string m_PanelId;

        public void Open()
        {
            m_Animator.SetInteger(STATUS_INT_PARAM_ID, GenericMenuAnimatorUi.STATUS_ID.OPEN);
            // For back button
            PanelManagerUI.AddExitAction(Close, m_PanelId);
        }
        
        public void OpenInstantly()
        {
            m_Animator.SetInteger(STATUS_INT_PARAM_ID, GenericMenuAnimatorUi.STATUS_ID.OPEN_INSTANTLY);
            // For back button
            PanelManagerUI.AddExitAction(Close, m_PanelId);
        }

        public void Close()
        {
            m_Animator.SetInteger(STATUS_INT_PARAM_ID, GenericMenuAnimatorUi.STATUS_ID.CLOSE);
            // For back button
            PanelManagerUI.RemoveLastAction(m_PanelId);
        }
        
        public static class STATUS_ID
        {
            public static int CLOSE = 0;
            public static int OPEN = 1;
            public static int OPEN_INSTANTLY = 2;
        }
    }
}
