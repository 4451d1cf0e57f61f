using UnityEngine;

public class GameStage : MonoBehaviour {
    public GameObject playerPrefab;
    public GameObject cameraPrefab;

#region ObjectController

    private GameObject yourBestObject;

    private GameObject coinsTextObject;
    private TextMesh coinsTextScr;

    private GameObject youDiedObject;

    public Transform instPos;

#endregion

    public bool didInit = false;

    // Use this for initialization
    void Start () {
        Init();
    }

    /// <summary>
    /// Each tag must exist on an active object when this runs, because FindGameObjectWithTag skips
    /// inactive ones and the calls below would then throw. The objects are hidden only after all
    /// lookups succeed.
    /// </summary>
    void Init()
    {

        yourBestObject = GameObject.FindGameObjectWithTag("YourBest");
        
        coinsTextObject = GameObject.FindGameObjectWithTag("CoinsText");


        youDiedObject = GameObject.FindGameObjectWithTag("YouDied");

        youDiedObject.SetActive(false);
        yourBestObject.SetActive(false);
        coinsTextScr =  coinsTextObject.GetComponentInChildren<TextMesh>();
        didInit = true;
    }
	
	// Update is called once per frame
	void Update () {
        //Only update after the first character has been spawned
        if (GameManager.instance.player == null)
            return;

        UpdateHUD();
        
	}

    /// <summary>
    /// While alive, the coin text is refreshed every frame. After death the death screen is
    /// re-enabled every frame, and the final coin count stays on show.
    /// </summary>
    private void UpdateHUD() {
        //If the character is still alive then update the hud with its information
        if (GameManager.instance.isAlive) {
            GameManager.instance.GetCurrentDistance();
            coinsTextScr.text = GameManager.instance.coins.ToString();

        } else {//If the player is dead then show the death screen with the character's coins
            youDiedObject.SetActive(true);
            yourBestObject.SetActive(true);
          
            coinsTextScr.text = GameManager.instance.coins.ToString();
        }
    }
    
    /// <summary>
    /// Reports the current distance as a "Distance" design event.
    /// </summary>
    private void SendDistanceEvent() {
        AM.AnalysisManager.ReportDesign(new AM.AnalysisEvent("Distance") {
            Value = GameManager.instance.distance,
        });
    }

}
