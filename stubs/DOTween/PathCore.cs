// Stand-in for DOTween's DG.Tweening.Plugins.Core.PathCore namespace: the game only imports it (a marker type makes the namespace exist).
namespace DG.Tweening.Plugins.Core.PathCore { internal static class NamespaceMarker { } }
