// Stand-in for Unity's uGUI (UnityEngine.UI Graphic/Text/Image/RawImage/Selectable/Toggle/InputField/Scrollbar) and UnityEngine.Canvas/Font: fields and flags only, nothing is drawn.
namespace UnityEngine
{
    public class Canvas : Behaviour { }

    public class Font : Object
    {
        public Material material = new Material { mainTexture = new Texture2D() };
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
    }

    public class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        public string text = "";
        public Font font;
        public int fontSize = 14;
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture;
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
        public virtual void Select()
        {
            if (EventSystems.EventSystem.current != null) EventSystems.EventSystem.current.SetSelectedGameObject(gameObject);
        }
    }

    public class Toggle : Selectable
    {
        public bool isOn;
    }

    public class InputField : Selectable
    {
        public string text = "";
        public bool isFocused;
        public void ActivateInputField() { isFocused = true; }
        public void DeactivateInputField() { isFocused = false; }
    }

    public class Scrollbar : Selectable
    {
        public float value;
        public float size = 0.2f;
    }
}
