// Stand-in for the Steamworks client library: no sign-in; achievements are kept in memory and logged.
using System.Collections.Generic;
using UnityEngine;

namespace Steamworks
{
    public static class SteamUserStats
    {
        internal static HashSet<string> achievements = new HashSet<string>();

        public static bool SetAchievement(string pchName)
        {
            achievements.Add(pchName);
            return true;
        }

        public static bool GetAchievement(string pchName, out bool pbAchieved)
        {
            pbAchieved = achievements.Contains(pchName);
            return true;
        }

        public static bool StoreStats()
        {
            Debug.Log("Steam achievements stored: " + string.Join(", ", achievements));
            return true;
        }
    }
}
