// Stand-in for the ScanlinesEffect camera effect component: the game only switches it on and off (nothing is drawn).
using UnityEngine;

public class ScanlinesEffect : MonoBehaviour { }
