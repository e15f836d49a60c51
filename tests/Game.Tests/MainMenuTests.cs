/*
 * Checks the main menu for a returning player: the save is edited first, then one host run clicks
 * through groups and levels, and a second run uses Continue.
 */
using LitJson;
using Xunit;

namespace Game.Tests
{
    public class MainMenuTests
    {
        [Fact]
        public void AReturningPlayerOpensAGroupAndLoadsALevelOrContinues()
        {
            string data = Session.ReturningPlayer(saved =>
            {
                saved["m_CurrentLevel"] = "L_1_2";
                saved["m_levelStatsDictionary"]["L_1_1"]["Status"] = 3;
                saved["m_levelStatsDictionary"]["L_1_1"]["BestScore"] = 100;
                saved["m_levelStatsDictionary"]["L_1_2"] = JsonMapper.ToObject("{\"LevelId\":\"L_1_2\",\"Status\":1}");
            });

            // Split runs without Skip, so shows[0] is the output before the first show; each later
            // piece holds a show plus the output of commands run after it, such as the locked
            // message from clicking Group2 in shows[1].
            string[] shows = Session.RunHost(data, "wait 15\nshow\nclick Group2\nwait 1\nshow\nclick Group1\nwait 1\nshow\n"
                + "click LevelButton(Clone)#3\nwait 1\nclick LevelButton(Clone)#2\nwait 3\nshow\n").Split("scene: ");
            // A second run on the same save; Continue leads to m_CurrentLevel, which is L_1_2.
            string continued = Session.RunHost(data, "wait 15\nclick ContinueButton\nwait 3\nshow\n");

            Assert.Contains("menu: group Group1 Steps: open [x--]", shows[1]);
            Assert.Contains("menu: group Group2 Cubes: locked [--]", shows[1]);
            Assert.Contains("menu: bars Group2Connector: 2", shows[1]);
            Assert.Contains("text ContinueTitle: 1-2", shows[1]);
            Assert.Contains("menu: locked (4008)", shows[1]);
            // Group2 is locked, so clicking it opens no list.
            Assert.DoesNotContain("menu: list", shows[2]);
            Assert.Contains("menu: list Steps", shows[3]);
            Assert.Contains("#1 Level_1_1: open, stars 3/3, fill 0.95 0.55 0.25 0.45 amount 1.00, best 100", shows[3]);   // group 1's colour, by the stars
            Assert.Contains("#2 Level_1_2: open, fill 0.95 0.55 0.25 0.45 amount 0.00", shows[3]);
            // Clicking level #3 is refused with the locked message; carriage returns are removed
            // so the line break matches on any platform.
            Assert.Contains("#3 Level_1_3: locked\nmenu: locked (4008)", shows[3].Replace("\r", ""));
            // The click on #2 loaded Level_1_2.
            Assert.StartsWith("Level_1_2", shows[4]);
            Assert.Contains("scene: Level_1_2", continued);
            Assert.DoesNotContain("Exception", string.Concat(shows) + continued);
        }
    }
}
