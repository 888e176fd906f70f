// Stands in for the UnityEngine.Analytics namespace (src only has the using; the game's own global Analytics class does the calls).
namespace UnityEngine.Analytics
{
    internal static class AnalyticsNamespace
    {
    }
}
