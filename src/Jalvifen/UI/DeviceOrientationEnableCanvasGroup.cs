/*
 * Makes the attached canvas group visible only while the application device orientation equals the
 * serialized one, by setting its alpha to 1 or to 0. Start caches the canvas group, applies the
 * current orientation once and then subscribes to the manager's change event, and OnDestroy
 * unsubscribes.
 */
using beyond.Inputs;
using UnityEngine;

namespace Jalvifen.UI
{
  [RequireComponent(typeof(CanvasGroup))]
  public class DeviceOrientationEnableCanvasGroup : MonoBehaviour
  {
    [Header("The orientation in which the canvas group has alpha 1. We use the application device orientation.")]
    [SerializeField] DeviceOrientation m_DeviceOrientation;

    CanvasGroup m_CanvasGroup;
    
    void Start()
    {
      m_CanvasGroup = GetComponent<CanvasGroup>();
      OnOrientationChanged(DeviceOrientationManager.applicationDeviceOrientation);
      DeviceOrientationManager.onApplicationDeviceOrientationChanged += OnOrientationChanged;
    }

    void OnDestroy()
    {
      DeviceOrientationManager.onApplicationDeviceOrientationChanged -= OnOrientationChanged;
    }

    void OnOrientationChanged(DeviceOrientation deviceOrientation)
    {
      // Only alpha changes here, so the group's interactable and raycast-blocking settings stay as
      // they are while it is invisible.
      m_CanvasGroup.alpha = (deviceOrientation == m_DeviceOrientation ? 1 : 0);
    }
  }
}
