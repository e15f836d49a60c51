// Stand-in for Unity's Standard Assets image effects (UnityStandardAssets.ImageEffects) that the camera carries:
// nothing is drawn; only whether each effect is enabled matters.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class EdgeDetection : MonoBehaviour { }

    public class ScreenOverlay : MonoBehaviour { }

    public class Antialiasing : MonoBehaviour { }
}
