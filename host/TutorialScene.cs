// Unity's part of the hints and the tutorial: the hint parts of the in-game UI prefab, and the tutorial scene as
// its scene file would hold it. The tutorial scene is a level scene made from src/Resources/Levels/Tutorial.json
// (LevelScene.Build), saved generated as the editor's LevelGenerator made it (so that the tutorial's parts can
// name its nodes), with the TutorialManager, its parts (one island of nodes each), the progress dots, the swipe
// help, the side-tap hints and the language panel. The message animator's clips are missing art: its state rules
// ("ShowState"/"HideState" by "ShowBool") carry TutorialAnimatorState.
using System.Collections.Generic;
using System.Linq;
using Jalvifen.Settings;
using Jalvifen.Tutorial;
using Jalvifen.UI;
using SelveLor;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static Host.BootExtras;

namespace Host
{
    /// <summary>
    /// Builds, in code, the hint parts of the in-game UI and the tutorial scene, and prints what
    /// the hint and tutorial indicators show. Register loads the tutorial level's JSON and
    /// registers Build as the scene's builder. Build makes the level, then looks up its generated
    /// nodes by Id and wires the tutorial canvas, the message animator, the progress dots, the
    /// swipe help, seven tutorial parts, the side-tap hints and a TutorialManager that receives
    /// them. Print finds the hint indicators by the child names HintParts gives them and reports
    /// the node under each, so those names must stay in step.
    /// </summary>
    public static class TutorialScene
    {
        /// <summary>
        /// A path under a Resources folder with no extension, as Resources.Load expects.
        /// </summary>
        private const string LevelFile = "Levels/Tutorial";

        /// <summary>The hint parts of the in-game UI: the hint button, the markers of the hint's next action,
        /// the player action indicator (also the tutorial's) and the "hint on" spinner.</summary>
        public static void HintParts(Transform root)
        {
            GameObject button = UI("HintButton", root);
            button.AddComponent<Image>();
            button.AddComponent<HintButton>();
            Scenes.Child("HintGoIndicator", root).AddComponent<HintGoActionIndicator>();

            // Print looks up these children by their names (GoIndicator, GetSetIndicator,
            // MoveIndicator), so renaming one here breaks Print.
            GameObject indicator = Scenes.Child("PlayerActionIndicator", root);
            PlayerActionIndicatorUi actions = indicator.AddComponent<PlayerActionIndicatorUi>();
            Scenes.Set(actions, "m_GoCanvas", UI("GoIndicator", indicator.transform).AddComponent<Canvas>());
            Scenes.Set(actions, "m_GetSetCanvas", UI("GetSetIndicator", indicator.transform).AddComponent<Canvas>());
            Scenes.Set(actions, "m_MoveGameObject", UI("MoveIndicator", indicator.transform));
            Scenes.Set(actions, "m_MoveInactiveCanvas", UI("MoveInactive", indicator.transform).AddComponent<Canvas>());

            GameObject spinner = UI("HintUIIndicator", root);
            // Print reports "hint: on" whenever any HintUIIndicator exists, not whether this one
            // is visible.
            HintUIIndicator hintOn = spinner.AddComponent<HintUIIndicator>();
            Image circle = UI("Circle", spinner.transform).AddComponent<Image>();
            // Turning off raycastTarget keeps the circle from catching touches meant for what lies
            // under it.
            circle.raycastTarget = false;
            Scenes.Set(hintOn, "m_AnimatedCircle", circle);
            Scenes.Set(hintOn, "m_RotationSpeed", 180f);
            Scenes.Set(hintOn, "m_FillSpeed", 1f);
        }

        public static void Register(AppSettings settings)
        {
            TextAsset file = Resources.Load<TextAsset>(LevelFile);
            // The asset is loaded once at registration, but its text is read only when the scene
            // is built, so a missing asset fails then with a NullReferenceException.
            EngineLoop.RegisterScene(settings.Level.TutorialLevel.AssetPath, () => Build(file.text));
        }

