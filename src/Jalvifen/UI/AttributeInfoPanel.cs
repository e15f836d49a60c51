/*
 * Panel listing an info item for every mechanism in the scene plus the exit. Start hides it and
 * spawns one item per TransportationMechanism found, each subscribing to onPanelShow. Show and
 * Hide toggle the animator's ShowBool and raise onPanelShow with true or false.
 */
using System;
using Jalvifen.Framework;
using UnityEngine;
using UnityEngine.UI;

namespace Jalvifen.UI
{
	public class AttributeInfoPanel : MonoBehaviour
	{
		private readonly int SHOW_PANEL_ANIM_ID = Animator.StringToHash("ShowBool");

		[SerializeField]
		private Image m_PanelBgImage;

		[SerializeField]
		private AttributeInfoItem itemTemplate;

		[SerializeField]
		private ExitInfoItem exitInfoItem;


		[SerializeField]
		private Transform container;

		[SerializeField]
		private Animator animator;
		
		public Action<bool> onPanelShow;

		private void Start ()
		{
			// Hide runs before the items are created, so its onPanelShow call reaches none of
			// them.
			Hide ();
			CreateUIItems (GameObject.FindObjectsOfType <TransportationMechanism> (), GameObject.FindObjectOfType <ExitLevel> ());
		}

		private void CreateUIItems (TransportationMechanism[] mechanismArray, ExitLevel exitLevelObject)
		{
			if (exitLevelObject != null) {
				exitInfoItem.Init (exitLevelObject);
			}

			if (mechanismArray != null)
			{
				for (int i = 0; i < mechanismArray.Length; i++)
				{
					Instantiate (itemTemplate, container).Init (mechanismArray[i], this);
				}
			}
		}

		public void Show ()
		{
			// Update background color
			m_PanelBgImage.color = LevelManagment.LevelManager.CurrentLevel.BackgroundColor ();

			animator.SetBool (SHOW_PANEL_ANIM_ID, true);
			onPanelShow?.Invoke (true);
		}

		public void Hide ()
		{
			onPanelShow?.Invoke (false);
			animator.SetBool (SHOW_PANEL_ANIM_ID, false);
		}
	}
}
