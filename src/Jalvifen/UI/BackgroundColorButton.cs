/*
 * One swatch in the background colour picker. Init paints it, stores its index and a callback,
 * shows it and clears its selection mark; a left click passes the index to the callback and plays
 * the UI button sound.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Jalvifen.Framework;
using Jalvifen.Audio;

namespace Jalvifen.UI
{
    public class BackgroundColorButton : MonoBehaviour, IPointerClickHandler
    {
        [SerializeField] private Image colorImage;
        [SerializeField] private GameObject m_SelectGameObject;

        private Action<int> m_OnSetBackgroundColor;
        private int m_ColorIndex;

        public BackgroundColorButton Init(Color color, int colorIndex, Action<int> onSetBackgroundColor)
        {
            colorImage.color = color;
            m_OnSetBackgroundColor = onSetBackgroundColor;
            m_ColorIndex = colorIndex;
            gameObject.SetActive(true);
            // Starts unselected; the owner marks the chosen swatch later through Select.
            Select(false);
            return this;
        }

        public void Select(bool value)
        {
            m_SelectGameObject.SetActive(value);
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left)
            {
                m_OnSetBackgroundColor(m_ColorIndex);
                this.PlaySoundFx(SoundFxEvent.ButtonUi);
            }
        }
    }
}
