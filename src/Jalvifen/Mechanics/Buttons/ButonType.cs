/*
 * Button behaviours; ReverseBehaviourOnRelease is set to 3, so 2 has no named value.
 */
namespace Jalvifen.Mechanics.Buttons
{
    public enum ButonType
    {
        PressedOnce,
        RepeatBehaviour,
        ReverseBehaviourOnRelease = 3
    }
}
