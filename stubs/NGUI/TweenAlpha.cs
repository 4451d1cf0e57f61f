// Stand-in for NGUI (outside UI package): TweenAlpha, written from its callers (FadeHelper).
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Tweens the alpha of the object's renderer materials from "from" to "to" over "duration"
/// seconds of game time; each finished callback runs once when the tween ends.
/// </summary>
public class TweenAlpha : MonoBehaviour
{
	public float from = 1f;
	public float to = 1f;
	public float duration = 1f;

	float elapsed;
	float current = 1f;
	readonly List<Action> onFinished = new List<Action>();

	public float value
	{
		get
		{
			Renderer renderer = GetComponentInChildren<Renderer>();
			return renderer != null ? renderer.material.color.a : current;
		}
		set
		{
			current = value;
			foreach (Renderer renderer in GetComponentsInChildren<Renderer>()) {
				Color color = renderer.material.color;
				color.a = value;
				renderer.material.color = color;
			}
		}
	}

	/// <summary>Adds or reuses the tween on the object and starts it from its current value.</summary>
	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		TweenAlpha tween = go.GetComponent<TweenAlpha>();
		if (tween == null) {
			tween = go.AddComponent<TweenAlpha>();
		}
		tween.from = tween.value;
		tween.to = alpha;
		tween.duration = duration;
		tween.elapsed = 0f;
		tween.enabled = true;
		return tween;
	}

	public void AddOnFinished(Action callback)
	{
		onFinished.Add(callback);
	}

	void Update()
	{
		elapsed += Time.deltaTime;
		float factor = duration > 0f ? Mathf.Clamp01(elapsed / duration) : 1f;
		value = Mathf.Lerp(from, to, factor);
		if (factor >= 1f) {
			enabled = false;
			List<Action> callbacks = new List<Action>(onFinished);
			onFinished.Clear();
			foreach (Action callback in callbacks) {
				callback();
			}
		}
	}
}
