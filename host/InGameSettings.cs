// Unity's part of the in-game settings in the in-game UI prefab: the menu bar's items (shown while the bar is
// out), the options panel (background colour swatches, edge detection) that the bar's options button opens,
// and the background camera whose colour the swatches set. A prefab's animator controller and its
// inspector-wired button events do not survive the stand-in's Instantiate, so two small components stand in
// for them: BarClips (the controller's default and the clips that show or hide a canvas) and PanelButton (a
// button's persistent onClick call to GenericMenuAnimatorUi.Open or Close). Both only wire what the prefab
// file would hold.
using System.IO;
using System.Linq;
using System.Reflection;
using Jalvifen.Framework;
using Jalvifen.UI;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using static Host.BootExtras;

namespace Host
{
    /// <summary>Stand-in for an animator controller whose clips show a canvas: by the bool "hidden" parameter
    /// (default true) when set, else by the menu animator's int "Status" (shown unless 0).</summary>
    public sealed class BarClips : MonoBehaviour
    {
        public Animator animator;
        public Canvas canvas;
        public string hiddenBool;

        private void Awake()
        {
            Canvas shown = canvas;
            if (!string.IsNullOrEmpty(hiddenBool))
            {
                animator.SetBool(hiddenBool, true);
                animator.AddState("Hidden", "", a => a.GetBool(hiddenBool), ClipKeys.On(() => shown.enabled = false));
            }
            else
            {
                animator.AddState("Closed", "", a => a.GetInteger("Status") == 0, ClipKeys.On(() => shown.enabled = false));
            }
            animator.AddState("Shown", "", a => true, ClipKeys.On(() => shown.enabled = true));
        }
    }

    /// <summary>Stand-in for a button's persistent onClick call that opens or closes a menu panel.</summary>
    public sealed class PanelButton : MonoBehaviour
    {
        public Button button;
        public GenericMenuAnimatorUi panel;
        public bool open;

        private void Awake()
        {
            button.onClick.AddListener(open ? panel.Open : panel.Close);
        }
    }

    public static class InGameSettings
    {
        public const string PanelId = "ingameoptions";

        /// <summary>Builds the bar's items and the options panel into the in-game UI prefab.</summary>
        public static void Build(Transform root, GameObject bar, GameObject menuButton)
        {
            bool buildingUI = EngineLoop.BuildingUI;
            GameObject hover = UI("MenuButtonHover", menuButton.transform);
            hover.AddComponent<Image>();
            Scenes.Set(menuButton.AddComponent<OnHoverImageUI>(), "m_CanvasGroup", hover.AddComponent<CanvasGroup>());

            GameObject items = UI("InGameMenuItems", bar.transform);
            BarClips barClips = items.AddComponent<BarClips>();
            barClips.animator = bar.GetComponent<Animator>();
            barClips.canvas = items.AddComponent<Canvas>();
            barClips.hiddenBool = "MenuIsHidden";

            GenericMenuAnimatorUi panel = OptionsPanel(root);
            Wire(BootExtras.Button("OptionsButton", items.transform), panel, true);
            EngineLoop.BuildingUI = buildingUI;
        }

