// Stand-in for the Unity engine's UI, events and navigation (UnityEngine.UI, UnityEngine.Events,
// UnityEngine.EventSystems, UnityEngine.AI): widgets hold their values; nothing is drawn.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public class UnityEvent
    {
        readonly List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) => calls.Add(call);
        public void Invoke() => calls.ToArray().ToList().ForEach(call => call());
    }

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => calls.Add(call);
    }

    public class UnityEvent<T0, T1>
    {
        readonly List<UnityAction<T0, T1>> calls = new List<UnityAction<T0, T1>>();
        public void AddListener(UnityAction<T0, T1> call) => calls.Add(call);
        public void Invoke(T0 arg0, T1 arg1) => calls.ToArray().ToList().ForEach(call => call(arg0, arg1));
    }
}

namespace UnityEngine.EventSystems
{
    public class BaseEventData
    {
    }

    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; private set; }
        public GameObject currentSelectedGameObject { get; private set; }
        public void SetSelectedGameObject(GameObject selected) => currentSelectedGameObject = selected;
        void OnEnable() => current = this;
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic
    {
        public enum Type { Simple, Filled }
        public Type type;
        public Sprite sprite;
        public Sprite overrideSprite;
        public float fillAmount = 1;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Selectable : Behaviour
    {
        Image targetImage;
        public bool interactable = true;
        /// <summary>
        /// When no image is assigned, this falls back to an Image on the same object; Unity's
        /// Selectable.image returns only the assigned target graphic as an Image.
        /// </summary>
        public Image image { get => targetImage ?? GetComponent<Image>(); set => targetImage = value; }
        public void Select() => OnSelect(null);
        public void OnSelect(BaseEventData eventData) => EventSystem.current?.SetSelectedGameObject(gameObject);
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Slider : Selectable
    {
        /// <summary>
        /// A plain field with no clamping to a range and no change event, both of which Unity's
        /// Slider has.
        /// </summary>
        public float value;
    }
}

namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
    }
}
