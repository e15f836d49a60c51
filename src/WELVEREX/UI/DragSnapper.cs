/*
 * A horizontal pager: its content holds the items side by side, one item width apart. Showing an
 * item snaps the content so that the item sits at the snapper's origin, then reports its index.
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

        public void Init(int itemCount)
        {
            m_ItemCount = itemCount;
        }

        public void ShowItem(int index)
        {
            index = Math.Max(0, Math.Min(index, m_ItemCount - 1));

            Vector3 position = m_Content.localPosition;
            position.x = -index * m_ItemWidth;
            m_Content.localPosition = position;

            if (onSnapToItemCompleted != null)
            {
                onSnapToItemCompleted(index);
            }
        }
    }
}
