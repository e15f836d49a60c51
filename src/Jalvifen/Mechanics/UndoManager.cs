/*
 * Holds a single undoable action. Setting one replaces the previous action, and applying runs its
 * OnUndo once and forgets it. A second apply does nothing until a new action is set.
 */
using Prime31.MessageKit;

namespace Jalvifen.Mechanics
{
    public class UndoManager
    {
        private IReversible lastReversibleAction;

        public void SetUndoAction(IReversible undoAction)
        {
            lastReversibleAction = undoAction;
        }

        public void ApplyUndoAction()
        {
            if(lastReversibleAction == null)
            {
                return;
            }
            lastReversibleAction.OnUndo();
            lastReversibleAction = null;
        }

        public void ClearUndoAction()
        {
            lastReversibleAction = null;
        }
    }
}
