// Stand-in for the leaderboard service: no service is reached. Each score submitted is printed and kept.
using System.Collections.Generic;
using UnityEngine;

public class PlayGamesScript
{
    public static Dictionary<string, long> scores = new Dictionary<string, long>();

    public static void AddScoreToLeaderboard(string leaderboardId, long score)
    {
        scores[leaderboardId] = score;
        Debug.Log("Leaderboard " + leaderboardId + ": " + score);
    }
}
