// Stand-in for Unity's UnityEngine.EventSystems: handler interfaces, event data and ExecuteEvents.
namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler
    {
    }

    public interface IPointerDownHandler : IEventSystemHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler : IEventSystemHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    public class BaseEventData
    {
    }

    public class PointerEventData : BaseEventData
    {
        public Vector2 position;
    }

    public static class ExecuteEvents
    {
        public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

        // Calls the functor on every active component of the object that implements T.
        public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
        {
            if (target == null || !target.activeInHierarchy)
            {
                return false;
            }
            var handlers = target.GetComponents<T>();
            foreach (var h in handlers)
            {
                if (!(h is Behaviour b) || b.isActiveAndEnabled)
                {
                    functor(h, eventData);
                }
            }
            // Counts disabled handlers too, and a handler's exception leaves the loop; Unity's
            // Execute counts only active, enabled handlers and logs exceptions.
            return handlers.Length > 0;
        }
    }
}
