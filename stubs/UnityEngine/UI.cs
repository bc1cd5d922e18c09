// Stand-in for the Unity engine's UI (UnityEngine.UI, UnityEngine.Events, UnityEngine.EventSystems):
// texts, images, buttons and a scrollbar hold their values; a click or a touch comes from the start program.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void RemoveAllListeners() { listeners.Clear(); }

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray())
                EngineHost.Guard(() => call());
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public Material material;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Button : Behaviour
    {
        public class ButtonClickedEvent : Events.UnityEvent
        {
        }

        public bool interactable = true;
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        internal override Component CloneFor(GameObject go)
        {
            Button b = (Button)base.CloneFor(go);
            b.onClick = new ButtonClickedEvent();
            return b;
        }
    }

    public class Scrollbar : Behaviour
    {
        public float size;
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
    }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData event_data);
    }

    public class EventSystem
    {
        public static EventSystem current { get; } = new EventSystem();

        // true while the touch went down on a UI object rather than on the game view
        public bool IsPointerOverGameObject(int pointer_id)
        {
            return Input.over_ui;
        }
    }
}
