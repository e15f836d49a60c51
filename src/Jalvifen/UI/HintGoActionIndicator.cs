/*
 * Marker placed over the node named by a GoToNode hint action. Any other hint action, and the
 * start or end of a hint session, hides it.
 */
using Jalvifen.HintSystem;
using static Jalvifen.HintSystem.ActionList;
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

			MessageKit<Action>.addObserver(MessageType.Hint, showIndicator);
			MessageKit.addObserver(MessageType.HintBegin, hideIndicator);
			MessageKit.addObserver(MessageType.HintEnd, hideIndicator);
		}

		private void OnDestroy()
		{
			MessageKit<Action>.removeObserver(MessageType.Hint, showIndicator);
			MessageKit.removeObserver(MessageType.HintBegin, hideIndicator);
			MessageKit.removeObserver(MessageType.HintEnd, hideIndicator);
		}

		private void showIndicator(Action action)
		{
			if (action.Type != ActionType.GoToNode)
			{
				hideIndicator();
				return;
			}

			// The node is looked up by id on each hint; an unknown id hides the marker rather than
			// leaving it at an old position.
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
