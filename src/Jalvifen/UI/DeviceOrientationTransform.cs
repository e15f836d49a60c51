/*
 * Moves this transform to a per-orientation parent, local position and local rotation whenever the
 * application device orientation changes. Each serialized entry checks whether it matches the
 * orientation and applies itself only if it does. Start applies the current orientation before
 * subscribing, and OnDestroy unsubscribes.
 */
using System;
using beyond.Inputs;
using UnityEngine;

namespace Jalvifen.UI
{
  public class DeviceOrientationTransform : MonoBehaviour
  {
    [Serializable]
    public class OrientationTransform
    {
      [SerializeField] DeviceOrientation m_DeviceOrientation;
      [SerializeField] Transform m_Parent;
      [SerializeField] Vector3 m_LocalPosition;
      [SerializeField] Vector3 m_LocalRotation;
      
      /// <summary>
      /// Returns at once unless this entry's orientation matches. A null parent leaves the current
      /// parent in place, and the position and Euler rotation are then written relative to
      /// whichever parent the transform has.
      /// </summary>
      public void Apply(DeviceOrientation currentOrientation, Transform transform)
      {
        if (currentOrientation != m_DeviceOrientation)
        {
          return;
        }
        
        if (m_Parent != null)
        {
          transform.SetParent(m_Parent);
        }

        // These are written after the reparenting, so the values are measured against the new
        // parent.
        transform.localPosition = m_LocalPosition;
        transform.localRotation = Quaternion.Euler(m_LocalRotation);
      }
    }
    
    [Header("We use the application device orientation.")]
    [SerializeField] OrientationTransform[] m_OrientationTransforms;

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
      // Every entry is offered the orientation. If two entries share an orientation, the later one
      // in the array wins, and if none match, the transform is left as it was.
      for (int i = 0; i < m_OrientationTransforms.Length; i++)
      {
        m_OrientationTransforms[i].Apply(deviceOrientation, transform);
      }
    }
  }
}
