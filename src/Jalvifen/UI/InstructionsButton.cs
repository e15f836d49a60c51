/*
 * A left-button click plays the UI sound and posts a request for the tap-instructions panel; other
 * buttons are ignored.
 */
using Jalvifen.Audio;
using Jalvifen.Framework;
using Prime31.MessageKit;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Jalvifen.UI
{
	/// <summary>
	/// Instructions button in-game
	/// </summary>
	public class InstructionsButton : MonoBehaviour, IPointerClickHandler
	{
		public void OnPointerClick(PointerEventData eventData)
		{
			if (eventData.button == PointerEventData.InputButton.Left)
			{
				this.PlaySoundFx(SoundFxEvent.ButtonUi);
				MessageKit<InstructionsUI.InstructionPanel>.post(MessageType.ShowInstructionsPanel, InstructionsUI.InstructionPanel.TapInstructions);
			}
		}
	}
}
