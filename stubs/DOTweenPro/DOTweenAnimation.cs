// Stand-in for DOTween Pro's (Demigiant) DG.Tweening.DOTweenAnimation: the inspector-made tween component; here it only keeps its paused state.
using UnityEngine;

namespace DG.Tweening
{
    public class DOTweenAnimation : MonoBehaviour
    {
        public bool paused;

        public void DOPause() { paused = true; }

        public void DOPlay() { paused = false; }
    }
}
