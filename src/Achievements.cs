/*
 * Sets the named Steam achievement, then stores the stats so the change is kept.
 */
using Steamworks;

public static class Achievements
{
    public static void UnlockAchievement(string name)
    {
        SteamUserStats.SetAchievement(name);
        SteamUserStats.StoreStats();
    }
}
