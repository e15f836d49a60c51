// Stand-in for Unity's Social API (UnityEngine.Social, UnityEngine.SocialPlatforms): no sign-in service exists here;
// the local user answers as a local user would (Authenticate calls back true, then authenticated is true), and each
// request to show the achievements is counted so that results can be read.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }

        void Authenticate(Action<bool> callback);
    }

    internal sealed class LocalUser : ILocalUser
    {
        public bool authenticated { get; private set; }

        public void Authenticate(Action<bool> callback)
        {
            authenticated = true;
            callback?.Invoke(true);
        }
    }
}

namespace UnityEngine
{
    public static class Social
    {
        private static readonly ILocalUser s_LocalUser = new LocalUser();

        /// <summary>How many times the achievements UI was asked for (the stand-in's record).</summary>
        public static int AchievementsUIShown { get; private set; }

        public static ILocalUser localUser { get { return s_LocalUser; } }

        public static void ShowAchievementsUI() { AchievementsUIShown++; }
    }
}
