// Stand-in for the SpriteTrailRenderer asset's SpriteTrailRenderer.SpriteTrailRenderer: the game only switches it on and off.
using UnityEngine;

namespace SpriteTrailRenderer
{
    public class SpriteTrailRenderer : MonoBehaviour { }
}
