using Prime31.MessageKit;
using Jalvifen.Events;

namespace Jalvifen.UI
{
  public class LanguagePanelButton : ButtonManager
  {
    protected override void OnClick()
    {
      MessageKit.post(MessageId.SelectLanguagePanelWasClicked);
    }
  }
}
