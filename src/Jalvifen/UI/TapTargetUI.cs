/*
 * Marks the spot the player tapped to move to. On each tap it moves to the target plus a settings
 * offset and can flash a fading dot. When a path exists it also turns the circles by random
 * amounts and plays the target animation. Level completion stops the animation and disables the
 * canvas. Every observer is added in Awake and removed in OnDestroy.
 */
using UnityEngine;
using Prime31.MessageKit;
using Jalvifen.Framework;

namespace Jalvifen.UI
{
    public class TapTargetUI : MonoBehaviour
    {
        [SerializeField]
        private FadeMeshFX fadeFX;

        [SerializeField]
        private Animation m_Animation;
        [SerializeField]
        private Canvas m_Canvas;
        [SerializeField]
        private RectTransform[] circles;

        private void Awake()
        {
            MessageKit.addObserver(MessageType.CompleteLevel, hideTargetUI);
            MessageKit<Vector3, float>.addObserver(MessageType.TapToGoAndFollowPath, tapToGoAndFollowPath);
            MessageKit<Vector3>.addObserver(MessageType.TapToGoAndPathNotFound, tapToGoAndPathNotFound);

            fadeFX.HideInstantly();
        }

        private void OnDestroy()
        {
            MessageKit.removeObserver(MessageType.CompleteLevel, hideTargetUI);
            MessageKit<Vector3, float>.removeObserver(MessageType.TapToGoAndFollowPath, tapToGoAndFollowPath);
            MessageKit<Vector3>.removeObserver(MessageType.TapToGoAndPathNotFound, tapToGoAndPathNotFound);
        }

        private void tapToGoAndFollowPath (Vector3 targetPosition, float fadeDuration)
        {
            // A fade duration of 0 or less shows no dot in the path case, only the circle
            // animation.
            showTargetUI(targetPosition, fadeDuration, true, fadeDuration > 0);
        }


        private void tapToGoAndPathNotFound(Vector3 targetPosition)
        {
            // Without a path the dot always shows with the default fade, and the circles and
            // animation are not played.
            showTargetUI(targetPosition, Engine.Settings.UI.TapUiDefaultFadeDuration, false, true);
        }

        private void showTargetUI(Vector3 targetPosition, float fadeDuration, bool hasPath, bool showDot)
        {
            // Hides the dot at once, so a new tap cuts short the fade from the previous one.
            fadeFX.HideInstantly();
            transform.position = targetPosition + Engine.Settings.UI.TapUiOffset;

            if(showDot)
            {
                fadeFX.ShowInstantly(Engine.Settings.UI.TapUiMaxAlphaValue);
                fadeFX.FadeOut(fadeDuration);
            }

            if (hasPath)
            {
                for(int i = 0; i < circles.Length; i++)
                {
                    // Rotate adds to the current angle, so each tap turns every circle further by
                    // a random 0 to 360 degrees.
                    circles[i].Rotate (0f, 0f, Random.Range(0.0f, 360.0f));
                }

                hideTargetUI();
                m_Animation.Play();
            }
        }

        private void hideTargetUI ()
        {
            m_Animation.Stop();
            m_Canvas.enabled = false;
        }
    }
}
