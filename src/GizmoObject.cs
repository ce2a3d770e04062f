/*
 * In the editor, draws a half-unit ray along the object's forward axis and a GSize cube matching
 * its position and rotation.
 */
using UnityEngine;

public class GizmoObject : MonoBehaviour
{
    public Color GColor = Color.white;
    public float GSize = 1;

    void OnDrawGizmos()
    {
        Gizmos.color = GColor;
        Vector3 direction = transform.TransformDirection(Vector3.forward) / 2f;
        Gizmos.DrawRay(transform.position, direction);
        Matrix4x4 rotationMatrix = Matrix4x4.TRS(transform.position, transform.rotation, Vector3.one * GSize);
        // The cube is drawn at the origin under this matrix, so it lands on the transform; the ray
        // was already drawn in world space.
        Gizmos.matrix = rotationMatrix;
        Gizmos.DrawCube(Vector3.zero, Vector3.one);
    }
}
