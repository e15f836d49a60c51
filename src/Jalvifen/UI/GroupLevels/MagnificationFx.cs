/*
 * Scales its object each frame by lerping from a max size toward a min size by factor times the
 * helper's normalized squared distance. Sizes and factor come from the engine UI settings when
 * these exist, and from the helper otherwise.
 */
using UnityEngine;
using Jalvifen.Framework;

namespace Jalvifen.UI.GroupLevels
{
    public class MagnificationFx : MonoBehaviour
    {
        [SerializeField]
        private ButtonMagnificationHelper m_MagnificationHelper;

        private float distance;

        private void Update()
        {
            if (m_MagnificationHelper == null) return;
            distance = m_MagnificationHelper.DistanceFromCenterSquare(this.transform);

            // Mathf.Lerp clamps t to 0..1; with factor 4 and distance 0.0625, t is 0.25, and
            // distant buttons stop at min size.
            if (Engine.Settings == null)
                transform.localScale = (Vector3.one) * Mathf.Lerp(m_MagnificationHelper.MaxSize, m_MagnificationHelper.MinSize
                    , m_MagnificationHelper.Factor * distance);
            else
                transform.localScale = (Vector3.one) * Mathf.Lerp(Engine.Settings.UI.GroupButtonMaxSize, Engine.Settings.UI.GroupButtonMinSize
                    , Engine.Settings.UI.GroupButtonMagnificationFactor * distance);
        }
    }
}
