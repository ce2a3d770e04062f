/*
 * Each physics step, checks whether any of the car's four wheel colliders touches ground, then
 * switches the Rigidbody between airborne and grounded drag, pulling it downward while airborne.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class In_Air_Controls : MonoBehaviour
{
    RCC_CarControllerV3 thisRCC;
    Rigidbody thisRB;

    public bool enableControls, ShowBox, grounded = true;
    public float rotationTorque;
    public float downForce = 100;

    // Use this for initialization
    void Start()
    {
        // Both references are cached once here, so FixedUpdate needs the car controller and
        // Rigidbody on this same GameObject.
        thisRCC = GetComponent<RCC_CarControllerV3>();
        thisRB = GetComponent<Rigidbody>();
    }

    private void FixedUpdate()
    {
        // A single touching wheel is enough to count as grounded.
        if (thisRCC.RearLeftWheelCollider.wheelCollider.isGrounded || thisRCC.RearRightWheelCollider.wheelCollider.isGrounded
            || thisRCC.FrontLeftWheelCollider.wheelCollider.isGrounded || thisRCC.FrontRightWheelCollider.wheelCollider.isGrounded)
        {
            grounded = true;
        }
        else
        {
            grounded = false;
        }

        // Apply drag when the car is not grounded
        if (!grounded)
        {
            thisRB.drag = 0.2f;
            thisRB.angularDrag = 1.0f;
            // ForceMode.Acceleration ignores mass, so with downForce 100 the car gets 100 units/s²
            // of extra downward acceleration on top of gravity.
            thisRB.AddForce(-Vector3.up * downForce, ForceMode.Acceleration);
        }
        else
        {
            thisRB.drag = 0.05f;
            thisRB.angularDrag = 0.1f;
        }
    }
}
