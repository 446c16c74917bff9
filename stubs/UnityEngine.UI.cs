// Stand-in for UnityEngine.UI: the widgets the scripts read and write (Text, Image, Button, InputField,
// ScrollRect, LayoutGroup). Nothing is drawn; values are kept, and a click runs the button's listeners.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        public string text = "";
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite;
        public Sprite overrideSprite;

        public void SetNativeSize()
        {
            if (sprite != null) GetComponent<RectTransform>().sizeDelta = sprite.rect.size;
        }
    }

    public class Selectable : Behaviour
    {
        public Image image { get { return GetComponent<Image>(); } }

        public virtual void Select()
        {
            if (EventSystem.current != null) EventSystem.current.SetSelectedGameObject(gameObject);
        }
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class InputField : Selectable
    {
        public string text = "";
    }

    public class ScrollRect : Behaviour
    {
        public float verticalNormalizedPosition = 1;
    }

    public abstract class LayoutGroup : Behaviour { }
}
