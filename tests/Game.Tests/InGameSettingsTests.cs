/*
 * Checks in-level settings through scripted host runs: the output is split on "scene: " into one
 * piece per show, and the asserts read the settings lines back. The first test also reruns a host
 * on the same data folder to see what the save restored.
 */
using System.Linq;
using Xunit;

namespace Game.Tests
{
    public class InGameSettingsTests
    {
        [Fact]
        public void ALevelsBackgroundColourAndTheJumpsPinAreKeptAndAppliedOnTheNextLoad()
        {
            string data = Session.NewDataFolder();
            // Clicking the third background colour button, #3, shows as colour 2, and the choice
            // stays with Level_1_1: Level_1_2 still shows its own colour 1.
            string first = Session.RunHost(data, "wait 15\nlevel Level_1_1\nwait 3\nshow\nclick MenuButton\nclick OptionsButton\n"
                + "click BackgroundColorButton(Clone)#3\nclick PinButton\nwait 2\nshow\nlevel Level_1_2\nwait 3\nshow\n");
            // A second run on the same folder starts from the save written by the first.
            string second = Session.RunHost(data, "wait 15\nlevel Level_1_1\nwait 3\nshow\n");
            string[] shows = first.Split("scene: ").Skip(1).ToArray();

            Assert.Contains("background colour: 0, marker 0", shows[0]);
            Assert.Contains("jumps counter: hidden, unpinned", shows[0]);
            Assert.Contains("background colour: 2, marker 2", shows[1]);
            Assert.Contains("jumps counter: shown, pinned", shows[1]);
            Assert.Contains("background colour: 1, marker 1", shows[2]);
            // The save gains an L_1_1 entry and a BackgroundColor of 2.
            Assert.Contains("\"L_1_1\":{\"LevelId\":\"L_1_1\"", Session.SaveFile(data));
            Assert.Contains("\"BackgroundColor\":2", Session.SaveFile(data));
            Assert.Contains("background colour: 2, marker 2", second);
            Assert.Contains("jumps counter: shown, pinned", second);
            Assert.DoesNotContain("Exception", first + second);
        }

        [Fact]
        public void EscapeClosesTheOpenPanelAndTheMenuBarOpensAndClosesWithItsSounds()
        {
            // Opens the menu and options, switches edge detection off and presses Escape, then
            // reloads the level to see whether the camera effect stays off.
            string output = Session.RunHost(Session.NewDataFolder(), "wait 15\nlevel Level_1_1\nwait 3\nshow\nclick MenuButton\n"
                + "click OptionsButton\nclick EdgeDetectionButton\nshow\nkey Escape\nshow\nlevel Level_1_1\nwait 3\nshow\n");
            string[] shows = output.Split("scene: ").Skip(1).ToArray();

            Assert.Contains("in-game menu: hidden", shows[0]);
            Assert.Contains("edge detection: setting on, tick on, camera effect on", shows[0]);
            Assert.Contains("in-game menu: open", shows[1]);
            Assert.Contains("options panel: open", shows[1]);
            // last names the most recent sound: the menu opening here, then closing on Escape.
            Assert.Contains("last: MenuOpen", shows[1]);
            Assert.Contains("edge detection: setting off, tick off", shows[1]);
            Assert.Contains("options panel: closed", shows[2]);
            Assert.Contains("last: MenuClose", shows[2]);
            // After the reload, the camera effect follows the saved setting.
            Assert.Contains("edge detection: setting off, tick off, camera effect off", shows[3]);
            Assert.DoesNotContain("Exception", output);
        }
    }
}
