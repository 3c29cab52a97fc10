/// <summary>
/// State shared between the scenes.
/// </summary>
public class Global
{
    public static readonly Global Instance = new Global();

    public DifficultyLevel selectedDifficulty = DifficultyLevel.Medium;
}
