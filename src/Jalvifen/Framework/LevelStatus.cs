/*
 * Progress state of a level: locked, unlocked, skipped or completed.
 */
namespace Jalvifen.Framework
{
    public enum LevelStatus { Locked, Unlocked, Skipped, Completed };
}
