/*
 * Scene component whose Start hands the Social-based service to GameCenterManager and initialises it.
 */
using UnityEngine;

namespace Jalvifen.SocialTools
{
	public class GameCenterInitialisaiton : MonoBehaviour 
	{
		private void Start()
		{
			GameCenterManager.manager = new SocialGameCenterManager();
			GameCenterManager.Init();
		}
	}
}
