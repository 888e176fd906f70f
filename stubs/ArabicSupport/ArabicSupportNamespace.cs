// Stands in for the ArabicSupport namespace (src only has the using).
namespace ArabicSupport
{
    internal static class ArabicSupportNamespace
    {
    }
}