        private static void Build(string json)
        {
            // The level as LevelScene makes it, generated as the editor's LevelGenerator saved it in the scene file.
            LevelScene.Build(json);
            // CreatePlayableScene runs first; then each NodeObject's game object is destroyed with
            // DestroyImmediate rather than Destroy, so the FindObjectsOfType lookup on the next
            // line already sees the scene without them.
            Object.FindObjectOfType<LevelGenerator>().CreatePlayableScene();
            foreach (NodeObject design in Object.FindObjectsOfType<NodeObject>()) Object.DestroyImmediate(design.gameObject);
            // Nodes are keyed by Id: two nodes with the same Id make ToDictionary throw, and an Id
            // used below but absent from the level makes n[id] throw KeyNotFoundException.
            Dictionary<int, WELVEREX_NodeObject> n = Object.FindObjectsOfType<WELVEREX_NodeObject>().ToDictionary(x => x.Id);

            GameObject canvasObject = UI("TutorialCanvas", null);
            Canvas canvas = canvasObject.AddComponent<Canvas>();
            TextMeshProUGUI text = UI("TutorialMessage", canvasObject.transform).AddComponent<TextMeshProUGUI>();
            Animator messageAnimator = canvasObject.AddComponent<Animator>();
            TutorialAnimatorState state = ScriptableObject.CreateInstance<TutorialAnimatorState>();
            // The flag is set before the states are added, so the Show rule that reads it holds
            // from the start.
            messageAnimator.SetBool("ShowBool", true);
            messageAnimator.AddState("Show", "ShowState", a => a.GetBool("ShowBool"), state);
            messageAnimator.AddState("Hide", "HideState", a => true, state);

            GameObject dots = UI("TutorialProgress", canvasObject.transform);
            // One dot is built and handed to the progress manager as its template item, with its
            // parent as the container.
            GameObject dot = UI("ProgressDot", dots.transform);
            TutorialProgressItem item = dot.AddComponent<TutorialProgressItem>();
            Scenes.Set(item, "m_FillImage", UI("Fill", dot.transform).AddComponent<Image>());
            TutorialProgressManager progress = dots.AddComponent<TutorialProgressManager>();
            Scenes.Set(progress, "m_TemplateItem", item);
            Scenes.Set(progress, "m_Container", dots.transform);

            GameObject swipeHelp = UI("SwipeHelpPanel", canvasObject.transform);
            TutorialSwipeHelpPanel swipePanel = swipeHelp.AddComponent<TutorialSwipeHelpPanel>();
            Scenes.Set(swipePanel, "m_Animator", swipeHelp.AddComponent<Animator>());
            Scenes.Set(swipePanel, "m_ImageTransform", UI("SwipeHand", swipeHelp.transform).transform);
            GameObject swipe = Scenes.Child("SwipeIndicator", null);
            Scenes.Set(swipe.AddComponent<SwipeIndicatorUi>(), "m_Animator", swipe.AddComponent<Animator>());

            // Each entry passes a start node, a text tag prefix and a state count (Transfer has 6,
            // the others 2), then field-name and value pairs for that part's own nodes.
            var parts = new List<TutorialComponent>
            {
                Part<TutorialComponent_Jump>("Jump", n[1], "TXT_TUTORIAL_JUMP_", 2, ("m_NodeList", new[] { n[2], n[3] })),
                Part<TutorialComponent_Attribute>("Attribute", n[10], "TXT_TUTORIAL_ATTRIBUTE_", 2, ("m_Node", n[10])),
                Part<TutorialComponent_Trigger>("Trigger", n[20], "TXT_TUTORIAL_TRIGGER_", 2, ("m_Node", n[21])),
                Part<TutorialComponent_MoveOut>("MoveOut", n[30], "TXT_TUTORIAL_MOVEOUT_", 2, ("m_DynamicNode", n[30]), ("m_StaticNode", n[31])),
                Part<TutorialComponent_Transfer>("Transfer", n[40], "TXT_TUTORIAL_TRANSFER_", 6, ("m_LeftNode", n[41]), ("m_NextToRightNode", n[43]), ("m_RightNode", n[42])),
            };
            // Visibility and Exit are made outside the list initializer because they need extra
            // setup; they are appended after the five above, giving seven parts in this order.
            TutorialComponent_Visibility visibility = Part<TutorialComponent_Visibility>("Visibility", n[50], "TXT_TUTORIAL_VISIBILITY_", 2, ("m_FirstNode", n[51]), ("m_SecondNode", n[52]));
            Scenes.Set(visibility, "m_UiMessage", Label("VisibilityMessage", canvasObject.transform, "Some sides are hidden: turn the view."));
            Scenes.Set(visibility, "m_UiLineAnchor", UI("VisibilityLineAnchor", canvasObject.transform).transform);
            Scenes.Set(visibility, "m_LineRenderer", Scenes.Child("VisibilityLine", visibility.transform).AddComponent<LineRenderer>());
            // Camera.main is read while building, so it stores null unless a camera tagged
            // MainCamera already exists.
            Scenes.Set(visibility, "m_Camera", Camera.main);
            parts.Add(visibility);
            TutorialComponent_Exit exit = Part<TutorialComponent_Exit>("Exit", n[60], "TXT_TUTORIAL_EXIT_", 1, ("m_ExitNode", n[61]), ("m_ExitTransform", n[61].transform));
            // The exit part is moved onto node 61 so that its portal child, created next, sits at
            // that node.
            exit.transform.position = n[61].transform.position;
            GameObject portal = Scenes.Child("ExitPortal", exit.transform);
            portal.AddComponent<GoToNodeCollider>().nodeObjectToGo = n[61];
            parts.Add(exit);

            GameObject sideHint = UI("TapSideHint", canvasObject.transform);
            CheckTapSideTutorialHintBehaviour side = sideHint.AddComponent<CheckTapSideTutorialHintBehaviour>();
            Scenes.Set(side, "m_nodeObject", n[21]);
            // The second state's z is one unit beyond the node's current z; for a node at z 4 it
            // is 5.
            Scenes.Set(side, "secondStateZPosition", n[21].transform.position.z + 1f);
            CheckTapSideTutorialHintManager sides = canvasObject.AddComponent<CheckTapSideTutorialHintManager>();
            Scenes.Set(sides, "m_nodeObjects", new[] { n[51], n[52] });
            Scenes.Set(sides, "secondStateZPosition", n[51].transform.position.z + 1f);
            Scenes.Set(sides, "animator", sideHint.AddComponent<Animator>());

            // The manager sits on the canvas object and receives every piece built above,
            // including the part array in list order.
            TutorialManager manager = canvasObject.AddComponent<TutorialManager>();
            Scenes.Set(manager, "m_TutorialCanvas", canvas);
            Scenes.Set(manager, "m_ProgressManager", progress);
            Scenes.Set(manager, "m_Text", text);
            Scenes.Set(manager, "m_ExitButton", BootExtras.Button("TutorialExitButton", canvasObject.transform));
            Scenes.Set(manager, "m_LanguageButton", BootExtras.Button("TutorialLanguageButton", canvasObject.transform));
            // The same language panel builder as the main menu's is used, here parented under the
            // tutorial canvas, and its menu animator is handed to the manager.
            Scenes.Set(manager, "m_LanguageAnimator", SettingsUI.BuildLanguagePanel(canvasObject.transform));
            Scenes.Set(manager, "m_TutorialComponents", parts.ToArray());
            Scenes.Set(manager, "m_Animator", messageAnimator);
            Scenes.Set(manager, "m_SwipePanel", swipePanel);
        }

