/*
 * Turns a UI pointer click on this object into a call of the static InputManager.onDebugWindow
 * event, which DebugCanvasManager subscribes to in DEBUG builds to show its canvas.
 */
using UnityEngine;
using UnityEngine.EventSystems;

using beyond.Inputs;
using Jalvifen.Framework;

namespace Jalvifen.Debugging
{
    public class ShowDebugCanvasButton : MonoBehaviour,IPointerClickHandler
    {
        public void OnPointerClick(PointerEventData eventData)
        {
            // The event is null while nobody is subscribed, and invoking it then would throw.
            if (InputManager.onDebugWindow != null)
                InputManager.onDebugWindow();
        }
    }
}
