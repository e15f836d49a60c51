/*
 * Gives buttons a normalized measure of how far they sit vertically from a central pivot. Update
 * recomputes the squared vertical span between the top and bottom pivots on each frame. Awake
 * calls Update once so the span is ready before any button asks for a distance. The serialized
 * sizes and factor serve as fallbacks for MagnificationFx.
 */
using UnityEngine;


namespace Jalvifen.UI.GroupLevels
{
    public class ButtonMagnificationHelper : MonoBehaviour
    {
        [SerializeField]
        private Transform m_CentralPivot;
        [SerializeField]
        private Transform m_TopPivot;
        [SerializeField]
        private Transform m_BottomPivot;

        [Header("If Settings is null")]
        [SerializeField]
        private float m_MaxSize;
        [SerializeField]
        private float m_MinSize;
        [SerializeField]
        private float m_Factor;

        public float MaxSize
        {
            get { return m_MaxSize; }
        }

        public float MinSize
        {
            get { return m_MinSize; }
        }

        public float Factor
        {
            get { return m_Factor; }
        }

        private float m_TotalDistanceSquare;

        private void Awake()
        {
            Update();
        }

        private void Update()
        {
            m_TotalDistanceSquare = m_TopPivot.position.y - m_BottomPivot.position.y;
            m_TotalDistanceSquare *= m_TotalDistanceSquare;
        }

        public float DistanceFromCenterSquare(Transform location)
        {
            float distance = m_CentralPivot.position.y - location.position.y;



            // Squared offset divided by squared span: a button 50 units from center with pivots
            // 200 apart gives 2500 / 40000 = 0.0625. The pivots must differ in y for the division
            // to be meaningful.
            return distance * distance / m_TotalDistanceSquare;
        }


    }
}
