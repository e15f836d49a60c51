/*
 * Tracks screen shape and physical device orientation each frame and raises static events when
 * either changes. Update compares the width/height-based screen orientation with the stored one,
 * then passes the emulated orientation (the O key cycles it) or, while none is set,
 * Input.deviceOrientation to CheckDeviceOrientation. That method drops face-up and
 * face-down readings, stores the new value and derives an application orientation that folds
 * upside-down into portrait. The last instance to wake is kept in a static field so the static
 * properties can read its state. Init reseeds the stored values on Awake and whenever the app
 * regains focus.
 */
using System;
using UnityEngine;

namespace beyond.Inputs
{
    /// <summary>
    /// Class that manage device orieantation on device
    /// </summary>
    public class DeviceOrientationManager : MonoBehaviour
    {
        #region  EDITOR EXPOSED ATTRIBUTES

        [Header("Use O key to to change orientation")]
        [SerializeField]
        private bool m_EnableOrientationShortcut = true;

        [SerializeField]
        private DeviceOrientation m_EmulateDeviceOrientation;
        #endregion

        #region EVENTS
        /// <summary>
        /// Event called when the device rotate
        /// This event is raised only when the device is reotated enoug to cross the axis
        /// </summary>
        public static Action<DeviceScreenOrientation> onScreenOrientationChanged;
        /// <summary>
        /// Raised with the raw new orientation, never FaceUp or FaceDown, just before
        /// onApplicationDeviceOrientationChanged in the same call.
        /// </summary>
        public static Action<DeviceOrientation> onDeviceOrientationChanged;
        /// <summary>
        /// Raised every time the raw orientation changes, even when the folded value stays the
        /// same: going from Portrait to PortraitUpsideDown still raises Portrait.
        /// </summary>
        public static Action<DeviceOrientation> onApplicationDeviceOrientationChanged;
        #endregion

        #region PRIVATE ATTRIBUTES
        /// <summary>
        /// Each Awake overwrites it, so with several instances the static properties read the one
        /// that woke last.
        /// </summary>
        private static DeviceOrientationManager s_Instance; // Singleton

        /// <summary>
        /// Assigned only in CheckDeviceOrientation; until then it holds the enum's default value.
        /// </summary>
        private DeviceOrientation m_CurrentDeviceOrientation;
        /// <summary>
        /// Once Init or CheckDeviceOrientation has set it, it holds only Portrait, LandscapeLeft or
        /// LandscapeRight.
        /// </summary>
        private DeviceOrientation m_ApplicationDeviceOrientation; // Save the device orientation

        private DeviceScreenOrientation m_CurrentScreenOrientation;
        #endregion

        #region ENUMS
        /// <summary>
        /// Represent the screen orientation (portrait or landscape)
        /// </summary>
        public enum DeviceScreenOrientation
        {
            Portait,
            Landscape,
        }
        #endregion

        #region UNITY CALLBACKS
        /// <summary>
        /// At manager loaded, affect the singelton
        /// </summary>
        private void Awake()
        {
            // Set before Init, because Init reads the stored orientation back through the static
            // deviceOrientation property and so through this field.
            s_Instance = this;
            Init();
        }

        /// <summary>
        /// When we show the application
        /// </summary>
        /// <param name="focus"></param>
        private void OnApplicationFocus(bool focus)
        {
            // Losing focus changes nothing; only regaining focus reseeds the stored orientations.
            if (!focus)
            {
                return;
            }

            // Init resets the stored screen orientation without raising
            // onScreenOrientationChanged, so a change made while unfocused produces no event.
            Init();
        }
        #endregion

        /// <summary>
        /// Init the orientation :
        /// Set initial value
        /// </summary>
        private void Init()
        {
            m_CurrentScreenOrientation = GetScreenOrientation;
            // Reads the stored raw orientation, not Input.deviceOrientation, so this only
            // normalizes the last value CheckDeviceOrientation accepted and leaves that value
            // untouched.
            switch (deviceOrientation)
            {
                // Orientations with no upright screen direction fall back to Portrait.
                case DeviceOrientation.Unknown:
                case DeviceOrientation.PortraitUpsideDown:
                case DeviceOrientation.FaceDown:
                case DeviceOrientation.FaceUp:
                    {
                        m_ApplicationDeviceOrientation = DeviceOrientation.Portrait;
                    }
                    break;
                case DeviceOrientation.Portrait:
                case DeviceOrientation.LandscapeLeft:
                case DeviceOrientation.LandscapeRight:
                    {
                        m_ApplicationDeviceOrientation = deviceOrientation;
                    }
                    break;
            }
        }

