using Jalvifen.HintSystem;
using Jalvifen.HintSystem.ActionList;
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

			MessageKit<Action>.addObserver(MessageId.HintActionBegin, showIndicator);
			MessageKit.addObserver(MessageId.BeginHintSession, hideIndicator);
			MessageKit.addObserver(MessageId.EndHintSession, hideIndicator);

			return this;
		}

		private void OnDestroy()
		{
			MessageKit<Action>.removeObserver(MessageId.HintActionBegin, showIndicator);
			MessageKit.removeObserver(MessageId.BeginHintSession, hideIndicator);
			MessageKit.removeObserver(MessageId.EndHintSession, hideIndicator);
		}

		private void showIndicator(Action action)
		{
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
