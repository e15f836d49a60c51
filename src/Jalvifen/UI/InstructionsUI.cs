using System;
using Prime31.MessageKit;
using Jalvifen.Framework;
using UnityEngine;
using WELVEREX.UI;

namespace Jalvifen.UI
{
  public class InstructionsUI : MonoBehaviour
  {
    public enum InstructionPanel
    {
      TapInstructions,
      DynamicCubeStates,
      Inventory
    }

    [SerializeField] Animator m_Animator;
    [SerializeField] DragSnapper m_dragSnapper;
    [SerializeField] SelectedItemIndicatorWithToggles m_selectedItemIndicatorWithToggles;

    private readonly int OPEN_BOOL_ANIM_PARAM_ID = Animator.StringToHash("OpenBool");

    void Awake()
    {
      // KEEP ALIVE ACROSS SCENES.
      DontDestroyOnLoad(gameObject);

      // INIT HELP PANEL SCROLLER AND ASSOCIATED UI.
      int numItems = Enum.GetNames(typeof(InstructionPanel)).Length;
      m_dragSnapper.Init(numItems);
      m_selectedItemIndicatorWithToggles.Init(numItems);

      // SET UP EVENTS.
      m_dragSnapper.onSnapToItemCompleted += m_selectedItemIndicatorWithToggles.SelectToggle;

      // SET UP POST AND SUBSCRIBE CALLBACKS
      MessageKit<InstructionPanel>.addObserver(MessageType.ShowInstructionsPanel, showInstructionPanel);
    }

    void OnDestroy()
    {
      m_dragSnapper.onSnapToItemCompleted -= m_selectedItemIndicatorWithToggles.SelectToggle;
      
      MessageKit<InstructionPanel>.removeObserver(MessageType.ShowInstructionsPanel, showInstructionPanel);
    }

    // SHOWS AN INSTRUCTION PANEL.
    private void showInstructionPanel(InstructionPanel panel)
    {
      // ANIMATION.
      m_Animator.SetBool(OPEN_BOOL_ANIM_PARAM_ID, true);

      // GO TO THE SELECTED PANEL.
      m_dragSnapper.ShowItem((int)panel);

      // PUSH MESSAGE FOR OTHERS TO KNOW.
      MessageKit<bool>.post(MessageType.ActivateCameraBlur, true);
    }

    // HIDE INSTRUCTION PANEL.
    public void HideInstructionPanel()
    {
      // ANIMATION.
      m_Animator.SetBool(OPEN_BOOL_ANIM_PARAM_ID, false);

      // PUSH MESSAGE FOR OTHERS TO KNOW.
      MessageKit<bool>.post(MessageType.ActivateCameraBlur, false);
    }
  }
}
