/*
 * Shows a smoothed frame time in milliseconds and the matching frames per second, refreshed every
 * frame.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Jalvifen.Debugging
{
    public class FPSDisplay : MonoBehaviour
    {
        [SerializeField]
        private Text m_Text;

        float deltaTime = 0.0f;

        void Update()
        {
            // Exponential moving average: each frame moves the estimate 10% toward the latest
            // frame time, e.g. 0.016 + (0.033 − 0.016) × 0.1 ≈ 0.0177 s. Because it starts at 0,
            // the first readings show a very high fps that settles over a few dozen frames.
            deltaTime += (Time.deltaTime - deltaTime) * 0.1f;

            float msec = deltaTime * 1000.0f;
            float fps = 1.0f / deltaTime;

            // The "0." format rounds fps to a whole number, while the time keeps one decimal.
            m_Text.text = string.Format("{0:0.0} ms ({1:0.} fps)", msec, fps);
        }
    }
}
