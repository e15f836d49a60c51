/*
 * Scene component holding the limit size and offsets that CameraOrthoLimits reads in place of its
 * own fields.
 */
using UnityEngine;

namespace Jalvifen.CameraManagment {
    public class CameraOrthoLimitsData : MonoBehaviour {
        [Header("Limits")]
        public float maxLimitX;

        public float maxLimitY;

        [Header("Offsets")]
        public float offsetX;

        public float offsetY;
    }
}
