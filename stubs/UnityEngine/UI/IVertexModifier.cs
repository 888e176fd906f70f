// Stands in for UnityEngine.UI.IVertexModifier (Unity UI up to 5.1): changes the vertices of a Graphic.
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public interface IVertexModifier
    {
        void ModifyVertices(List<UIVertex> verts);
    }
}
