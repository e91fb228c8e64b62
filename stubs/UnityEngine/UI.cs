// Stand-in for Unity's UI API (UnityEngine.UI, UnityEngine.Events, UnityEngine.EventSystems) and for
// HorizontalScrollSnap from the Unity UI Extensions, written for this project so the game's scripts run
// without Unity; not the code of either. Nothing is drawn or laid out: UI components only hold their
// values, and a button is pressed by sending it a click.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    // Listeners added in code (AddListener) belong to this object only and are not copied by
    // Instantiate. Calls set up as a scene would (AddPersistentListener: a target object and the name
    // of one of its methods) are kept in plain fields, so a clone calls its own copy of the target.
    [Serializable]
    public class UnityEvent
    {
        public List<Object> persistentTargets = new List<Object>();
        public List<string> persistentMethods = new List<string>();
        [NonSerialized] List<UnityAction> m_listeners;

        public void AddListener(UnityAction call) => Listeners().Add(call);

        public void AddPersistentListener(Object target, string methodName)
        {
            persistentTargets.Add(target);
            persistentMethods.Add(methodName);
        }

        public void Invoke()
        {
            for (int i = 0; i < persistentTargets.Count; i++)
            {
                Object target = persistentTargets[i];
                if (target == null) continue;
                var flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
                MethodInfo m = target.GetType().GetMethod(persistentMethods[i], flags, null, Type.EmptyTypes, null);
                if (m == null) Debug.LogError("UnityEvent: no method " + persistentMethods[i] + " on " + target);
                else m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, null, null);
            }
            foreach (UnityAction call in Listeners().ToArray()) call();
        }

        List<UnityAction> Listeners() => m_listeners ??= new List<UnityAction>();
    }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }

    public class EventSystem : MonoBehaviour
    {
        static EventSystem s_current;

        // The scene's event system (found when first asked for), or null if there is none.
        public static EventSystem current
        {
            get
            {
                if (!s_current) s_current = FindObjectOfType<EventSystem>();
                return s_current;
            }
        }

        // Nothing is laid out, so the start says which UI object the pointer is over (null: none).
        public GameObject hoveredObject;

        public bool IsPointerOverGameObject() => hoveredObject != null;
    }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public Vector2 position;

        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Shadow : MonoBehaviour
    {
        public Color effectColor = new Color(0f, 0f, 0f, 0.5f);
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public UnityEngine.Events.UnityEvent onClick = new UnityEngine.Events.UnityEvent();

        // A click calls onClick when the button is active, enabled and interactable.
        public void OnPointerClick(PointerEventData eventData)
        {
            if (isActiveAndEnabled && interactable) onClick.Invoke();
        }
    }

    public class ScrollRect : MonoBehaviour
    {
        public float verticalNormalizedPosition;
    }
}

namespace UnityEngine.UI.Extensions
{
    // Pages side by side that the user swipes through. Only the page index is kept.
    public class HorizontalScrollSnap : MonoBehaviour
    {
        int m_pageCount = 1;
        int m_page;

        public int CurrentPage => m_page;

        // Sets the number of pages and goes back to the first one.
        public void Initialize(int pageCount)
        {
            m_pageCount = Math.Max(1, pageCount);
            m_page = 0;
        }

        public void GoToScreen(int page) => m_page = Math.Clamp(page, 0, m_pageCount - 1);
    }
}
