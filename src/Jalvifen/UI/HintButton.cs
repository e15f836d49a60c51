/*
 * Hint button that starts disabled; a click plays the UI sound and shows a popup with
 * beginHintSession as its callback, which posts HintBegin.
 */
using Jalvifen.HintSystem;
using Jalvifen.Audio;
using Jalvifen.Framework;
using Prime31.MessageKit;
using UnityEngine;
using UnityEngine.EventSystems;
using WELVEREX.PopUpUI;
using WELVEREX.TextDB;

namespace Jalvifen.UI
{
	/// <summary>
	/// Handles the hint button click in game.
	/// </summary>
	public class HintButton : MonoBehaviour, IPointerClickHandler
	{
		private void Awake()
		{
			// Disabled in Awake, so it takes no clicks until activated again.
			gameObject.SetActive(false);
		}

		public void OnPointerClick(PointerEventData eventData)
		{
			this.PlaySoundFx(SoundFxEvent.ButtonUi);
			new PopUpMessage(TextDatabaseManager.T("TXT_HINT_SYSTEM_INIT_MESSAGE"), null, beginHintSession).ShowMessage();
		}

		private void beginHintSession()
		{
			MessageKit.post(MessageType.HintBegin);
		}
	}
}
