/*
 * Builds one toggle per item, reusing existing child toggles and cloning a template for the rest,
 * and switches one on by index.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Jalvifen.UI
{
    public class SelectedItemIndicatorWithToggles : MonoBehaviour
    {
        [SerializeField]
        private Toggle m_toggleTemplate;

        private List<Toggle> m_toggleList = new List<Toggle>();

        public void Init(int itemCount)
        {
            m_toggleList.Clear();
            // GetComponentsInChildren without includeInactive skips inactive children; with two
            // active toggles and itemCount 5, three clones are added, while extra toggles beyond
            // itemCount are kept.
            m_toggleList = transform.GetComponentsInChildren<Toggle>().ToList();
            for (int i = m_toggleList.Count; i < itemCount; i++)
            {
                m_toggleList.Add(Instantiate(m_toggleTemplate, transform));
            }
        }

        public void SelectToggle( int index )
        {
            // The index must be below the list count, or the indexer throws.
            m_toggleList[index].isOn = true;
        }
    }
}
