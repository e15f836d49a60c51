/*
 * Runs a hold-to-confirm panel that resets all progress. Open sets the fill to zero and the state
 * to Waiting. Each Update then fills while the hold element is pressed and drains while it is not,
 * changing by deltaTime times m_Speed. The fill must pass 1 to reach Final, which resets progress,
 * fires a haptic and loads the main menu. For example, with m_Speed 0.5, a hold of just over two
 * seconds is needed.
 */
using Prime31.MessageKit;
using Jalvifen.Framework;
using UnityEngine;
using UnityEngine.UI;

namespace Jalvifen.UI
{
  public class ResetProgressPanel : MonoBehaviour
  {
    enum State
    {
      Idle,
      Waiting,
      Filling,
      Final
    }

    [SerializeField] Canvas m_Canvas;
    [SerializeField] Image m_ProgressFillImage;
    [SerializeField] HoldUIElement m_ResetHoldElement;
    [SerializeField] Button m_CloseButton;
    [SerializeField] float m_Speed;
    [SerializeField] GenericMenuAnimatorUi m_MenuAnimatorUi;

    /// <summary>
    /// Hold progress, where 1 means complete. One frame's step can overshoot either end, for
    /// example 0.98 + 0.05 = 1.03, and UpdateFill clamps only the value shown on the image.
    /// </summary>
    float m_FillAmount;
    State m_State;

    void Awake()
    {
      MessageKit.addObserver(MessageType.OpenResetProgressPanel, Open);
      m_CloseButton.onClick.AddListener(OnCloseButton);
      
      m_State = State.Idle;
      
      m_ResetHoldElement.onPointerDownBegin += OnPointerDownBegin;
    }
    
    void OnDestroy()
    {
      MessageKit.removeObserver(MessageType.OpenResetProgressPanel, Open);
      
      m_ResetHoldElement.onPointerDownBegin -= OnPointerDownBegin;
    }

    void OnPointerDownBegin()
    {
      // A light haptic fires once at the start of each hold, through the hold element's callback.
      iOSHapticPlugin.iOSHapticFeedback.Instance.Trigger(iOSHapticPlugin.iOSHapticFeedback.iOSFeedbackType.ImpactLight);
    }

    void Open()
    {
      Init();
      m_MenuAnimatorUi.Open();
    }

    void OnCloseButton()
    {
      Close();
    }
    
    void Close()
    {
      m_MenuAnimatorUi.Close();
      // In Idle, Update returns early, so nothing fills or drains while the panel is closed.
      m_State = State.Idle;
    }

    void Init()
    {
      m_FillAmount = 0f;
      // Waiting makes Update start running the fill logic.
      m_State = State.Waiting;
      UpdateFill();
    }

    void WaitingState()
    {
      if (m_FillAmount > 0f)
      {
        m_FillAmount -= Time.deltaTime * m_Speed;
      }
    }

    void FillingState()
    {
      if (m_FillAmount < 1f)
      {
        m_FillAmount += Time.deltaTime * m_Speed;
      }

      // The amount must go strictly above 1, and this fires only on the frame where it first does.
      if (m_FillAmount > 1f)
      {
        m_State = State.Final;
        FinalState();
      }
    }
    
    void FinalState()
    {
      Engine.ResetProgress();
      iOSHapticPlugin.iOSHapticFeedback.Instance.Trigger(iOSHapticPlugin.iOSHapticFeedback.iOSFeedbackType.Success);
      this.GoToMainMenu(showGroupLevel: false);
    }
    
    void UpdateFill()
    {
      if (m_FillAmount < 0)
      {
        m_ProgressFillImage.fillAmount = 0;
        return;
      }

      if (m_FillAmount > 1)
      {
        m_ProgressFillImage.fillAmount = 1;
        return;
      }
      
      m_ProgressFillImage.fillAmount = m_FillAmount;
    }

    void Update()
    {
      // Stopping in Final makes the reset and the scene change happen once.
      if (m_State == State.Final || m_State == State.Idle)
      {
        return;
      }
      
      // The state is worked out again every frame from the pointer, so letting go at once switches
      // back to draining.
      if (m_ResetHoldElement.isPointerDown)
      {
        m_State = State.Filling;
      }
      else
      {
        m_State = State.Waiting;
      }

      switch (m_State)
      {
        case State.Waiting:
          WaitingState();
          break;
        case State.Filling:
          FillingState();
          break;
      }
      
      UpdateFill();
    }
  }
}
