// Stand-in for Dark Tonic's Master Audio: the game only imports the namespace DarkTonic.MasterAudio.
namespace DarkTonic.MasterAudio { internal static class NamespaceMarker { } }
