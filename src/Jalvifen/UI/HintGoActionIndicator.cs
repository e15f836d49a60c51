using Jalvifen.HintSystem;
using Jalvifen.HintSystem.ActionList;
using Prime31.MessageKit;
using UnityEngine;

namespace Jalvifen.UI
{
	/// <summary>
	/// Displays world space indicator on top of the node that is indicated by a GO action.
	/// </summary>
	public class HintGoActionIndicator : MonoBehaviour
	{
		private GameObject goIndicator;

		private WELVEREX_NodeObject node;

		private void Awake()
		{
			goIndicator = gameObject;
			hideIndicator();

			MessageKit<Action>.addObserver(MessageId.HintActionBegin, showIndicator);
			MessageKit.addObserver(MessageId.BeginHintSession, hideIndicator);
			MessageKit.addObserver(MessageId.EndHintSession, hideIndicator);
		}

		private void OnDestroy()
		{
			MessageKit<Action>.removeObserver(MessageId.HintActionBegin, showIndicator);
			MessageKit.removeObserver(MessageId.BeginHintSession, hideIndicator);
			MessageKit.removeObserver(MessageId.EndHintSession, hideIndicator);
		}

		private void showIndicator(Action action)
		{
			if (action.Type != ActionType.GoToNode)
			{
				hideIndicator();
				return;
			}

			node = WELVEREX_NodeObject.GetNodeWithId(action.NodeId);

			if (node == null)
			{
				hideIndicator();
				return;
			}

			goIndicator.transform.position = node.IndicatorPosition();
			goIndicator.gameObject.SetActive(true);
		}

		private void hideIndicator()
		{
			goIndicator.gameObject.SetActive(false);
		}
	}
}
