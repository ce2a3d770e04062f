using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The player's place in a race: one more than the AI bikes nearer to the finish.
/// </summary>
public class Bike_Ranking : MonoBehaviour
{
    public int place = 1;
    public Text placeTxt;

    Transform finish;
    AI_Movement[] opponents = new AI_Movement[0];

    public void InitializeOpponent(Transform finishPoint)
    {
        finish = finishPoint;
        opponents = FindObjectsOfType<AI_Movement>();
    }

    void Update()
    {
        if (finish == null)
        {
            return;
        }

        float myDistance = Vector3.Distance(transform.position, finish.position);
        place = 1;
        foreach (AI_Movement ai in opponents)
        {
            if (ai.completedRace || Vector3.Distance(ai.transform.position, finish.position) < myDistance)
            {
                place++;
            }
        }

        placeTxt.text = place + "/" + (opponents.Length + 1);
    }
}
