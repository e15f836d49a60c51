/*
 * Listens for message 1004 carrying the node the player arrived on; when its Id matches a
 * configured node, posts message 6002 for the current level once and stops listening. No listener
 * is added if the level already has its achievement.
 */
using Prime31.MessageKit;
using UnityEngine;

namespace Jalvifen.SocialTools
{
	public class ExplorerAchievementDetector : MonoBehaviour 
	{
		[SerializeField] private WELVEREX_NodeObject[] m_Nodes;

		private void Awake()
		{
			if (Framework.Engine.HasLevelAchievement(LevelManagment.LevelManager.CurrentLevel))
				return;

			AddObservers();
		}

		private void OnDestroy()
		{
			RemoveObservers();
		}

		private void AddObservers()
		{
			MessageKit<WELVEREX_NodeObject>.addObserver(MessageType.PlayerArrivedOnCube, PlayerArrivedOnCube);
		}

		private void RemoveObservers()
		{
			MessageKit<WELVEREX_NodeObject>.removeObserver(MessageType.PlayerArrivedOnCube, PlayerArrivedOnCube);
		}

		private void PlayerArrivedOnCube(WELVEREX_NodeObject node)
		{
			for (int i = 0; i < m_Nodes.Length; i++)
			{
				if (m_Nodes[i].Id == node.Id)
				{
					MessageKit<LevelManagment.Level>.post(MessageType.ExploreAchievement, LevelManagment.LevelManager.CurrentLevel);
					RemoveObservers();
					return;
				}
			}
		}
	}
}
