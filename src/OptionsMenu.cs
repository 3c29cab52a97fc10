/*
 * Options menu: Back plays the click and has MenuManager, found by name in Awake, show the start
 * menu again.
 */
using UnityEngine;

public class OptionsMenu : GameEngineMenu
{
    MenuManager menuManager;

    public override void Awake()
    {
        base.Awake();

        menuManager = GameObject.Find("MenuManager").GetComponent<MenuManager>();
    }

    public void BackClicked()
    {
        GameEngineAudio.Instance.Click();
        menuManager.ShowMenu(menuManager.startMenu, true);
    }
}
