// Stand-in for Cinemachine's CinemachineTargetGroup: the camera rig's list of targets, which
// GameOver and Flock write. No camera; not Cinemachine's code.
namespace Cinemachine
{
    public class CinemachineTargetGroup : UnityEngine.MonoBehaviour
    {
        public Target[] m_Targets = new Target[0];

        public struct Target
        {
            public UnityEngine.Transform target;
            public float weight;
        }
    }
}
