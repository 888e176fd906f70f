// Stands in for TMPro.TextMeshProFont, the pre-1.0 TextMesh Pro font asset: converts both ways to TMP_FontAsset, keeping the same asset.
using UnityEngine;

namespace TMPro
{
    public class TextMeshProFont : ScriptableObject
    {
        internal TMP_FontAsset m_Asset;

        public Material material
        {
            get { return Asset.material; }
            set { Asset.material = value; }
        }

        TMP_FontAsset Asset
        {
            get
            {
                if (ReferenceEquals(m_Asset, null))
                {
                    m_Asset = CreateInstance<TMP_FontAsset>();
                    m_Asset.name = name;
                    m_Asset.m_OldName = this;
                }
                return m_Asset;
            }
        }

        public static implicit operator TMP_FontAsset(TextMeshProFont font)
        {
            return ReferenceEquals(font, null) ? null : font.Asset;
        }
    }
}
