/// <summary>
/// Stored as an int; the value is also the index of the difficulty's image in StartMenu.
/// </summary>
public enum DifficultyLevel
{
    Easy = 0,
    Medium = 1,
    Hard = 2
}
