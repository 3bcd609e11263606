// Stand-in for Unity's UI (UnityEngine.UI): components that hold what they show.
namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }

    public class Image : Component
    {
        float fill = 1f;
        public Sprite sprite;
        public Color color = new Color(1f, 1f, 1f);

        // Clamped to 0..1, as in Unity.
        public float fillAmount
        {
            get => fill;
            set => fill = Mathf.Clamp01(value);
        }
    }
}
