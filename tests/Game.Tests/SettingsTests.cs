/*
 * Checks the settings: audio and language choices apply at once and survive a restart, and Escape
 * closes panels in order. It also covers how a second sound manager and the sound sequences
 * behave. Host facts read the printed shows. The last two facts work in process, with Play
 * building a SoundFxSequence through reflection and sampling its NextSound indices.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Jalvifen.Audio;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class SettingsTests
    {
        [Fact]
        public void LanguageAndAudioChoicesApplyAndAreKept()
        {
            string data = Session.ReturningPlayer();
            string first = Session.RunHost(data, "wait 15\nclick SettingsButton\nclick MusicToggle\nclick SoundFxToggle\nshow\n"
                + "click LanguageButton\nclick Language_French\nclick CreditsButton\nlevel Credits\nwait 3\nshow\n");
            // A second run on the same data checks that the choices were kept, then lets the
            // credits scroll and asks for a level that does not exist.
            string second = Session.RunHost(data, "wait 15\nshow\nlevel Credits\nwait 3\nshow\nwait 3\nshow\nkey Escape\nwait 3\nlevel Nowhere\nwait 3\nshow\n");

            // Music and sound fx off drive their mixer groups to -80 dB, while master stays at 0
            // dB.
            Assert.Contains("audio: music off, sound fx off, haptics on; mixer master 0 dB, music -80 dB, sound fx -80 dB", first);
            Assert.Contains("click: no active object CreditsButton", first);
            Assert.Contains("<size=23>Graphisme</size>", first);
            // Index 1 is the second run's first show, taken before any click, so the audio state
            // there comes from the save.
            Assert.Contains("audio: music off, sound fx off, haptics on; mixer master 0 dB, music -80 dB, sound fx -80 dB", second.Split("scene: ")[1]);
            Assert.Contains("<size=23>Graphisme</size>", second);
            // 28 is the length of the "scrollbar CreditsScrollbar: " prefix; what follows is the
            // scroll value in each show.
            float[] scroll = second.Split('\n').Where(l => l.StartsWith("scrollbar CreditsScrollbar: ")).Select(l => float.Parse(l.Substring(28))).ToArray();
            // The two credits shows are three seconds apart, so the value must already be below 1
            // and then fall further.
            Assert.True(scroll[0] < 1f && scroll[1] < scroll[0]);
            Assert.Contains("? no level Nowhere", second);
            Assert.StartsWith("MainMenu", second.Split("scene: ").Last());
            Assert.DoesNotContain("Exception", first + second);
        }

        [Fact]
        public void EscapeClosesTheTopPanelAndTheInstructionsPageAndTheSoundTestPlays()
        {
            string output = Session.RunHost(Session.ReturningPlayer(), "wait 15\nclick SettingsButton\nclick LanguageButton\nkey Escape\nshow\nkey Escape\nshow\n"
                + "click SettingsButton\nclick InstructionsButton\nshow\ndrag 800 900 -500 0\nshow\nclick InstructionsCloseButton\n"
                + "click AudioTestButton\nwait 3\nclick BeatButton(Clone)\nshow\n");
            string[] shows = output.Split("scene: ").Skip(1).ToArray();

            // The first Escape closes only the language list; the settings panel and its toggle
            // stay open until the second.
            Assert.DoesNotContain("Français", shows[0]);
            Assert.Contains("toggle MusicToggle: on", shows[0]);
            Assert.DoesNotContain("toggle MusicToggle", shows[1]);
            Assert.Contains("instructions: page 1 of 3", shows[2]);
            // The 500-pixel drag to the left turns to the next page.
            Assert.Contains("instructions: page 2 of 3", shows[3]);
            Assert.StartsWith("AudioTestScene", shows[4]);
            Assert.Contains("last: CubeMovementBegin_1", shows[4]);
            Assert.DoesNotContain("Exception", output);
        }

        [Fact]
        public void ASoundManagerWakingAgainWithTheSameSettingsStillPlays()
        {
            Session.StartInProcess();
            var go = new GameObject("second sound manager");
            // Added to an inactive object so its start-up waits until m_settings has been set
            // through reflection.
            go.SetActive(false);
            Host.Scenes.Set(go.AddComponent<SoundFxManager>(), "m_settings", Resources.Load<SoundFxSettings>(Host.BootExtras.SoundFxSettingsPath));
            go.SetActive(true);   // the boot's manager set up the same asset

            Prime31.MessageKit.MessageKit<SoundFxEvent>.post(5000, SoundFxEvent.ButtonUi);

            // The post must reach the new manager as well, shown by a played entry whose source
            // sits on its object.
            Assert.Contains(AudioSource.Played, p => p.source.gameObject == go);
            Object.DestroyImmediate(go);
        }

        private static List<int> Play(string type, int count, bool startFromRandom = false)
        {
            var sequence = ScriptableObject.CreateInstance<SoundFxSequence>();
            FieldInfo field = typeof(SoundFxSequence).GetField("sequenceType", BindingFlags.Instance | BindingFlags.NonPublic);
            field.SetValue(sequence, System.Enum.Parse(field.FieldType, type));
            typeof(SoundFxSequence).GetField("startFromRandom", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(sequence, startFromRandom);
            // Three sounds, so the indices read back are 0, 1 or 2; IndexOf would give -1 for a
            // sound outside the list.
            var sounds = Enumerable.Range(0, 3).Select(i => ScriptableObject.CreateInstance<SoundFxSimple>()).ToList();
            sequence.soundFxSimpleList = sounds;
            // Reads NextSound count times and maps each sound to its index in the list.
            return Enumerable.Range(0, count).Select(i => sounds.IndexOf(sequence.NextSound)).ToList();
        }

        [Fact]
        public void SequencesPlayInTheirOrder()
        {
            Assert.Equal(new[] { 0, 1, 2, 0, 1, 2, 0 }, Play("Ordered", 7));
            List<int> fromRandom = Play("Ordered", 6, startFromRandom: true);
            // Even when starting from a random sound, each index must follow the last by one and
            // wrap, so 2 is followed by 0.
            Assert.All(Enumerable.Range(1, 5), i => Assert.Equal((fromRandom[i - 1] + 1) % 3, fromRandom[i]));
            List<int> noDouble = Play("RandomNoDouble", 60);
            Assert.All(Enumerable.Range(1, 59), i => Assert.NotEqual(noDouble[i - 1], noDouble[i]));
            List<int> shuffled = Play("Shuffled", 30);
            // Each of the ten blocks of three draws must be a permutation of 0, 1 and 2.
            Assert.All(Enumerable.Range(0, 10), b => Assert.Equal(new[] { 0, 1, 2 }, shuffled.Skip(b * 3).Take(3).OrderBy(x => x)));
            // 60 random draws must hit all three sounds.
            Assert.True(Play("Random", 60).Distinct().Count() == 3);
        }
    }
}
