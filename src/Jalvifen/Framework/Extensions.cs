/*
 * Shortcuts used across the game: posting sound, navigation and level messages from a behaviour,
 * level queries that read the settings and saved progress through Engine, and small helpers for
 * arrays, positions and colours.
 */
using Jalvifen.Audio;
using Jalvifen.LevelManagment;
using Jalvifen.Settings;
using Prime31.MessageKit;
using UnityEngine;

namespace Jalvifen.Framework
{
    public static class Extensions
    {
        // MESSAGES

        public static void PlaySoundFx(this Component component, SoundFxEvent soundFxEvent)
        {
            MessageKit<SoundFxEvent>.post(MessageType.PlaySoundFx, soundFxEvent);
        }

        public static void GoToMainMenu(this MonoBehaviour behaviour, bool showGroupLevel)
        {
            MessageKit<bool>.post(MessageType.GoToMainMenu, showGroupLevel);
        }

        public static void GoToLevel(this MonoBehaviour behaviour, Level level)
        {
            MessageKit<Level>.post(MessageType.GoToLevel, level);
        }

        public static void GoToLevel(this MonoBehaviour behaviour, string sceneName)
        {
            MessageKit<string>.post(MessageType.GoToLevel, sceneName);
        }

        // LEVELS

        /// <summary>
        /// The first group that holds the level (matched by ShortName), or null.
        /// </summary>
        public static LevelGroupSettings Group(this Level level)
        {
            foreach (LevelGroupSettings group in Engine.Settings.Level.LevelGroupSettings)
            {
                if (group.HasLevel(level))
                    return group;
            }

            return null;
        }

        /// <summary>
        /// The next level of the level's group, the group's DefaultLoadLevel after its last level,
        /// and the app's DefaultLoadLevel for a level in no group.
        /// </summary>
        public static Level NextAvailableLevel(this Level level)
        {
            LevelGroupSettings group = level.Group();

            if (group == null)
                return Engine.Settings.Level.DefaultLoadLevel;

            return group.GetNextAvailableLevel(level);
        }

        public static int MaxScore(this Level level)
        {
            return Engine.Settings.Score.GetMaxScore(level.Difficulty);
        }

        /// <summary>
        /// The group level with this ShortName, or null.
        /// </summary>
        public static Level GetLevel(this string shortName)
        {
            foreach (Level level in Engine.Settings.Level.AllLevels)
            {
                if (level.ShortName == shortName)
                    return level;
            }

            return null;
        }

        /// <summary>
        /// "group-number" (both 1-based), e.g. "2-3", or only the number without the group; a level
        /// in no group gives its ShortName.
        /// </summary>
        public static string LevelTitle(Level level, bool withGroup)
        {
            LevelGroupSettings group = level.Group();

            if (group == null)
                return level.ShortName;

            int number = group.GetLevelIndex(level) + 1;

            return withGroup ? string.Format("{0}-{1}", group.GroupId, number) : number.ToString();
        }

        public static string LevelTitleFormatted(this Level level)
        {
            return LevelTitle(level, true);
        }

        public static LevelStats GetLevelStats(this Level level)
        {
            return Engine.GetLevelStats(level);
        }

        /// <summary>
        /// The background colour chosen for the level and saved with its stats, else its default.
        /// </summary>
        public static int BackgroundColorIndex(this Level level)
        {
            LevelStats stats = level.GetLevelStats();

            return (stats != null && stats.BackgroundColor >= 0) ? stats.BackgroundColor : level.DefaultBackgroundColorIndex;
        }

        public static Color BackgroundColor(this Level level)
        {
            return Engine.Settings.UI.BackgroundColor(level.BackgroundColorIndex());
        }

        // SETTINGS

        public static string GetLink(this LinkType linkType)
        {
            return Engine.Settings.Social.GetLink(linkType);
        }

        public static Color GetColor(this Attribute attribute)
        {
            return Engine.Settings.Inventory.GetColor(attribute);
        }

        // NODES AND POSITIONS

        public static WELVEREX_NodeObject GetNodeById(this int id)
        {
            return LevelLoader.GetNodeById(id);
        }

        public static bool IsPlayerOn(this WELVEREX_NodeObject node)
        {
            return PlayerAgent.GetCurrentNode == node;
        }

        public static Vector3 ToViewportPosition(this Vector3 worldPosition)
        {
            return Camera.main.WorldToViewportPoint(worldPosition);
        }

        public static Vector3 ToScreenPosition(this Vector3 worldPosition)
        {
            return Camera.main.WorldToScreenPoint(worldPosition);
        }

        // MISC

        public static void SetActive(this GameObject[] gameObjects, bool value)
        {
            for (int i = 0; i < gameObjects.Length; i++)
            {
                gameObjects[i].SetActive(value);
            }
        }

        /// <summary>
        /// Shuffles the array in place (Fisher-Yates) and returns it.
        /// </summary>
        public static int[] ShuffleArray(this int[] array)
        {
            for (int i = array.Length - 1; i > 0; i--)
            {
                int j = Random.Range(0, i + 1);
                int tmp = array[i];
                array[i] = array[j];
                array[j] = tmp;
            }

            return array;
        }

        private static readonly int[] s_RomanValues = { 1000, 900, 500, 400, 100, 90, 50, 40, 10, 9, 5, 4, 1 };
        private static readonly string[] s_RomanSymbols = { "M", "CM", "D", "CD", "C", "XC", "L", "XL", "X", "IX", "V", "IV", "I" };

        public static string ToRoman(int number)
        {
            string result = string.Empty;

            for (int i = 0; i < s_RomanValues.Length; i++)
            {
                while (number >= s_RomanValues[i])
                {
                    result += s_RomanSymbols[i];
                    number -= s_RomanValues[i];
                }
            }

            return result;
        }
    }
}
