/*
 * Finds the coin, distance and score panels by tag and hides the score panel. On every frame in
 * which GameManager reports the player dead, it hides the coin and distance panels and shows the
 * score panel.
 */
using UnityEngine;

public class UIManager : MonoBehaviour {

    private GameObject coinsUI;
    private GameObject distanceUI;
    private GameObject scoreUI;

    // Use this for initialization
    void Start () {
        coinsUI = GameObject.FindGameObjectWithTag("coinPanel");
        distanceUI = GameObject.FindGameObjectWithTag("distancePanel");

        scoreUI = GameObject.FindGameObjectWithTag("scorePanel");
        scoreUI.SetActive(false);
    }
	
	// Update is called once per frame
	void Update () {
        if (!GameManager.instance.isAlive)
        {
            coinsUI.SetActive(false);
            distanceUI.SetActive(false);
            scoreUI.SetActive(true);
        }
    }
}
