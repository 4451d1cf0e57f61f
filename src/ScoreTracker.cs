using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(TextMesh))]
public class ScoreTracker : LogicSpeaker {

	float scoreIncrement, coinDecrement, currentScore;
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
			} else {
				if(GameManager.instance.coins > 0) {
					// The cast truncates per frame, so with a small rate times deltaTime below 1
					// no coins are removed and the count never reaches zero.
					GameManager.instance.coins -= (int)(coinDecrement * Time.deltaTime);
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
					displaying = false;
				}
			}
		}
	}
}
