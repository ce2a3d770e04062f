/*
 * Holds per-level data set in the inspector for other scripts to read. No logic runs here, and
 * some fields apply to only one mode.
 */
using UnityEngine;

public class Level_Stats : MonoBehaviour
{
   
    public Transform startPoint;
    public Transform finishPoint;

    public float timeFor3Stars;
    public float timeFor2Stars;

    public int levelCompletionReward;

    public Transform camPos_1;
    public Transform camPos_2;
    public Transform camPos_3;

    [Tooltip("Useful only in Challenge mode")]
    public string levelName;

    [Tooltip("Only required in Racing")]
    public GameObject[] allNitros;
}
