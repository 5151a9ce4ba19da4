// Stand-in for the Google Play games services plugin (GPSAndroid): sign-in, and leaderboards that
// keep each board's best score in memory.
using System.Collections.Generic;
using UnityEngine;

public static class GPSAndroid
{
    static bool signedIn;
    static readonly SortedDictionary<string, long> boards = new SortedDictionary<string, long>();

    public static void SignIn()
    {
        signedIn = true;
        Host.print("[Play Games] signed in");
    }

    public static bool IsSignedIn()
    {
        return signedIn;
    }

    public static void ReportScore(string leaderboardId, long score)
    {
        long best;
        if (!boards.TryGetValue(leaderboardId, out best) || score > best) boards[leaderboardId] = score;
    }

    public static void ShowLeaderboards()
    {
        Host.print("[Play Games] leaderboards:");
        foreach (KeyValuePair<string, long> board in boards) Host.print("  " + board.Key + ": " + board.Value);
    }
}
