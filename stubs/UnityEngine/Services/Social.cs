// Stand-in for UnityEngine.Social (Unity engine): calls go to the installed platform; with none installed the user is not signed in and reports answer false.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Social
    {
        public static ISocialPlatform Active { get; set; }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (Active != null) Active.ReportProgress(achievementID, progress, callback);
            else if (callback != null) callback(false);
        }

        internal static void Reset()
        {
            Active = null;
        }
    }
}
