/*
 * Shows or hides one help panel item by setting its own GameObject active or inactive. Reveal
 * simply calls Show.
 */
using UnityEngine;

namespace Jalvifen.UI
{
  public class HelpPanelItem : MonoBehaviour
  {
    public void Reveal()
    {
      Show();
    }
    
    public void Hide()
    {
      gameObject.SetActive(false);
    }
    
    public void Show()
    {
      gameObject.SetActive(true);
    }
  }
}
