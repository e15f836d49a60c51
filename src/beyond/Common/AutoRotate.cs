/*
 * Turns its object about a local axis: it applies a starting angle once, then spins at a steady
 * rate.
 */
using UnityEngine;

namespace beyond.Common
{
    public class AutoRotate : MonoBehaviour
    {
        [SerializeField] Vector3 m_Axis;
        [SerializeField] float m_Speed;
        [SerializeField] float m_InitAngle;

        void Start()
        {
            transform.Rotate(m_Axis,m_InitAngle);
        }

        void Update()
        {
            // m_Speed is in degrees per second, and Transform.Rotate uses local space by default.
            transform.Rotate(m_Axis,Time.deltaTime * m_Speed);
        }
    }
}
