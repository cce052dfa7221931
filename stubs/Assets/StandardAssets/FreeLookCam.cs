// Stand-in for the engine's standard assets free-look camera rig (UnityStandardAssets.Cameras).
using UnityEngine;

namespace UnityStandardAssets.Cameras
{
    public class FreeLookCam : MonoBehaviour
    {
        Transform m_Target;

        public void SetTarget(Transform newTransform)
        {
            m_Target = newTransform;
        }

        // Keeps the rig across scene loads; later scenes find it again through the player's controls.
        public void INIT()
        {
            DontDestroyOnLoad(gameObject);
        }

        // The rig follows its target.
        void LateUpdate()
        {
            if (m_Target) transform.position = m_Target.position;
        }
    }
}
