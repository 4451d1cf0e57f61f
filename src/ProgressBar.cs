/*
 * Base class for fill bars updated each FixedUpdate. While isSelecting is set, the foreground's x
 * scale grows toward maxFill; otherwise it shrinks toward zero. Going past maxFill calls Selected
 * once. Subclasses set isSelecting from events and override Selected to send their own
 * notification.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class ProgressBar : LogicListener {

	public GameObject selectionCollider;

	public GameObject background;
	public GameObject foreground;
	
	public GameObject selectingParticleEffect;
	public GameObject selectedParticleEffect;
	
	public AudioClip filling;
	public AudioClip selected;

	private float fillAmount;
	private float minFill;
	public float maxFill;

	public float progressScaler = 1;

	private bool canFill = true;
	
	protected bool isSelected;
	protected bool isSelecting;

	public bool defaultSelected;

	private void Start(){
		// A zero maxFill makes the foreground's starting width the full value.
		if(maxFill == 0){
			maxFill = foreground.transform.localScale.x;
		}
	}

	protected virtual void FixedUpdate(){
		ProcessEvents();
	}

	private void ProcessEvents(){
		// defaultSelected jumps straight to full without calling Selected, so no notification is
		// sent.
		if(defaultSelected){
			canFill = false;
			isSelected = true;
			fillAmount = maxFill;
		}
		if(canFill && !isSelected){
			if(isSelecting){
				IncreaseProgress();
			}else{
				DecreaseProgress();
			}
		}
		FullOrEmptyCheck();
		Vector3 newScale = new Vector3(fillAmount,foreground.transform.localScale.y, foreground.transform.localScale.z);
		foreground.transform.localScale = newScale;
	}

	protected virtual void Selected(){
		isSelected = true;
		selectedParticleEffect.SetActive(true);
		selectingParticleEffect.SetActive(false);
		Dictionary<string, object> aInfo = new Dictionary<string, object>();
		aInfo["Type"] = "Notification";
		aInfo["Notification"] = "Selected";
		aInfo["Selected"] = gameObject;
		AsyncRaiseLogicEvent(aInfo);
	}

	private void IncreaseProgress(){
		// With progressScaler 1, each step adds maxFill/1000, so filling takes about 1000 steps;
		// emptying removes maxFill/100 per step, ten times faster.
		fillAmount += maxFill / 100 * (progressScaler / 10);
		selectingParticleEffect.SetActive(true);
	}

	private void DecreaseProgress(){
		fillAmount -= maxFill / 100;
		selectingParticleEffect.SetActive(false);
	}

	protected virtual void ResetProgressBar(){
		isSelected = false;
		isSelecting = false;
		canFill = true;
		defaultSelected = false;
		fillAmount = 0;
		selectedParticleEffect.SetActive(false);
		selectingParticleEffect.SetActive(false);
	}

	private void FullOrEmptyCheck(){
		if(fillAmount > maxFill){
			fillAmount = maxFill;
			Selected();
			canFill = false;
		}else if(fillAmount < minFill){
			fillAmount = minFill;
			// minFill stays 0. Clamping here blocks changes for one step, and after that the else
			// branch allows filling again.
			canFill = false;
		}else{
			canFill = true;
		}
	}
	
}
