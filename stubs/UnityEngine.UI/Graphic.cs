// Stand-in for Unity UI's graphics: Graphic/MaskableGraphic (colour, material), Text and Image.
namespace UnityEngine.UI
{
    public abstract class Graphic : MonoBehaviour
    {
        private static Material _defaultMaterial;

        [SerializeField] private Color _color = Color.white;
        private Material _material;

        public virtual Color color
        {
            get => _color;
            set => _color = value;
        }

        // With none set, the shared default UI material (and its default shader), as Unity gives.
        public virtual Material material
        {
            get
            {
                if (_material != null)
                {
                    return _material;
                }
                if (_defaultMaterial == null)
                {
                    _defaultMaterial = new Material();
                }
                return _defaultMaterial;
            }
            set => _material = value;
        }

        public RectTransform rectTransform => (RectTransform)transform;
    }

    public abstract class MaskableGraphic : Graphic
    {
    }

    public class Text : MaskableGraphic
    {
        [SerializeField] private string _text = string.Empty;

        public virtual string text
        {
            get => _text;
            set => _text = value;
        }
    }

    public class Image : MaskableGraphic
    {
        [SerializeField] private Sprite _sprite;

        public Sprite sprite
        {
            get => _sprite;
            set => _sprite = value;
        }
    }
}
