// Plain stand-in for the Unity engine API, written from this project's calls: the UI components
// and UnityEvent. Nothing is drawn; values are kept as the scripts set them.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private readonly List<UnityAction> m_listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) { m_listeners.Add(call); }
        public void Invoke() { foreach (UnityAction call in m_listeners.ToArray()) call(); }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = string.Empty;
    }

    public class Image : Behaviour
    {
        public Color color = Color.white;
        public Sprite sprite;
        public Sprite overrideSprite;
    }

    public class Slider : Behaviour
    {
        private float m_value;
        public float value { get { return m_value; } set { m_value = Mathf.Clamp01(value); } }
    }

    public class Button : Behaviour
    {
        public UnityEvent onClick = new UnityEvent();
    }
}

namespace UnityEngine.SocialPlatforms
{
    // HelpButton names this namespace; nothing in it is used.
    public interface ISocialPlatform { }
}
