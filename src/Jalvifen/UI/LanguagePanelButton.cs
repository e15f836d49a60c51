/*
 * Posts the message that opens the language panel when the button is clicked.
 */
using Prime31.MessageKit;

namespace Jalvifen.UI
{
  public class LanguagePanelButton : ButtonManager
  {
    protected override void OnClick()
    {
      MessageKit.post(MessageType.OpenLanguagePanel);
    }
  }
}
