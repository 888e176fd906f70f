// Stands in for UnityEngine.UI.Graphic: a coloured UI element (nothing is drawn); SetVerticesDirty runs the IVertexModifier components once.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        [SerializeField] Color m_Color = Color.white;
        [SerializeField] Material m_Material;
        [SerializeField] bool m_RaycastTarget = true;

        public virtual Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }

        public virtual Material material
        {
            get { return m_Material; }
            set { m_Material = value; }
        }

        public bool raycastTarget
        {
            get { return m_RaycastTarget; }
            set { m_RaycastTarget = value; }
        }

        public RectTransform rectTransform
        {
            get { return (RectTransform)transform; }
        }

        public Canvas canvas
        {
            get { return GetComponentInParent<Canvas>(); }
        }

        public virtual void SetVerticesDirty()
        {
            Rect r = rectTransform.rect;
            List<UIVertex> verts = new List<UIVertex>
            {
                new UIVertex { position = new Vector3(r.xMin, r.yMin), color = m_Color },
                new UIVertex { position = new Vector3(r.xMin, r.yMax), color = m_Color },
                new UIVertex { position = new Vector3(r.xMax, r.yMax), color = m_Color },
                new UIVertex { position = new Vector3(r.xMax, r.yMin), color = m_Color }
            };
            foreach (IVertexModifier modifier in GetComponents<IVertexModifier>())
            {
                modifier.ModifyVertices(verts);
            }
        }

        public virtual void SetAllDirty()
        {
            SetVerticesDirty();
        }

        /// <summary>
        /// Sets the alpha of color at once and ignores duration and ignoreTimeScale, whereas Unity
        /// fades the CanvasRenderer's alpha over the duration and leaves color alone.
        /// </summary>
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            Color c = m_Color;
            c.a = alpha;
            m_Color = c;
        }
    }

    public abstract class MaskableGraphic : Graphic
    {
        public bool maskable { get; set; } = true;
    }
}
