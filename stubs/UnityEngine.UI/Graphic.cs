// Stand-in for Unity UI's graphics: Graphic/MaskableGraphic (colour, material), Text and Image.
namespace UnityEngine.UI
{
    public abstract class Graphic : MonoBehaviour
    {
        private static Material _defaultMaterial;

        private Material _material;

        public virtual Color color { get; set; } = Color.white;

        // With none set, the shared default UI material (and its default shader), as Unity gives.
        public virtual Material material
        {
            get => _material ?? (_defaultMaterial ??= new Material());
            set => _material = value;
        }

        public RectTransform rectTransform => (RectTransform)transform;
    }

    public abstract class MaskableGraphic : Graphic
    {
    }

    public class Text : MaskableGraphic
    {
        public virtual string text { get; set; } = string.Empty;
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite { get; set; }
    }
}
