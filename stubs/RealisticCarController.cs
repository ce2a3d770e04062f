// Stand-in for the Realistic Car Controller package: the vehicle's inputs, gear, top speed and
// wheels as the game reads and sets them, with its speed taken from its Rigidbody. It drives
// nothing: there is no physics simulation here.
using UnityEngine;

public class RCC_CarControllerV3 : MonoBehaviour
{
    public bool canControl = true;
    public float gasInput;
    public float brakeInput;
    public float steerInput;
    public float handbrakeInput;
    // The engine torque multiplier: 1 without nitro, above 1 while boosting.
    public float boostInput = 1f;
    public bool driftingNow;
    public int currentGear;
    public float maxspeed = 220f;
    public bool useNOS;

    public RCC_WheelCollider FrontLeftWheelCollider;
    public RCC_WheelCollider FrontRightWheelCollider;
    public RCC_WheelCollider RearLeftWheelCollider;
    public RCC_WheelCollider RearRightWheelCollider;

    public Rigidbody rb { get { return GetComponent<Rigidbody>(); } }

    // km/h
    public float speed { get { return rb.velocity.magnitude * 3.6f; } }

    public void SetCanControl(bool state)
    {
        canControl = state;
    }
}

public class RCC_WheelCollider : MonoBehaviour
{
    public WheelCollider wheelCollider;
}

// The chase camera: each frame it places itself behind its car by its framing values and looks at
// the car. There is no renderer to draw its view.
public class RCC_Camera : MonoBehaviour
{
    public GameObject playerCar;
    public float TPSDistance = 6f;
    public float TPSHeight = 2f;
    public float TPSTiltAngle = 15f;
    public float TPSYawAngle;
    public float TPSPitchAngle = 7f;
    public float maxDist = 10f;
    public float maxhight = 5f;

    public void SetTarget(GameObject player)
    {
        playerCar = player;
    }

    // TPSDistance behind and TPSHeight above the car, each within its limit, turned by
    // TPSYawAngle about the car's heading.
    void LateUpdate()
    {
        if (playerCar == null) return;
        Transform car = playerCar.transform;
        Quaternion turn = Quaternion.Euler(0f, car.eulerAngles.y + TPSYawAngle, 0f);
        transform.position = car.position + turn * new Vector3(0f, Mathf.Min(TPSHeight, maxhight), -Mathf.Min(TPSDistance, maxDist));
        transform.LookAt(car);
    }
}

public class RCC_SceneManager : MonoBehaviour
{
    public RCC_CarControllerV3 activePlayerVehicle;
}
