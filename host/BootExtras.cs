// Unity's part of the boot scene's sound, back key and help, and of the credits and audio test scenes: builds,
// in code, the objects and components that those scene files would hold, with their serialized fields set.
// The animation clips are art that is missing here: where a clip would key a value (a panel's canvas shown or
// hidden, the music volume), a state rule of the Animator stand-in sets that value on entering the state.
using System;
using System.IO;
using System.Linq;
using Jalvifen;
using Jalvifen.Audio;
using Jalvifen.Framework;
using Jalvifen.UI;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using WELVEREX.UI;

namespace Host
{
    /// <summary>What an animation clip keys when its state is entered.</summary>
    public sealed class ClipKeys : StateMachineBehaviour
    {
        /// <summary>
        /// The action this behaviour runs each time its state is entered. Only On sets it, so
        /// instances should be made through On.
        /// </summary>
        private Action m_Enter;

        /// <summary>
        /// Makes a new behaviour instance for each call. Each one keeps its own closure, so
        /// different states can key different values on the same component.
        /// </summary>
        public static ClipKeys On(Action enter)
        {
            ClipKeys keys = CreateInstance<ClipKeys>();
            keys.m_Enter = enter;
            return keys;
        }

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { m_Enter(); }
    }

    public static class BootExtras
    {
        /// <summary>
        /// The two scene names are registered with EngineLoop in Build, together with the methods
        /// that build those scenes.
        /// </summary>
        public const string CreditsScene = "Credits";
        public const string AudioTestScene = "AudioTestScene";
        public const string SoundFxSettingsPath = "Data/SoundFx/SoundFxSettings";
        public const string MixerPath = "Audio/MasterMixer";

        /// <summary>
        /// Set in Build and read by Print. While it is null, either because Build has not run or
        /// because the Resources load found nothing, Print skips the audio line.
        /// </summary>
        private static AudioMixer s_Mixer;
        /// <summary>
        /// The transform that the DragSnapper moves. Print reads its x position to work out which
        /// instructions page is showing.
        /// </summary>
        private static Transform s_InstructionPages;
        /// <summary>
        /// Serves both as the spacing between pages and as the DragSnapper's item width, so a snap
        /// lands exactly on a page. Print divides by it: a content x of -2160 gives 1 + 2160/1080 =
        /// page 3.
        /// </summary>
        private const float PageWidth = 1080f;

        /// <summary>The boot scene's additions: the audio managers and the back key under the Engine, the help
        /// panel (AppInit's) and the instructions pager; and the scenes that no Level names.</summary>
        public static void Build(GameObject engine, AppInit app)
        {
            // The credits and audio test scenes are built in code only when EngineLoop asks for
            // them by name.
            EngineLoop.RegisterScene(CreditsScene, BuildCredits);
            EngineLoop.RegisterScene(AudioTestScene, BuildAudioTest);

            Scenes.Child("PanelManagerUI", engine.transform).AddComponent<PanelManagerUI>();

            GameObject audio = Scenes.Child("AudioSimpleManager", engine.transform);
            Animator audioAnimator = audio.AddComponent<Animator>();
            AudioSimpleManager audioManager = audio.AddComponent<AudioSimpleManager>();
            // The mixer is kept in a static field as well as being handed to the manager, so that
            // Print can read its exposed volumes later.
            s_Mixer = Resources.Load<AudioMixer>(MixerPath);
            Scenes.Set(audioManager, "audioAnimator", audioAnimator);
            Scenes.Set(audioManager, "masterMixer", s_Mixer);
            // The MusicOn rule holds while the "Music On" bool is set, and the MusicOff rule
            // always holds. Entering either state writes the volume that a clip would key: 0 when
            // music is on, -80 when it is off.
            audioAnimator.AddState("MusicOn", "", a => a.GetBool("Music On"), ClipKeys.On(() => Scenes.Set(audioManager, "m_MusicVolume", 0f)));
            audioAnimator.AddState("MusicOff", "", a => true, ClipKeys.On(() => Scenes.Set(audioManager, "m_MusicVolume", -80f)));

            GameObject soundFx = Scenes.Child("SoundFxManager", engine.transform);
            // The sound-effect settings come from the Resources path above and go straight into
            // the manager's serialized field.
            Scenes.Set(soundFx.AddComponent<SoundFxManager>(), "m_settings", Resources.Load<SoundFxSettings>(SoundFxSettingsPath));

            // The help panel is written into AppInit's private field, just as a scene reference
            // would be.
            Scenes.Set(app, "m_HelpPanel", BuildHelpPanel());
            BuildInstructions();
        }

