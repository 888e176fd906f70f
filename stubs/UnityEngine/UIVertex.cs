// Stands in for UnityEngine.UIVertex: one vertex of a UI mesh.
namespace UnityEngine
{
    /// <summary>
    /// This stub lacks Unity's tangent and extra UV fields.
    /// </summary>
    public struct UIVertex
    {
        public Vector3 position;
        public Vector3 normal;
        public Color32 color;
        public Vector2 uv0;
    }
}
