/*
 * Sends the player back to the main menu, with the level group not shown, on any frame in which
 * Escape is pressed.
 */
using Jalvifen.Framework;
using UnityEngine;

namespace Jalvifen.UI
{
  public class CreditsExitOnEsc : MonoBehaviour
  {
    void Update()
    {
      if (Input.GetKeyDown(KeyCode.Escape))
      {
        this.GoToMainMenu(showGroupLevel: false);
      }
    }
  }
}
