/*
 * Places a swipe indicator at a node and toggles its Show animator flag. The static methods
 * forward calls to the most recently awakened instance and do nothing while there is none.
 */
using UnityEngine;

namespace Jalvifen.UI
{
  public class SwipeIndicatorUi : MonoBehaviour
  {
    static SwipeIndicatorUi s_Instance;

    [SerializeField] Animator m_Animator;

    readonly int SHOW_PARAM_ANIM_ID = Animator.StringToHash("Show");

    void Awake()
    {
      s_Instance = this;
    }

    public static void ShowSwipeIndicator(WELVEREX_NodeObject node, float yOffset = 0)
    {
      if (s_Instance == null)
      {
        return;
      }

      s_Instance.ShowSwipeIndicatorInternal(node, yOffset);
    }

    public static void Hide()
    {
      if (s_Instance == null)
      {
        return;
      }

      s_Instance.HideInternal();
    }

    void ShowSwipeIndicatorInternal(WELVEREX_NodeObject node, float yOffset)
    {
      // A null node returns before anything changes, so the indicator keeps its current position
      // and visibility.
      if (node == null)
      {
        return;
      }

      // The offset runs along the indicator's own up axis, so a yOffset of 0.5 lifts it half a
      // unit along transform.up.
      transform.position = node.IndicatorPosition() + transform.up * yOffset;

      m_Animator.SetBool(SHOW_PARAM_ANIM_ID, true);
    }

    void HideInternal()
    {
      m_Animator.SetBool(SHOW_PARAM_ANIM_ID, false);
    }
  }
}
