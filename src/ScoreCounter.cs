/*
 * Shows the player's distance as a whole number that only rises while the player is alive. The
 * static score is also what PlayerScript stores as the best score. Awake finds its peers by the
 * object names "GameCommunication" and "Player".
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreCounter : MonoBehaviour {

    private Text scoreLabel;
    private PlayerScript player;
    private GameCommunication gameCommunication;

    public static int score = 0;

	// Use this for initialization
	void Awake ()
    {
        GameObject gameCommunicationObject = GameObject.Find("GameCommunication");
        gameCommunication = gameCommunicationObject.GetComponent<GameCommunication>();

        scoreLabel = gameObject.GetComponent<Text>();
        Reset();

        GameObject playerGo = GameObject.Find("Player");
        player = playerGo.GetComponent<PlayerScript>();
    }

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if(player.isDead == false)
        {
            int newScore = (int)player.GetMetersDone();

            // The truncated meters replace the score only when they are higher, so moving back
            // left never lowers it.
            if(newScore > score)
            {
			    score = newScore;
                scoreLabel.text = score.ToString();	
            }
        }
    }

    public void Reset()
    {
        score = 0;
        scoreLabel.text = "0";
    }
}
