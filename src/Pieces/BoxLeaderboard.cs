using UnityEngine;

// a row of the leaderboard
public class BoxLeaderboard : MonoBehaviour
{
    public GameObject txtRank;
    public GameObject txtScore;
    public GameObject txtUser;
    public GameObject profile;
    public GameObject boxRank;
}
