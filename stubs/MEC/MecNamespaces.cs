// Stands in for the MEC (More Effective Coroutines) namespaces, MEC and the older MovementEffects (src only has the usings).
namespace MEC
{
    internal static class MecNamespace
    {
    }
}

namespace MovementEffects
{
    internal static class MovementEffectsNamespace
    {
    }
}
