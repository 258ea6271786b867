// Stand-in for the camera rigs that the scripts retarget: Standard Assets' FreeLookCam and
// ProtectCameraFromWallClip (UnityStandardAssets.Cameras) and the ootii CameraController
// (com.ootii.Cameras). Plain rigs: they keep their target, look angle, distance and anchor.
using UnityEngine;

namespace UnityStandardAssets.Cameras
{
    public class FreeLookCam : MonoBehaviour
    {
        public float m_LookAngle;
        public Transform Target { get; private set; }

        public void SetTarget(Transform newTransform) => Target = newTransform;
    }

    public class ProtectCameraFromWallClip : MonoBehaviour
    {
        public float closestDistance = 0.5f;
    }
}

namespace com.ootii.Cameras
{
    public class CameraController : MonoBehaviour
    {
        public Transform Anchor;
    }
}
