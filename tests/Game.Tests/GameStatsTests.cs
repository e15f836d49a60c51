using Jalvifen.Framework;
using Jalvifen.LevelManagment;
using Jalvifen.Settings;
using Xunit;

namespace Game.Tests
{
    public class GameStatsTests
    {
        [Fact]
        public void ProgressIsSavedAndLoadedBack()
        {
            Session.StartInProcess();
            AppSettings settings = Engine.Settings;
            Level first = settings.Level.FirstLevel;
            Level second = settings.Level.AllLevels[1];
            Level third = settings.Level.AllLevels[2];
            var stats = new GameStats(first, settings.Level.FirstGroup.GroupId);
            stats.OnLevelCompleted(first, 40, 4, 0, 12.5f, "");
            stats.SkipLevel(second);

            GameStats loaded = GameStats.LoadStats();

            Assert.True(GameStats.IsCurrentVersion());
            Assert.True(loaded.LevelIsCompleted(first));
            Assert.True(loaded.LevelIsSkipped(second));
            Assert.False(loaded.LevelIsLocked(third));
            Assert.Equal(third.ShortName, loaded.CurrentLevel);
            Assert.Equal(settings.MaxLevelSkipps - 1, loaded.SkipPoints);
            Assert.Equal(40, loaded.GetLevelStats(first).BestScore);
            Assert.True(loaded.m_IsFirstTime);
        }
    }
}
