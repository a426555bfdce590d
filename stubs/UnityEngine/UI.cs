// Plain stand-in for the Unity engine, which does not run here: UI components, events, sprites
// and animators as plain state, with no drawing and no art.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Sprite : Object
    {
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
    }

    public class RuntimeAnimatorController : Object
    {
    }

    public class AnimatorOverrideController : RuntimeAnimatorController
    {
    }

    public class Animator : Behaviour
    {
        private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public RuntimeAnimatorController runtimeAnimatorController;
        public string state;

        public void SetBool(string name, bool value) { bools[name] = value; }

        public void Play(string stateName) { state = stateName; }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    [Serializable]
    public class UnityEvent
    {
        private readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) { listeners.Add(call); }

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray()) call();
        }

        internal UnityEvent Copy()
        {
            var copy = new UnityEvent();
            // Runtime listeners go to the copy here; Unity's Instantiate keeps only persistent
            // listeners, not those added with AddListener.
            copy.listeners.AddRange(listeners);
            return copy;
        }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Button : Behaviour
    {
        public UnityEvent onClick = new UnityEvent();

        /// <summary>
        /// Unity returns the button's target graphic as an Image instead.
        /// </summary>
        public Image image { get { return GetComponent<Image>(); } }
    }

    public class ScrollRect : Behaviour
    {
        public RectTransform content;
    }
}
