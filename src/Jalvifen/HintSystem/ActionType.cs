/*
 * Hint action kinds are numbered from 1, so 0 matches no defined action.
 */
namespace Jalvifen.HintSystem
{
    public enum ActionType
    {
        GoToNode = 1,
        TriggerNodeWithAttribute,
        ApplyAttributeToNode,
        GetAttributeFromNode
    }

}
