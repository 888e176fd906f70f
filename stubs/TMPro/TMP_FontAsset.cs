// Stands in for TMPro.TMP_FontAsset: a font asset with its material.
using UnityEngine;

namespace TMPro
{
    public class TMP_FontAsset : ScriptableObject
    {
        internal TextMeshProFont m_OldName;

        public Material material;

        // The pre-1.0 name of the same asset (TextMeshProStyling keeps fonts as TextMeshProFont).
        public static implicit operator TextMeshProFont(TMP_FontAsset font)
        {
            if (ReferenceEquals(font, null))
            {
                return null;
            }
            if (ReferenceEquals(font.m_OldName, null))
            {
                font.m_OldName = new TextMeshProFont { m_Asset = font, name = font.name };
            }
            return font.m_OldName;
        }
    }
}
