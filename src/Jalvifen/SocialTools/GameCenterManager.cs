/*
 * Static front for the game service that forwards calls to the assigned IGameCenterManager, but
 * only after Init. Assign manager and subscribe onAuthenticated before Init, because Init attaches
 * only the handlers present at that moment; calls made earlier are dropped.
 */
using System;
using Jalvifen.LevelManagment;

namespace Jalvifen.SocialTools
{
	public static class GameCenterManager
	{
		private static bool s_IsInitialised;

		public static IGameCenterManager manager { get; set; }

		public static event Action onAuthenticated;
		
		public static void Init()
		{
			manager.onAuthenticated += onAuthenticated;
			manager.Init();
			s_IsInitialised = true;
		}

		public static void ResetAllAchievements()
		{
			if (s_IsInitialised)
				manager.ResetAllAchievements();
		}

		public static void CompleteAchievement(Achievement achievement)
		{
			if (s_IsInitialised)
				manager.CompleteAchievement(achievement);
		}

		public static void ReportTotalBestScore(long score)
		{
			if (s_IsInitialised)
				manager.ReportTotalBestScore(score);
		}
	}
}
