/*
 * Trigger zones along a track record a respawn pose on any entering collider that carries a
 * Checkpoint_Resetter. Each zone stores its own position with only its yaw. Start and checkpoint
 * zones mark the resetter as in a race, and the finish zone clears that flag.
 */
using UnityEngine;

public class Checkpoint : MonoBehaviour
{
    public enum uses
    {
        RaceStart, Checkpoint, RaceEnd
    }

    public uses use;
    void OnTriggerEnter(Collider col)
    {
        // Colliders without a Checkpoint_Resetter are ignored.
        if(col.GetComponent<Checkpoint_Resetter>() != null)
        {
            Checkpoint_Resetter checkpoint_Resetter = col.GetComponent<Checkpoint_Resetter>();

            Debug.Log("The use is " + use);
            if(use == uses.RaceStart)
            {
                checkpoint_Resetter.lastPosition = this.transform.position;
                // Pitch and roll are zeroed so a respawn here lands the car level.
                checkpoint_Resetter.lastEulers = new Vector3(0, this.transform.eulerAngles.y, 0);
                checkpoint_Resetter.playerInRace = true;
            }
            else if(use == uses.Checkpoint)
            {
                checkpoint_Resetter.lastPosition = this.transform.position;
                checkpoint_Resetter.lastEulers = new Vector3(0, this.transform.eulerAngles.y, 0);
                checkpoint_Resetter.playerInRace = true;
            }
            else if(use == uses.RaceEnd)
            {
                Debug.Log("Race should end!");
                checkpoint_Resetter.lastPosition = this.transform.position;
                checkpoint_Resetter.lastEulers = new Vector3(0, this.transform.eulerAngles.y, 0);
                // With the flag cleared, the next reset lifts the car where it stands instead of
                // returning here.
                checkpoint_Resetter.playerInRace = false;
            }
        }
    }
}
