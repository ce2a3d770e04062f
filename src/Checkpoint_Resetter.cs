/*
 * Pressing R puts the car back at the pose recorded by the Checkpoint triggers, or, outside a
 * race, lifts it two units where it stands with pitch and roll cleared. Linear and angular
 * velocity are zeroed so it does not keep moving. With a separate collider, the object moved is
 * the nearest ancestor holding an RCC_CarControllerV3.
 */
using UnityEngine;

public class Checkpoint_Resetter : MonoBehaviour
{
    public bool playerInRace;
    public bool seperateCollider;
    public Vector3 lastPosition;
    public Vector3 lastEulers;

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.R))
        {
            PutVehicleOnLastCheckpoint();
        }
    }

    public void PutVehicleOnLastCheckpoint()
    {
        if (!seperateCollider)
        {
            // Outside a race the stored pose is replaced with the current spot, so a finished race
            // no longer sends the car back to the finish line.
            if (!playerInRace)
            {
                // Raised along the world up, like the lift below, so a flipped car comes back above
                // the road.
                lastPosition = transform.position + Vector3.up * 2f;
                lastEulers = new Vector3(0, transform.eulerAngles.y, 0);
            }

            transform.position = lastPosition;
            transform.eulerAngles = lastEulers;
            GetComponent<Rigidbody>().velocity = Vector3.zero;
            GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
        }
        else
        {
            GameObject go = FindParentWithRCC(gameObject);

            if (!playerInRace)
            {
                lastPosition = go.transform.position + Vector3.up * 2f;
                lastEulers = new Vector3(0, go.transform.eulerAngles.y, 0);
            }

            go.transform.position = lastPosition;
            go.transform.eulerAngles = lastEulers;
            go.GetComponent<Rigidbody>().velocity = Vector3.zero;
            go.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
        }
    }

    public static GameObject FindParentWithRCC(GameObject childObject)
    {
        Transform t = childObject.transform;

        // Only parents are checked, never the child itself, and null comes back if no ancestor has
        // the controller.
        for (; t.parent != null; t = t.parent.transform)
        {
            if (t.parent.GetComponent<RCC_CarControllerV3>())
            {
                return t.parent.gameObject;
            }
        }

        return null;
    }
}
