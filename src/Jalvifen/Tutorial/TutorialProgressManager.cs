/*
 * Shows one progress item per state of the current tutorial step. Items are created once from a
 * template and reused across Init calls, and extra items are hidden.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Jalvifen.Tutorial
{
    public class TutorialProgressManager : MonoBehaviour
    {
        [SerializeField] TutorialProgressItem m_TemplateItem;
        [SerializeField] Transform m_Container;

        List<TutorialProgressItem> m_Items = new List<TutorialProgressItem>();
        int m_StateCount;

        public void Init(int count)
        {
            // The template stays in the scene, so it is hidden and never counted as an item.
            m_TemplateItem.Hide();
            m_StateCount = count;
            for (int i = 0; i < count; i++)
            {
                if (i < m_Items.Count)
                {
                    m_Items[i].Init();
                    continue;
                }
                // Clones the template under m_Container only when more items are needed than have
                // ever been created.
                m_Items.Add(Instantiate(m_TemplateItem, m_Container).Init());
            }

            for (int i = count; i < m_Items.Count; i++)
            {
                m_Items[i].Hide();
            }
        }

        public void FillAll()
        {
            for (int i = 0; i < m_StateCount; i++)
            {
                m_Items[i].isFilled = true;
            }
        }

        public void UpdateProgress(int state)
        {
            // A state at or past the count is ignored, so an out-of-range index such as 10 leaves
            // the display unchanged.
            if (state >= m_StateCount)
            {
                return;
            }

            for (int i = 0; i < m_Items.Count; i++)
            {
                // Fills the items before the state. Example: state 2 fills items 0 and 1 and
                // clears the rest.
                m_Items[i].isFilled = i < state;
            }
        }
    }
}