        // The tutorial's cards, one per tutorial part, with a close and a next button.
        private static HelpPanel BuildHelpPanel()
        {
            // A null parent leaves the object at the scene root.
            GameObject root = UI("HelpPanel", null);
            GameObject canvas = UI("HelpCanvas", root.transform);
            canvas.AddComponent<Canvas>();
            // There are seven cards. Each card's index in this array becomes the suffix of its
            // object name, from HelpCard_0 to HelpCard_6, and is also its position in m_Items.
            string[] cards = { "Jump", "Colours", "Triggers", "Moving out", "Transfer", "Visibility", "Exit" };
            HelpPanelItem[] items = cards.Select((c, i) =>
            {
                GameObject card = Label("HelpCard_" + i, canvas.transform, c);
                return card.AddComponent<HelpPanelItem>();
            }).ToArray();
            HelpPanel panel = root.AddComponent<HelpPanel>();
            // The panel shows and hides the child canvas, not its own root object.
            Scenes.Set(panel, "m_Canvas", canvas.GetComponent<Canvas>());
            Scenes.Set(panel, "m_Items", items);
            Scenes.Set(panel, "m_CloseButton", Button("HelpCloseButton", canvas.transform));
            Scenes.Set(panel, "m_NextButton", Button("HelpNextButton", canvas.transform));
            return panel;
        }

        // The instructions pager: three pages side by side, the page toggles, a close button.
        private static void BuildInstructions()
        {
            GameObject root = UI("InstructionsUI", null);
            Canvas canvas = root.AddComponent<Canvas>();
            // The hierarchy runs root, then pager, then pages. The DragSnapper sits on the pager
            // and moves the pages object beneath it.
            GameObject snapper = UI("InstructionsPager", root.transform);
            GameObject content = UI("InstructionsPages", snapper.transform);
            s_InstructionPages = content.transform;
            string[] pages = { "Tap a cube to jump onto it.", "A dynamic cube moves with a swipe.", "Your inventory holds a colour." };
            for (int i = 0; i < pages.Length; i++)
            {
                // Pages sit side by side along x: page 0 at 0, page 1 at 1080, page 2 at 2160.
                Label("InstructionsPage_" + i, content.transform, pages[i]).transform.localPosition = new Vector3(i * PageWidth, 0f, 0f);
            }
            DragSnapper dragSnapper = snapper.AddComponent<DragSnapper>();
            Scenes.Set(dragSnapper, "m_Content", content.transform);
            Scenes.Set(dragSnapper, "m_ItemWidth", PageWidth);

            GameObject toggles = UI("InstructionsToggles", root.transform);
            // Only a single toggle template is built here. The indicator receives the template and
            // nothing else.
            GameObject template = UI("PageToggle", toggles.transform);
            template.AddComponent<Image>();
            Toggle toggle = template.AddComponent<Toggle>();
            SelectedItemIndicatorWithToggles indicator = toggles.AddComponent<SelectedItemIndicatorWithToggles>();
            Scenes.Set(indicator, "m_toggleTemplate", toggle);

            Animator animator = root.AddComponent<Animator>();
            // The Open rule holds while "OpenBool" is set, and Closed always holds. The canvas's
            // enabled flag is what Print checks to tell whether the instructions are open.
            animator.AddState("Open", "", a => a.GetBool("OpenBool"), ClipKeys.On(() => canvas.enabled = true));
            animator.AddState("Closed", "", a => true, ClipKeys.On(() => canvas.enabled = false));
            InstructionsUI instructions = root.AddComponent<InstructionsUI>();
            Scenes.Set(instructions, "m_Animator", animator);
            Scenes.Set(instructions, "m_dragSnapper", dragSnapper);
            Scenes.Set(instructions, "m_selectedItemIndicatorWithToggles", indicator);
            // The close button's click goes straight to the panel's hide method.
            Button("InstructionsCloseButton", root.transform).onClick.AddListener(instructions.HideInstructionPanel);
        }

