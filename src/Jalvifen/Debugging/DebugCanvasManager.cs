using System;
using UnityEngine;
using UnityEngine.UI;

using Prime31.MessageKit;
using beyond.Inputs;
using Jalvifen.Framework;

namespace Jalvifen.Debugging
{
    public class DebugCanvasManager : MonoBehaviour
    {
        [SerializeField]
        private Text text;
        [SerializeField]
        private Color defaultColor;
        [SerializeField]
        private Color enabledColor;
        [SerializeField]
        private Button exitButton;
        [SerializeField]
        private Button frameRateButton;
        [SerializeField]
        private Button m_OrientatonButton;
        [SerializeField]
        private Button edgeDetectionButton;
        [SerializeField]
        private Button screenOverlayButton;
        [SerializeField]
        private Button antiAliasingButton;
        [SerializeField]
        private Button m_FrameRate30Button;
        [SerializeField]
        private Button m_FrameRate60Button;
        [SerializeField]
        private FPSDisplay fpsDisplay;
        [SerializeField]
        private DeviceOrientationDisplay m_OrientationDisplay;
        [SerializeField]
        private InputField m_SwipeDurationIF;
        [SerializeField]
        private Button m_SwipeDurationButton;
        [SerializeField]
        private InputField m_SwipeDistanceIF;
        [SerializeField]
        private Button m_SwipeDistanceButton;
        
        [SerializeField]
        private InputField m_DragDurationIF;
        [SerializeField]
        private Button m_DragDurationButton;
        
        private void Awake()
        {
#if !DEBUG
            Destroy(fpsDisplay.gameObject);
            Destroy(m_OrientationDisplay.gameObject);
            Destroy(gameObject);
#else
            InputManager.onDebugWindow += showCanvas;
            exitButton.onClick.AddListener(() => gameObject.SetActive(false));
            frameRateButton.onClick.AddListener(toggleFPSDisplay);
            m_OrientatonButton.onClick.AddListener(toggleOrientationDisplay);
            edgeDetectionButton.onClick.AddListener(() => MessageKit<Action<bool>>.post(MessageType.ToggleEdgeDetection, edgeDetectionCallback));
            screenOverlayButton.onClick.AddListener(() => MessageKit<Action<bool>>.post(MessageType.ToggleScreenOverlay, screenOverlayCallback));
            antiAliasingButton.onClick.AddListener(() => MessageKit<Action<bool>>.post(MessageType.ToggleAntialiasing, toggleAntialiasingCallback));
            m_FrameRate30Button.onClick.AddListener(() => setFrameRate(30));
            m_FrameRate60Button.onClick.AddListener(() => setFrameRate(60));
            gameObject.SetActive(false);
#endif
        }

        private void OnDestroy()
        {
            InputManager.onDebugWindow -= showCanvas;
        }

        private void setFrameRate(int frameRate)
        {
            Application.targetFrameRate = frameRate;
        }

        private void showCanvas()
        {
            gameObject.SetActive(true);
        }

        private void toggleFPSDisplay()
        {
            fpsDisplay.gameObject.SetActive(!fpsDisplay.gameObject.activeSelf);
            frameRateButton.image.color = fpsDisplay.gameObject.activeSelf ? enabledColor : defaultColor;
        }

        private void toggleOrientationDisplay()
        {
            m_OrientationDisplay.gameObject.SetActive(!m_OrientationDisplay.gameObject.activeSelf);
            m_OrientatonButton.image.color = m_OrientationDisplay.gameObject.activeSelf ? enabledColor : defaultColor;
        }

        private void edgeDetectionCallback(bool value)
        {
            edgeDetectionButton.image.color = value ? enabledColor : defaultColor;
        }

        private void screenOverlayCallback(bool value)
        {
            screenOverlayButton.image.color = value ? enabledColor : defaultColor;
        }

        private void toggleAntialiasingCallback(bool value)
        {
            antiAliasingButton.image.color = value ? enabledColor : defaultColor;
        }

        private void Update()
        {
            text.text = $"Screen Size : {Engine.screenInches}";
        }
    }
}
