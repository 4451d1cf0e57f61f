/*
 * Writes the leaderboard once at start into this object's TextMesh, one numbered line per score,
 * such as "1) 50" then "2) 30".
 */
using UnityEngine;

public class ScoreBoard : MonoBehaviour {

	public int[] scores;
	
	// Use this for initialization
	void Start () 
	{
		// Runs only in Start, so later score changes aren't shown.
		scores = ScoreManager.instance.GetAllScores ();
		InitScores ();
	}

	void InitScores ()
	{
		string boardText = string.Empty;
		int index = 1;
		foreach (int score in scores) 
		{
			boardText += index + ") " + score + "\n";
            index++;
		}
		gameObject.GetComponent<TextMesh>().text = boardText;
	}
}