        /// <summary>
        /// Update is called once per frame
        /// </summary>
        private void Update()
        {
            /*** SCREEN ORIENTATION ***/
            if (m_CurrentScreenOrientation != GetScreenOrientation)
            {
                // Storing the new shape makes the event fire once per change rather than on every
                // frame the shape persists.
                m_CurrentScreenOrientation = GetScreenOrientation;

                // Rise an event
                if (onScreenOrientationChanged != null)
                {
                    onScreenOrientationChanged(m_CurrentScreenOrientation);
                }
            }

            /*** DEVICE ORIENTATION ***/
            if (m_EnableOrientationShortcut && Input.GetKeyDown(KeyCode.O))
                m_EmulateDeviceOrientation = m_EmulateDeviceOrientation == DeviceOrientation.LandscapeLeft ? DeviceOrientation.LandscapeRight : m_EmulateDeviceOrientation == DeviceOrientation.LandscapeRight ? DeviceOrientation.Portrait : DeviceOrientation.LandscapeLeft;
            CheckDeviceOrientation(m_EmulateDeviceOrientation != DeviceOrientation.Unknown ? m_EmulateDeviceOrientation : Input.deviceOrientation);
        }

        /// <summary>
        /// Rise an event only when the orientation is changed
        /// </summary>
        /// <param name="newDeviceOrientation"></param>
        private void CheckDeviceOrientation(DeviceOrientation newDeviceOrientation)
        {
            // We ignore these two orientations
            if (newDeviceOrientation == DeviceOrientation.FaceDown
                || newDeviceOrientation == DeviceOrientation.FaceUp)
            {
                // Flat readings are dropped entirely, so laying the device down keeps the last
                // upright orientation and raises nothing.
                return;
            }

            // Unknown passes this check: it is stored and both events fire, but the application
            // orientation keeps its previous value because no case below matches it.
            if (m_CurrentDeviceOrientation != newDeviceOrientation)
            {
                m_CurrentDeviceOrientation = newDeviceOrientation;
                switch (m_CurrentDeviceOrientation)
                {
                    case DeviceOrientation.Portrait:
                    case DeviceOrientation.LandscapeLeft:
                    case DeviceOrientation.LandscapeRight:
                        {
                            m_ApplicationDeviceOrientation = m_CurrentDeviceOrientation;
                        }
                        break;
                    // Upside-down is folded into Portrait, so listeners to the application
                    // orientation only ever see three upright values.
                    case DeviceOrientation.PortraitUpsideDown:
                        {
                            m_ApplicationDeviceOrientation = DeviceOrientation.Portrait;
                        }
                        break;
                }


                // Rise an event
                if (onDeviceOrientationChanged != null)
                {
                    onDeviceOrientationChanged(m_CurrentDeviceOrientation);
                }

                if (onApplicationDeviceOrientationChanged != null)
                {
                    onApplicationDeviceOrientationChanged(m_ApplicationDeviceOrientation);
                }
            }
        }

        /// <summary>
        /// Get the screen orientation. 
        /// It's the orientation of the user point of view, not of the user device
        /// </summary>
        public static DeviceScreenOrientation GetScreenOrientation
        {
            get
            {
                // The comparison is strict, so a square screen reports portrait, while 1920x1080
                // gives Landscape.
                if (Screen.width > Screen.height)
                {
                    return DeviceScreenOrientation.Landscape;
                }
                else
                {
                    return DeviceScreenOrientation.Portait;
                }
            }
        }

        /// <summary>
        /// Return the device orientation (use this method rather than input)
        /// </summary>
        public static DeviceOrientation deviceOrientation
        {
            get
            {
                // Returns Unknown when no manager has woken, instead of failing on the null
                // instance.
                return (s_Instance == null) ? DeviceOrientation.Unknown : s_Instance.m_CurrentDeviceOrientation;
            }
        }

        /// <summary>
        /// Return the device orientation (use this method rather than input).
        /// But the portrait upside down orientation is seen as portrait
        /// </summary>
        public static DeviceOrientation applicationDeviceOrientation
        {
            get
            {
                // Without a manager this is Unknown, the only case in which it returns a value
                // outside Portrait and the two landscapes.
                return (s_Instance == null) ? DeviceOrientation.Unknown : s_Instance.m_ApplicationDeviceOrientation;
            }
        }
    }
}
