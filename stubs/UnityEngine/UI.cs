// Stands in for the Unity engine's UI, event system and events: components that hold their state.
namespace UnityEngine.UI
{
    public class Graphic : Component
    {
        public Color color = Color.white;
        public RectTransform rectTransform { get { return (RectTransform)transform; } }
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Selectable : Component
    {
        public bool interactable = true;
    }

    /// <summary>
    /// Neither this Button nor the Toggle below has Unity's onClick or onValueChanged event.
    /// </summary>
    public class Button : Selectable { }

    public class Toggle : Selectable
    {
        public bool isOn;
    }

    public struct SpriteState
    {
        public Sprite highlightedSprite;
        public Sprite disabledSprite;
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData { }

    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
}
