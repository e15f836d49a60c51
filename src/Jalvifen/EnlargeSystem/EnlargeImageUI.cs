/*
 * Turns a click on an image into a position inside its rectangle, scaled to 0..1 on each axis, and
 * broadcasts it. The click point is converted to the rectangle's local coordinates and mapped per
 * axis. A deactivate message is then posted, followed by a tap message that carries that position
 * and the enlarged camera.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Prime31.MessageKit;

namespace Jalvifen.EnlargeSystem
{
    public class EnlargeImageUI : MonoBehaviour, IPointerClickHandler
    {
        [SerializeField] private RectTransform m_rectTransform = default;
        [SerializeField] private Camera m_enlargedCamera;
        public void OnPointerClick(PointerEventData eventData)
        {
                Vector2 _localPoint;
                Vector2 _pointerPosition = eventData.position;
            // Passing null as the camera fits a Screen Space Overlay canvas. Clicks that fail the
            // conversion are ignored and post nothing.
            if (!RectTransformUtility.ScreenPointToLocalPointInRectangle(m_rectTransform, _pointerPosition, null, out _localPoint))
            {
                return;
            }

            // InverseLerp from -width/2 to width/2 maps local x to 0..1 and clamps it; for width
            // 200 and x 50, (50+100)/200 = 0.75. The outer Lerp(0,1,t) returns t unchanged. That
            // range matches the rect only when its pivot is centered.
            float _recoveredX = Mathf.Lerp(0, 1,Mathf.InverseLerp(m_rectTransform.rect.width  *-0.5f ,
                m_rectTransform.rect.width*0.5f,
                _localPoint.x));
            
            float _recoveredY = Mathf.Lerp(0, 1, Mathf.InverseLerp(m_rectTransform.rect.height *-0.5f ,
                m_rectTransform.rect.height*0.5f,
                _localPoint.y));
            
            MessageKit.post(MessageType.DeactivateEnlargeSystem);
            MessageKit<Vector2, Camera>.post(MessageType.TapOnEnlargeImage, new Vector2(_recoveredX,_recoveredY), m_enlargedCamera);
        }
    }
}
