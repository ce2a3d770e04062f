/*
 * Rebuilds the public nodes list from this object's descendants in hierarchy order each time the
 * editor draws gizmos. During that pass it renames every node and turns each toward the next
 * transform. It then draws a line from each node to the one before it and a sphere whose color
 * shows the node's speed marker. The serialized list holds whatever the last gizmo pass assigned.
 */
using System.Collections.Generic;
using UnityEngine;

public class AI_Path : MonoBehaviour
{
    public Color lineColor;
    public List<Transform> nodes = new List<Transform>();

    void OnDrawGizmos()
    {
        Gizmos.color = lineColor;
        Transform[] pathTransform = GetComponentsInChildren<Transform>();
        nodes = new List<Transform>();

        for (int i = 0; i < pathTransform.Length; i++)
        {
            if (pathTransform[i] != transform)
            {
                nodes.Add(pathTransform[i]);
                // The root comes first in the array, so the first node at i = 1 becomes Node_0;
                // with root, A, B the names are Node_0 and Node_1.
                pathTransform[i].name = "Node_" + (i - 1);
            }

            // Each node turns to face the next one, and the last keeps its rotation. The root keeps
            // its own, as turning it would carry every node with it.
            if (pathTransform[i] != transform && i < pathTransform.Length - 1)
            {
                pathTransform[i].LookAt(pathTransform[i + 1]);
            }
        }

        // Starting at 1 pairs each node with its predecessor, so the first node gets a line end
        // but no sphere.
        for (int i = 1; i < nodes.Count; i++)
        {
            Vector3 currentNode = nodes[i].position;
            Vector3 prevNode = nodes[i - 1].position;

            // The line uses the color left by the previous sphere: lineColor for the first
            // segment, red or green afterwards when the node before carried a marker.
            Gizmos.DrawLine(prevNode, currentNode);

            // No marker gives lineColor, Decrease gives red, and the remaining case, Increase,
            // gives green.
            if (nodes[i].GetComponent<Node_Speed_Info>() == null)
            {
                Gizmos.color = lineColor;
                Gizmos.DrawWireSphere(currentNode, 1.5f);
            }
            else if (nodes[i].GetComponent<Node_Speed_Info>().operation == Node_Speed_Info.typeOfSpeed.Decrease)
            {
                Gizmos.color = Color.red;
                Gizmos.DrawWireSphere(currentNode, 1.5f);
            }
            else
            {
                Gizmos.color = Color.green;
                Gizmos.DrawWireSphere(currentNode, 1.5f);
            }
        }
    }
}
