// Unity's part of the puzzle mechanics, as the prefab files would hold them: the cube trail (AppSettings'
// DynamicCubeSettings.CubeTrailFX), the portal entrance (its node, the teleport trigger and the tapped portal
// collider) and exit, the floor button, the player's inventory pieces, and the in-game UI parts of the mechanics
// (inventory button with its AttributeInfoDisplay, undo button, collision marker, the two warnings).
using System.Globalization;
using System.Linq;
using Jalvifen.FX;
using Jalvifen.Framework;
using Jalvifen.Mechanics;
using Jalvifen.UI;
using SelveLor;
using UnityEngine;
using UnityEngine.UI;
using FloorButton = Jalvifen.Mechanics.Buttons.Button;
using static Host.Scenes;

namespace Host
{
    /// <summary>
    /// The portal entrance, portal exit and floor button are kept in statics between
    /// RegisterPrefabs and SetPrefabs. SetPrefabs before RegisterPrefabs would hand the generator
    /// nulls.
    /// </summary>
    public static class Mechanics
    {

        private static GameObject s_PortalEntrance, s_PortalExit;
        private static FloorButton s_FloorButton;

        /// <summary>The mechanism prefabs (assets; called while EngineLoop.BuildingAssets is on, before AppSettings loads).</summary>
        public static void RegisterPrefabs()
        {
            var trail = new GameObject("CubeTrailFX");
            CubeTrailFX trailFx = trail.AddComponent<CubeTrailFX>();
            // This creates four children, "Trail 0" to "Trail 3", all at the trail's origin, and
            // fills m_trails with them in that order.
            Scenes.Set(trailFx, "m_trails", Enumerable.Range(0, 4).Select(i => Child("Trail " + i, trail.transform, Vector3.zero)).ToArray());
            EngineLoop.RegisterAsset("Prefabs/CubeTrailFX", trailFx);

            // The entrance stands at the centre of its cell: the node on top, the trigger over the node, the portal
            // collider that a tap hits (walking to the node).
            s_PortalEntrance = new GameObject("Portal");
            // The node sits 0.5 above the entrance's pivot, on the node layer with the node tag,
            // so it is pickable like a level node.
            GameObject nodeObject = Child("PortalNode", s_PortalEntrance.transform, new Vector3(0f, 0.5f, 0f));
            nodeObject.layer = LevelScene.NodeLayer;
            nodeObject.tag = Engine.NODE_TAG_NAME;
            nodeObject.AddComponent<MeshFilter>().mesh = Resources.Load<Mesh>("Meshes/Node");
            nodeObject.AddComponent<MeshRenderer>().material = Resources.Load<Material>("Materials/Portal");
            nodeObject.AddComponent<BoxCollider>();
            WELVEREX_NodeObject node = nodeObject.AddComponent<WELVEREX_NodeObject>();
            // The four neighbour slots start empty.
            node.neighbourNodeArray = new WELVEREX_NodeObject[4];
            GameObject teleport = Child("Teleport", s_PortalEntrance.transform, Vector3.zero);
            teleport.layer = LevelScene.IgnoreRaycastLayer;
            // The teleport object is on Ignore Raycast, so a tap passes through it. The teleport
            // duration is set to 0.3.
            teleport.AddComponent<TeleportationMechanism>().teleportaionDuration = 0.3f;
            // The trigger's centre y 0.75 and height 0.5 span y 0.5 to 1.0, just over the node
            // top.
            Box(teleport, new Vector3(0f, 0.75f, 0f), new Vector3(0.6f, 0.5f, 0.6f)).isTrigger = true;
            GameObject portal = Child("PortalCollider", s_PortalEntrance.transform, Vector3.zero);
            portal.layer = LevelScene.PortalLayer;
            // The portal collider's centre y 0.9 and height 0.8 span y 0.5 to 1.3, on PortalLayer,
            // where LevelScene's tap mask reaches it.
            Box(portal, new Vector3(0f, 0.9f, 0f), new Vector3(0.8f, 0.8f, 0.8f));
            portal.AddComponent<GoToNodeCollider>().nodeObjectToGo = node;

            // The exit's forward points out of its mouth.
            s_PortalExit = new GameObject("PortalExit");
            // The exit is only a ring 0.5 up with a renderer. It has no node or collider.
            GameObject ring = Child("Ring", s_PortalExit.transform, new Vector3(0f, 0.5f, 0f));
            ring.AddComponent<MeshRenderer>().material = Resources.Load<Material>("Materials/Portal");

            var button = new GameObject("FloorButton") { layer = LevelScene.IgnoreRaycastLayer };
            button.AddComponent<MeshRenderer>().material = Resources.Load<Material>("Materials/Button");
            // The floor button's trigger spans y 0 to 0.5, so a player whose box sits on the same
            // floor overlaps it.
            Box(button, new Vector3(0f, 0.25f, 0f), new Vector3(0.8f, 0.5f, 0.8f)).isTrigger = true;
            s_FloorButton = button.AddComponent<FloorButton>();
        }

