using UnityEngine;

/// <summary>
/// Achievements and scores go to Game Center through Unity's Social.
/// </summary>
public class GameEngineGameCenter
{
    public static readonly GameEngineGameCenter Instance = new GameEngineGameCenter();

    public void UnlockAchievement(string achievementId)
    {
        Social.ReportProgress(achievementId, 100.0, success => { });
    }

    public void SubmitScore(int score, string leaderboardId)
    {
        Social.ReportScore(score, leaderboardId, success => { });
    }
}
