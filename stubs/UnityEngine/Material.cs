// Stands in for UnityEngine.Material and Font: plain asset references (nothing is rendered).
namespace UnityEngine
{
    public class Material : Object
    {
        public Color color { get; set; } = Color.white;
    }

    public class Font : Object
    {
    }
}
