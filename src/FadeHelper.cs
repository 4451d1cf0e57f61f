/*
 * Fades a GameObject's alpha with a TweenAlpha tween from start to end over fadeSpeed seconds.
 * When the tween finishes, the optional callback is invoked, after the tween component has been
 * destroyed if destroyTweenAlpha is set. FadeIn runs 0 to 1 and FadeOut runs 1 to 0.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;


public static class FadeHelper
{
    public delegate void FadeHelperCallback();

    public static void Fade(float start, float end, GameObject gameObject, float fadeSpeed,FadeHelperCallback cb = null, bool destroyTweenAlpha = true)
    {
        TweenAlpha fade = TweenAlpha.Begin(gameObject, fadeSpeed, end);
        // Set after Begin so that the fade starts from the requested value and not from the
        // object's current alpha.
        fade.from = start;
        fade.AddOnFinished(() =>
        {
            if(destroyTweenAlpha)
            {
                Object.Destroy(fade);
            }
            
            if(cb != null)
            { 
                cb();
            }
        });
    }

    public static void FadeIn(GameObject gameObject, float fadeInSpeed, FadeHelperCallback cb = null, bool destroyTweenAlpha = true)
    {
        Fade(0, 1, gameObject, fadeInSpeed, cb, destroyTweenAlpha);
    }

    public static void FadeOut(GameObject gameObject, float fadeOutSpeed, FadeHelperCallback cb = null, bool destroyTweenAlpha = true)
    {
        Fade(1, 0, gameObject, fadeOutSpeed, cb, destroyTweenAlpha);
    }
}
