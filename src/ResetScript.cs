using UnityEngine;

/// <summary>
/// Runs once when its scene starts and wipes the saved progress back to starting values.
/// </summary>
public class ResetScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
		PlayerPrefs.DeleteKey ("1Rank");
		PlayerPrefs.DeleteKey ("2Rank");
		PlayerPrefs.DeleteKey ("3Rank");
		PlayerPrefs.DeleteKey ("4Rank");
		PlayerPrefs.DeleteKey ("5Rank");
		PlayerPrefs.SetInt ("HighScore", 0);
		// Each reset starts the player with 1000 coins and no lives.
		PlayerPrefs.SetInt ("Coin", 1000);
		PlayerPrefs.SetInt ("Lives", 0);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
