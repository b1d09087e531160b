// Stand-in for the Unity engine's UI and event system (not the engine itself): texts, images,
// buttons, and the click path from the host's pointer to a button.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
        public Color color;
    }

    public class Image : Component
    {
        public Color color;
        public RectTransform rectTransform => (RectTransform)transform;
    }

    public class Button : Component, IPointerClickHandler
    {
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
        public bool interactable = true;
        public Image image => GetComponent<Image>();

        public void OnPointerClick()
        {
            if (interactable) onClick.Invoke();
        }

        internal override Component Clone()
        {
            var copy = (Button)base.Clone();
            copy.onClick = new ButtonClickedEvent();
            return copy;
        }

        public class ButtonClickedEvent
        {
            readonly List<Action> calls = new List<Action>();
            public void AddListener(Action call) => calls.Add(call);
            public void Invoke() { foreach (var call in calls.ToArray()) call(); }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IPointerClickHandler
    {
        void OnPointerClick();
    }

    public static class EventSystem
    {
        // The host's click on an object: only an active one takes it.
        public static void Click(GameObject target)
        {
            if (!target || !target.activeInHierarchy) return;
            foreach (var handler in target.components.OfType<IPointerClickHandler>().ToArray()) handler.OnPointerClick();
        }
    }
}
