using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The Game scene's buttons and summary: pause, the summary after a crash, retry and the way back to
/// the menu.
/// </summary>
public class GameCommunication : MonoBehaviour
{
    public static bool isPaused;
    public static bool gameOver;

    public float finalScore;

    public PlayerScript player;
    public ScoreCounter scoreCounter;
    public ScrollBorder scrollBorder;
    public ScrollTrees scrollTrees;
    public GameObject summary;
    public Text summaryScoreLabel;

    public void ShowSummaryWithDelay(float delay)
    {
        Invoke("ShowSummary", delay);
    }

    void ShowSummary()
    {
        // Whole meters, as the score label shows them.
        summaryScoreLabel.text = ((int)finalScore).ToString();
        summary.SetActive(true);
    }

    public void RetryClicked()
    {
        player.Reset();
        scoreCounter.Reset();
        scrollBorder.Reset();
        scrollTrees.Reset();

        summary.SetActive(false);
        gameOver = false;
    }

    public void MenuClicked()
    {
        SceneManager.LoadScene("Menu");
    }

    public void PauseClicked()
    {
        isPaused = !isPaused;
    }
}
