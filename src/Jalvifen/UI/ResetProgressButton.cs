/*
 * On click, plays the UI button sound and then posts the message that opens the reset-progress
 * panel.
 */
using Prime31.MessageKit;
using Jalvifen.Framework;
using Jalvifen.Audio;

namespace Jalvifen.UI
{
  public class ResetProgressButton : ButtonManager
  {
    protected override void OnClick()
    {
      this.PlaySoundFx(SoundFxEvent.ButtonUi);
      MessageKit.post(MessageType.OpenResetProgressPanel);
    }
  }
}
