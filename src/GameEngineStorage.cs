/// <summary>
/// The stored settings and scores, through plist.
/// </summary>
public class GameEngineStorage
{
    public static readonly GameEngineStorage Instance = new GameEngineStorage();

    public GameEnginePlist plist = new GameEnginePlist();
}
