/*
 * Disables the button on click, then loads the tutorial level set in the engine settings, so
 * further clicks can't start the load again.
 */
using Jalvifen.Framework;

namespace Jalvifen.UI
{
  public class TutorialButton : ButtonManager
  {
    protected override void OnClick()
    {
      m_Button.interactable = false;
      
      this.GoToLevel(Engine.Settings.Level.TutorialLevel);
    }
  }
}
