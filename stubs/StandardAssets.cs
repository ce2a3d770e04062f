// Stand-in for Unity's Standard Assets: the SmoothFollow camera script (it places its camera a
// fixed distance behind and above its target, looking at it), the vignette image effect
// (there is no renderer to apply it) and the cross-platform input namespace that the code imports.
using UnityEngine;

namespace UnityStandardAssets.Utility
{
    public class SmoothFollow : MonoBehaviour
    {
        public Transform target;

        const float distance = 10f;
        const float height = 5f;

        void LateUpdate()
        {
            if (target == null) return;
            transform.position = target.position - target.forward * distance + Vector3.up * height;
            transform.LookAt(target);
        }
    }
}

namespace UnityStandardAssets.ImageEffects
{
    public class VignetteAndChromaticAberration : MonoBehaviour
    {
    }
}

namespace UnityStandardAssets.CrossPlatformInput
{
    // Imported by In_Air_Controls; none of its members is called.
    public static class CrossPlatformInputManager
    {
    }
}
