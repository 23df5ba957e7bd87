using UnityEngine;
using UnityEngine.UI;

public class PlayerScore : MonoBehaviour
{
	Collider playerScoreArea;
	public Flock[] flocks;

	private int playerScore;
	public Text scoreText;
	public int playerIndex;

    public GameOver gameOverScript;

	// Use this for initialization
	void Start () {
		playerScoreArea = GetComponent<Collider>();

		// Runs once per second from the start, so each flock can add at most one point per second.
		InvokeRepeating( "CheckForScore", 0, 1f); // To check every secound for a boid inside the box.
	}

	// Checks if a Boid is in the box mwahahah :>
	void CheckForScore(){

		//check each flock for a boid within my scoreArea
		for (int i = 0; i < flocks.Length; i++){
			GameObject[] flockChildren = flocks[i].Boids;
			bool scored = false;
			for (int j = 0; j < flockChildren.Length; j++){
				if (playerScoreArea.bounds.Contains(flockChildren[j].transform.position)) scored = true;
			}
			// One point per flock per check, however many of its boids are inside.
			if (scored){//look at me scoring points
				playerScore += 1; // Inc the counter
				scoreText.text = playerScore.ToString(); // Give the text something to talk about
			}
            // The score must exceed maxScore, so with maxScore 5 the win comes at 6 points.
            if(playerScore > gameOverScript.maxScore)
            {
                gameOverScript.GameIsOver(playerIndex);
                scoreText.text = string.Empty;
            }
			
		}
	}
}
