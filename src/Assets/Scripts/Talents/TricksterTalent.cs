/*
 * Only sets talentName; Start and OnDestroy change no shared stats.
 */
using UnityEngine;

public class TricksterTalent : ComponentTalent
{
    void Start()
    {
        talentName = "Trickster";
    }

    void OnDestroy()
    {
    }
}
