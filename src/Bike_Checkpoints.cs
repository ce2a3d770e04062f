/*
 * Keeps the pose the bike returns to. It starts from the start position and rotation given by a
 * Complete_Level on the same object. Entering a trigger tagged Checkpoint replaces it with the
 * bike's own pose, or with the checkpoint's when useCheckpointPositionRotation is set. ResetLastCP
 * deactivates the object, moves it there one unit higher with the saved rotation, then reactivates
 * it.
 */
using UnityEngine;

public class Bike_Checkpoints : MonoBehaviour
{

    [Tooltip("If enabled , then when resetting of player is done , the checkpoint's position and rotations are used, instead of player's")]
    public bool useCheckpointPositionRotation;

    Vector3 lastSecureLocation;
    Vector3 lastSecureRotation;

    void Start()
    {
        // Requires Complete_Level on this GameObject; without one GetComponent yields null and the
        // call throws.
        GetSecurePositionFromLevel();
    }

    void OnTriggerEnter(Collider col)
    {
        if(col.tag == "Checkpoint")
        {
            if(!useCheckpointPositionRotation)
            {
                lastSecureLocation = transform.position;
                lastSecureRotation = transform.eulerAngles;
            }
            else
            {
                lastSecureLocation = col.transform.position;
                lastSecureRotation = col.transform.eulerAngles;
            }
        }
    }

    public void ResetLastCP()
    {
        Debug.Log("Resetting to last CP");
        gameObject.SetActive(false);
        transform.position = lastSecureLocation + new Vector3(0, 1, 0);
        transform.eulerAngles = lastSecureRotation;
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Public, so calling it later drops any checkpoint reached and returns the saved pose to the
    /// level start.
    /// </summary>
    public void GetSecurePositionFromLevel()
    {
        //here i am getting the data from Complete_Level script which is used to finish levels

        lastSecureLocation = GetComponent<Complete_Level>().ReturnStartPos();
        lastSecureRotation = GetComponent<Complete_Level>().ReturnStartRot();
    }


}
