// Stand-in for the speed-hack detector asset: the game only imports the namespace ACT.SpeedHackDetector.
namespace ACT.SpeedHackDetector { internal static class NamespaceMarker { } }
