// Unity's part of the level camera and its overlays, as the prefab and scene files would hold them: the camera
// rig prefab (CameraController driving an orthographic child camera, CameraManager with the image-effect
// components, the shake, the device-orientation roll, the child camera mirrored by CameraParenting, the plane
// that drags are measured on), the level's CameraLimits, the orientation manager and pinch emulator under Engine,
// and the in-game overlay parts (info button and panel, desktop cursor, the enlarge view: its camera and image).
// EnlargeClips stands in for the enlarge view's animator controller, whose clips show the image while
// "IsActiveBool" is set (the stand-in's Instantiate keeps no controller).
using System.Collections.Generic;
using System.Linq;
using beyond.Inputs;
using Jalvifen;
using Jalvifen.CameraManagment;
using Jalvifen.EnlargeSystem;
using Jalvifen.FX;
using Jalvifen.ImageEffects;
using Jalvifen.UI;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using static Host.Scenes;

namespace Host
{
    /// <summary>Stand-in for the enlarge view's animator controller: the image shows while "IsActiveBool" is set.</summary>
    public sealed class EnlargeClips : MonoBehaviour
    {
        /// <summary>
        /// Awake reads both fields to build the two states. The image is shown on entering Open and
        /// hidden on entering Closed.
        /// </summary>
        public Animator animator;
        public GameObject image;

        private void Awake()
        {
            // The closures capture this local rather than the field, so a later change to image
            // does not change which object the states toggle.
            GameObject shown = image;
            animator.AddState("Open", "", a => a.GetBool("IsActiveBool"), ClipKeys.On(() => shown.SetActive(true)));
            animator.AddState("Closed", "", a => true, ClipKeys.On(() => shown.SetActive(false)));
        }
    }

    public static class CameraRig
    {
        /// <summary>
        /// The panning plane is put on this layer, and the controller's mask selects only this
        /// layer: 1 &lt;&lt; 10 = 1024.
        /// </summary>
        public const int PanningLayer = 10;
        /// <summary>
        /// Pitched 30 degrees and turned 225 degrees. The limits object and the enlarged camera
        /// share this rotation.
        /// </summary>
        private static readonly Quaternion s_IsoRotation = Quaternion.Euler(30f, 225f, 0f);

        /// <summary>The "Main Camera Rig" prefab that LevelGenerator instantiates at the player.</summary>
        public static GameObject Prefab()
        {
            var rig = new GameObject("Main Camera Rig");
            GameObject cameraObject = Child("Main Camera", rig.transform, Vector3.zero);
            cameraObject.tag = "MainCamera";
            Camera camera = cameraObject.AddComponent<Camera>();
            camera.orthographic = true;
            // An orthographic size of 5 means the view shows 5 units above and 5 below the
            // camera's centre.
            camera.orthographicSize = 5f;
            DeviceOrientationRotationUI roll = cameraObject.AddComponent<DeviceOrientationRotationUI>();
            Scenes.Set(roll, "m_Reverse", true);
            cameraObject.AddComponent<CameraShake>();
            cameraObject.AddComponent<EnableCameraDepthInForward>();
            cameraObject.AddComponent<CameraRenderTexture>();
            cameraObject.AddComponent<BoxBlur>();
            EdgeDetection edges = cameraObject.AddComponent<EdgeDetection>();
            ScreenOverlay overlay = cameraObject.AddComponent<ScreenOverlay>();
            // The overlay starts disabled. CameraManager still receives a reference to it.
            overlay.enabled = false;
            Antialiasing antialiasing = cameraObject.AddComponent<Antialiasing>();

            GameObject effects = Child("Effects Camera", cameraObject.transform, Vector3.zero);
            Camera effectsCamera = effects.AddComponent<Camera>();
            effectsCamera.orthographic = true;
            CameraParenting parenting = effects.AddComponent<CameraParenting>();
            // This sets the "orthographicSize" option of the mirrored camera.
            Scenes.Set(parenting, "orthographicSize", true);

            CameraController controller = rig.AddComponent<CameraController>();
            Scenes.Set(controller, "m_PlayerCamera", camera);
            // The mask is built from the panning layer, so raycasts for drags hit only the plane.
            Scenes.Set(controller, "m_PanningLayerMask", (LayerMask)(1 << PanningLayer));
            Scenes.Set(controller, "m_DeviceOrientationHelper", roll);
            CameraManager manager = rig.AddComponent<CameraManager>();
            Scenes.Set(manager, "m_PlayerCamera", camera);
            Scenes.Set(manager, "edgeDetectionScript", edges);
            Scenes.Set(manager, "screenOverlayScript", overlay);
            Scenes.Set(manager, "antialiasingScript", antialiasing);

            // Drags are measured on a wide plane far in front of the camera, out of the level's way.
            GameObject plane = Child("PanningPlane", rig.transform, new Vector3(0f, 0f, 200f));
            plane.layer = PanningLayer;
            // The box is 4000 by 4000 and only 0.1 deep, so a drag anywhere on screen still hits
            // it.
            plane.AddComponent<BoxCollider>().size = new Vector3(4000f, 4000f, 0.1f);
            return rig;
        }

