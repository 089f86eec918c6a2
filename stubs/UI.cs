// Stand-in for Unity's UI components (UnityEngine.UI): they keep what the game sets; nothing is drawn.
namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
        float fill = 1f;
        public Sprite sprite;
        public float fillAmount { get { return fill; } set { fill = Mathf.Clamp01(value); } }
    }

    public struct SpriteState
    {
        public Sprite pressedSprite;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
        public SpriteState spriteState;
    }

    public class Toggle : Behaviour
    {
        public bool isOn;
    }
}
