/// <summary>
/// Where the player is in the program.
/// </summary>
public class GameEngine
{
    public static GameEngine Instance;

    public string location;

    public static void Initialize()
    {
        if(Instance == null)
        {
            Instance = new GameEngine();
        }
    }
}