        /// <summary>The level's camera limits: a box around the level's nodes, as seen by the camera, that
        /// lets the camera centre reach the level's edge at the widest zoom.</summary>
        public static void BuildLimits(IEnumerable<Vector3> nodePositions)
        {
            // With no nodes the method returns before creating anything, so the level then has no
            // CameraLimits.
            List<Vector3> seen = nodePositions.Select(p => p.RotateCameraPointToOrigin()).ToList();
            if (seen.Count == 0) return;
            // The box is flat: both corners share the average z of the nodes, and only its x and y
            // extents matter.
            var min = new Vector3(seen.Min(p => p.x), seen.Min(p => p.y), seen.Average(p => p.z));
            var max = new Vector3(seen.Max(p => p.x), seen.Max(p => p.y), min.z);
            CameraSettings settings = Jalvifen.Framework.Engine.Settings.camera;
            float aspect = (float)Screen.width / Screen.height;
            var limits = new GameObject("CameraLimits").AddComponent<CameraLimits>();
            // The box's centre is turned by the iso rotation to place the limits object, and the
            // object also takes that rotation.
            limits.transform.position = s_IsoRotation * ((min + max) * 0.5f);
            limits.transform.rotation = s_IsoRotation;
            // Each extent is widened by the widest zoom's half-view on both sides. For example,
            // nodes spanning x 0 to 10, zoomMax 6 and aspect 0.5 give 10 + 2 × 6 × 0.5 = 16 wide.
            // Nodes spanning y 0 to 8 give 8 + 12 = 20 high.
            Scenes.Set(limits, "m_Width", max.x - min.x + 2f * settings.zoomMax * aspect);
            Scenes.Set(limits, "m_Height", max.y - min.y + 2f * settings.zoomMax);
            Scenes.Set(limits, "m_SoftLimitWidthMargin", 2f);
            Scenes.Set(limits, "m_SoftLimitHeightMargin", 2f);
            Scenes.Set(limits, "m_HardLimitMargin", 1f);
        }

        /// <summary>Under Engine: the device orientation manager and the (idle) pinch emulator.</summary>
        public static void BuildBootParts(GameObject engine)
        {
            Child("DeviceOrientationManager", engine.transform, Vector3.zero).AddComponent<DeviceOrientationManager>();
            InputPinchEmulator emulator = Child("InputPinchEmulator", engine.transform, Vector3.zero).AddComponent<InputPinchEmulator>();
            // The InputManager must already be under engine. If it is not there,
            // GetComponentInChildren returns null and null is stored.
            Scenes.Set(emulator, "m_InputManager", engine.GetComponentInChildren<InputManager>());
        }