        // The credits: the scrolling list of names and roles, its fade, the 3D scroller, and Escape to leave.
        private static void BuildCredits()
        {
            GameObject canvas = UI("CreditsCanvas", null);
            canvas.AddComponent<Canvas>();
            GameObject view = UI("CreditsView", canvas.transform);
            view.AddComponent<Image>();
            ScrollRect scrollRect = view.AddComponent<ScrollRect>();
            GameObject bar = UI("CreditsScrollbar", canvas.transform);
            Scrollbar scrollbar = bar.AddComponent<Scrollbar>();
            // The scrollbar starts at 1, one end of its 0 to 1 range. Print reports this value
            // with two decimals.
            scrollbar.value = 1f;
            scrollRect.verticalScrollbar = scrollbar;
            Scenes.Set(view.AddComponent<CreditsScrollFX>(), "m_ScrollRect", scrollRect);

            GameObject text = UI("CreditsText", view.transform);
            text.AddComponent<TextMeshProUGUI>();
            text.AddComponent<Credits>();

            GameObject fade = UI("CreditsFade", canvas.transform);
            CreditsCanvasFadeFX fadeFx = fade.AddComponent<CreditsCanvasFadeFX>();
            Scenes.Set(fadeFx, "m_Image", fade.AddComponent<Image>());
            GameObject top = UI("CreditsFadeTop", canvas.transform);
            // The top pivot sits 800 units above the canvas origin, and the bottom pivot stays at
            // the origin. The fade effect works between these two pivots on the credits text.
            top.transform.localPosition = new Vector3(0f, 800f, 0f);
            Scenes.Set(fadeFx, "m_Pivot_1", top.transform);
            Scenes.Set(fadeFx, "m_Pivot_2", UI("CreditsFadeBottom", canvas.transform).transform);
            Scenes.Set(fadeFx, "m_Target", text.transform);
            Scenes.Set(fadeFx, "m_MaxAlpha", 1f);

            var scroller = new GameObject("Credits3D");
            // The 3D scroller starts 150 units back along z. Print reports its z to one decimal.
            scroller.transform.position = new Vector3(0f, 0f, -150f);
            scroller.AddComponent<CreditsScroll>().autoMove = true;

            // Leaving on Escape sits on an object of its own, separate from the canvas.
            new GameObject("CreditsExit").AddComponent<CreditsExitOnEsc>();
        }

        // The sound test: one beat button per sound (from a template) and a way back to the menu.
        private static void BuildAudioTest()
        {
            GameObject canvas = UI("AudioTestCanvas", null);
            canvas.AddComponent<Canvas>();
            GameObject container = UI("BeatButtons", canvas.transform);
            // The template is a sibling of the container, not a child of it.
            GameObject template = UI("BeatButton", canvas.transform);
            template.AddComponent<Image>();
            template.AddComponent<Animator>();
            BeatButton beat = template.AddComponent<BeatButton>();
            SoundFxTestScene test = canvas.AddComponent<SoundFxTestScene>();
            Scenes.Set(test, "m_Container", container.transform);
            Scenes.Set(test, "m_ButtonTemplate", beat);
            Scenes.Set(test, "m_ExitButton", Button("AudioTestExitButton", canvas.transform));
        }

