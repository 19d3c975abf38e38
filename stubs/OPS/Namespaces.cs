// Stand-in for the OPS AntiCheat namespaces the game only imports (OPS, OPS.AntiCheat, .Detector, .Checksum, .Validation).
namespace OPS { internal static class NamespaceMarker { } }
namespace OPS.AntiCheat { internal static class NamespaceMarker { } }
namespace OPS.AntiCheat.Detector { internal static class NamespaceMarker { } }
namespace OPS.AntiCheat.Checksum { internal static class NamespaceMarker { } }
namespace OPS.AntiCheat.Validation { internal static class NamespaceMarker { } }
