/*
 * Places one of three action indicators (go, get/set and move) at a node's indicator position. A
 * hint message picks the indicator by action type, and hint-completed or hint-end messages hide
 * them all. The static entry points send calls to the most recently awakened instance. Every show
 * first hides all indicators, so at most one is visible.
 */
using Prime31.MessageKit;
using Jalvifen.HintSystem;
using static Jalvifen.HintSystem.ActionList;
using UnityEngine;

namespace Jalvifen.UI
{
  public class PlayerActionIndicatorUi : MonoBehaviour
  {
    [SerializeField] Canvas m_GoCanvas;
    [SerializeField] Canvas m_GetSetCanvas;
    [SerializeField] GameObject m_MoveGameObject;
    [SerializeField] Canvas m_MoveInactiveCanvas;
    
    /// <summary>
    /// Set by the most recent Awake. While it is null, the static methods return and do nothing.
    /// </summary>
    static PlayerActionIndicatorUi s_Instance;

    void Awake()
    {
      s_Instance = this;
      HideAll();
      
      // Action here is the hint system's nested type, brought in by the using static directive,
      // and not System.Action.
      MessageKit<Action>.addObserver(MessageType.Hint, ProcessShowIndicator);
      MessageKit.addObserver(MessageType.HintActionCompleted, HideAll);
      MessageKit.addObserver(MessageType.HintEnd, HideAll);
    }

    void OnDestroy()
    {
      MessageKit<Action>.removeObserver(MessageType.Hint, ProcessShowIndicator);
      MessageKit.removeObserver(MessageType.HintActionCompleted, HideAll);
      MessageKit.removeObserver(MessageType.HintEnd, HideAll);
    }

    void ProcessShowIndicator(Action action)
    {
      var nodeObject = WELVEREX_NodeObject.GetNodeWithId(action.NodeId);
      
      // An id with no matching node hides everything instead of leaving an old indicator on
      // screen.
      if (nodeObject == null)
      {
        HideAll();
        return;
      }
      
      // Getting and applying an attribute share one indicator. An action type with no case leaves
      // the indicators unchanged, because nothing is hidden before the switch.
      switch (action.Type)
      {
        case ActionType.GoToNode:
          ShowGoIndicatorInternal(nodeObject);
          break;
        case ActionType.ApplyAttributeToNode:
        case ActionType.GetAttributeFromNode:
          ShowGetSetIndicatorInternal(nodeObject);
          break;
        case ActionType.TriggerNodeWithAttribute:
          ShowMoveIndicatorInternal(nodeObject);
          break;
      }
    }
    
    public static void ShowGoIndicator(WELVEREX_NodeObject node)
    {
      if (s_Instance == null)
      {
        return;
      }
      
      s_Instance.ShowGoIndicatorInternal(node);
    }

    public static void ShowGetSetIndicator(WELVEREX_NodeObject node)
    {
      if (s_Instance == null)
      {
        return;
      }

      s_Instance.ShowGetSetIndicatorInternal(node);
    }

    public static void ShowMoveIndicator(WELVEREX_NodeObject node)
    {
      if (s_Instance == null)
      {
        return;
      }

      s_Instance.ShowMoveIndicatorInternal(node);
    }

    public static void HideIndicator()
    {
      if (s_Instance == null)
      {
        return;
      }

      s_Instance.HideAll();
    }

    /// <summary>
    /// Every show method calls this first, which is what keeps at most one indicator visible.
    /// </summary>
    void HideAll()
    {
      m_GoCanvas.enabled = false;
      m_GetSetCanvas.enabled = false;
      m_MoveGameObject.SetActive(false);
    }

    void ShowGoIndicatorInternal(WELVEREX_NodeObject node)
    {
      // Hiding comes before the null check, so passing a null node still clears the indicators.
      HideAll();

      if (node == null)
      {
        return;
      }
      
      transform.position = node.IndicatorPosition();
      m_GoCanvas.enabled = true;
    }

    void ShowGetSetIndicatorInternal(WELVEREX_NodeObject node)
    {
      HideAll();
      
      if (node == null)
      {
        return;
      }
      
      transform.position = node.IndicatorPosition();
      m_GetSetCanvas.enabled = true;
    }

    void ShowMoveIndicatorInternal(WELVEREX_NodeObject node)
    {
      // The move indicator is a GameObject that is activated, not a canvas that is enabled.
      HideAll();
      
      if (node == null)
      {
        return;
      }
      
      transform.position = node.IndicatorPosition();

      m_MoveGameObject.SetActive(true);
    }
  }
}
