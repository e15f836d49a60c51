// Unity's part of a level: the scene built from the level's file and the prefabs the level needs, as the scene
// and prefab files would hold them. A level file is src/Resources/Levels/<Level.AssetPath>.json: a
// SelveLor.LevelData written by LitJson (Version, Nodes: NodeData[]), with its Hierarchy map written as a list
// of HierarchyTuple (childId, parentId); enums are numbers. The scene holds one design NodeObject per node
// (NodeObject.Init), the exit prefab at the EXIT node, and the LevelGenerator that turns them into the level.
using System.Collections.Generic;
using System.Linq;
using beyond.Inputs;
using Jalvifen;
using Jalvifen.FX;
using Jalvifen.Framework;
using Jalvifen.HintSystem;
using Jalvifen.LevelManagment;
using Jalvifen.Settings;
using Jalvifen.UI;
using LitJson;
using Prime31.MessageKit;
using SelveLor;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// The static fields hold the prefabs that Register builds, and Build reads them when a level
    /// scene is built. Register must therefore run before any Build, or the generator and the exit
    /// copies would start from null prefabs.
    /// </summary>
    public static class LevelScene
    {
        /// <summary>
        /// Level files are loaded from Resources as this folder plus the level's AssetPath, so a
        /// level with AssetPath "a/b" is read from "Levels/a/b".
        /// </summary>
        public const string LevelsFolder = "Levels/";
        /// <summary>
        /// Nodes and portals go on these two layers so that the world-interaction mask in
        /// BuildBootParts can pick them out.
        /// </summary>
        public const int NodeLayer = 12;
        public const int PortalLayer = 14;
        /// <summary>
        /// Index 2 is Unity's built-in Ignore Raycast layer. Triggers placed on it fall outside the
        /// node-and-portal mask, so a tap never hits them.
        /// </summary>
        public const int IgnoreRaycastLayer = 2;

        /// <summary>
        /// s_Exit is a template that Build copies once for each EXIT node. The other three are
        /// handed unchanged to each level's LevelGenerator.
        /// </summary>
        private static GameObject s_Engine, s_Player, s_Camera, s_Exit;

        /// <summary>The prefabs that AppSettings names (registered before it loads).</summary>
        public static void RegisterPrefabs()
        {
            // BuildingUI stays on only while the exit line and the in-game UI are made. It is off
            // again before the portal and the mechanism prefabs are built.
            EngineLoop.BuildingAssets = true;
            EngineLoop.BuildingUI = true;
            var line = new GameObject("ExitLineFx");
            line.AddComponent<Image>();
            line.AddComponent<ExitLineFX>();
            EngineLoop.RegisterAsset("Prefabs/ExitLineFx", line);
            EngineLoop.RegisterAsset("Prefabs/InGameUI", InGameUI());
            EngineLoop.BuildingUI = false;
            var portal = new GameObject("PortalFx");
            portal.AddComponent<Animator>();
            // As with the trail prefab, the registered asset is the PortalFx component itself, not
            // its GameObject.
            EngineLoop.RegisterAsset("Prefabs/PortalFx", portal.AddComponent<PortalFx>());
            Mechanics.RegisterPrefabs();
            EngineLoop.BuildingAssets = false;
        }

        /// <summary>The level prefabs, and the scene of each level that has a level file.</summary>
        public static void Register(AppSettings settings)
        {
            EngineLoop.BuildingAssets = true;
            s_Engine = new GameObject("Engine");
            // One AppSettings object fills both the PC and the mobile slot, so both read the same
            // settings.
            Scenes.Set(s_Engine.AddComponent<Engine>(), "m_PCSettings", settings);
            Scenes.Set(s_Engine.GetComponent<Engine>(), "m_MobileSettings", settings);
            s_Player = Player();
            // PlayerParts looks up the player's Animator, so it has to run after Player(), which
            // adds that Animator.
            Mechanics.PlayerParts(s_Player);
            s_Camera = CameraRig.Prefab();
            s_Exit = Exit();
            EngineLoop.BuildingAssets = false;
            // A level with no JSON file under Resources gets no scene. Each registered scene
            // parses the captured file text again every time it is built.
            foreach (Level level in Scenes.Levels(settings))
            {
                TextAsset file = Resources.Load<TextAsset>(LevelsFolder + level.AssetPath);
                if (file != null) EngineLoop.RegisterScene(level.AssetPath, () => Build(file.text));
            }
        }

        /// <summary>Input and world interaction live with the Engine (the hint manager must outlive a reload).</summary>
        public static void BuildBootParts(GameObject engine)
        {
            Child("InputManager", engine.transform).AddComponent<InputManager>();
            HintSystemManager hints = Child("HintSystemManager", engine.transform).AddComponent<HintSystemManager>();
            InteractWithWorldInterface world = Child("InteractWithWorldInterface", engine.transform).AddComponent<InteractWithWorldInterface>();
            // The mask (1 << 12) | (1 << 14) = 4096 + 16384 = 20480, which selects exactly the
            // node and portal layers.
            Scenes.Set(world, "layerMask", (LayerMask)((1 << NodeLayer) | (1 << PortalLayer)));
            Scenes.Set(world, "hintSystemManager", hints);
            CameraRig.BuildBootParts(engine);
        }

        public static LevelData Read(string json)
        {
            JsonData file = JsonMapper.ToObject(json);
            // Nodes is converted back to JSON text and mapped again so that LitJson can type it as
            // NodeData[].
            var data = new LevelData((int)file["Version"], JsonMapper.ToObject<NodeData[]>(file["Nodes"].ToJson()));
            // Hierarchy is optional. A file without it gives an empty map, and every node then
            // stays at the scene root.
            HierarchyTuple[] hierarchy = file.Keys.Contains("Hierarchy") ? JsonMapper.ToObject<HierarchyTuple[]>(file["Hierarchy"].ToJson()) : new HierarchyTuple[0];
            // ToDictionary throws when a childId appears twice, so each node can have only one
            // parent entry.
            data.Hierarchy = hierarchy.ToDictionary(t => t.childId, t => t.parentId);
            return data;
        }

        /// <summary>
        /// Build works in three passes. The first creates every node, so the later passes can look
        /// up any id whatever the order of the file. The second applies the parenting. The third
        /// links nodes and places exits after all positions are final.
        /// </summary>
        internal static void Build(string json)
        {
            LevelData data = Read(json);
            var design = new Dictionary<int, NodeObject>();
            foreach (NodeData nodeData in data.Nodes)
            {
                NodeObject node = new GameObject("Node " + nodeData.id).AddComponent<NodeObject>();
                node.Init(nodeData);
                design[nodeData.id] = node;
            }
            foreach (KeyValuePair<int, int> pair in data.Hierarchy)
            {
                // A tuple (childId 5, parentId 2) moves "Node 5" under "Node 2". SetParent with no
                // second argument keeps the child's world position. An id with no node throws
                // KeyNotFoundException.
                design[pair.Key].transform.SetParent(design[pair.Value].transform);
            }
            foreach (NodeData nodeData in data.Nodes)
            {
                NodeObject node = design[nodeData.id];
                // Only a teleport entrance is linked, to its exit node. That id is not checked
                // first, so an id missing from the file throws. A button id is checked with
                // ContainsKey, so an unknown one is simply skipped.
                if (nodeData.nodeType == NODE_TYPE.TELEPORTATION && !nodeData.isTeleportationEnd) node.TeleportationObject = design[nodeData.teleportaionExitNodeId].gameObject;
                if (nodeData.buttonData != null && design.ContainsKey(nodeData.buttonData.nodeId)) node.buttonNodeObject = design[nodeData.buttonData.nodeId];
                if (nodeData.nodeType != NODE_TYPE.EXIT) continue;
                // The exit copy is placed at the node's world pose but is not parented to it. The
                // copy's node then takes the design node's id, so both answer to the same id.
                GameObject exit = Object.Instantiate(s_Exit, node.transform.position, node.transform.rotation);
                exit.name = "Exit";
                Scenes.Set(exit.GetComponentInChildren<WELVEREX_NodeObject>(), "id", nodeData.id);
            }

            // The camera limits are computed from the world positions of all the design nodes.
            CameraRig.BuildLimits(design.Values.Select(n => n.transform.position));
            ProgressUI.PlaceDetectors(json);
            LevelGenerator generator = new GameObject("LevelGenerator").AddComponent<LevelGenerator>();
            generator.engine = s_Engine;
            generator.playerPrefab = s_Player;
            generator.cameraPrefab = s_Camera;
            generator.cameraEulerRotation = new Vector3(30f, 225f, 0f);
            // Rotating Vector3.back by Euler (30, 225, 0) gives about (0.61, 0.5, 0.61). Times 20
            // that is roughly (12.25, 10, 12.25): 10 up and about 12.25 along each of x and z.
            generator.cameraPlayerDistance = Quaternion.Euler(generator.cameraEulerRotation) * Vector3.back * 20f;
            // Resources.Load returns null for a missing mesh or material, so a missing file leaves
            // that generator field empty.
            generator.nodeMesh = Resources.Load<Mesh>("Meshes/Node");
            generator.moveableMat = Resources.Load<Material>("Materials/Moveable");
            generator.staticMat = Resources.Load<Material>("Materials/Static");
            generator.exitMat = Resources.Load<Material>("Materials/Exit");
            // This must follow Mechanics.RegisterPrefabs, which fills the prefabs it copies.
            Mechanics.SetPrefabs(generator);
        }

        // The player: PlayerAgent with its lerp and animators, a collider and a kinematic body for the triggers.
        private static GameObject Player()
        {
            // The player carries the "Player" tag.
            var player = new GameObject("Player") { tag = "Player" };
            Animator animator = player.AddComponent<Animator>();
            Animator uiAnimator = Child("PlayerUI", player.transform).AddComponent<Animator>();
            player.AddComponent<TransformLerpAnimation>();
            PlayerAgent agent = player.AddComponent<PlayerAgent>();
            Scenes.Set(agent, "playerAnimator", animator);
            Scenes.Set(agent, "m_playerUiAnimator", uiAnimator);
            // The box is 0.5 on each side and centred at y 0.25, so it spans y 0 to 0.5 and sits
            // on the player's pivot.
            BoxCollider box = player.AddComponent<BoxCollider>();
            box.size = new Vector3(0.5f, 0.5f, 0.5f);
            box.center = new Vector3(0f, 0.25f, 0f);
            // A kinematic body lets the trigger colliders on the exit, portal and floor button
            // report contacts with the player, while physics does not move it.
            player.AddComponent<Rigidbody>().isKinematic = true;
            return player;
        }

        // The exit: ExitLevel with the trigger over its node, the node (already linked-ready: 4 neighbour slots),
        // and the portal that a tap hits (GoToNodeCollider, walking to the node).
        private static GameObject Exit()
        {
            // The root and its trigger sit on Ignore Raycast. Taps reach the exit through the node
            // and the portal child instead.
            var exit = new GameObject("Exit") { layer = IgnoreRaycastLayer };
            BoxCollider trigger = exit.AddComponent<BoxCollider>();
            trigger.isTrigger = true;
            trigger.center = new Vector3(0f, 0.5f, 0f);
            // The trigger's size 0.8 and centre y 0.5 cover y 0.1 to 0.9 above the exit's pivot.
            trigger.size = new Vector3(0.8f, 0.8f, 0.8f);
            exit.AddComponent<ExitLevel>();
            GameObject nodeObject = Child("ExitNode", exit.transform);
            nodeObject.layer = NodeLayer;
            nodeObject.tag = Engine.NODE_TAG_NAME;
            nodeObject.AddComponent<MeshFilter>().mesh = Resources.Load<Mesh>("Meshes/Node");
            nodeObject.AddComponent<MeshRenderer>().material = Resources.Load<Material>("Materials/Exit");
            nodeObject.AddComponent<BoxCollider>();
            WELVEREX_NodeObject node = nodeObject.AddComponent<WELVEREX_NodeObject>();
            // The four neighbour slots start empty and are left for the level to fill.
            node.neighbourNodeArray = new WELVEREX_NodeObject[4];
            GameObject portal = Child("ExitPortal", exit.transform);
            portal.layer = PortalLayer;
            BoxCollider portalBox = portal.AddComponent<BoxCollider>();
            portalBox.center = new Vector3(0f, 0.4f, 0f);
            // The portal box's centre y 0.4 and size 0.8 cover y 0 to 0.8. It is on PortalLayer,
            // so it lies inside the 20480 mask.
            portalBox.size = new Vector3(0.8f, 0.8f, 0.8f);
            portal.AddComponent<GoToNodeCollider>().nodeObjectToGo = node;
            return exit;
        }

        // The in-game UI: the menu bar with the level title and the jumps counter, the tap target, and the
        // level-complete panel with the continue button.
        private static GameObject InGameUI()
        {
            var root = new GameObject("InGameUI");
            root.AddComponent<Canvas>();

            // Child offsets are local to the parent. The menu button at -440 inside the bar at x
            // 540 therefore ends up at x 100 on the canvas.
            GameObject bar = Child("InGameMenu", root.transform, 540f, 1800f);
            FadeCanvasGroupUI barFade = bar.AddComponent<FadeCanvasGroupUI>();
            barFade.canvasGroup = bar.AddComponent<CanvasGroup>();
            // The bar's fade group starts visible.
            barFade.visible = true;
            InGameMenuUI menu = bar.AddComponent<InGameMenuUI>();
            GameObject menuButton = Child("MenuButton", bar.transform, -440f, 0f);
            menuButton.AddComponent<Image>();
            menuButton.AddComponent<HiddenOnBlur>();
            Scenes.Set(menu, "inGameMenuGroup", barFade);
            Scenes.Set(menu, "levelLabel", Child("LevelTitle", bar.transform).AddComponent<TextMeshProUGUI>());
            Scenes.Set(menu, "barAnimator", bar.AddComponent<Animator>());
            Scenes.Set(menu, "menuButton", menuButton.AddComponent<Button>());

            GameObject jumps = Child("Jumps", bar.transform, 400f, 0f);
            CurrentJumpsUi counter = jumps.AddComponent<CurrentJumpsUi>();
            FadeCanvasGroupUI jumpsFade = jumps.AddComponent<FadeCanvasGroupUI>();
            jumpsFade.canvasGroup = jumps.AddComponent<CanvasGroup>();
            GameObject pin = Child("PinButton", bar.transform, 400f, -100f);
            pin.AddComponent<Image>();
            Scenes.Set(counter, "m_CurrentJumpsTMPro", new[] { Child("CurrentJumps", jumps.transform).AddComponent<TextMeshProUGUI>() });
            Scenes.Set(counter, "m_MinJumpsTMPro", new[] { Child("MinimumJumps", jumps.transform, 60f, 0f).AddComponent<TextMeshProUGUI>() });
            Scenes.Set(counter, "m_ShowHideButton", pin.AddComponent<Button>());
            Scenes.Set(counter, "m_PinImage", Child("Pin", pin.transform));
            Scenes.Set(counter, "m_PinnedImage", Child("Pinned", pin.transform));
            Scenes.Set(counter, "m_FadeCanvas", jumpsFade);
            Scenes.Set(menu, "m_CurrentJumpsUi", counter);
            // This must come after the bar's Animator is added. InGameSettings wires its BarClips
            // to bar.GetComponent<Animator>().
            InGameSettings.Build(root.transform, bar, menuButton);

            GameObject target = Child("TapTarget", root.transform);
            FadeMeshFX dot = target.AddComponent<FadeMeshFX>();
            dot.thisMeshRenderer = target.AddComponent<MeshRenderer>();
            dot.thisMeshRenderer.sharedMaterial = Resources.Load<Material>("Materials/TapTarget");
            TapTargetUI tap = target.AddComponent<TapTargetUI>();
            GameObject circles = Child("Circles", target.transform);
            Scenes.Set(tap, "fadeFX", dot);
            Scenes.Set(tap, "m_Animation", target.AddComponent<Animation>());
            Scenes.Set(tap, "m_Canvas", circles.AddComponent<Canvas>());
            Scenes.Set(tap, "circles", new[] { (RectTransform)Child("Circle", circles.transform).transform });

            GameObject complete = Child("LevelComplete", root.transform);
            LevelCompleteUI completeUI = complete.AddComponent<LevelCompleteUI>();
            GameObject panel = Child("LevelCompletePanel", complete.transform, 540f, 400f);
            GameObject next = Child("ContinueButton", panel.transform, 0f, -200f);
            next.AddComponent<Image>();
            next.AddComponent<ContinueButtonUI>();
            Scenes.Set(completeUI, "m_Panel", panel);
            Scenes.Set(completeUI, "m_ScoreTMPro", Child("Score", panel.transform).AddComponent<TextMeshProUGUI>());
            // Only the panel is deactivated. LevelCompleteUI on its parent stays active, with the
            // panel held in m_Panel.
            panel.SetActive(false);
            CameraRig.BuildHud(root);
            TutorialScene.HintParts(root.transform);
            Mechanics.HudParts(root.transform);
            return root;
        }

        /// <summary>
        /// The helper is Scenes.Child with z fixed at 0, for 2D UI offsets.
        /// </summary>
        private static GameObject Child(string name, Transform parent, float x = 0f, float y = 0f)
        {
            return Scenes.Child(name, parent, new Vector3(x, y, 0f));
        }

        /// <summary>Host command "level NAME": loads a level (AssetPath or ShortName) as a level button does.</summary>
        public static void GoTo(string name)
        {
            // AssetPath or ShortName may match, and the first match in the settings' level order
            // wins.
            Level level = Scenes.Levels(Engine.Settings).FirstOrDefault(l => l.AssetPath == name || l.ShortName == name);
            if (level == null)
            {
                // An unknown name only prints a "?" line to the console. No message is posted, so
                // the current level stays loaded.
                System.Console.WriteLine("? no level " + name);
                return;
            }
            MessageKit<Level>.post(MessageType.GoToLevel, level);
        }

        /// <summary>For `show`: the player's node and screen position, and each node's id and screen position.</summary>
        public static void Print(System.IO.TextWriter o)
        {
            // With no main camera, no screen positions can be computed, so nothing is printed.
            Camera camera = Camera.main;
            if (camera == null) return;
            // The current node is read from PlayerAgent's static getter. It prints as "-" when it
            // is null.
            WELVEREX_NodeObject on = PlayerAgent.GetCurrentNode;
            if (Object.FindObjectOfType<PlayerAgent>() != null)
            {
                o.WriteLine("player: node " + (on == null ? "-" : on.Id.ToString()) + " at " + CameraRig.Screen2(camera.WorldToScreenPoint(PlayerAgent.position)));
            }
            // Nodes are listed in ascending Id order, and exit nodes are suffixed " exit".
            foreach (WELVEREX_NodeObject node in Object.FindObjectsOfType<WELVEREX_NodeObject>().OrderBy(n => n.Id))
            {
                o.WriteLine("node " + node.Id + ": " + CameraRig.Screen2(camera.WorldToScreenPoint(node.transform.position)) + (node.isExit ? " exit" : ""));
            }
        }
    }
}
