/*
 * Rotates this transform about Z to follow the physical device orientation, not the application
 * one. Portrait, upside-down and unknown give 0 degrees, and the two landscape sides give -90 or
 * +90. Start applies the current value and subscribes Rotate to the change event, and OnDestroy
 * unsubscribes it.
 */
using beyond.Inputs;
using UnityEngine;

namespace Jalvifen.UI
{
  public class DeviceOrientationRotationUI : MonoBehaviour
  {
    /// <summary>
    /// When set, the two landscape angles are swapped, so LandscapeLeft gives +90 instead of -90.
    /// </summary>
    [SerializeField] bool m_Reverse;
    
    const int DEFAULT_Z_ANGLE = 0;
    const int LANDSCAPE_LEFT_Z_ANGLE = -90;
    const int LANDSCAPE_RIGHT_Z_ANGLE = 90;
    
    Transform m_Transform;
    
    void Start()
    {
      m_Transform = GetComponent<Transform>();
      Rotate(DeviceOrientationManager.deviceOrientation);
      DeviceOrientationManager.onDeviceOrientationChanged += Rotate;
    }

    void OnDestroy()
    {
      DeviceOrientationManager.onDeviceOrientationChanged -= Rotate;
    }

    void Rotate(DeviceOrientation orientation)
    {
      // Any orientation not listed below matches no case, so both the rotation and
      // deviceOrientation keep their previous values.
      switch (orientation)
      {
        case DeviceOrientation.Portrait:
        case DeviceOrientation.PortraitUpsideDown:
        // Upside-down and Unknown are both treated as Portrait with no rotation.
        case DeviceOrientation.Unknown:
          deviceOrientation = DeviceOrientation.Portrait;
          m_Transform.localRotation = Quaternion.Euler(0F,0F,DEFAULT_Z_ANGLE);
          break;
        case DeviceOrientation.LandscapeLeft:
          deviceOrientation = DeviceOrientation.LandscapeLeft;
          m_Transform.localRotation = Quaternion.Euler(0F,0F,m_Reverse ? LANDSCAPE_RIGHT_Z_ANGLE : LANDSCAPE_LEFT_Z_ANGLE);
          break;
        case DeviceOrientation.LandscapeRight:
          deviceOrientation = DeviceOrientation.LandscapeRight;
          m_Transform.localRotation = Quaternion.Euler(0F,0F,m_Reverse ? LANDSCAPE_LEFT_Z_ANGLE : LANDSCAPE_RIGHT_Z_ANGLE);
          break;
      }
    }

    /// <summary>
    /// Holds the last orientation that Rotate handled, with Portrait also standing for upside-down
    /// and unknown. Setting it from outside rotates nothing.
    /// </summary>
    public DeviceOrientation deviceOrientation { get; set; }
  }
}
