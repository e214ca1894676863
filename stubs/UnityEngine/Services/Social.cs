// Stand-in for UnityEngine.Social (Unity engine): calls go to the installed platform; with none installed the user is not signed in and reports answer false.
// The reports that reached a platform are recorded for the host (StandIn.Achievements).
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Social
    {
        internal static readonly List<(string id, double progress)> reported = new List<(string, double)>();

        public static ISocialPlatform Active { get; set; }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (Active != null)
            {
                reported.Add((achievementID, progress));
                Active.ReportProgress(achievementID, progress, callback);
            }
            else if (callback != null) callback(false);
        }

        internal static void Reset()
        {
            Active = null;
            reported.Clear();
        }
    }
}
