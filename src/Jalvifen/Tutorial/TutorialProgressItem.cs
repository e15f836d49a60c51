/*
 * Shows one progress dot, whose fill state is the enabled flag of m_FillImage. Init clears the
 * fill, activates the dot and returns it for chaining.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Jalvifen.Tutorial
{
    public class TutorialProgressItem : MonoBehaviour
    {
        [SerializeField] Image m_FillImage;

        public TutorialProgressItem Init()
        {
            isFilled = false;
            gameObject.SetActive(true);
            return this;
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        public bool isFilled
        {
            get { return m_FillImage.enabled; }
            set { m_FillImage.enabled = value; }
        }
    }
}
