/*
 * Contract for mechanics that respond to an undo through OnUndo.
 */
namespace Jalvifen.Mechanics
{
    public interface IReversible
    {
        void OnUndo();
    }
}
