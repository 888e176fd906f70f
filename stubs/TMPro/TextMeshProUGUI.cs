// Stands in for TMPro.TextMeshProUGUI: the UI text component (all behaviour is in TMP_Text).
namespace TMPro
{
    public class TextMeshProUGUI : TMP_Text
    {
    }
}
