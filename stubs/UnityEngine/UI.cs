// Plain stand-in of the Unity engine (not the real engine): UI components and UnityEvent.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public class UnityEvent
    {
        readonly List<UnityAction> calls = new();
        public void AddListener(UnityAction call) => calls.Add(call);
        public void Invoke() { foreach (var c in calls.ToArray()) c(); }
    }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour { public string text = ""; }
    public class Image : MonoBehaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
        public float minWidth => 0;
        public float minHeight => 0;
    }
    public class Slider : MonoBehaviour
    {
        float v;
        /// <summary>
        /// The value is always clamped to 0..1; Unity clamps it to the slider's minValue and
        /// maxValue.
        /// </summary>
        public float value { get => v; set => v = Mathf.Clamp(value, 0, 1); }
    }
    public class Button : MonoBehaviour
    {
        public bool interactable = true;
        public ButtonClickedEvent onClick = new();
        public class ButtonClickedEvent : UnityEvent { }
    }
}
