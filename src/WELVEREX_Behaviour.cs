/*
 * Base of the behaviours that a floor button drives (rotation and transposition mechanisms) and of
 * the level exit. Behave runs the behaviour and BehaveReverse undoes it; both answer whether they
 * started, and do nothing here. The static inProgress flag marks a running rotation or
 * transposition and is cleared on every level load.
 */
using UnityEngine;

public class WELVEREX_Behaviour : MonoBehaviour
{
    public static bool inProgress;

    protected bool behaveIsDone = true;

    public virtual bool Behave()
    {
        return false;
    }

    public virtual bool BehaveReverse()
    {
        return false;
    }

    public static void ClearConditionFlags()
    {
        inProgress = false;
    }
}
