// Stand-in for Unity's Standard Assets: the SmoothFollow camera script, the vignette image effect
// (there is no renderer to apply it) and the cross-platform input namespace that the code imports.
using UnityEngine;

namespace UnityStandardAssets.Utility
{
    public class SmoothFollow : MonoBehaviour
    {
        public Transform target;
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
