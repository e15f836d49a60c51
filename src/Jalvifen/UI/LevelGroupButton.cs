/*
 * A toggle for one level group, labelled with Extensions.ToRoman of the one-based index. Select
 * stores a scroll value and turns the toggle on. The change handler reports only off-to-on changes
 * to the callback, passing the group index, the stored scroll value and the scroll rect, and then
 * resets the value to the default.
 */
using System;
using Jalvifen.Framework;
using UnityEngine;
using UnityEngine.UI;

namespace Jalvifen.UI
{
    public class LevelGroupButton : MonoBehaviour
    {
        private const float DEFAULT_SCROLL_NORMALIZED_VALUE = -0.05f;

        #region Start Serialized Fields

        [SerializeField] private Text labelText;
        [SerializeField] private Toggle toggle;

        #endregion

        private Action<int, float, ScrollRect> m_onClick;
        private int m_groupIndex;
        private bool m_toggleCurrentValue;
        private ScrollRect m_scrollRect;
        private float m_scrollNormalizedValue;

        public LevelGroupButton Init(int groupIndex, ScrollRect scrollRect, Action<int, float, ScrollRect> onClick)
        {
            m_groupIndex = groupIndex;
            m_scrollRect = scrollRect;
            m_onClick = onClick;

            m_scrollNormalizedValue = DEFAULT_SCROLL_NORMALIZED_VALUE;

            labelText.text = Extensions.ToRoman(groupIndex + 1);

            toggle.onValueChanged.AddListener(onValueChanged);

            gameObject.SetActive(true);

            return this;
        }

        public void Select(float scrollNormalizedValue)
        {
            m_scrollNormalizedValue = scrollNormalizedValue;
            toggle.isOn = true;
        }

        private void onValueChanged(bool value)
        {
            // Drops repeats of the last seen value.
            if (m_toggleCurrentValue == value)
            {
                return;
            }

            m_toggleCurrentValue = value;

            if (!value)
            {
                return;
            }

            m_onClick(m_groupIndex, m_scrollNormalizedValue, m_scrollRect);
            // The passed value is used once: after Select(0.3) the callback gets 0.3, and a later
            // off-to-on click gets -0.05.
            m_scrollNormalizedValue = DEFAULT_SCROLL_NORMALIZED_VALUE;
        }
    }
}
