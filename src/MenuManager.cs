using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Opens one menu at a time in the Menu scene, starting with the start menu, and starts the game.
/// </summary>
public class MenuManager : MonoBehaviour
{
    public GameEngineMenu startMenu;

    GameEngineMenu currentMenu;

    void Start()
    {
        ShowMenu(startMenu, false);
    }

    public void ShowMenu(GameEngineMenu menu, bool closeCurrent)
    {
        if(closeCurrent && currentMenu != null)
        {
            currentMenu.OnMenuClose();
        }

        currentMenu = menu;
        menu.OnMenuShow();
    }

    public void StartGame(GameEngineMenu from)
    {
        from.OnMenuClose();
        SceneManager.LoadScene("Game");
    }
}
