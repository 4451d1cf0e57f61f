using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(TextMesh))]
public class ScoreTracker : LogicSpeaker {

	float scoreIncrement, coinDecrement, currentScore, coinTally;
	private Baselamper lamper;
	private TextMesh textMesh;
	private bool displaying = false;

	private string ScoreDistance {
		get {
			return ((int)lamper.ScoreDistance) + "";
		}
	}
	private string ScoreFinal {
		get {
			return ((int)lamper.ScoreFinal) + "";
		}
	}

	// Use this for initialization
	void Start () {
		lamper = GameManager.instance.player.GetComponent<Baselamper> ();
		textMesh = GetComponent<TextMesh> ();
	}
	
	// Update is called once per frame
	void Update () {
	    if(GameManager.instance.isAlive) {
			textMesh.text = ScoreDistance;
		} else {
			// First frame after death captures the start values; the tally then runs over roughly
			// 1.5 seconds, e.g. 30 coins at 20 per second.
			if(!displaying) {
				displaying = true;
				currentScore = lamper.ScoreDistance;
				float scoreDifference = lamper.ScoreFinal - currentScore;
				scoreIncrement = scoreDifference / 1.5f;
				coinDecrement = GameManager.instance.coins/1.5f;
				coinTally = GameManager.instance.coins;
			} else {
				if(GameManager.instance.coins > 0) {
					// The tally counts down in fractions of a coin, so a small rate still reaches
					// zero after the 1.5 seconds.
					coinTally -= coinDecrement * Time.deltaTime;
					GameManager.instance.coins = Mathf.CeilToInt(coinTally);
					if(GameManager.instance.coins < 0) {
						GameManager.instance.coins = 0;
					}
					currentScore += scoreIncrement * Time.deltaTime;
					if(currentScore > lamper.ScoreFinal) {
						currentScore = lamper.ScoreFinal;
					}
					textMesh.text = ((int)currentScore)+"";
				} else {
					Dictionary<string, object> data = new Dictionary<string, object> ();
					data ["Type"] = "Action";
					data ["Action"] = "UpdateScore";
					AsyncRaiseLogicEvent(data);
					// The tally is done for this run: the score event is raised once.
					enabled = false;
				}
			}
		}
	}
}
