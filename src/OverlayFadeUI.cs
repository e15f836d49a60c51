/*
 * Shows or hides a full-screen overlay by setting the Animator bool "fadeIn", and switches the
 * CanvasGroup's input blocking to match. FadeOut makes the group block and accept input, while
 * FadeIn releases it. Any code can post FlashUi with a duration to show the overlay for that many
 * seconds.
 */
using System.Collections;
using UnityEngine;
using Prime31.MessageKit;
using Jalvifen;

public class OverlayFadeUI : MonoBehaviour 
{
	public static OverlayFadeUI Instance;
	public Animator overlayFadeAnimator;
    public CanvasGroup canvasGroup;

    private int fadeInBool;

	void Start ()
	{
        //Singleton
        if (Instance == null)
        {
            // Only the first OverlayFadeUI to run Start becomes Instance.
            Instance = this;
        }
        //Reference to hash
        fadeInBool = Animator.StringToHash("fadeIn");

        MessageKit<float>.addObserver(MessageType.FlashUi, Flash);
    }

    private void OnDestroy()
    {
        MessageKit<float>.removeObserver(MessageType.FlashUi, Flash);
    }

    public float FadeIn()
    {
        canvasGroup.interactable = false;
        canvasGroup.blocksRaycasts = false;
        overlayFadeAnimator.SetBool(fadeInBool, true);
        return 1;
    }

    public float FadeOut()
    {
        canvasGroup.interactable = true;
        canvasGroup.blocksRaycasts = true;
        overlayFadeAnimator.SetBool(fadeInBool, false);
        return 1;
    }

    private void Flash(float duration)
    {
        // A new flash cancels a running one, so the overlay stays up for the newest duration
        // counted from now.
        StopAllCoroutines();
        StartCoroutine(FlashCoroutine(duration));
    }

    private IEnumerator FlashCoroutine(float duration)
	{
		FadeOut();
		yield return new WaitForSeconds(duration);
		FadeIn();
	}
}
