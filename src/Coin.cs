/*
 * A collectible coin that, when collected while active and unused, plays its exit animation and
 * sound, adds one to the game's coin count and returns combo data. It can be collected again one
 * second later. A static combo counter starts over whenever the coin collected comes from a
 * different parent strip than the one before it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Coin : AbstractItem {
	private static Transform SavedParentCoinStripTransform;
	static int Combo = 0;
	
	private int comboLimit = 0;
	/// <summary>
	/// Fetched once from ChildcareHelper for the coin's parent and then cached, but a result of 0
	/// is fetched again on every read.
	/// </summary>
	private int ComboLimit {
		get {
			if(comboLimit == 0) {
				comboLimit = ChildcareHelper.FirstLevelOfChildrenCount(InstanceTransform.parent);
			}
			return comboLimit;
		}
	}
	
	Transform instanceTransform;
	private Transform InstanceTransform {
		get {
			if(instanceTransform == null) {
				instanceTransform = this.transform;
			}
			return instanceTransform;
		}
	}
	
	bool Used;
	
	GameObject coinObject;
	GameObject CoinObject {
		get {
			if(coinObject == null) {
				coinObject = this.gameObject;
			}
			return coinObject;
		}
	}
	
	bool Active {
		get {
			return CoinObject.activeSelf;
		}
	}
	
	Animator coinAnimator;	
	Animator CoinAnimator {
		get {
			if(coinAnimator == null) {
				coinAnimator = this.GetComponentInChildren<Animator>();
			}
			return coinAnimator;
		}
	}
	
	void Start() {
		Initiate();
	}
	
	// A coin switched off before RespawnCoin ends loses that coroutine; switching it on again frees it.
	void OnEnable() {
		Initiate();
	}
	
	protected override void Initiate() {
		Used = false;
	}
	
	public override Dictionary<string, object> Collect(GameObject other) {
		if (!Used && Active) {
			Used = true;
			Dictionary<string, object> data = new Dictionary<string, object>();
			CoinAnimator.SetTrigger("exit");

			GetComponent<AudioSource> ().PlayOneShot (CollectionSound, 0.7f);

			GameManager.instance.coins++;
			
			if(SavedParentCoinStripTransform != InstanceTransform.parent) {
				Combo = 0;
				// This uses the field that InstanceTransform filled just above. Example: two coins
				// from strip A and then one from strip B give Combo values of 1, 2 and 1.
				SavedParentCoinStripTransform = instanceTransform.parent;
			}
			data["Combo"] = ++Combo;
			data["ComboLimit"] = ComboLimit;
			StartCoroutine(RespawnCoin(1f));
			return data;
		}
		return null;
	}
	
	
	IEnumerator RespawnCoin (float time) {
		yield return new WaitForSeconds (time);
		Used = false;
	}


}
