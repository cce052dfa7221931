// Stand-in for the engine's Camera (UnityEngine): Camera.main is the first enabled camera on an
// active object tagged "MainCamera".
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        [SerializeField] float m_FieldOfView = 60f;
        public float fieldOfView { get => m_FieldOfView; set => m_FieldOfView = Mathf.Clamp(value, 1e-05f, 179f); }
        public static Camera main => Loop.AllGameObjects.Where(g => g.activeInHierarchy && g.CompareTag("MainCamera"))
            .Select(g => g.GetComponents<Camera>().FirstOrDefault(c => c.enabled)).FirstOrDefault(c => c != null);
    }
}
