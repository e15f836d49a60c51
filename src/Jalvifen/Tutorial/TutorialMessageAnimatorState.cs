/*
 * Two states for a tutorial message's animator: hidden or shown.
 */
namespace Jalvifen.Tutorial
{
    public enum TutorialMessageAnimatorState
    {
        Hide,
        Show
    }
}
