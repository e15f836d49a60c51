/*
 * Checks which scene the game opens on: the tutorial for a new save or one of another version, and
 * the main menu once the save marks the tutorial as done.
 */
using System.IO;
using Jalvifen.Framework;
using LitJson;
using Xunit;

namespace Game.Tests
{
    public class StartTests
    {
        [Fact]
        public void FirstRunPlaysTheTutorialAndALaterRunOpensTheMainMenu()
        {
            string data = Session.NewDataFolder();

            string first = Session.RunHost(data, "wait 15\nshow\n");

            Assert.Contains("scene: Tutorial", first);
            JsonData saved = JsonMapper.ToObject(Session.SaveFile(data));
            Assert.True((bool)saved["m_IsFirstTime"]);

            // The player finishes the tutorial (GameStats.OnCompleteTutorial); its scene comes with the tutorial's issue.
            saved["m_IsFirstTime"] = false;
            File.WriteAllText(Path.Combine(data, "gs.json"), saved.ToJson());
            string second = Session.RunHost(data, "wait 15\nshow\n");

            Assert.Contains("scene: MainMenu", second);
            Assert.DoesNotContain("Exception", first + second);
        }

        [Fact]
        public void ASaveOfAnotherVersionIsDiscarded()
        {
            string data = Session.NewDataFolder();
            // NewDataFolder only builds a path, so the folder must be created before the save is
            // written.
            Directory.CreateDirectory(data);
            File.WriteAllText(Path.Combine(data, "gs.json"), "{\"m_savefileVersion\":999,\"m_IsFirstTime\":false,\"m_LevelSkipped\":3}");

            string output = Session.RunHost(data, "wait 15\nshow\n");

            Assert.Contains("scene: Tutorial", output);
            JsonData saved = JsonMapper.ToObject(Session.SaveFile(data));
            // The discarded save is replaced, so its version and skip count no longer read 999 and
            // 3.
            Assert.NotEqual(999, (int)saved["m_savefileVersion"]);
            Assert.Equal(0, (int)saved["m_LevelSkipped"]);
        }
    }
}
