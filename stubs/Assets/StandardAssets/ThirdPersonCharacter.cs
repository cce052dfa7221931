// Stand-in for the engine's standard assets third-person character (UnityStandardAssets.Characters.ThirdPerson).
using UnityEngine;

namespace UnityStandardAssets.Characters.ThirdPerson
{
    public class ThirdPersonCharacter : MonoBehaviour
    {
        [SerializeField] float m_MoveSpeed = 2f;

        // Moves the character along move (world space, length up to 1) for this frame and turns it to face that way.
        public void Move(Vector3 move, bool crouch, bool jump)
        {
            if (move.sqrMagnitude > 1f) move.Normalize();
            transform.position += move * m_MoveSpeed * Time.deltaTime;
            if (move.sqrMagnitude > 0f) transform.rotation = Quaternion.LookRotation(move);
        }
    }
}