        /// <summary>The `show` lines of the settings: audio preferences and mixer, sounds played, the open
        /// instructions page, the credits' scroll positions.</summary>
        public static void Print(TextWriter o)
        {
            // The audio line is written only once Build has loaded a mixer. The bools that
            // GetFloat returns are ignored.
            if (s_Mixer != null)
            {
                s_Mixer.GetFloat("masterVolume", out float master);
                s_Mixer.GetFloat("musicMasterVolume", out float music);
                s_Mixer.GetFloat("soundFxMasterVolume", out float fx);
                o.WriteLine("audio: music " + OnOff(PlayerPrefsManager.MuteMusic) + ", sound fx " + OnOff(PlayerPrefsManager.MuteSoundFX)
                    + ", haptics " + OnOff(PlayerPrefsManager.MuteHaptics) + "; mixer master " + master + " dB, music " + music + " dB, sound fx " + fx + " dB");
            }
            // Covers the toggles of every AudioSettingsUI. A toggle is listed only if every Canvas
            // on it or above it is enabled, which leaves out toggles on closed panels.
            foreach (Toggle toggle in UnityEngine.Object.FindObjectsOfType<AudioSettingsUI>().SelectMany(a => a.GetComponentsInChildren<Toggle>())
                .Where(t => t.GetComponentsInParent<Canvas>().All(c => c.enabled)))
            {
                o.WriteLine("toggle " + toggle.name + ": " + OnOff(toggle.isOn));
            }
            if (AudioSource.Played.Count > 0)
            {
                // Prints the number of entries in the played list and the clip name of its last
                // entry. The count check above keeps the index at zero or more.
                o.WriteLine("sounds played: " + AudioSource.Played.Count + ", last: " + AudioSource.Played[AudioSource.Played.Count - 1].clip.name);
            }
            InstructionsUI instructions = UnityEngine.Object.FindObjectOfType<InstructionsUI>();
            // The canvas is enabled only after the Open state has been entered, so this line
            // appears only while the pager shows.
            if (instructions != null && instructions.GetComponent<Canvas>().enabled)
            {
                // Example: the pages transform at x = -1080 gives RoundToInt(1080 / 1080) = 1, so
                // the line reads "page 2 of 3". Rounding absorbs a drag that is partway through.
                o.WriteLine("instructions: page " + (1 + Mathf.RoundToInt(-s_InstructionPages.localPosition.x / PageWidth)) + " of 3");
            }
            // Only scrollbars that are active and enabled are listed, so scrollbars in scenes that
            // are not showing are skipped.
            foreach (Scrollbar bar in UnityEngine.Object.FindObjectsOfType<Scrollbar>().Where(b => b.isActiveAndEnabled))
            {
                o.WriteLine("scrollbar " + bar.name + ": " + bar.value.ToString("0.00"));
            }
            foreach (CreditsScroll scroll in UnityEngine.Object.FindObjectsOfType<CreditsScroll>())
            {
                o.WriteLine("credits z: " + scroll.transform.position.z.ToString("0.0"));
            }
        }

        internal static string OnOff(bool on) { return on ? "on" : "off"; }

        // ---- building blocks, shared with SettingsUI ----

        public static GameObject UI(string name, Transform parent)
        {
            // The flag is raised only while the GameObject constructor runs and is cleared
            // straight after it.
            EngineLoop.BuildingUI = true;
            var go = new GameObject(name);
            EngineLoop.BuildingUI = false;
            // Passing false keeps the new object's local position, rotation and scale instead of
            // preserving its world placement.
            if (parent != null) go.transform.SetParent(parent, false);
            return go;
        }

        public static GameObject Label(string name, Transform parent, string text)
        {
            GameObject go = UI(name, parent);
            go.AddComponent<TextMeshProUGUI>().text = text;
            return go;
        }

        public static Button Button(string name, Transform parent)
        {
            return Clickable(UI(name, parent));
        }

        /// <summary>A button on an object, with its image as the button's graphic.</summary>
        public static Button Clickable(GameObject go)
        {
            Button button = go.AddComponent<Button>();
            // The image added here also becomes the button's target graphic.
            button.image = go.AddComponent<Image>();
            return button;
        }

        /// <summary>A panel that its GenericMenuAnimatorUi opens and closes ("Status"): the clip shows or hides
        /// the panel's own canvas.</summary>
        public static GenericMenuAnimatorUi Panel(string name, Transform parent, string panelId)
        {
            GameObject go = UI(name, parent);
            Canvas canvas = go.AddComponent<Canvas>();
            Animator animator = go.AddComponent<Animator>();
            // The Open rule holds while the "Status" integer is not 0, and Closed always holds.
            // Each state turns this panel's own canvas on or off.
            animator.AddState("Open", "", a => a.GetInteger("Status") != 0, ClipKeys.On(() => canvas.enabled = true));
            animator.AddState("Closed", "", a => true, ClipKeys.On(() => canvas.enabled = false));
            GenericMenuAnimatorUi menu = go.AddComponent<GenericMenuAnimatorUi>();
            Scenes.Set(menu, "m_Animator", animator);
            // The panel id is stored on the menu component, which opens and closes the panel
            // through "Status".
            Scenes.Set(menu, "m_PanelId", panelId);
            return menu;
        }
    }
}
