// Stands in for TMPro.TMP_Text: holds its text and font settings (nothing is drawn); sizes are estimated from the text length.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public abstract class TMP_Text : MaskableGraphic
    {
        [SerializeField] string m_Text = string.Empty;
        [SerializeField] TMP_FontAsset m_FontAsset;
        [SerializeField] Material m_FontMaterial;
        [SerializeField] float m_FontSize = 36f;
        [SerializeField] float m_FontSizeMin = 18f;
        [SerializeField] float m_FontSizeMax = 72f;
        [SerializeField] bool m_EnableAutoSizing;
        [SerializeField] bool m_EnableWordWrapping = true;
        [SerializeField] FontStyles m_FontStyle = FontStyles.Normal;
        [SerializeField] TextAlignmentOptions m_Alignment = TextAlignmentOptions.TopLeft;
        [SerializeField] TextOverflowModes m_OverflowMode = TextOverflowModes.Overflow;
        [SerializeField] bool m_RichText = true;
        [SerializeField] int m_PageToDisplay = 1;
        [SerializeField] int m_MaxVisibleCharacters = 99999;
        readonly TMP_TextInfo m_TextInfo = new TMP_TextInfo();

        public virtual string text
        {
            get { return m_Text; }
            set
            {
                string v = value ?? string.Empty;
                if (m_Text != v)
                {
                    m_Text = v;
                    hasChanged = true;
                }
            }
        }

        // Set whenever the text changes; whoever reads it may clear it.
        public bool hasChanged { get; set; }

        static TMP_FontAsset g_DefaultFont;

        // Like TextMesh Pro, a text without a font gets the default font asset.
        public TMP_FontAsset font
        {
            get
            {
                if (ReferenceEquals(m_FontAsset, null))
                {
                    if (ReferenceEquals(g_DefaultFont, null))
                    {
                        g_DefaultFont = ScriptableObject.CreateInstance<TMP_FontAsset>();
                        g_DefaultFont.name = "LiberationSans SDF";
                        g_DefaultFont.material = new Material();
                    }
                    m_FontAsset = g_DefaultFont;
                }
                return m_FontAsset;
            }
            set { m_FontAsset = value; }
        }

        public Material fontMaterial
        {
            // Returns the shared material itself, where TextMesh Pro's fontMaterial gives an
            // instance copy; fontSharedMaterial returns the same object here.
            get { return m_FontMaterial ?? (m_FontAsset != null ? m_FontAsset.material : null); }
            set { m_FontMaterial = value; }
        }

        public Material fontSharedMaterial
        {
            get { return fontMaterial; }
            set { m_FontMaterial = value; }
        }

        public float fontSize
        {
            get { return m_FontSize; }
            set { m_FontSize = value; }
        }

        public float fontSizeMin
        {
            get { return m_FontSizeMin; }
            set { m_FontSizeMin = value; }
        }

        public float fontSizeMax
        {
            get { return m_FontSizeMax; }
            set { m_FontSizeMax = value; }
        }

        public bool enableAutoSizing
        {
            get { return m_EnableAutoSizing; }
            set { m_EnableAutoSizing = value; }
        }

        public bool enableWordWrapping
        {
            get { return m_EnableWordWrapping; }
            set { m_EnableWordWrapping = value; }
        }

        public FontStyles fontStyle
        {
            get { return m_FontStyle; }
            set { m_FontStyle = value; }
        }

        public TextAlignmentOptions alignment
        {
            get { return m_Alignment; }
            set { m_Alignment = value; }
        }

        public TextOverflowModes overflowMode
        {
            get { return m_OverflowMode; }
            set { m_OverflowMode = value; }
        }

        public bool richText
        {
            get { return m_RichText; }
            set { m_RichText = value; }
        }

        public int pageToDisplay
        {
            get { return m_PageToDisplay; }
            set { m_PageToDisplay = value; }
        }

        public int maxVisibleCharacters
        {
            get { return m_MaxVisibleCharacters; }
            set { m_MaxVisibleCharacters = value; }
        }

        // Everything fits on one page (no text layout is done).
        public TMP_TextInfo textInfo
        {
            get
            {
                // characterCount is the raw string length with tags: "<b>Hi</b>" gives 9, where
                // TextMesh Pro counts the 2 shown characters.
                m_TextInfo.pageCount = 1;
                m_TextInfo.characterCount = m_Text.Length;
                return m_TextInfo;
            }
        }

        // Half an em per character, on one line.
        public float preferredWidth
        {
            get { return m_Text.Length * m_FontSize * 0.5f; }
        }

        public float preferredHeight
        {
            // Always one line's height whatever the wrapping or line breaks, where TextMesh Pro
            // measures the laid-out lines.
            get { return m_Text.Length > 0 ? m_FontSize * 1.2f : 0f; }
        }

        public bool isTextOverflowing
        {
            // Never reports overflow, unlike TextMesh Pro, which does when the text does not fit
            // its rect.
            get { return false; }
        }

        public void SetText(string value)
        {
            text = value;
        }

        /// <summary>
        /// Empty here; TextMesh Pro rebuilds the mesh and textInfo at once.
        /// </summary>
        public void ForceMeshUpdate()
        {
        }
    }
}
