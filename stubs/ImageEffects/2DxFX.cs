// Stand-in for 2DxFX's _2dxFX_ColorRGB sprite effect: keeps its tint channels (nothing is drawn).
using UnityEngine;

public class _2dxFX_ColorRGB : MonoBehaviour
{
    public float _ColorR = 1f;
    public float _ColorG = 1f;
    public float _ColorB = 1f;
}
