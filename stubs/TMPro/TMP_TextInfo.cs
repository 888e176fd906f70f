// Stands in for TMPro.TMP_TextInfo: counts about the laid-out text.
namespace TMPro
{
    public class TMP_TextInfo
    {
        public int characterCount;
        public int pageCount = 1;
        public int lineCount = 1;
    }
}
