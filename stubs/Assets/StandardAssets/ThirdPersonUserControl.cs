// Stand-in for the engine's standard assets third-person user control (UnityStandardAssets.Characters.ThirdPerson).
using UnityEngine;

namespace UnityStandardAssets.Characters.ThirdPerson
{
    public class ThirdPersonUserControl : MonoBehaviour
    {
        public Transform m_Cam;
        ThirdPersonCharacter m_Character;

        void Start()
        {
            m_Character = GetComponent<ThirdPersonCharacter>();
        }

        // Reads the axes and moves the character relative to the camera's view, flattened on the ground.
        void Update()
        {
            float h = Input.GetAxis("Horizontal");
            float v = Input.GetAxis("Vertical");
            Vector3 forward = Vector3.forward, right = Vector3.right;
            if (m_Cam != null)
            {
                forward = new Vector3(m_Cam.forward.x, 0f, m_Cam.forward.z).normalized;
                right = new Vector3(m_Cam.right.x, 0f, m_Cam.right.z).normalized;
            }
            m_Character.Move(v * forward + h * right, false, false);
        }
    }
}