        // The options panel: the background swatches with their camera and transition, edge detection, close.
        private static GenericMenuAnimatorUi OptionsPanel(Transform root)
        {
            GameObject go = UI("InGameOptionsPanel", root);
            BarClips clips = go.AddComponent<BarClips>();
            clips.animator = go.AddComponent<Animator>();
            clips.canvas = go.AddComponent<Canvas>();
            GenericMenuAnimatorUi panel = go.AddComponent<GenericMenuAnimatorUi>();
            Scenes.Set(panel, "m_Animator", clips.animator);
            Scenes.Set(panel, "m_PanelId", PanelId);

            GameObject camera = UI("BackgroundCamera", root);
            camera.AddComponent<Camera>();
            GameObject colours = UI("BackgroundColors", go.transform);
            GameObject swatch = UI("BackgroundColorButton", colours.transform);
            BackgroundColorButton template = swatch.AddComponent<BackgroundColorButton>();
            Scenes.Set(template, "colorImage", swatch.AddComponent<Image>());
            Scenes.Set(template, "m_SelectGameObject", UI("Selected", swatch.transform));
            GameObject transition = UI("BackgroundTransition", go.transform);
            transition.SetActive(false);
            BackgroundColorManager manager = colours.AddComponent<BackgroundColorManager>();
            Scenes.Set(manager, "buttonTemplate", template);
            Scenes.Set(manager, "buttonsContainer", colours.transform);
            Scenes.Set(manager, "backgroundCamera", camera.GetComponent<Camera>());
            Scenes.Set(manager, "transitionImage", transition.AddComponent<Image>());
            Scenes.Set(manager, "m_ColorButtons", new BackgroundColorButton[0]);

            GameObject edge = UI("EdgeDetectionButton", go.transform);
            edge.AddComponent<Image>();
            Scenes.Set(edge.AddComponent<EdgeDetectionButton>(), "tickGameObject", UI("EdgeDetectionTick", edge.transform));

            Button close = BootExtras.Button("OptionsCloseButton", go.transform);
            System.Type buttonType = typeof(ButtonManager).GetNestedType("ButtonType", BindingFlags.NonPublic);
            Scenes.Set(close.gameObject.AddComponent<ButtonManager>(), "m_ButtonType", System.Enum.Parse(buttonType, "Close"));
            Wire(close, panel, false);
            return panel;
        }

        private static void Wire(Button button, GenericMenuAnimatorUi panel, bool open)
        {
            PanelButton call = button.gameObject.AddComponent<PanelButton>();
            call.button = button;
            call.panel = panel;
            call.open = open;
        }

        /// <summary>The `show` lines of the in-game settings: bar, options panel, background colour, edge
        /// detection, jumps counter.</summary>
        public static void Print(TextWriter o)
        {
            InGameMenuUI menu = Object.FindObjectOfType<InGameMenuUI>();
            if (menu == null) return;
            Animator bar = MenuScene.Get<Animator>(menu, "barAnimator");
            o.WriteLine("in-game menu: " + (bar.GetBool("MenuIsHidden") ? "hidden" : "open"));
            GenericMenuAnimatorUi panel = Object.FindObjectsOfType<GenericMenuAnimatorUi>().FirstOrDefault(p => MenuScene.Get<string>(p, "m_PanelId") == PanelId);
            if (panel != null) o.WriteLine("options panel: " + (panel.GetComponent<Canvas>().enabled ? "open" : "closed"));
            BackgroundColorManager colours = Object.FindObjectOfType<BackgroundColorManager>();
            if (colours != null)
            {
                Color c = MenuScene.Get<Camera>(colours, "backgroundCamera").backgroundColor;
                int index = Enumerable.Range(0, Engine.Settings.UI.BackgroundColorsCount).FirstOrDefault(i => Engine.Settings.UI.BackgroundColor(i).Equals(c), -1);
                int marker = colours.GetComponentsInChildren<BackgroundColorButton>().ToList().FindIndex(b => MenuScene.Get<GameObject>(b, "m_SelectGameObject").activeSelf);
                o.WriteLine("background colour: " + index + ", marker " + marker);
            }
            EdgeDetectionButton edge = Object.FindObjectOfType<EdgeDetectionButton>();
            if (edge != null)
            {
                o.WriteLine("edge detection: setting " + OnOff(Engine.Settings.Camera.EdgeDetectionEnabled) + ", tick " + OnOff(MenuScene.Get<GameObject>(edge, "tickGameObject").activeSelf)
                    + string.Concat(Object.FindObjectsOfType<EdgeDetection>().Select(e => ", camera effect " + OnOff(e.enabled))));
            }
            CurrentJumpsUi jumps = Object.FindObjectOfType<CurrentJumpsUi>();
            if (jumps != null)
            {
                float alpha = MenuScene.Get<FadeCanvasGroupUI>(jumps, "m_FadeCanvas").canvasGroup.alpha;
                o.WriteLine("jumps counter: " + (alpha > 0.99f ? "shown" : alpha < 0.01f ? "hidden" : "fading") + ", " + (MenuScene.Get<GameObject>(jumps, "m_PinnedImage").activeSelf ? "pinned" : "unpinned"));
            }
        }
    }
}
