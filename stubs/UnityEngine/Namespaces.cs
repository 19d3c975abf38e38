// Stand-in for Unity's UnityEngine.Video, UnityEngine.Rendering, UnityEngine.Playables and UnityEngine.Networking: the game only imports them, so they only need to exist.
namespace UnityEngine.Video { internal static class NamespacePlaceholder { } }
namespace UnityEngine.Rendering { internal static class NamespacePlaceholder { } }
namespace UnityEngine.Playables { internal static class NamespacePlaceholder { } }
namespace UnityEngine.Networking { internal static class NamespacePlaceholder { } }
