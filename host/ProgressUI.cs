// Unity's part of the progress services that the scenes hold: in the settings panel of the main menu, the reset
// progress button (with its hold-to-confirm panel on the menu canvas), the Game Center button and the link
// buttons; in a level scene, the achievement detectors that the level file names. A level file may hold
// "ClimberDetector": [x, y, z] (where the ClimberAchievementDetector stands) and "ExplorerDetector": [node ids].
using System.IO;
using System.Linq;
using Jalvifen.Settings;
using Jalvifen.SocialTools;
using Jalvifen.UI;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using static Host.BootExtras;

namespace Host
{
    public static class ProgressUI
    {
        private const float ResetSpeed = 0.5f;

        /// <summary>The settings panel's reset, Game Center and link buttons, and the reset panel on the canvas.</summary>
        public static void Build(Transform canvas, Transform settingsPanel)
        {
            BootExtras.Button("ResetProgressButton", settingsPanel).gameObject.AddComponent<ResetProgressButton>();

            Button gameCenter = BootExtras.Button("GameCenterButton", settingsPanel);
            GameCenterButton gameCenterButton = gameCenter.gameObject.AddComponent<GameCenterButton>();
            Scenes.Set(gameCenterButton, "m_Image", UI("GameCenterIcon", gameCenter.transform).AddComponent<Image>());
            Scenes.Set(gameCenterButton, "m_InteractableColor", Color.white);
            Scenes.Set(gameCenterButton, "m_NotInteractableColor", Color.gray);

            foreach (LinkType link in new[] { LinkType.ProductWebsite, LinkType.Twitter, LinkType.Facebook })
            {
                Scenes.Set(BootExtras.Button(link + "Button", settingsPanel).gameObject.AddComponent<LinkButton>(), "m_LinkType", link);
            }

            GenericMenuAnimatorUi menu = Panel("ResetProgressPanel", canvas, "reset progress");
            GameObject hold = UI("ResetHoldButton", menu.transform);
            hold.AddComponent<Image>();
            Image fill = UI("ResetFill", hold.transform).AddComponent<Image>();
            ResetProgressPanel panel = menu.gameObject.AddComponent<ResetProgressPanel>();
            Scenes.Set(panel, "m_Canvas", menu.GetComponent<Canvas>());
            Scenes.Set(panel, "m_ProgressFillImage", fill);
            Scenes.Set(panel, "m_ResetHoldElement", hold.AddComponent<HoldUIElement>());
            Scenes.Set(panel, "m_CloseButton", BootExtras.Button("ResetProgressCloseButton", menu.transform));
            Scenes.Set(panel, "m_Speed", ResetSpeed);
            Scenes.Set(panel, "m_MenuAnimatorUi", menu);
            Label("ResetLabel", menu.transform, "Hold to reset your progress");
        }

        /// <summary>The achievement detectors that the level file names. The explorer's nodes are made by the
        /// LevelGenerator only once the level runs, so the detector holds, for each, an inactive node object with
        /// that node's Id in the node's place (the detector compares Ids only).</summary>
        public static void PlaceDetectors(string json)
        {
            JsonData file = JsonMapper.ToObject(json);
            if (file.Keys.Contains("ClimberDetector"))
            {
                float[] p = JsonMapper.ToObject<float[]>(file["ClimberDetector"].ToJson());
                var climber = new GameObject("ClimberAchievementDetector");
                climber.transform.position = new Vector3(p[0], p[1], p[2]);
                climber.AddComponent<ClimberAchievementDetector>();
            }
            if (file.Keys.Contains("ExplorerDetector"))
            {
                var explorer = new GameObject("ExplorerAchievementDetector");
                WELVEREX_NodeObject[] nodes = JsonMapper.ToObject<int[]>(file["ExplorerDetector"].ToJson()).Select(id =>
                {
                    GameObject node = Scenes.Child("Node " + id, explorer.transform);
                    node.SetActive(false);
                    WELVEREX_NodeObject reference = node.AddComponent<WELVEREX_NodeObject>();
                    reference.Id = id;
                    return reference;
                }).ToArray();
                Scenes.Set(explorer.AddComponent<ExplorerAchievementDetector>(), "m_Nodes", nodes);
            }
        }

        /// <summary>For `show`: the reset bar while its panel is open, and the Game Center button while visible.</summary>
        public static void Print(TextWriter o)
        {
            foreach (ResetProgressPanel panel in Object.FindObjectsOfType<ResetProgressPanel>().Where(p => p.GetComponent<Canvas>().enabled))
            {
                Image fill = panel.GetComponentsInChildren<Image>().First(i => i.name == "ResetFill");
                o.WriteLine("progress: reset bar " + fill.fillAmount.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture));
            }
            foreach (GameCenterButton button in Object.FindObjectsOfType<GameCenterButton>().Where(b => b.GetComponentsInParent<Canvas>().All(c => c.enabled)))
            {
                o.WriteLine("menu: button " + button.name + (button.GetComponent<Button>().interactable ? "" : " (not interactable)"));
            }
        }
    }
}
