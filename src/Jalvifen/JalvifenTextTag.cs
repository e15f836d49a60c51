/*
 * Tags naming tutorial text entries: the end state, three go steps and the exit.
 */
namespace Jalvifen
{
    public enum JalvifenTextTag
    {
        TXT_TUTORIAL_STATE_END,
        TXT_TUTORIAL_GO_1,
        TXT_TUTORIAL_GO_2,
        TXT_TUTORIAL_GO_3,
        TXT_TUTORIAL_EXIT
    }
}
