using UnityEngine;

/// <summary>
/// Copies the Unity sprite into the NGUI sprite every frame, so animator changes show in the UI.
/// </summary>
public class SyncSpriteRenderer : MonoBehaviour {

	SpriteRenderer mUnitySprite;
	UI2DSprite mNguiSprite;

	// Use this for initialization
	void Start () {
		mUnitySprite = GetComponent<SpriteRenderer>();
		mNguiSprite = GetComponent<UI2DSprite>();
	}
	
	// Update is called once per frame
	void Update () {
		mNguiSprite.nextSprite = mUnitySprite.sprite;
	}
}
