/*
 * Tracks whether the pointer is held down on this UI element and raises onPointerDownBegin once at
 * the start of each hold. Releasing the pointer or leaving the element clears the held flag and
 * re-arms the callback.
 */
using UnityEngine.EventSystems;
using System;
using UnityEngine;

namespace Jalvifen.UI
{
  public class HoldUIElement : MonoBehaviour, IPointerUpHandler, IPointerDownHandler, IPointerExitHandler
  {
    public bool isPointerDown
    {
      get;
      private set;
    }
    
    public Action onPointerDownBegin { get; set; }
    
    private void Awake()
    {
      isPointerDown = false;
    }
    
    /// <summary>
    /// True while waiting for a new hold. It is cleared after the callback fires, so further down
    /// events in the same hold don't fire it again, and it is set again on up or exit.
    /// </summary>
    bool m_PointerDownBegin = true;
    
    public void OnPointerDown(PointerEventData eventData)
    {
      isPointerDown = true;

      if (m_PointerDownBegin)
      {
        onPointerDownBegin?.Invoke();
        m_PointerDownBegin = false;
      }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
      isPointerDown = false;
      
      m_PointerDownBegin = true;
    }

    /// <summary>
    /// Leaving the element counts as a release, so dragging off it ends the hold even while the
    /// pointer is still pressed.
    /// </summary>
    public void OnPointerExit(PointerEventData eventData)
    {
      isPointerDown = false;
      
      m_PointerDownBegin = true;
    }
  }
}