        /// <summary>In-game UI parts: the press-and-hold info button and its panel, the desktop cursor and the
        /// enlarge view.</summary>
        public static void BuildHud(GameObject root)
        {
            GameObject panelObject = Child("AttributeInfoPanel", root.transform, Vector3.zero);
            Image background = panelObject.AddComponent<Image>();
            // The background, like the images marked through NoRaycast below, does not take
            // raycasts.
            background.raycastTarget = false;
            panelObject.AddComponent<UIImageRelocateOnStart>();
            AttributeInfoPanel panel = panelObject.AddComponent<AttributeInfoPanel>();
            GameObject items = Child("Items", panelObject.transform, Vector3.zero);
            GameObject template = Child("AttributeInfoItem", items.transform, Vector3.zero);
            GameObject shown = Child("Display", template.transform, Vector3.zero);
            AttributeInfoDisplay display = shown.AddComponent<AttributeInfoDisplay>();
            Text number = Child("Number", shown.transform, Vector3.zero).AddComponent<Text>();
            number.raycastTarget = false;
            Scenes.Set(display, "mainText", number);
            GameObject fraction = Child("Fraction", shown.transform, Vector3.zero);
            Scenes.Set(display, "fractionPivot", fraction);
            Scenes.Set(display, "numeratorText", Child("Numerator", fraction.transform, new Vector3(0f, 20f, 0f)).AddComponent<Text>());
            Scenes.Set(display, "denominatorText", Child("Denominator", fraction.transform, new Vector3(0f, -20f, 0f)).AddComponent<Text>());
            GameObject arrow = Child("Arrow", shown.transform, Vector3.zero);
            Scenes.Set(display, "arrowPivot", arrow);
            // The field name is written exactly as the display component declares it.
            Scenes.Set(display, "arrawImage", NoRaycast(Child("ArrowImage", arrow.transform, Vector3.zero).AddComponent<Image>()));
            Scenes.Set(display, "discImage", NoRaycast(shown.AddComponent<Image>()));
            Scenes.Set(template.AddComponent<AttributeInfoItem>(), "attributeInfoDisplay", display);
            // The item template and the exit item both start inactive.
            template.SetActive(false);
            GameObject exitItem = Child("ExitInfoItem", items.transform, Vector3.zero);
            NoRaycast(exitItem.AddComponent<Image>());
            exitItem.SetActive(false);
            Scenes.Set(panel, "m_PanelBgImage", background);
            // Set took the AddComponent result earlier, so the template's item is looked up again
            // here.
            Scenes.Set(panel, "itemTemplate", template.GetComponent<AttributeInfoItem>());
            Scenes.Set(panel, "exitInfoItem", exitItem.AddComponent<ExitInfoItem>());
            Scenes.Set(panel, "container", items.transform);
            Scenes.Set(panel, "animator", panelObject.AddComponent<Animator>());

            // The button sits in the bottom-left corner in portrait, and in the corner under the thumb, turned
            // with the device, in landscape; its icon changes with the orientation.
            GameObject buttonObject = Child("AttributeInfoButton", root.transform, new Vector3(100f, 100f, 0f));
            buttonObject.AddComponent<Image>();
            AttributeInfoButton button = buttonObject.AddComponent<AttributeInfoButton>();
            Scenes.Set(button, "panel", panel);
            Scenes.Set(button, "animator", buttonObject.AddComponent<Animator>());
            // Portrait keeps the button at (100, 100) with no roll. LandscapeLeft moves it to
            // (980, 100) rolled by -90 degrees, and LandscapeRight to (100, 1820) rolled by 90
            // degrees.
            Scenes.Set(buttonObject.AddComponent<DeviceOrientationTransform>(), "m_OrientationTransforms", new[]
            {
                Place(DeviceOrientation.Portrait, new Vector3(100f, 100f, 0f), 0f),
                Place(DeviceOrientation.LandscapeLeft, new Vector3(980f, 100f, 0f), -90f),
                Place(DeviceOrientation.LandscapeRight, new Vector3(100f, 1820f, 0f), 90f),
            });
            GameObject portraitIcon = Child("InfoIconPortrait", buttonObject.transform, Vector3.zero);
            NoRaycast(portraitIcon.AddComponent<Image>());
            // The portrait icon is tied to Portrait through DeviceOrientationEnableUI.
            Scenes.Set(portraitIcon.AddComponent<DeviceOrientationEnableUI>(), "m_DeviceOrientation", DeviceOrientation.Portrait);
            GameObject landscapeIcon = Child("InfoIconLandscape", buttonObject.transform, Vector3.zero);
            NoRaycast(landscapeIcon.AddComponent<Image>());
            landscapeIcon.AddComponent<CanvasGroup>();
            // The landscape icon uses a CanvasGroup, added just above, and is tied to
            // LandscapeLeft only.
            Scenes.Set(landscapeIcon.AddComponent<DeviceOrientationEnableCanvasGroup>(), "m_DeviceOrientation", DeviceOrientation.LandscapeLeft);

            GameObject cursorObject = Child("Cursor", root.transform, Vector3.zero);
            CursorUI cursor = cursorObject.AddComponent<CursorUI>();
            GameObject pivot = Child("CursorPivot", cursorObject.transform, Vector3.zero);
            Scenes.Set(cursor, "m_Canvas", cursorObject.AddComponent<Canvas>());
            // The cursor's raycasts see only node and portal objects.
            Scenes.Set(cursor, "m_LayerMask", (LayerMask)((1 << LevelScene.NodeLayer) | (1 << LevelScene.PortalLayer)));
            Scenes.Set(cursor, "m_Animator", pivot.AddComponent<Animator>());
            Scenes.Set(cursor, "m_CursorPivot", pivot.transform);
            Scenes.Set(cursor, "m_FillImage", NoRaycast(Child("Fill", pivot.transform, Vector3.zero).AddComponent<Image>()));

            GameObject enlarged = Child("Enlarged Camera", root.transform, Vector3.zero);
            enlarged.tag = "EnlargedCamera";
            enlarged.transform.rotation = s_IsoRotation;
            Camera enlargedCamera = enlarged.AddComponent<Camera>();
            enlargedCamera.orthographic = true;
            // Size 3 against the main camera's 5 gives the enlarged view a smaller area, so it
            // appears magnified.
            enlargedCamera.orthographicSize = 3f;
            EnlargeSystemManager enlarge = enlarged.AddComponent<EnlargeSystemManager>();
            Scenes.Set(enlarge, "m_enlargedCamera", enlargedCamera);
            Scenes.Set(enlarge, "animator", enlarged.AddComponent<Animator>());
            // The image is a child of root, not of the camera, and is placed at (540, 1500).
            GameObject enlargeImage = Child("EnlargeImage", root.transform, new Vector3(540f, 1500f, 0f));
            enlargeImage.AddComponent<Image>();
            EnlargeImageUI enlargeUI = enlargeImage.AddComponent<EnlargeImageUI>();
            Scenes.Set(enlargeUI, "m_rectTransform", (RectTransform)enlargeImage.transform);
            Scenes.Set(enlargeUI, "m_enlargedCamera", enlargedCamera);
            // The clips reuse the Animator that the enlarge manager was given, and they toggle the
            // image object.
            EnlargeClips clips = enlarged.AddComponent<EnlargeClips>();
            clips.animator = enlarged.GetComponent<Animator>();
            clips.image = enlargeImage;
        }

