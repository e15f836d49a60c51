/*
 * Checks saved progress, achievements, the social reports and level skips. The host facts seed a
 * returning player's save, drive the menus or levels with a script, and check both the printed
 * shows and the save file written afterwards. The in-process facts work on GameStats directly:
 * WithFreshProgress swaps a new one into the engine and puts the played one back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Host;
using Jalvifen;
using Jalvifen.Framework;
using Jalvifen.LevelManagment;
using Jalvifen.SocialTools;
using LitJson;
using Prime31.MessageKit;
using UnityEngine;
using UnityEngine.Analytics;
using Xunit;

namespace Game.Tests
{
    public class ProgressTests
    {
        [Fact]
        public void HoldingTheResetBarFillsItLettingGoDrainsItAndAFullHoldResetsTheProgress()
        {
            string data = Session.ReturningPlayer(saved =>
            {
                // Each edit makes one reset effect visible: a completed level to demote, a level
                // entry to delete and a climb record to clear.
                saved["m_levelStatsDictionary"]["L_1_1"]["Status"] = LevelProgress.Completed;
                saved["m_levelStatsDictionary"]["L_1_2"] = JsonMapper.ToObject("{\"LevelId\":\"L_1_2\",\"Status\":1}");
                saved["m_AchClimbLevels"] = JsonMapper.ToObject("[\"L_1_2\"]");
            });

            string output = Session.RunHost(data, "wait 15\nclick SettingsButton\nclick ResetProgressButton\nhold ResetHoldButton 1\nshow\n"
                + "wait 0.5\nshow\nhold ResetHoldButton 2.5\nwait 3\nshow\n");
            string[] shows = output.Split("scene: ").Skip(1).ToArray();

            // One second of holding fills half the bar, so a full fill takes about two. Half a
            // second of letting go then drains a quarter, at the same rate back down.
            Assert.Contains("progress: reset bar 0.50", shows[0]);
            Assert.Contains("progress: reset bar 0.25", shows[1]);
            Assert.Contains("Social: reset achievements done", shows[1]);
            // The 2.5-second hold fills the bar completely, resets the progress and returns the
            // game to the main menu.
            Assert.StartsWith("MainMenu", shows[2]);
            Assert.Contains("menu: group Group1 Steps: open [---]", shows[2]);
            JsonData saved = JsonMapper.ToObject(Session.SaveFile(data));
            Assert.Equal(LevelProgress.Unlocked, (int)saved["m_levelStatsDictionary"]["L_1_1"]["Status"]);
            Assert.False(saved["m_levelStatsDictionary"].Keys.Contains("L_1_2"));
            Assert.Equal(0, saved["m_AchClimbLevels"].Count);
            Assert.DoesNotContain("Exception", output);
        }

        [Fact]
        public void ClimbingAndExploringStoreTheLevelAchievementsAndReportThemByCount()
        {
            string data = Session.ReturningPlayer(saved => saved["m_AchClimbLevels"] = JsonMapper.ToObject("[\"L_2_1\"]"));
            // This first run only captures each node's screen point as an "x y" string for each
            // level, ready to paste into tap commands.
            Dictionary<int, string>[] at = Session.RunHost(data, "wait 15\nlevel Level_1_2\nwait 3\nshow\nlevel Level_1_3\nwait 3\nshow\n")
                .Split("scene: ").Skip(1).Select(show => Regex.Matches(show, @"node (\d+): (\d+ \d+)")
                .ToDictionary(m => int.Parse(m.Groups[1].Value), m => m.Groups[2].Value)).ToArray();

            string output = Session.RunHost(data, $"wait 15\nlevel Level_1_2\nwait 3\ntap {at[0][4]}\nwait 3\ntap {at[0][5]}\nwait 3\n"
                + $"level Level_1_3\nwait 3\ntap {at[1][7]}\nwait 3\ntap {at[1][6]}\nwait 3\n");

            // The saved climb list already holds L_2_1, so climbing L_1_2 makes two, and the
            // report names the second step.
            Assert.Contains("Social: progress CLIMBER_2 100", output);    // one level climbed before
            Assert.Contains("Social: progress EXPLORER_1 100", output);
            Assert.Contains("Analytics: level_complete", output);
            JsonData saved = JsonMapper.ToObject(Session.SaveFile(data));
            // New entries are appended after the ones already saved.
            Assert.Equal("[\"L_2_1\",\"L_1_2\"]", saved["m_AchClimbLevels"].ToJson());
            Assert.Equal("[\"L_1_3\"]", saved["m_AchExploreLevels"].ToJson());
            Assert.DoesNotContain("Exception", output);
        }

        [Fact]
        public void TheMenuSignsInReportingTheSavedTotalAndTheGameCenterButtonOpensTheAchievementsAndALinkButtonItsLink()
        {
            string output = Session.RunHost(Session.ReturningPlayer(saved => saved["m_levelStatsDictionary"]["L_1_1"]["BestScore"] = 42), "wait 15\nclick SettingsButton\nshow\nclick GameCenterButton\nclick TwitterButton\n");

            Assert.Contains("Social: score TOTAL_BEST_SCORE 42", output);
            // Output lines may end in CR LF; dropping the CR lets the trailing newline require the
            // line to end right after the button name.
            Assert.Contains("menu: button GameCenterButton\n", output.Replace("\r", ""));    // signed in
            Assert.Contains("Social: achievements UI shown", output);
            Assert.Contains("OpenURL https://example.com/twitter", output);
        }

        // Runs a rule on the in-process game with a fresh progress in place of the played one.
        private static void WithFreshProgress(Action<GameStats, List<Level>> rule)
        {
            Session.StartInProcess();
            // The engine keeps its progress in a non-public instance field, so reflection is used
            // to swap it.
            FieldInfo field = typeof(Engine).GetField("m_gameStats", BindingFlags.Instance | BindingFlags.NonPublic);
            object played = field.GetValue(Engine.Instance);
            var stats = new GameStats(Engine.Settings.Level.FirstLevel, Engine.Settings.Level.FirstGroup.GroupId);
            field.SetValue(Engine.Instance, stats);
            try
            {
                rule(stats, Engine.Settings.Level.AllLevels);
            }
            finally
            {
                // Restored in finally, so a failing rule still gives the played progress back to
                // the shared in-process game.
                field.SetValue(Engine.Instance, played);
            }
        }

        [Fact]
        public void SkipsAreRefusedPastTheLimitAndCompletingASkippedLevelRefundsOne()
        {
            WithFreshProgress((stats, levels) =>
            {
                // Uses up every allowed skip; the modulo wraps round the level list if there are
                // fewer levels than skips.
                for (int i = 0; i < Engine.Settings.MaxLevelSkipps; i++) Assert.True(Engine.SkipLevel(levels[i % levels.Count]));

                Assert.False(Engine.SkipLevel(levels[0]));
                Assert.Equal(0, Engine.SkipPoints);
                stats.OnLevelCompleted(levels[1], 50, 9, 0, 1f, "");
                Assert.Equal(1, Engine.SkipPoints);
                // Completing the same level again must not refund a second point.
                stats.OnLevelCompleted(levels[1], 60, 8, 0, 1f, "");
                Assert.Equal(1, Engine.SkipPoints);
            });
        }

        [Fact]
        public void GoldenLevelsAreCountedInTotalAndInRowsInLevelOrder()
        {
            Session.StartInProcess();
            var levels = new List<Level>();
            for (int i = 1; i <= 40; i++)
            {
                Level level = ScriptableObject.CreateInstance<Level>();
                // Sets the non-public short name, giving each level a distinct name from G1 to
                // G40.
                Scenes.Set(level, "shortName", "G" + i);
                levels.Add(level);
            }
            var stats = new GameStats(levels[0], 1);
            // Not kept in a variable: the facts below rely on it reacting to the message posted
            // next.
            new AchievementsManager(levels, stats);
            for (int i = 0; i < 31; i++)
            {
                LevelStats level = stats.GetLevelStats(levels[i]);
                level.Status = (int)GameStats.LevelStatus.Golden;
                level.MinimumJumps = i == 9 ? 5 : 0;    // the 10th is completed above its minimum: not golden
            }

            MessageKit.post(MessageType.HighScoreAchievement);

            // 31 golden marks minus the 10th gives 30 in total, enough for 30 but not for 40.
            Assert.True(stats.HasAchievement(Achievement.HIGH_SCORE_30));
            Assert.False(stats.HasAchievement(Achievement.HIGH_SCORE_40));
            // The longest run is indices 10 to 30, 21 levels; the nine before the break are too
            // few for any row.
            Assert.True(stats.HasAchievement(Achievement.HIGH_SCORE_ROW_20));    // levels 11 to 31
            Assert.False(stats.HasAchievement(Achievement.HIGH_SCORE_ROW_25));
        }
    }
}
