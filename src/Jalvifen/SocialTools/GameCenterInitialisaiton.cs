/*
 * Scene component whose Start method has an empty body.
 */
using UnityEngine;

namespace Jalvifen.SocialTools
{
	public class GameCenterInitialisaiton : MonoBehaviour 
	{
		private void Start()
		{
		}
	}
}