        private static T Part<T>(string name, WELVEREX_NodeObject start, string prefix, int states, params (string field, object value)[] fields) where T : TutorialComponent
        {
            // Each part is a new root object named "Tutorial_" plus its name, outside the canvas.
            T part = Scenes.Child("Tutorial_" + name, null).AddComponent<T>();
            Scenes.Set(part, "m_StartNode", start);
            Scenes.Set(part, "m_TextTagPrefix", prefix);
            Scenes.Set(part, "m_NumberOfStates", states);
            // Pairs are applied in order after the shared fields, so a pair naming m_StartNode
            // would overwrite the start node.
            foreach ((string field, object value) in fields) Scenes.Set(part, field, value);
            return part;
        }

        /// <summary>For `show`: where the hint and tutorial indicators stand, the progress dots and the swipe help.</summary>
        public static void Print(System.IO.TextWriter o)
        {
            if (Object.FindObjectOfType<HintUIIndicator>() != null) o.WriteLine("hint: on");
            foreach (HintGoActionIndicator go in Object.FindObjectsOfType<HintGoActionIndicator>())
            {
                // Prints the Id of the node whose indicator point lies at the indicator's
                // position, or "-" when none does.
                o.WriteLine("hint go: node " + NodeAt(go.transform.position));
            }
            foreach (PlayerActionIndicatorUi ui in Object.FindObjectsOfType<PlayerActionIndicatorUi>())
            {
                // Only enabled canvases are reported; Find returns null when a child is missing,
                // which makes GetComponent throw here.
                foreach (string kind in new[] { "GoIndicator", "GetSetIndicator" }.Where(k => ui.transform.Find(k).GetComponent<Canvas>().enabled))
                {
                    o.WriteLine("indicator " + kind + ": node " + NodeAt(ui.transform.position));
                }
                // MoveIndicator is judged by its game object's activeSelf rather than by a canvas,
                // since HintParts gives it none.
                if (ui.transform.Find("MoveIndicator").gameObject.activeSelf) o.WriteLine("indicator MoveIndicator: node " + NodeAt(ui.transform.position));
            }
            foreach (TutorialProgressManager dots in Object.FindObjectsOfType<TutorialProgressManager>())
            {
                // One character per dot in child order: "*" when filled, "o" otherwise, so three
                // dots with the first two filled print "**o".
                o.WriteLine("progress: " + string.Concat(dots.GetComponentsInChildren<TutorialProgressItem>().Select(i => i.isFilled ? "*" : "o")));
            }
        }

        private static string NodeAt(Vector3 position)
        {
            // A match needs a squared distance under 0.01, that is a distance under 0.1 units; the
            // first match found wins.
            WELVEREX_NodeObject node = Object.FindObjectsOfType<WELVEREX_NodeObject>().FirstOrDefault(x => (x.IndicatorPosition() - position).sqrMagnitude < 0.01f);
            return node == null ? "-" : node.Id.ToString();
        }
    }
}
