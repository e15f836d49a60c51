/*
 * Progress values stored in LevelStats.Status (an int in the save file); the same values as the
 * LevelStatus enum.
 */
namespace Jalvifen.Framework
{
    public static class LevelProgress
    {
        public const int Locked = (int)LevelStatus.Locked;
        public const int Unlocked = (int)LevelStatus.Unlocked;
        public const int Skipped = (int)LevelStatus.Skipped;
        public const int Completed = (int)LevelStatus.Completed;
    }
}
