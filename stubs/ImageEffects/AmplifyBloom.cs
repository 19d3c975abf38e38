// Stand-in for Amplify Bloom's AmplifyBloom.AmplifyBloomEffect camera effect: the game only switches it off (nothing is drawn).
using UnityEngine;

namespace AmplifyBloom
{
    public class AmplifyBloomEffect : MonoBehaviour { }
}
