// Stand-in for Unity's UI and event system: only the members that the game's scripts call.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Sprite sprite, overrideSprite;
        public Color color = new Color(1, 1, 1, 1);
        public bool raycastTarget = true;
        float fill = 1;

        public float fillAmount
        {
            get => fill;
            set => fill = Math.Clamp(value, 0f, 1f);
        }
    }

    public class Text : Component
    {
        public string text = "";
    }

    public class Button : Component
    {
        public readonly ButtonClickedEvent onClick = new ButtonClickedEvent();

        public class ButtonClickedEvent
        {
            readonly List<Action> calls = new List<Action>();
            public void AddListener(Action call) => calls.Add(call);
            public void Invoke() => calls.ForEach(call => call());
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem
    {
        /// <summary>
        /// Always an instance here, whereas Unity's EventSystem.current is null until the scene has
        /// an event system.
        /// </summary>
        public static readonly EventSystem current = new EventSystem();
        public GameObject currentSelectedGameObject;
    }
}
