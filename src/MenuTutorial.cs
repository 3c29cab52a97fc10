/*
 * Tutorial menu: Continue plays the click and has MenuManager, found by name in Awake, start the
 * game.
 */
using UnityEngine;

public class MenuTutorial : GameEngineMenu
{
    MenuManager menuManager;

    public override void Awake()
    {
        base.Awake();

        menuManager = GameObject.Find("MenuManager").GetComponent<MenuManager>();
    }

    public void ContinueClicked()
    {
        GameEngineAudio.Instance.Click();
        menuManager.StartGame(this);
    }
}
