// Stand-in for Unity's Standard Assets image effects: the motion blur is plain data on the camera.
// CrossPlatformInput's namespace is named by src/, and nothing in it is used.
namespace UnityStandardAssets.ImageEffects
{
    public class MotionBlur : UnityEngine.MonoBehaviour
    {
        public float blurAmount;
    }
}

namespace UnityStandardAssets.CrossPlatformInput { }