        /// <summary>For `show`: the camera, the orientation, and the info items while the info panel shows.</summary>
        public static void Print(System.IO.TextWriter o)
        {
            Camera camera = CameraManager.PlayerCamera;
            // The second check also catches a camera that has been destroyed, which Unity's bool
            // conversion treats as false.
            if (camera == null || !camera) return;
            Vector3 p = camera.transform.position;
            CameraController controller = Object.FindObjectOfType<CameraController>();
            // The camera counts as "in limits" when the limits would move it by less than 0.01.
            // With no limits or no controller, it counts as off limits.
            bool inLimits = CameraLimits.instance != null && controller != null && CameraLimits.instance.GetNearestSafeAreaDelta(controller).magnitude < 0.01f;
            o.WriteLine("camera: at " + F(p.x) + " " + F(p.y) + " " + F(p.z) + " size " + F(camera.orthographicSize) + " roll " + F(camera.transform.localEulerAngles.z)
                + (inLimits ? " in limits" : " off limits")
                + (camera.transform.localEulerAngles.x != 0f || camera.transform.localEulerAngles.y != 0f ? " shaking" : "")
                + (camera.GetComponent<BoxBlur>() != null && camera.GetComponent<BoxBlur>().enabled ? " blurred" : ""));
            o.WriteLine("orientation: " + DeviceOrientationManager.applicationDeviceOrientation);
            CursorUI cursor = Object.FindObjectOfType<CursorUI>();
            if (cursor != null && CursorUI.visible)
            {
                Animator animator = cursor.GetComponentInChildren<Animator>();
                // Blend × 4, rounded, selects one of the five names. For example, a Blend of 0.5
                // gives 2, which is "GetColor".
                o.WriteLine("cursor: " + s_CursorNames[Mathf.RoundToInt(animator.GetFloat("Blend") * 4f)] + " at " + Screen2(Input.mousePosition));
            }
            AttributeInfoButton button = Object.FindObjectOfType<AttributeInfoButton>();
            if (button != null) o.WriteLine("info button: at " + Screen2(button.transform.position));
            if (Object.FindObjectOfType<EnlargeImageUI>() != null) o.WriteLine("enlarge view: open");
            AttributeInfoPanel panel = Object.FindObjectOfType<AttributeInfoPanel>();
            // The info items are listed only while the panel's "ShowBool" is set.
            if (panel == null || !panel.GetComponent<Animator>().GetBool("ShowBool")) return;
            foreach (ExitInfoItem exit in Object.FindObjectsOfType<ExitInfoItem>())
            {
                o.WriteLine("info exit: " + Screen2(exit.transform.position) + " scale " + F(exit.transform.localScale.x));
            }
            // Only items with a mechanism are listed. A mechanism without a node prints "-" in
            // place of an id.
            foreach (AttributeInfoItem item in Object.FindObjectsOfType<AttributeInfoItem>().Where(i => i.Mechanism != null))
            {
                o.WriteLine("info cube " + (item.Mechanism.node == null ? "-" : item.Mechanism.node.Id.ToString()) + ": " + Screen2(item.transform.position) + " scale " + F(item.transform.localScale.x));
            }
        }

