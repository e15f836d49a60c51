/*
 * Fades a CanvasGroup's alpha between minAlphaValue and maxAlphaValue, either at once or over time
 * through a LerpAnimation component that it adds to the same GameObject on first use. Every public
 * entry point calls Init when lerpAnim is still null, so calls made before Start also work.
 * behaveIsDone acts as a busy lock: while a fade coroutine runs, new fades and the immediate show
 * and hide calls return without effect. The fade methods return how long the fade will take, so
 * callers can wait for it.
 */
using UnityEngine;
using System.Collections;

public class FadeCanvasGroupUI : MonoBehaviour 
{
    public CanvasGroup canvasGroup;
    public bool visible = false;
    public float minAlphaValue = 0f;
    public float maxAlphaValue = 1f;
    public float fadeDuration = 0.5f;
    public bool blocksRaycastsWhenVisible = true;

    /// <summary>
    /// False from the moment a fade coroutine starts until its last line, and every public method
    /// checks it before acting.
    /// </summary>
    private bool behaveIsDone = true;
    LerpAnimation lerpAnim;

    void Start()
    {
        if (lerpAnim == null)
        {
            Init();
        }
    }

    void Init() 
    {
        // lerpAnim is assigned before the CanvasGroup lookup, so Init runs at most once per
        // component even if the group turns out to be missing.
        lerpAnim = gameObject.AddComponent<LerpAnimation>();

        if ( canvasGroup == null )
        {
            canvasGroup = GetComponent<CanvasGroup>();
        }

        if (canvasGroup == null)
        {
            Debug.LogWarning("Canvas Group missing :: " + gameObject.name);
            return;
        }

        // Hiding first puts alpha and raycast blocking into a known state. With visible set in the
        // inspector, the panel then jumps straight to maxAlphaValue.
        HideImmediately();
        if (visible) ShowImmediately();
    }

    public void HideImmediately()
    {
        if ( lerpAnim==null ) Init();
        if (!behaveIsDone) return;


        this.canvasGroup.alpha = this.minAlphaValue;
        // Raycast blocking is changed only when blocksRaycastsWhenVisible is set; otherwise it
        // keeps its inspector value.
        if (blocksRaycastsWhenVisible)
        {
            this.canvasGroup.blocksRaycasts = false;
        }
    }

    public void ShowImmediately()
    {
        if (lerpAnim == null) Init();
        if (!behaveIsDone) return;

        this.canvasGroup.alpha = this.maxAlphaValue;
        if (blocksRaycastsWhenVisible)
        {
            this.canvasGroup.blocksRaycasts = true;
        }
    }

    /// <summary>
    /// These wrappers give FadeIn and FadeOut void signatures and drop the returned duration.
    /// </summary>
    public void FadeInUITrigger()
    {
        FadeIn();
    }

    public void FadeOutUITrigger()
    {
        FadeOut();
    }

    public float FadeIn()
    {
        if (lerpAnim == null) Init();
        // -1 tells the caller the request was refused because a fade is already running.
        if (!behaveIsDone) return -1.0f;

        behaveIsDone = false;
        StartCoroutine(FadeInIEnumerator());
        return this.fadeDuration;
    }

    IEnumerator FadeInIEnumerator()
    {
        // The fade starts from the current alpha rather than from minAlphaValue. A panel resting
        // at 0.6 therefore still takes the full fadeDuration to reach 1.
        lerpAnim.SmoothStep(this.canvasGroup.alpha, this.maxAlphaValue, this.fadeDuration);  
        while (lerpAnim.isAnimate)
        {
            this.canvasGroup.alpha = lerpAnim.currentValue;
            yield return null;
        }
        // The last value sampled inside the loop can fall short of the target, so alpha is snapped
        // to the exact end value.
        this.canvasGroup.alpha = maxAlphaValue;

        if (this.blocksRaycastsWhenVisible)
        {
            this.canvasGroup.blocksRaycasts = true;
        }

        visible = true;
        behaveIsDone = true;
    }

    public float FadeOut()
    {
        if (lerpAnim == null) Init();
        if (!behaveIsDone) return -1.0f;

        behaveIsDone = false;
        StartCoroutine(FadeOutIEnumerator(this.fadeDuration));
        return this.fadeDuration;
    }

    public float FadeOut(float duration)
    {
        if (lerpAnim == null) Init();
        // Unlike the parameterless overload, a refusal here returns 0 instead of -1.
        if (!behaveIsDone) return 0f;

        behaveIsDone = false;
        StartCoroutine(FadeOutIEnumerator(duration));
        return duration;
    }

    IEnumerator FadeOutIEnumerator(float duration)
    {
        lerpAnim.SmoothStep(this.canvasGroup.alpha, this.minAlphaValue, duration);
        while (lerpAnim.isAnimate)
        {
            this.canvasGroup.alpha = lerpAnim.currentValue;
            yield return null;
        }
        this.canvasGroup.alpha = minAlphaValue;

        // Unlike HideImmediately, this clears raycast blocking whatever blocksRaycastsWhenVisible
        // is set to.
        this.canvasGroup.blocksRaycasts = false;
        visible = false;
        behaveIsDone = true;
    }
}
