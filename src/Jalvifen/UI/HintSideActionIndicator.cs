/*
 * Indicator bound to one node: it shows when a hint action targets that node with any type other
 * than GoToNode and hides for every other action and at hint session start or end. Init binds the
 * id and subscribes, and OnDestroy unsubscribes.
 */
using Jalvifen.HintSystem;
using static Jalvifen.HintSystem.ActionList;
using Prime31.MessageKit;
using UnityEngine;

namespace Jalvifen.UI
{
	/// <summary>
	/// Displays a UI indicator on the side of the node that is indicated by a shuffle action.
	/// </summary>
	public class HintSideActionIndicator : MonoBehaviour
	{
		private int m_nodeId = -1;

		private GameObject m_indicator;

		public HintSideActionIndicator Init(WELVEREX_NodeObject node)
		{
			m_nodeId = node.Id;

			m_indicator = gameObject;
			hideIndicator();

			MessageKit<Action>.addObserver(MessageType.Hint, showIndicator);
			MessageKit.addObserver(MessageType.HintBegin, hideIndicator);
			MessageKit.addObserver(MessageType.HintEnd, hideIndicator);

			return this;
		}

		private void OnDestroy()
		{
			MessageKit<Action>.removeObserver(MessageType.Hint, showIndicator);
			MessageKit.removeObserver(MessageType.HintBegin, hideIndicator);
			MessageKit.removeObserver(MessageType.HintEnd, hideIndicator);
		}

		private void showIndicator(Action action)
		{
			// E.g. a non-GoToNode action for node 5 shows only the indicator initialised with node
			// 5; every other instance hides.
			if (action.NodeId != m_nodeId || action.Type == ActionType.GoToNode)
			{
				hideIndicator();
				return;
			}

			m_indicator.gameObject.SetActive(true);
		}

		private void hideIndicator()
		{
			m_indicator.gameObject.SetActive(false);
		}
	}
}
