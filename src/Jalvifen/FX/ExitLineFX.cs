/*
 * Loops a fill animation on an Image: wait for m_WaitDuration, raise fillAmount from 0 to 1 at
 * m_FillSpeed per second, lower it back to 0, then wait again. m_IsFilling picks which phase
 * Update runs and m_FillDirection whether the fill rises or falls; the timer is only reset once
 * the fill is back at 0.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Jalvifen.FX
{
    [RequireComponent(typeof(Image))]
    public class ExitLineFX : MonoBehaviour
    {
        [SerializeField] private float m_WaitDuration;
        [SerializeField] private float m_FillSpeed;
        
        private Image m_Image;
        private float m_Timer;
        private bool m_IsFilling;
        private bool m_FillDirection = true;
        private float m_Fill;

    	// Use this for initialization
    	private void Start ()
        {
            m_Image = GetComponent<Image>();
            m_Timer = 0;
            m_Fill = 0;
            m_IsFilling = false;
            m_FillDirection = true;
            m_Image.fillAmount = m_Fill;
    	}

        /// <summary>
        /// Update is called once per frame
        /// </summary>
        private void Update ()
        {
            if (m_IsFilling)
            {
                Fill();
            }
            else
            {
                Wait();
            }
    	}
    	
        /// <summary>
        /// Wait for duration
        /// </summary>
        private void Wait()
        {
            m_Timer += Time.deltaTime;
            // Strict comparison: the wait ends on the first frame the summed time exceeds the
            // duration.
            if(m_Timer > m_WaitDuration)
            {
                m_IsFilling = true;
            }
        }
    	
        /// <summary>
        /// Fills the image
        /// </summary>
        private void Fill()
        {
            if (m_FillDirection)
            {
                // With m_FillSpeed 2 a rise takes about 0.5 s and the fall another 0.5 s, so a
                // cycle lasts m_WaitDuration plus about 1 s.
                m_Fill += Time.deltaTime * m_FillSpeed;
                if(m_Fill > 1f)
                {
                    // Clamping keeps fillAmount within 0..1 when a long frame overshoots.
                    m_Fill = 1f;
                    m_FillDirection = false;
                    // fillClockwise flips at each turn, so the fall runs clockwise and later rises
                    // run counter-clockwise; Start leaves it alone, so the first rise uses the
                    // Image's own setting.
                    m_Image.fillClockwise = !m_FillDirection;
                }
            }
            else
            {
                m_Fill -= Time.deltaTime * m_FillSpeed;

                if (m_Fill < 0f)
                {
                    m_Fill = 0f;
                    m_FillDirection = true;
                    m_Image.fillClockwise = !m_FillDirection;
                    m_IsFilling = false;
                    m_Timer = 0;
                }
            }
            m_Image.fillAmount = m_Fill;
        }
    	
    }
}
