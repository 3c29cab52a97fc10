/// <summary>
/// Storage keys, Game Center ids and the game's fixed numbers.
/// </summary>
public static class Defs
{
    public const string keyDifficulty = "difficulty";
    public const string keyNeedTutorial = "needTutorial";
    public const string keyGamesPlayed = "gamesPlayed";

    public const string achievementNewbie = "achievement.newbie";
    public const string achievementBeginner = "achievement.beginner";
    public const string achievementTalented = "achievement.talented";
    public const string achievementSkilled = "achievement.skilled";
    public const string achievementExperienced = "achievement.experienced";
    public const string achievementExpert = "achievement.expert";
    public const string achievementProfessional = "achievement.professional";

    public const string leaderboardEasy = "leaderboard.easy";
    public const string leaderboardMedium = "leaderboard.medium";
    public const string leaderboardHard = "leaderboard.hard";

    // How far ahead of the stomach the rope holder is placed, in meters.
    public const float ropeAttachDistanceX = 4.0f;

    public const float NO_VALUE = -1.0f;
}
