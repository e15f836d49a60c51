/*
 * Drives the tutorial and hint flow two ways: through a host process fed text commands and read
 * back from its printed shows, and in process by calling components directly. Player keeps one
 * host running, so each step can tap the coordinates printed by the previous show; the other host
 * tests run one whole script through Session.RunHost. The in-process tests begin with
 * Session.StartInProcess. The hint tests change static state, such as
 * HintSystemManager.HintEnabled or a MessageKit observer, and undo it in finally blocks so later
 * tests don't inherit it.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Jalvifen;
using Jalvifen.HintSystem;
using Jalvifen.Tutorial;
using Jalvifen.UI;
using LitJson;
using Prime31.MessageKit;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

namespace Game.Tests
{
    public class HintTutorialTests
    {
        // The "node ID: X Y" lines of a show.
        private static Dictionary<int, string> Nodes(string show)
        {
            // Keys are node IDs and values are the two coordinates as printed, minus signs kept,
            // so "node 3: -12 40" maps 3 to "-12 40"; a repeated ID makes ToDictionary throw.
            return Regex.Matches(show, @"node (\d+): (-?\d+ -?\d+)").ToDictionary(m => int.Parse(m.Groups[1].Value), m => m.Groups[2].Value);
        }

        // The host as a person plays it, a step at a time: each step's commands, then a show, whose nodes the next
        // step taps (the camera may have moved).
        private sealed class Player : System.IDisposable
        {
            /// <summary>
            /// One host process serves the whole test, so game state carries over from step to
            /// step.
            /// </summary>
            private readonly Process m_Host;
            /// <summary>
            /// Holds the output of the latest Do, without the step-end marker line; At reads node
            /// positions from it.
            /// </summary>
            public string Show = "";

            public Player(string dataFolder)
            {
                // Host.dll is looked for beside the assembly that holds Host.Program, and the host
                // runs in that folder with its save data in dataFolder; input and output are
                // redirected so Do can script it.
                string dir = Path.GetDirectoryName(typeof(Host.Program).Assembly.Location);
                m_Host = Process.Start(new ProcessStartInfo("dotnet", $"exec \"{Path.Combine(dir, "Host.dll")}\" --data \"{dataFolder}\"")
                {
                    RedirectStandardInput = true, RedirectStandardOutput = true, UseShellExecute = false, WorkingDirectory = dir,
                });
            }

            /// <summary>
            /// Throws KeyNotFoundException if the last show printed no such node.
            /// </summary>
            public string At(int node) { return Nodes(Show)[node]; }

            public string Do(string commands)
            {
                // Every batch ends with show and a step-end marker, so the reply is bounded: the
                // loop below collects lines until one contains step-end, or stops at end of output
                // if the host exits first.
                m_Host.StandardInput.Write(commands + "\nshow\nstep-end\n");
                m_Host.StandardInput.Flush();
                var lines = new List<string>();
                for (string line = m_Host.StandardOutput.ReadLine(); line != null && !line.Contains("step-end"); line = m_Host.StandardOutput.ReadLine()) lines.Add(line);
                return Show = string.Join("\n", lines);
            }

            /// <summary>
            /// Input is closed first, so the host reaches end of input; WaitForExit then waits for
            /// it to finish.
            /// </summary>
            public void Dispose() { m_Host.StandardInput.Close(); m_Host.WaitForExit(); m_Host.Dispose(); }
        }

        [Fact]
        public void AFirstRunPlaysTheTutorialThroughAndTheNextStartOpensTheMainMenu()
        {
            // A fresh data folder makes this a first run, which opens the tutorial.
            string data = Session.NewDataFolder();
            var cards = new List<string>();
            using (var p = new Player(data))
            {
                Assert.Contains("scene: Tutorial", p.Do("wait 15"));
                // The first indicator points at node 2, the first node tapped below.
                Assert.Contains("indicator GoIndicator: node 2", p.Show);
                // There are seven parts, one per help card; each entry is a verb, a node ID and,
                // optionally, the text TutorialMessage must show after that step.
                foreach (string[] part in new[]
                {
                    new[] { "tap 2", "tap 3" },                                     // jump
                    new[] { "tap 10", "tap 10" },                                   // take the colour, give it back
                    new[] { "swipe 21", "swipe 21" },                               // move a cube there and back
                    new[] { "tap 31", "swipe 30" },                                 // step off, move the cube left
                    new[] { "tap 41", "tap 40 Go to the left cube.", "tap 41", "tap 41", "tap 42", "tap 42", "tap 43", "swipe 42" }, // walked off: a step back
                    new[] { "swipe 51", "swipe 52" },                               // hidden sides
                    new[] { "tap 61" },                                             // the exit
                })
                {
                    foreach (string step in part)
                    {
                        // Split stops at three pieces, so the message keeps its spaces: "tap 40 Go
                        // to the left cube." gives tap, 40 and the whole sentence.
                        string[] a = step.Split(' ', 3);
                        // The node's current coordinates replace its ID, so "swipe 21" becomes
                        // swipe, node 21's x and y, then 60 -30, followed by wait 2; only swipes
                        // get the extra pair.
                        p.Do(a[0] + " " + p.At(int.Parse(a[1])) + (a[0] == "swipe" ? " 60 -30" : "") + "\nwait 2");
                        if (a.Length > 2) Assert.Contains("text TutorialMessage: " + a[2], p.Show);
                    }
                    // Takes the first HelpCard text line shown at the end of the part; if none is
                    // shown, Value is empty and the label check at the end fails.
                    cards.Add(Regex.Match(p.Show, @"text HelpCard_\d+: .*").Value);
                    p.Do("click HelpNextButton\nwait 1");
                }
                Assert.Contains("text HelpCard_0:", p.Show);   // the last card shows them all
                Assert.Contains("scene: MainMenu", p.Do("click HelpNextButton\nwait 4"));
            }

            // Card labels must run from HelpCard_0 to HelpCard_6 in the order the parts were
            // played; Split(':')[0] keeps just the label.
            Assert.Equal(Enumerable.Range(0, 7).Select(i => "text HelpCard_" + i), cards.Select(c => c.Split(':')[0]));
            // The save must record that the first run is over, and a new host on the same folder
            // must then open the main menu.
            Assert.False((bool)JsonMapper.ToObject(Session.SaveFile(data))["m_IsFirstTime"]);
            Assert.Contains("scene: MainMenu", Session.RunHost(data, "wait 15\nshow\n"));
        }

        [Fact]
        public void AHintShowsEachActionInTurnRefusesOthersAndRecordsNoBestScore()
        {
            string data = Session.NewDataFolder();
            // This first run only collects Level_1_3's node coordinates; the script below replays
            // the level in a second run and taps those, so both runs must lay the screen out
            // alike.
            Dictionary<int, string> at = Nodes(Session.RunHost(data, "wait 15\nlevel Level_1_3\nwait 3\nshow\n"));

            string output = Session.RunHost(data, "wait 15\nlevel Level_1_3\nwait 3\nhint\nwait 4\nshow\n"
                + $"tap {at[2]}\nwait 2\nshow\n"     // not the hinted node: refused
                + $"tap {at[3]}\nwait 2\nshow\n"     // the hinted node: the hint moves on to the exit
                + $"tap {at[6]}\nwait 3\nshow\n");
            // Each show starts with "scene: ", so after Skip(1) shows[0] to shows[3] are the four
            // shows in script order.
            string[] shows = output.Split("scene: ").Skip(1).ToArray();

            Assert.Contains("hint: on", shows[0]);
            Assert.Contains("hint go: node 3", shows[0]);
            Assert.Contains("indicator GoIndicator: node 3", shows[0]);
            // The trailing space stops "node 1" from matching node 10 and above; a refused tap
            // leaves the player where it was.
            Assert.Contains("player: node 1 ", shows[1]);
            Assert.Contains("player: node 3 ", shows[2]);
            Assert.Contains("hint go: node 6", shows[2]);
            // The exit was reached: the score is up and the hint no longer names a node.
            Assert.Contains("text Score:", shows[3]);
            Assert.DoesNotContain("hint go:", shows[3]);
            // Even though the level was completed under a hint, L_1_3's best score stays 0.
            JsonData level = JsonMapper.ToObject(Session.SaveFile(data))["m_levelStatsDictionary"]["L_1_3"];
            Assert.Equal(0, (int)level["BestScore"]);
        }

        [Fact]
        public void TheHintButtonAsksFirstAndItsAcceptStartsTheHintSession()
        {
            Session.StartInProcess();
            HintButton button = new GameObject("HintButton").AddComponent<HintButton>();
            int begun = 0;
            // Counts HintBegin messages, so the effect of each click can be told apart.
            System.Action onBegin = () => begun++;
            MessageKit.addObserver(MessageType.HintBegin, onBegin);
            try
            {
                // The first click is cancelled, so the count taken after it must still be 0; only
                // the second, accepted click may begin the hint.
                button.OnPointerClick(null);
                EventSystem.Click("PopUpCancel");
                int afterCancel = begun;
                button.OnPointerClick(null);
                EventSystem.Click("PopUpAccept");

                // Accepting also hides the button.
                Assert.False(button.gameObject.activeSelf);
                Assert.Equal(0, afterCancel);
                Assert.Equal(1, begun);
            }
            finally
            {
                // The observer and the object are removed even when an assert fails, so later
                // tests neither count nor find them.
                MessageKit.removeObserver(MessageType.HintBegin, onBegin);
                Object.DestroyImmediate(button.gameObject);
            }
        }

        [Fact]
        public void TheTransferPartMovesOnlyFromTheStepThatAnActionBelongsTo()
        {
            Session.StartInProcess();
            // A lone transfer part, wired by field name to three new nodes at x 400, 402 and 404,
            // the scene's TutorialManager and a text tag prefix.
            var part = new GameObject("test transfer").AddComponent<TutorialComponent_Transfer>();
            WELVEREX_NodeObject left = Session.Node(1101, 400f, 0f, 0f), right = Session.Node(1102, 402f, 0f, 0f), other = Session.Node(1103, 404f, 0f, 0f);
            foreach ((string field, object value) in new (string, object)[] { ("m_LeftNode", left), ("m_RightNode", right), ("m_NextToRightNode", other),
                ("m_Manager", Object.FindObjectOfType<TutorialManager>()), ("m_TextTagPrefix", "TXT_TUTORIAL_TRANSFER_") }) Host.Scenes.Set(part, field, value);
            // The first dot of the progress bar; isFilled tells whether the first step counted as
            // done.
            TutorialProgressItem firstDot = Object.FindObjectOfType<TutorialProgressManager>().GetComponentInChildren<TutorialProgressItem>();

            part.OnBegin();                     // go to the left cube
            part.OnTriggerNode(right);          // the right cube moved before its step
            // Moving the right cube out of turn must not fill the dot.
            bool early = firstDot.isFilled;
            part.OnGetAttribute(other);         // a colour taken elsewhere in the first step
            part.OnPlayerArrived(left);
            // Reaching the left cube completes the first step, even though a colour was taken from
            // another node in between.
            bool afterGet = firstDot.isFilled;
            part.OnPlayerArrived(other);        // walked off: back to the first step
            part.OnApplyAttribute(other);       // a colour given elsewhere in the first step
            part.OnPlayerArrived(left);

            Assert.False(early);
            Assert.True(afterGet);
            // After walking off and back, and a colour given elsewhere, the dot is filled again.
            Assert.True(firstDot.isFilled);
            foreach (Component c in new Component[] { part, left, right, other }) Object.DestroyImmediate(c.gameObject);
            EngineLoop.Run(2f);                 // the message shows again and taps are back on
        }

        [Fact]
        public void WhileAHintRunsOnlyItsCurrentActionIsAllowed()
        {
            Session.StartInProcess();
            HintSystemManager hints = new GameObject("Hints").AddComponent<HintSystemManager>();
            // currentAction is private and is set by reflection, so the hint expects GoToNode on
            // node 3 without a level being played.
            typeof(HintSystemManager).GetField("currentAction", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(hints, new ActionList.Action(ActionType.GoToNode, 3));
            try
            {
                HintSystemManager.HintEnabled = true;
                Assert.False(hints.TestPlayerAction(ActionType.TriggerNodeWithAttribute, 3));   // the hinted node, another action
                // This call takes the hinted action, so the identical call after it must be
                // refused.
                hints.TestPlayerAction(ActionType.GoToNode, 3);
                Assert.False(hints.TestPlayerAction(ActionType.GoToNode, 3));   // taken: not again until it is done (2004)
                HintSystemManager.HintEnabled = false;
                // With hints off, any action passes, including one the hint never named.
                Assert.True(hints.TestPlayerAction(ActionType.GetAttributeFromNode, 9));
            }
            finally
            {
                // HintEnabled is static, so it is reset here even when an assert fails.
                HintSystemManager.HintEnabled = false;
                Object.DestroyImmediate(hints.gameObject);
            }
        }
    }
}
