/*
 * Activates this GameObject only while the application device orientation equals the serialized
 * one. Start applies the current orientation and then subscribes to the change event, and
 * OnDestroy removes the handler.
 */
using beyond.Inputs;
using UnityEngine;

namespace Jalvifen.UI
{
  public class DeviceOrientationEnableUI : MonoBehaviour
  {
    [Header("The orientation in which this object is enabled. We use the application device orientation.")]
    [SerializeField] DeviceOrientation m_DeviceOrientation;
    
    void Start()
    {
      OnOrientationChanged(DeviceOrientationManager.applicationDeviceOrientation);
      DeviceOrientationManager.onApplicationDeviceOrientationChanged += OnOrientationChanged;
    }

    void OnDestroy()
    {
      DeviceOrientationManager.onApplicationDeviceOrientationChanged -= OnOrientationChanged;
    }

    void OnOrientationChanged(DeviceOrientation deviceOrientation)
    {
      // Deactivating the object does not remove the subscription, which lasts until OnDestroy, so
      // a later change can turn the object back on. If the object begins inactive, Start never
      // runs and it never subscribes.
      gameObject.SetActive(deviceOrientation == m_DeviceOrientation);
    }
  }
}
