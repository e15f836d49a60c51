/*
 * Runs the help panel, which persists across scenes, in two modes. In normal mode, opening shows
 * every item and the Close button. In tutorial mode, started by TutorialBegin, items are revealed
 * one at a time by index and the Next button is shown. Revealing the last index moves the panel to
 * LastElement. The next Close then shows all items and moves to AllElements, and the Close after
 * that ends the tutorial and changes scene. Open registers Close with PanelManagerUI under the
 * helppanel key, and Close removes that entry.
 */
using Prime31.MessageKit;
using Jalvifen.Framework;
using UnityEngine;
using UnityEngine.UI;
using beyond.Inputs;

namespace Jalvifen.UI
{
  public class HelpPanel : MonoBehaviour
  {
    enum TutorialState
    {
      InProgress,
      LastElement,
      AllElements
    }
    
    [SerializeField] Canvas m_Canvas;
    [SerializeField] HelpPanelItem[] m_Items;
    [SerializeField] Button m_CloseButton;
    [SerializeField] Button m_NextButton;


    bool m_TutorialMode;
    TutorialState m_TutorialState;
    
    void Awake()
    {
      // m_TutorialMode is still false at this point, so Close only deactivates the canvas and the
      // panel starts hidden.
      Close();
      DontDestroyOnLoad(gameObject);
      m_CloseButton.onClick.AddListener(Close);
      // Both buttons call Close, and the tutorial state decides what Close does next.
      m_NextButton.onClick.AddListener(Close);
      
      MessageKit.addObserver(MessageType.TutorialBegin, PrepareForTutorial);
      MessageKit.addObserver(MessageType.TutorialEnd, ExitTutorial);
      
      MessageKit.addObserver(MessageType.ShowHelpPanel, Open);
      // One message id is registered twice: a plain post opens the panel with every item shown,
      // and a post that carries an int reveals only that item.
      MessageKit<int>.addObserver(MessageType.ShowHelpPanel, RevealItem);
      
      DeviceOrientationManager.onApplicationDeviceOrientationChanged += OnApplicationDeviceOrientationChanged;
    }
    
    void OnDestroy()
    {
      MessageKit.removeObserver(MessageType.TutorialBegin, PrepareForTutorial);
      MessageKit.removeObserver(MessageType.TutorialEnd, ExitTutorial);

      MessageKit.removeObserver(MessageType.ShowHelpPanel, Open);
      MessageKit<int>.removeObserver(MessageType.ShowHelpPanel, RevealItem);
      
      DeviceOrientationManager.onApplicationDeviceOrientationChanged -= OnApplicationDeviceOrientationChanged;
    }
    
    void OnApplicationDeviceOrientationChanged(DeviceOrientation orientation)
    {
    }
    
    /// <summary>
    /// Enters tutorial mode from the start of the sequence and hides every item, so later reveals
    /// show one item at a time.
    /// </summary>
    void PrepareForTutorial()
    {
      m_TutorialMode = true;
      m_TutorialState = TutorialState.InProgress;
      
      for (int i = 0; i < m_Items.Length; i++)
      {
        if (m_Items[i] != null)
        {
          m_Items[i].Hide();
        }
      }
    }
    
    void ExitTutorial()
    {
      m_TutorialMode = false;
    }
    
    void ShowAll()
    {
      for (int i = 0; i < m_Items.Length; i++)
      {
        if (m_Items[i] != null)
        {
          m_Items[i].Show();
        }
      }
    }
    
    void RevealItem(int index)
    {
      // A null slot leaves the panel exactly as it was.
      if (m_Items[index] == null)
      {
        return;
      }
      
      for (int i = 0; i < m_Items.Length; i++)
      {
        if (m_Items[i] != null)
        {
          m_Items[i].Hide();
        }
      }

      // Open runs after every item has been hidden. In tutorial mode it skips ShowAll, so the
      // revealed item is the only one visible.
      Open();
      
      m_Items[index].Reveal();

      // Revealing the final index, for example index 3 of four items, sets LastElement so that the
      // next Close shows every item instead of hiding the panel.
      if (index == m_Items.Length - 1)
      {
        m_TutorialState = TutorialState.LastElement;
      }
    }

    void Open()
    {
      if (!m_TutorialMode)
      {
        ShowAll();
      }
      
      // Exactly one button is visible: Close outside the tutorial, Next inside it.
      m_CloseButton.gameObject.SetActive(!m_TutorialMode);
      m_NextButton.gameObject.SetActive(m_TutorialMode);
      
      m_Canvas.gameObject.SetActive(true);
      
      // Registers Close as the exit action under the helppanel key, and Close removes that last
      // action again.
      PanelManagerUI.AddExitAction(Close, "helppanel");
    }

    public void Close()
    {
      PanelManagerUI.RemoveLastAction("helppanel");
      
      // Outside tutorial mode, or while the tutorial is still InProgress, only the canvas is
      // hidden below.
      if (m_TutorialMode)
      {
        if (m_TutorialState == TutorialState.LastElement)
        {
          PlayerAgent.Hide();
          ShowAll();
          m_TutorialState = TutorialState.AllElements;
          // Returning here skips the final SetActive(false), so the canvas stays open and now
          // shows every item.
          return;
        }
        else if (m_TutorialState == TutorialState.AllElements)
        {
          // On a first play the tutorial ends and the game goes to the main menu. Otherwise it
          // goes to the default load level.
          if (Engine.IsFirstTime)
          {
            MessageKit.post(MessageType.TutorialEnd);
            this.GoToMainMenu(showGroupLevel: false);
          }
          else
          {
            this.GoToLevel(Engine.Settings.Level.DefaultLoadLevel);
          }

          // Leaves tutorial mode and hides the canvas. The SetActive(false) after this block also
          // runs.
          m_TutorialMode = false;
          
          m_Canvas.gameObject.SetActive(false);
        }
      }
      
      m_Canvas.gameObject.SetActive(false);
    }
  }
}
