// Stand-in for the engine's standard assets auto move-and-rotate utility (UnityStandardAssets.Utility).
using UnityEngine;

namespace UnityStandardAssets.Utility
{
    public class AutoMoveAndRotate : MonoBehaviour
    {
        public static AutoMoveAndRotate instance;
        public Vector3 moveUnitsPerSecond;
        public Vector3 rotateDegreesPerSecond;
        public bool isstoprotating;

        void Awake()
        {
            instance = this;
        }

        // Moves and turns the object in its own space each frame, unless stopped.
        void Update()
        {
            if (isstoprotating) return;
            transform.Translate(moveUnitsPerSecond * Time.deltaTime);
            transform.Rotate(rotateDegreesPerSecond * Time.deltaTime);
        }
    }
}
