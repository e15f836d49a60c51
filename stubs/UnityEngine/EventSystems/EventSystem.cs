// Stand-in for Unity's event system (UnityEngine.EventSystems): UIBehaviour, EventSystem (current, set while its
// component is enabled; IsPointerOverGameObject), BaseEventData, PointerEventData and the pointer handler
// interfaces. There is no raycasting input module: the host delivers pointer events to a named object through
// the stand-in entry points EventSystem.Click and EventSystem.Hold (see there).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive() { return isActiveAndEnabled; }
    }

    public interface IEventSystemHandler { }

    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }

    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }

    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }

    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }

    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public enum InputButton { Left = 0, Right = 1, Middle = 2 }

        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }

        public Vector2 position { get; set; }

        public InputButton button { get; set; }
    }

    public class EventSystem : UIBehaviour
    {
        public static EventSystem current { get; set; }

        protected virtual void OnEnable()
        {
            if (current == null) current = this;
        }

        protected virtual void OnDisable()
        {
            if (current == this) current = null;
        }

        /// <summary>True when the mouse is over an active UI object (see OverUI).</summary>
        public bool IsPointerOverGameObject() { return OverUI(Input.mousePosition); }

        /// <summary>As above for a pointer id: a touch's finger id, or the mouse (negative ids).</summary>
        public bool IsPointerOverGameObject(int pointerId)
        {
            foreach (Touch t in Input.touches)
            {
                if (t.fingerId == pointerId) return OverUI(t.position);
            }
            return OverUI(Input.mousePosition);
        }

        // Over UI: an active, enabled raycast-target Graphic or Selectable under an enabled Canvas, that no
        // CanvasGroup hides from raycasts, whose screen rect contains the point (screen-space overlay: the
        // RectTransform's world position in pixels plus its rect scaled by lossyScale).
        private static bool OverUI(Vector2 point)
        {
            foreach (GameObject go in EngineLoop.LiveObjects())
            {
                if (!go.activeInHierarchy || !(go.transform is RectTransform rt)) continue;
                bool target = go.GetComponents<Graphic>().Any(g => g.enabled && g.raycastTarget)
                    || go.GetComponents<Selectable>().Any(s => s.enabled);
                if (!target || !Reachable(go) || go.GetComponentInParent<Canvas>() == null) continue;
                ScreenRect(rt, out float x0, out float y0, out float x1, out float y1);
                if (point.x >= x0 && point.x <= x1 && point.y >= y0 && point.y <= y1) return true;
            }
            return false;
        }

        private static void ScreenRect(RectTransform rt, out float x0, out float y0, out float x1, out float y1)
        {
            Rect r = rt.rect;
            Vector3 p = rt.position, s = rt.lossyScale;
            float ax = p.x + r.xMin * s.x, bx = p.x + r.xMax * s.x;
            float ay = p.y + r.yMin * s.y, by = p.y + r.yMax * s.y;
            x0 = Mathf.Min(ax, bx);
            x1 = Mathf.Max(ax, bx);
            y0 = Mathf.Min(ay, by);
            y1 = Mathf.Max(ay, by);
        }

        // A pointer can reach an object when every Canvas above it is enabled and no enabled CanvasGroup above it
        // has blocksRaycasts off.
        private static bool Reachable(GameObject go)
        {
            return go.GetComponentsInParent<Canvas>().All(c => c.enabled)
                && go.GetComponentsInParent<CanvasGroup>().All(g => !g.enabled || g.blocksRaycasts);
        }

        // ---- the host's entry points (stand-in API, not Unity API) ----

        /// <summary>
        /// Host command "click NAME": a left-button pointer click on the active object of that name (preferring one
        /// with a Button, Toggle or pointer handler; objects that a disabled Canvas or a non-blocking CanvasGroup
        /// hides are skipped). Sends pointer enter, down, up and click; Button and Toggle act in their own
        /// OnPointerClick. Prints "click: no active object NAME" and does nothing when there is no such object or
        /// while EventSystem.current is null (the event system is off while a level loads). "NAME#N" is the Nth such
        /// object (the copies that the game makes from a template all carry the template's name plus "(Clone)").
        /// </summary>
        public static void Click(string objectName)
        {
            GameObject target = FindTarget(objectName);
            if (target == null) return;
            PointerEventData data = NewPointer(target);
            Send<IPointerEnterHandler>(target, h => h.OnPointerEnter(data));
            Send<IPointerDownHandler>(target, h => h.OnPointerDown(data));
            Send<IPointerUpHandler>(target, h => h.OnPointerUp(data));
            Send<IPointerClickHandler>(target, h => h.OnPointerClick(data));
        }

        /// <summary>
        /// Host command "hold NAME SECONDS": pointer enter and down on the object as in Click, then the frame loop
        /// runs for that many seconds (EngineLoop.Run), then whileHeld (if given), then pointer up; no click.
        /// </summary>
        public static void Hold(string objectName, float seconds, Action whileHeld = null)
        {
            GameObject target = FindTarget(objectName);
            if (target == null) return;
            PointerEventData data = NewPointer(target);
            Send<IPointerEnterHandler>(target, h => h.OnPointerEnter(data));
            Send<IPointerDownHandler>(target, h => h.OnPointerDown(data));
            EngineLoop.Run(seconds);
            whileHeld?.Invoke();
            if (target) Send<IPointerUpHandler>(target, h => h.OnPointerUp(data));
        }

        private static GameObject FindTarget(string objectName)
        {
            GameObject target = null;
            int hash = objectName.LastIndexOf('#'), skip = 0;
            string name = hash > 0 && int.TryParse(objectName.Substring(hash + 1), out skip) && skip > 0 ? objectName.Substring(0, hash) : objectName;
            skip = name == objectName ? 0 : skip - 1;
            if (current != null)
            {
                List<GameObject> found = EngineLoop.LiveObjects().Where(g => g.name == name && g.activeInHierarchy && Reachable(g)).ToList();
                target = found.Where(g => g.GetComponents<IEventSystemHandler>().Any(Enabled)).Skip(skip).FirstOrDefault()
                    ?? found.Skip(skip).FirstOrDefault();
            }
            if (target == null) Console.WriteLine("click: no active object " + objectName);
            return target;
        }

        private static PointerEventData NewPointer(GameObject target)
        {
            Vector2 position = new Vector2(target.transform.position.x, target.transform.position.y);
            if (target.transform is RectTransform rt)
            {
                ScreenRect(rt, out float x0, out float y0, out float x1, out float y1);
                position = new Vector2((x0 + x1) * 0.5f, (y0 + y1) * 0.5f);
            }
            return new PointerEventData(current)
            {
                position = position,
                button = PointerEventData.InputButton.Left
            };
        }

        private static bool Enabled(object handler) { return !(handler is Behaviour b) || b.isActiveAndEnabled; }

        // As Unity's event execution: the event goes to the nearest object from the target upwards that has an
        // enabled handler of that kind, to each such handler on it; an exception in a handler is logged.
        private static void Send<T>(GameObject target, Action<T> call) where T : class, IEventSystemHandler
        {
            for (Transform t = target.transform; t != null; t = t.parent)
            {
                T[] handlers = t.gameObject.GetComponents<T>().Where(Enabled).ToArray();
                if (handlers.Length == 0) continue;
                foreach (T handler in handlers)
                {
                    try
                    {
                        call(handler);
                    }
                    catch (Exception e)
                    {
                        EngineLoop.Exceptions.Add(e);
                        Debug.LogException(e);
                    }
                }
                return;
            }
        }
    }
}