        /// <summary>The player prefab's inventory: PlayerInventory with its body renderer and particle colour FX.</summary>
        public static void PlayerParts(GameObject player)
        {
            // The particle colour FX shares the particle system built here, and the inventory is
            // given that same FX.
            GameObject particles = Child("Particles", player.transform, Vector3.zero);
            ParticleSystem system = particles.AddComponent<ParticleSystem>();
            particles.AddComponent<ParticleSystemRenderer>().sharedMaterial = Resources.Load<Material>("Materials/PlayerParticles");
            PlayerParticleColorFX colorFx = particles.AddComponent<PlayerParticleColorFX>();
            Scenes.Set(colorFx, "m_particleSystem", system);
            PlayerInventory inventory = player.AddComponent<PlayerInventory>();
            Scenes.Set(inventory, "playerSkinnedMeshRenderer", Child("Body", player.transform, Vector3.zero).AddComponent<SkinnedMeshRenderer>());
            // This uses the Animator that LevelScene.Player added, so the player must already have
            // one.
            Scenes.Set(inventory, "animator", player.GetComponent<Animator>());
            Scenes.Set(inventory, "particleColorFX", colorFx);
        }

        /// <summary>The generator's mechanism prefabs, as set in the level scene.</summary>
        public static void SetPrefabs(LevelGenerator generator)
        {
            generator.teleportationEntrancePrefab = s_PortalEntrance;
            generator.teleportationExitPrefab = s_PortalExit;
            generator.floorButton = s_FloorButton;
        }

        /// <summary>The in-game UI parts: inventory, undo, the collision marker and the warnings.</summary>
        public static void HudParts(Transform root)
        {
            // The previous BuildingUI value is saved and restored rather than cleared, because
            // this runs inside LevelScene's UI build while the flag is already on.
            bool ui = EngineLoop.BuildingUI;
            EngineLoop.BuildingUI = true;
            // The inventory sits at (140, 140) and the undo button at (940, 140) under the UI
            // root.
            GameObject inventory = Child("InventoryButton", root, new Vector3(140f, 140f, 0f));
            inventory.AddComponent<Image>();
            GameObject info = Child("AttributeInfo", inventory.transform, Vector3.zero);
            AttributeInfoDisplay display = info.AddComponent<AttributeInfoDisplay>();
            GameObject fraction = Child("Fraction", info.transform, Vector3.zero);
            GameObject arrow = Child("Arrow", info.transform, Vector3.zero);
            Scenes.Set(display, "mainText", Child("InventoryAmount", info.transform, Vector3.zero).AddComponent<Text>());
            Scenes.Set(display, "fractionPivot", fraction);
            Scenes.Set(display, "numeratorText", Child("Numerator", fraction.transform, Vector3.zero).AddComponent<Text>());
            Scenes.Set(display, "denominatorText", Child("Denominator", fraction.transform, Vector3.zero).AddComponent<Text>());
            Scenes.Set(display, "arrowPivot", arrow);
            Scenes.Set(display, "discImage", info.AddComponent<Image>());
            Scenes.Set(display, "arrawImage", arrow.AddComponent<Image>());
            InventoryButton button = inventory.AddComponent<InventoryButton>();
            Scenes.Set(button, "attributeInfoDisplay", display);
            Scenes.Set(button, "animator", inventory.AddComponent<Animator>());

            GameObject undo = Child("UndoButton", root, new Vector3(940f, 140f, 0f));
            undo.AddComponent<Image>();
            Scenes.Set(undo.AddComponent<UndoButton>(), "animator", undo.AddComponent<Animator>());

            GameObject collision = Child("CollisionUI", root, Vector3.zero);
            CollisionUI collisionUI = collision.AddComponent<CollisionUI>();
            Scenes.Set(collisionUI, "m_animator", collision.AddComponent<Animator>());
            // "Collide" is the trigger parameter name the collision animator is given.
            Scenes.Set(collisionUI, "m_animatorTriggerParamName", "Collide");
            Scenes.Set(collisionUI, "m_transform", collision.transform);

            // Each warning object is named "Warning" plus the enum name, for example
            // "WarningExitObstacle". Print strips that prefix again.
            foreach (GenericWarningUi.WarningType type in new[] { GenericWarningUi.WarningType.TryToUseAnInactiveNode, GenericWarningUi.WarningType.ExitObstacle })
            {
                GameObject warning = Child("Warning" + type, root, Vector3.zero);
                GenericWarningUi warningUi = warning.AddComponent<GenericWarningUi>();
                Scenes.Set(warningUi, "m_WarningType", type);
                Scenes.Set(warningUi, "m_Animation", warning.AddComponent<Animation>());
                Scenes.Set(warningUi, "m_Canvas", Child("Sign", warning.transform, Vector3.zero).AddComponent<Canvas>());
            }
            EngineLoop.BuildingUI = ui;
        }

