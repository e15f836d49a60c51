/*
 * Once the player agent rises above this object, posts message 6001 with the current level and
 * deactivates itself; if the level already has its achievement, it is deactivated at Start
 * instead.
 */
using Prime31.MessageKit;
using UnityEngine;

namespace Jalvifen.SocialTools
{
	public class ClimberAchievementDetector : MonoBehaviour 
	{
		private void Start()
		{
			if (Framework.Engine.HasLevelAchievement(LevelManagment.LevelManager.CurrentLevel))
			{
				gameObject.SetActive(false);
			}
		}

		private void Update()
		{
			if (PlayerAgent.position.y > transform.position.y)
			{
				MessageKit<LevelManagment.Level>.post(MessageType.ClimbAchievement, LevelManagment.LevelManager.CurrentLevel);
				gameObject.SetActive(false);
			}
		}
	}
}
