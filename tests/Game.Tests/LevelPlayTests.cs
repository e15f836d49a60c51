/*
 * Tests level play from two sides: scripted host runs that tap nodes and read back shows and the
 * save file, and in-process checks of pathfinding, fading, scoring and best-score keeping. Tap
 * coordinates come from s_Screens, which is measured once on a throwaway data folder and reused on
 * other folders. Those tests therefore depend on each level placing its nodes on screen the same
 * way in every run.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Jalvifen.Framework;
using Jalvifen.HintSystem;
using Jalvifen.LevelManagment;
using Jalvifen.Settings;
using LitJson;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class LevelPlayTests
    {
        // The "node ID: X Y" lines of each show of the host's output.
        private static Dictionary<int, string>[] NodesOnScreen(string output)
        {
            // Splitting on "scene: " gives one dictionary per show, in order; this pattern takes
            // only unsigned coordinates, so a line with a minus sign is not picked up.
            return output.Split("scene: ").Skip(1).Select(show => Regex.Matches(show, @"node (\d+): (\d+ \d+)")
                .ToDictionary(m => int.Parse(m.Groups[1].Value), m => m.Groups[2].Value)).ToArray();
        }

        /// <summary>
        /// Built once, when the class is first used: index 0 holds Level_1_1's nodes and index 1
        /// holds Level_1_3's.
        /// </summary>
        private static readonly Dictionary<int, string>[] s_Screens = NodesOnScreen(Session.RunHost(Session.NewDataFolder(),
            "wait 15\nlevel Level_1_1\nwait 3\nshow\nlevel Level_1_3\nwait 3\nshow\n"));

        [Fact]
        public void WalkingIntoTheExitCompletesTheLevelSavesAndContinuesToTheNext()
        {
            Dictionary<int, string> at = s_Screens[0];
            string data = Session.NewDataFolder();

            string output = Session.RunHost(data, "wait 15\nlevel Level_1_1\nwait 3\n"
                + $"tap {at[5]}\nwait 2\nshow\n"       // an island: no path
                + $"tap {at[3]}\nwait 2\nshow\n"       // two jumps
                + $"tap {at[4]}\nwait 2\nshow\n"       // into the exit
                + "click ContinueButton\nwait 3\nshow\n");

            string[] shows = output.Split("scene: ").Skip(1).ToArray();
            // The island tap was refused: the player is still on node 1 with no jumps.
            Assert.Contains("player: node 1 ", shows[0]);
            Assert.Contains("text CurrentJumps: 0", shows[0]);
            Assert.Contains("player: node 3 ", shows[1]);
            Assert.Contains("text CurrentJumps: 2", shows[1]);
            // Reaching the exit took one more jump, three in all, and scored 100.
            Assert.Contains("text CurrentJumps: 3", shows[2]);
            Assert.Contains("text Score: 100", shows[2]);
            Assert.StartsWith("Level_1_2", shows[3]);
            Assert.Contains("text LevelTitle: 1-2", shows[3]);
            // Completion is saved with its score and unlocks the next level.
            JsonData levels = JsonMapper.ToObject(Session.SaveFile(data))["m_levelStatsDictionary"];
            Assert.Equal((int)LevelProgress.Completed, (int)levels["L_1_1"]["Status"]);
            Assert.Equal(100, (int)levels["L_1_1"]["BestScore"]);
            Assert.Equal((int)LevelProgress.Unlocked, (int)levels["L_1_2"]["Status"]);
            Assert.DoesNotContain("Exception", output);
        }

        [Fact]
        public void FinishingTheGroupOpensTheNextGroupAndLeadsBackToTheMenu()
        {
            string data = Session.NewDataFolder();
            // This run only produces a save file to edit.
            Session.RunHost(data, "wait 15\n");
            JsonData saved = JsonMapper.ToObject(Session.SaveFile(data));
            foreach (string done in new[] { "L_1_1", "L_1_2" })
            {
                // L_1_1's entry serves as a template, copied through ToJson so each level gets its
                // own object; its LevelId and Status are then overwritten.
                JsonData stats = JsonMapper.ToObject(saved["m_levelStatsDictionary"]["L_1_1"].ToJson());
                stats["LevelId"] = done;
                stats["Status"] = LevelProgress.Completed;
                saved["m_levelStatsDictionary"][done] = stats;
            }
            // The edited save replaces gs.json, so the next run starts with 1-1 and 1-2 completed.
            System.IO.File.WriteAllText(System.IO.Path.Combine(data, "gs.json"), saved.ToJson());
            Assert.False(saved["m_levelStatsDictionary"].Keys.Contains("L_2_1"));

            // The single tap on Level_1_3's node 6 must complete the level; Continue after the
            // group's last level leads to the main menu.
            string output = Session.RunHost(data, $"wait 15\nlevel Level_1_3\nwait 3\ntap {s_Screens[1][6]}\nwait 3\nclick ContinueButton\nwait 3\nshow\n");

            Assert.Contains("scene: MainMenu", output);
            saved = JsonMapper.ToObject(Session.SaveFile(data));
            Assert.Equal(LevelProgress.Completed, (int)saved["m_levelStatsDictionary"]["L_1_3"]["Status"]);
            // Finishing the group unlocks the first level of group 2, and m_groupStats must read
            // [1,2].
            Assert.Equal(LevelProgress.Unlocked, (int)saved["m_levelStatsDictionary"]["L_2_1"]["Status"]);
            Assert.Equal("[1,2]", saved["m_groupStats"].ToJson());
        }

        [Fact]
        public void APathFollowsTheLinksOfTheBakedGraph()
        {
            Session.StartInProcess();
            // Arguments are ID, x, height and z: node 2 sits 0.25 above node 1, one step along z;
            // node 3 is beside node 2 at the same height; node 4 is 0.5 above node 3; node 5 is at
            // least two units from the rest.
            WELVEREX_NodeObject[] nodes = { Session.Node(1, 100, 0, 0), Session.Node(2, 100, 0.25f, 1), Session.Node(3, 101, 0.25f, 1), Session.Node(4, 101, 0.75f, 2), Session.Node(5, 103, 0, 0) };
            WELVEREX_PathAPI.BakePath(nodes);

            Assert.True(WELVEREX_Pathfinding.FindPath(nodes[0], nodes[2]));
            // GetPath lists the nodes after the start, ending at the goal, so going from 1 to 3
            // passes through 2.
            Assert.Equal(new[] { 2, 3 }, WELVEREX_Pathfinding.GetPath().Select(n => n.Id));
            Assert.False(WELVEREX_Pathfinding.FindPath(nodes[0], nodes[3]));   // a step of 0.5 is too high
            Assert.False(WELVEREX_Pathfinding.FindPath(nodes[0], nodes[4]));   // not next to any node

            foreach (WELVEREX_NodeObject node in nodes) Object.DestroyImmediate(node.gameObject);

            // Two ways from (5, 3) to (3, 1), of six steps and of four: the path takes the shorter.
            float[] xzy = { 5, 3, 0, 4, 3, 0, 3, 3, 0, 2, 3, 0, 2, 2, 0, 2, 1, 0, 3, 1, .25f, 5, 2, .25f, 4, 2, .5f, 4, 1, .5f, 3, 0, .5f, 2, 0, .5f, 1, 0, .5f, 0, 0, .5f, 0, 1, .5f, 0, 2, .5f };
            // Each triple of xzy is x, z, height, and node i gets 200 + x, then the height, then
            // z. Nodes 1–5 form the six-step way to node 6 at (3, 1), and 7–9 the four-step one,
            // with no rise above 0.25; nodes 10–15 then run along z 0 and up x 0 to (0, 2).
            nodes = Enumerable.Range(0, 16).Select(i => Session.Node(i, 200 + xzy[3 * i], xzy[3 * i + 2], xzy[3 * i + 1])).ToArray();
            WELVEREX_PathAPI.BakePath(nodes);
            Assert.True(WELVEREX_Pathfinding.FindPath(nodes[0], nodes[15]));
            // The path takes the shorter way through 7, 8 and 9, then goes on from node 6.
            Assert.Equal(new[] { 7, 8, 9, 6, 10, 11, 12, 13, 14, 15 }, WELVEREX_Pathfinding.GetPath().Select(n => n.Id));
            foreach (WELVEREX_NodeObject node in nodes) Object.DestroyImmediate(node.gameObject);
        }

        [Fact]
        public void AFadeOutCutShortByAnotherFadeEndsAsTheOtherAsks()
        {
            Session.StartInProcess();
            var fade = new GameObject("test fade").AddComponent<FadeMeshFX>();
            fade.thisSpriteRenderer = fade.gameObject.AddComponent<SpriteRenderer>();
            // The fade out is half done when FadeToAlpha takes over; a second later, the alpha
            // must rest at 0.5 to three decimal places.
            fade.FadeOut(1f);
            EngineLoop.Run(0.5f);
            fade.FadeToAlpha(0.5f, 0.5f);
            EngineLoop.Run(1f);

            Assert.Equal(0.5f, fade.thisSpriteRenderer.color.a, 3);
            Object.DestroyImmediate(fade.gameObject);
        }

        [Fact]
        public void ScoreAndStarsComeFromTheJumpsAndTheDifficulty()
        {
            Session.StartInProcess();
            Level first = Engine.Settings.Level.AllLevels[0];    // difficulty 1, at least 3 jumps
            Level second = Engine.Settings.Level.AllLevels[1];   // difficulty 2, at least 4 jumps
            var score = new ScoreManager();
            score.StartRecording(second);

            for (int i = 0; i < 4; i++) score.CountNewJump();
            // Four jumps, this level's minimum, score 111; eight jumps score 56.
            Assert.Equal(111, score.CurrentScore);
            for (int i = 0; i < 4; i++) score.CountNewJump();
            Assert.Equal(56, score.CurrentScore);

            // On the first level, a score of 100 gives 3 stars, 75 still gives 2 and 50 still
            // gives 1, while 49 gives none.
            Assert.Equal(3, Engine.GetLevelStars(first, 100));
            Assert.Equal(2, Engine.GetLevelStars(first, 75));
            Assert.Equal(1, Engine.GetLevelStars(first, 50));
            Assert.Equal(0, Engine.GetLevelStars(first, 49));
        }

        [Fact]
        public void OnlyAHigherScoreReplacesTheBestScore()
        {
            Session.StartInProcess();
            // HintEnabled is static; it is cleared so these completions count as play without a
            // hint, which records best scores.
            HintSystemManager.HintEnabled = false;
            AppSettings settings = Engine.Settings;
            Level level = settings.Level.FirstLevel;
            var stats = new GameStats(level, settings.Level.FirstGroup.GroupId);

            // Scores arrive as 50, 100, then 75; the best must stay at 100 and the minimum jumps
            // at 3, the fewest passed.
            stats.OnLevelCompleted(level, 50, 6, 0, 5f, "");
            stats.OnLevelCompleted(level, 100, 3, 0, 5f, "");
            stats.OnLevelCompleted(level, 75, 4, 0, 5f, "");

            Assert.Equal(100, stats.GetLevelStats(level).BestScore);
            Assert.Equal(3, stats.GetLevelStats(level).MinimumJumps);
            Assert.True(stats.LevelIsCompleted(level));
        }
    }
}