        /// <summary>
        /// The order of these names must match the cursor's Blend steps of 0, 0.25, 0.5, 0.75 and
        /// 1.
        /// </summary>
        private static readonly string[] s_CursorNames = { "Default", "Go", "GetColor", "SetColor", "Move" };

        /// <summary>
        /// Uses the invariant culture with at most two decimals: 3.456 gives "3.46" and 2 gives
        /// "2".
        /// </summary>
        private static string F(float v) { return v.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture); }

        /// <summary>
        /// Rounds x and y and drops z: (12.6, 3.4, 0) gives "13 3".
        /// </summary>
        internal static string Screen2(Vector3 p) { return Mathf.RoundToInt(p.x) + " " + Mathf.RoundToInt(p.y); }

        /// <summary>
        /// Fills the entry's serialized fields by name, as a scene file would, and converts the
        /// roll into a z-only Euler rotation.
        /// </summary>
        private static DeviceOrientationTransform.OrientationTransform Place(DeviceOrientation orientation, Vector3 position, float roll)
        {
            var place = new DeviceOrientationTransform.OrientationTransform();
            Scenes.Set(place, "m_DeviceOrientation", orientation);
            Scenes.Set(place, "m_LocalPosition", position);
            Scenes.Set(place, "m_LocalRotation", new Vector3(0f, 0f, roll));
            return place;
        }

        /// <summary>
        /// Returns the same image, so the call can wrap an AddComponent inline.
        /// </summary>
        private static Image NoRaycast(Image image)
        {
            image.raycastTarget = false;
            return image;
        }
    }
}
