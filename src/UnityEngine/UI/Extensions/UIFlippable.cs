/*
 * Vertex modifier that mirrors a UI graphic's mesh horizontally, vertically or both about the
 * centre of its RectTransform rect; changing the flags in the inspector marks the graphic's
 * vertices dirty so the mesh is rebuilt with the new flip.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI.Extensions
{
    [AddComponentMenu("UI/Effects/Extensions/Flippable")]
    [RequireComponent(typeof(RectTransform), typeof(Graphic))]
    [DisallowMultipleComponent]
    public class UIFlippable : MonoBehaviour, IVertexModifier
    {
        [SerializeField] private bool m_Horizontal = false;
        [SerializeField] private bool m_Veritical = false;

        public bool horizontal { get { return m_Horizontal; } set { m_Horizontal = value; } }
        public bool vertical { get { return m_Veritical; } set { m_Veritical = value; } }

        protected void OnValidate()
        {
            GetComponent<Graphic>().SetVerticesDirty();
        }

        public void ModifyVertices(List<UIVertex> verts)
        {
            var rt = transform as RectTransform;
            for (int i = 0; i < verts.Count; ++i)
            {
                UIVertex v = verts[i];
                // Reflection about the rect centre c: x + 2(c - x) = 2c - x, so with c = 10 a
                // vertex at x = 0 moves to 20; z is untouched.
                v.position = new Vector3(
                   horizontal ? (v.position.x + ((rt.rect.center.x - v.position.x) * 2)) : v.position.x,
                   vertical ? (v.position.y + ((rt.rect.center.y - v.position.y) * 2)) : v.position.y,
                   v.position.z
                );
                verts[i] = v;
            }
        }
    }
}
