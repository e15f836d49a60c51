/*
 * A horizontal pager: its content holds the items side by side, one item width apart. Showing an
 * item snaps the content so that the item sits at the snapper's origin, then reports its index. A horizontal
 * drag of more than a quarter item, while the snapper's canvas is shown, snaps to the next or previous item.
 */
using System;
using UnityEngine;

namespace WELVEREX.UI
{
    public class DragSnapper : MonoBehaviour
    {
        [SerializeField] Transform m_Content;
        [SerializeField] float m_ItemWidth;

        public event Action<int> onSnapToItemCompleted;

        int m_ItemCount;
        int m_Index;
        float m_PressX;

        public void Init(int itemCount)
        {
            m_ItemCount = itemCount;
        }

        public void ShowItem(int index)
        {
            index = Math.Max(0, Math.Min(index, m_ItemCount - 1));
            m_Index = index;

            Vector3 position = m_Content.localPosition;
            position.x = -index * m_ItemWidth;
            m_Content.localPosition = position;

            if (onSnapToItemCompleted != null)
            {
                onSnapToItemCompleted(index);
            }
        }

        private void Update()
        {
            Canvas canvas = GetComponentInParent<Canvas>();
            if (canvas != null && !canvas.enabled) return;

            if (Input.GetMouseButtonDown(0)) m_PressX = Input.mousePosition.x;
            if (Input.GetMouseButtonUp(0) && Math.Abs(Input.mousePosition.x - m_PressX) > m_ItemWidth * 0.25f)
            {
                ShowItem(m_Index + (Input.mousePosition.x < m_PressX ? 1 : -1));
            }
        }
    }
}
