// Stand-in for the motorbike kit's BikeControl and BikeAnimation: the throttle that the AI resets
// and the rider's crash, kept as state; no bike is simulated or animated here.
using UnityEngine;

public class BikeControl : MonoBehaviour
{
    public float accel;
}

public class BikeAnimation : MonoBehaviour
{
    public bool crashed;

    public void CrashRider()
    {
        crashed = true;
    }
}