        /// <summary>For `show`: each dynamic cube (position, mechanism), the inventory, buttons, rotating groups,
        /// the undo button, and the collision and warnings that were shown.</summary>
        public static void Print(System.IO.TextWriter o)
        {
            // With no PlayerAgent, no level is loaded, so none of the mechanics lines are printed.
            if (Object.FindObjectOfType<PlayerAgent>() == null) return;
            NodeMechanismTrigger[] cubes = Object.FindObjectsOfType<NodeMechanismTrigger>();
            if (cubes.Length > 0)
            {
                // Cubes are listed in ascending node Id, each with its rounded position and its
                // mechanism name.
                o.WriteLine("cubes: " + string.Join(", ", cubes.Select(c => c.GetComponent<WELVEREX_NodeObject>())
                    .OrderBy(n => n.Id).Select(n => n.Id + " at " + Xyz(n.transform.position) + " " + Name(n.nodeMechanismTrigger.nodeMechanism))));
            }
            InventoryButton inventory = Object.FindObjectsOfType<InventoryButton>().FirstOrDefault();
            // The line needs an InventoryButton in the scene, but its text comes from
            // PlayerInventory's static CurrentMechanism.
            if (inventory != null) o.WriteLine("inventory: " + Name(PlayerInventory.CurrentMechanism));
            FloorButton[] buttons = Object.FindObjectsOfType<FloorButton>();
            if (buttons.Length > 0)
            {
                // A button counts as pressed once its local y drops below -0.05. Its id comes from
                // the node above it in the hierarchy.
                o.WriteLine("buttons: " + string.Join(", ", buttons.Select(b => b.GetComponentInParent<WELVEREX_NodeObject>().Id + (b.transform.localPosition.y < -0.05f ? " pressed" : " up"))));
            }
            RotationMehcanism[] groups = Object.FindObjectsOfType<RotationMehcanism>();
            if (groups.Length > 0)
            {
                // Unity reports localEulerAngles in 0 to 360, and % 360 folds a rounded 360 back
                // to 0. For example, 359.7 rounds to 360 and prints as 0.
                o.WriteLine("groups: " + string.Join(", ", groups.Select(g => g.GetComponent<WELVEREX_NodeObject>().Id + " turned " + Mathf.RoundToInt(g.transform.localEulerAngles.y) % 360 + (g.hasBlocked ? ", last turn blocked" : ""))));
            }
            UndoButton undo = Object.FindObjectsOfType<UndoButton>().FirstOrDefault();
            // The undo line reports the "ShowBool" animator parameter.
            if (undo != null) o.WriteLine("undo: " + (undo.GetComponent<Animator>().GetBool("ShowBool") ? "shown" : "hidden"));
            CollisionUI collision = Object.FindObjectsOfType<CollisionUI>().FirstOrDefault();
            // The collision line is written only after at least one trigger has fired. It shows
            // the trigger count and the marker's current position.
            if (collision != null && collision.GetComponent<Animator>().Triggers.Count > 0)
            {
                o.WriteLine("collision: " + collision.GetComponent<Animator>().Triggers.Count + ", last at " + Xyz(collision.transform.position));
            }
            // Only warnings whose Animation has played at least once are listed, each with its
            // play count.
            foreach (GenericWarningUi warning in Object.FindObjectsOfType<GenericWarningUi>().Where(w => w.GetComponent<Animation>().PlayCount > 0))
            {
                o.WriteLine("warning " + warning.name.Substring("Warning".Length) + ": " + warning.GetComponent<Animation>().PlayCount);
            }
        }

        private static string Name(NodeMechanismBehaviour mechanism)
        {
            // Any mechanism that is not a TransportationMechanism, including null, prints as
            // "empty".
            var transport = mechanism as TransportationMechanism;
            if (transport == null) return "empty";
            string axis = transport.direction == TRANSPOSE_DIRECTION.VERTICAL ? "Y" : transport.direction == TRANSPOSE_DIRECTION.HORIZONTAL_X ? "X" : "Z";
            // Any direction other than VERTICAL or HORIZONTAL_X maps to Z. A plus sign is added
            // only for positive values: HORIZONTAL_X with 2.5 gives "X+2.5", -1 gives "X-1" and 0
            // gives "X0".
            return axis + (transport.transposition > 0 ? "+" : "") + transport.transposition.ToString("0.##", CultureInfo.InvariantCulture);
        }

        private static string Xyz(Vector3 v)
        {
            // Each axis is rounded to hundredths, so 1.236 gives "1.24". Adding 0f turns -0 into
            // +0, so -0.004 prints as "0" rather than "-0".
            return string.Join(" ", new[] { v.x, v.y, v.z }.Select(f => (Mathf.Round(f * 100f) / 100f + 0f).ToString("0.##", CultureInfo.InvariantCulture)));
        }

        /// <summary>
        /// The collider is returned so callers can set isTrigger on the same line.
        /// </summary>
        private static BoxCollider Box(GameObject go, Vector3 center, Vector3 size)
        {
            BoxCollider box = go.AddComponent<BoxCollider>();
            box.center = center;
            box.size = size;
            return box;
        }
    }
}
