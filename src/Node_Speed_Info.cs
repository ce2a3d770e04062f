/*
 * Marks a path node as Increase or Decrease with a 0–1 breakTime; AI_Path colors gizmos by
 * operation.
 */
using UnityEngine;

public class Node_Speed_Info : MonoBehaviour
{
    public enum typeOfSpeed
    {
        [Tooltip("Increase the speed in forward direction only")]
        Increase = 0,
        [Tooltip("Decrease the speed in forward direction only")]
        Decrease = 1
    }

    public typeOfSpeed operation;

    [Range(0.0f, 1.0f)]
    public float breakTime;
}
