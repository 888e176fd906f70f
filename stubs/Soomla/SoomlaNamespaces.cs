// Stands in for the Soomla core and Soomla.Levelup namespaces (src only has the usings).
namespace Soomla
{
    internal static class SoomlaCore
    {
    }
}

namespace Soomla.Levelup
{
    internal static class LevelupNamespace
    {
    }
}
