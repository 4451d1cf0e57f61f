/*
 * Keeps a top-scores table across scenes, loaded from PlayerPrefs keys Score0, Score1 and so on.
 * The table is ordered highest first and written back after each insert.
 */
using UnityEngine;

public class ScoreManager : MonoBehaviour 
{
	public int scoreboardSize = 10;
	private int[] scores;

	private static ScoreManager _instance;

	public static ScoreManager instance 
	{
		get
		{
			// Created on demand when none exists; AddComponent runs Awake immediately, which
			// registers this instance and loads the scores.
			if(_instance == null)
			{
				GameObject go = new GameObject();
				go.name = "ScoreManager";
				_instance = go.AddComponent<ScoreManager>();
			}
			return _instance;
		}
	}
	
	// Use this for initialization
	void Awake () 
	{
		if (_instance == null) 
		{			
			_instance = this;
			scores = new int[scoreboardSize];
			for (int i = 0; i < scoreboardSize; i++) 
			{
				scores[i] = PlayerPrefs.GetInt("Score" + i);
			}
			DontDestroyOnLoad(_instance);
		} 
		else if (_instance != this) 
		{
			// A second ScoreManager destroys its whole game object.
			DestroyImmediate(gameObject);
		}
	}

	void Start () 
	{
	}

	public void InsertScore(int score)
	{
		for (int i = 0; i < scoreboardSize; i++) 
		{
			// The comparison is strict, so a tie lands after the existing equal score: inserting
			// 70 into 90, 70, 50 gives 90, 70, 70, and 50 drops off.
			if(score>scores[i])
			{
				for (int j = scoreboardSize-2; j >= i ; j--) 
				{
					scores[j+1] = scores[j];
				}
				scores[i] = score;
				break;
			}
		}
		// Saves even when the score didn't place.
		SaveAllScores ();
	}

	public int[] GetAllScores()
	{
		return scores;
	}

	public void SaveScore(int index, int score)
	{
		PlayerPrefs.SetInt ("Score"+index, score);
	}

	public int GetScore(int index)
	{
		// Reads PlayerPrefs directly, not the in-memory table.
		return PlayerPrefs.GetInt ("Score" + index);
	}

	//Saving the leaderboard
	public void SaveAllScores()
	{
		for (int i = 0; i < scores.Length && i < scoreboardSize; i++) {
			SaveScore(i, scores[i]);
		}
	}
}
