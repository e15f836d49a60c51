/*
 * Opens and closes the language selection menu through its animator. Opening happens on the
 * OpenLanguagePanel message, and closing happens from the close button or from any language
 * button, each of which gets Close as its callback in Awake.
 */
using Prime31.MessageKit;
using UnityEngine;
using UnityEngine.UI;

namespace Jalvifen.UI
{
  public class SelectLanguagePanel : MonoBehaviour
  {
    [SerializeField] Button m_CloseButton;
    [SerializeField] GenericMenuAnimatorUi m_MenuAnimatorUi;
    [SerializeField] Transform m_LanguageButtonsContainer;
    
    void Awake()
    {
      MessageKit.addObserver(MessageType.OpenLanguagePanel, Open);
      m_CloseButton.onClick.AddListener(OnCloseButton);

      // Buttons are collected once, here. GetComponentsInChildren skips inactive children by
      // default, so a button that is inactive at this point gets no close callback.
      var buttons = m_LanguageButtonsContainer.GetComponentsInChildren<SelectLanguageButton>();

      foreach (var button in buttons)
      {
        button.Init(Close);
      }
    }

    void OnDestroy()
    {
      MessageKit.removeObserver(MessageType.OpenLanguagePanel, Open);
    }
    
    void Open()
    {
      m_MenuAnimatorUi.Open();
    }

    void OnCloseButton()
    {
      Close();
    }

    void Close()
    {
      m_MenuAnimatorUi.Close();
    }
  }
}
