// Stands in for the DarkTonic.MasterAudio namespace (src only has the usings; sound goes through the game's own managers).
namespace DarkTonic.MasterAudio
{
    internal static class MasterAudioNamespace
    {
    }
}
