/*
 * Main menu that loads and cycles the saved difficulty, shows the matching difficulty image, and
 * starts either a game or the tutorial. PlayClicked counts the game, then opens the tutorial menu
 * until the stored tutorial flag has been cleared, which PlayerScript does after a run beyond 50
 * meters.
 */
using UnityEngine;

public class StartMenu : GameEngineMenu
{
    MenuManager menuManager;

    public OptionsMenu optionsMenu;
    public MenuTutorial tutorialMenu;
    public AudioClip clipClick;

    public UnityEngine.UI.Image[] difficultyImages;

    public override void Awake()
    {
        base.Awake();

        menuManager = GameObject.Find("MenuManager").GetComponent<MenuManager>();
        GameEngine.Initialize();
    }

    public override void Start()
    {
        // The saved difficulty, or 1 if none was saved, is cast straight to the enum, and its
        // integer value picks which image is shown.
        Global.Instance.selectedDifficulty = (DifficultyLevel)GameEngineStorage.Instance.plist.getInt(Defs.keyDifficulty, 1);
        SetDifficultyButtonSprite();

        // Clears any pause carried over, since PlayerScript ignores taps and skips its update
        // while paused.
        GameCommunication.isPaused = false;
    }

    public override void OnMenuShow()
    {
        GameEngine.Instance.location = "Menu";

        base.OnMenuShow();
    }

    public void PlayClicked()
    {
        GameEngineAudio.Instance.Click();
        CountUpGamesPlayed();

        // The flag defaults to true, so a first launch always shows the tutorial.
        bool showTutorial = GameEngineStorage.Instance.plist.getBool(Defs.keyNeedTutorial, true);

        if(showTutorial == true)
        {
            menuManager.ShowMenu(tutorialMenu, true);
        }
        else
        {
            menuManager.StartGame(this);
        }
    }

    public void OptionsClicked()
    {
        GameEngineAudio.Instance.Click();
        menuManager.ShowMenu(optionsMenu, true);
    }

    void CountUpGamesPlayed()
    {
        int gamesPlayed = GameEngineStorage.Instance.plist.getInt(Defs.keyGamesPlayed, 0);
        gamesPlayed++;
        GameEngineStorage.Instance.plist.setInt(Defs.keyGamesPlayed, gamesPlayed);
    }

    void SetDifficultyButtonSprite()
    {
        int difficulty = (int)Global.Instance.selectedDifficulty;
        Debug.Log(difficulty.ToString());
        // Only the image at the difficulty's integer index is enabled, so difficultyImages must
        // follow the enum's order.
        for (int i = 0; i < difficultyImages.Length; i++)
        {
            UnityEngine.UI.Image image = difficultyImages[i];
            image.enabled = (i == difficulty);
        }
    }

    public void DifficultyClicked()
    {
        GameEngineAudio.Instance.Click();

        // Cycles Easy, Medium, Hard and back to Easy. Any other value stays as it is but is still
        // saved.
        switch (Global.Instance.selectedDifficulty)
        {
            case DifficultyLevel.Easy:
                Global.Instance.selectedDifficulty = DifficultyLevel.Medium;
                break;
            case DifficultyLevel.Medium:
                Global.Instance.selectedDifficulty = DifficultyLevel.Hard;
                break;
            case DifficultyLevel.Hard:
                Global.Instance.selectedDifficulty = DifficultyLevel.Easy;
                break;
        }

        GameEngineStorage.Instance.plist.setInt(Defs.keyDifficulty, (int)Global.Instance.selectedDifficulty);
        SetDifficultyButtonSprite();
    }

    public override void OnMenuClose()
    {
        base.OnMenuClose();
    }
}
