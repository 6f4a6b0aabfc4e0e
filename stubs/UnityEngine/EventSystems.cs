// Stand-in for Unity: UnityEngine.EventSystems (UIBehaviour, the three pointer handler
// interfaces, PointerEventData) and the empty UnityEngine.SceneManagement namespace.
// Leaves out: the EventSystem, input modules and raycasters, bubbling up the hierarchy, and all
// PointerEventData contents. The host delivers pointer events with ExecuteEvents.
using System;
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive()
        {
            return isActiveAndEnabled;
        }
    }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    public interface IPointerExitHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }

    public class PointerEventData
    {
    }

    // Host-facing: delivers a pointer event to every active and enabled handler component on
    // the target, through the interface (so a subclass's re-implementation is the one called).
    // Returns whether any handler was found. Exceptions are logged, as Unity does.
    public static class ExecuteEvents
    {
        public static bool PointerDown(GameObject target)
        {
            return Deliver<IPointerDownHandler>(target, (h, d) => h.OnPointerDown(d));
        }

        public static bool PointerUp(GameObject target)
        {
            return Deliver<IPointerUpHandler>(target, (h, d) => h.OnPointerUp(d));
        }

        private static bool Deliver<T>(GameObject target, Action<T, PointerEventData> call) where T : class
        {
            var data = new PointerEventData();
            bool any = false;
            foreach (Component c in new List<Component>(target.mComponents))
            {
                if (c is T handler && c is Behaviour b && b.isActiveAndEnabled)
                {
                    any = true;
                    try
                    {
                        call(handler, data);
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                    }
                }
            }
            return any;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    // src/ only says "using UnityEngine.SceneManagement;"; a namespace needs a type to exist.
    internal static class NamespacePlaceholder
    {
    }
}
