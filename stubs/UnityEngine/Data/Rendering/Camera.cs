// Stand-in for the engine's Camera (UnityEngine): Camera.main is the first enabled camera on an
// active object tagged "MainCamera"; a simple perspective model for the screen/viewport conversions.
using System.Linq;

namespace UnityEngine
{
    public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }

    public class Camera : Behaviour
    {
        [SerializeField] float m_FieldOfView = 60f;
        [SerializeField] float m_NearClipPlane = 0.3f;
        [SerializeField] float m_FarClipPlane = 1000f;
        [SerializeField] float m_Depth;
        [SerializeField] bool m_Orthographic;
        [SerializeField] float m_OrthographicSize = 5f;
        [SerializeField] int m_CullingMask = -1;
        [SerializeField] Color m_BackgroundColor = new Color(0.19215687f, 0.3019608f, 0.4745098f, 0f);
        [SerializeField] CameraClearFlags m_ClearFlags = CameraClearFlags.Skybox;

        public float fieldOfView { get => m_FieldOfView; set => m_FieldOfView = Mathf.Clamp(value, 1e-05f, 179f); }
        public float nearClipPlane { get => m_NearClipPlane; set => m_NearClipPlane = value; }
        public float farClipPlane { get => m_FarClipPlane; set => m_FarClipPlane = value; }
        public float depth { get => m_Depth; set => m_Depth = value; }
        public bool orthographic { get => m_Orthographic; set => m_Orthographic = value; }
        public float orthographicSize { get => m_OrthographicSize; set => m_OrthographicSize = value; }
        public int cullingMask { get => m_CullingMask; set => m_CullingMask = value; }
        public Color backgroundColor { get => m_BackgroundColor; set => m_BackgroundColor = value; }
        public CameraClearFlags clearFlags { get => m_ClearFlags; set => m_ClearFlags = value; }
        public int pixelWidth => Screen.width;
        public int pixelHeight => Screen.height;
        public float aspect => Screen.height == 0 ? 1f : (float)Screen.width / Screen.height;

        public static Camera main
        {
            get
            {
                foreach (var go in Loop.AllGameObjects)
                {
                    if (!go.activeInHierarchy || !go.CompareTag("MainCamera")) continue;
                    var cam = go.GetComponents<Camera>().FirstOrDefault(c => c.enabled);
                    if (cam != null) return cam;
                }
                return null;
            }
        }

        public static Camera[] allCameras =>
            Loop.AllGameObjects.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Camera>()).Where(c => c.enabled).ToArray();

        public static int allCamerasCount => allCameras.Length;

        // Camera space: x right, y up, z forward (along the camera's forward).
        Vector3 ViewportToLocalDir(Vector3 vp)
        {
            float tanHalf = Mathf.Tan(m_FieldOfView * 0.5f * Mathf.Deg2Rad);
            return new Vector3((vp.x * 2f - 1f) * tanHalf * aspect, (vp.y * 2f - 1f) * tanHalf, 1f);
        }

        public Ray ViewportPointToRay(Vector3 pos)
        {
            if (m_Orthographic)
            {
                var o = transform.TransformPoint(new Vector3((pos.x * 2f - 1f) * m_OrthographicSize * aspect, (pos.y * 2f - 1f) * m_OrthographicSize, m_NearClipPlane));
                return new Ray(o, transform.forward);
            }
            var dir = transform.rotation * ViewportToLocalDir(pos);
            return new Ray(transform.position + dir.normalized * m_NearClipPlane, dir);
        }

        public Ray ScreenPointToRay(Vector3 pos) => ViewportPointToRay(ScreenToViewportPoint(pos));

        public Vector3 ScreenToViewportPoint(Vector3 p) => new Vector3(p.x / Mathf.Max(1, Screen.width), p.y / Mathf.Max(1, Screen.height), p.z);
        public Vector3 ViewportToScreenPoint(Vector3 p) => new Vector3(p.x * Screen.width, p.y * Screen.height, p.z);

        public Vector3 WorldToViewportPoint(Vector3 world)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (world - transform.position);
            if (m_Orthographic)
                return new Vector3(local.x / (2f * m_OrthographicSize * aspect) + 0.5f, local.y / (2f * m_OrthographicSize) + 0.5f, local.z);
            float tanHalf = Mathf.Tan(m_FieldOfView * 0.5f * Mathf.Deg2Rad);
            float z = local.z;
            float d = Mathf.Abs(z) < 1e-6f ? 1e-6f : z;
            return new Vector3(local.x / (d * tanHalf * aspect) * 0.5f + 0.5f, local.y / (d * tanHalf) * 0.5f + 0.5f, z);
        }

        public Vector3 WorldToScreenPoint(Vector3 world) => ViewportToScreenPoint(WorldToViewportPoint(world));

        public Vector3 ViewportToWorldPoint(Vector3 vp)
        {
            if (m_Orthographic)
                return transform.TransformPoint(new Vector3((vp.x * 2f - 1f) * m_OrthographicSize * aspect, (vp.y * 2f - 1f) * m_OrthographicSize, vp.z));
            return transform.position + transform.rotation * (ViewportToLocalDir(vp) * vp.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 p) => ViewportToWorldPoint(ScreenToViewportPoint(p));
    }
}
