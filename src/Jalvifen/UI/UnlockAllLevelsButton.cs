/*
 * On click, disables the button, unlocks every level through the engine and then returns to the
 * main menu.
 */
using Jalvifen.Framework;

namespace Jalvifen.UI
{
  public class UnlockAllLevelsButton : ButtonManager
  {
    /// <summary>
    /// Deactivates the object without calling the base Awake, so the button stays hidden unless
    /// something else activates it.
    /// </summary>
    protected override void Awake()
    {
      gameObject.SetActive(false);
    }

    protected override void OnClick()
    {
      m_Button.interactable = false;
      
      Engine.UnlockLevelsGodMode();
      
      this.GoToMainMenu(showGroupLevel: false);
    }
  }
}
