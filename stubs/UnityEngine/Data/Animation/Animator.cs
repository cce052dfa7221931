// Stand-in for the engine's Animator, RuntimeAnimatorController, Avatar and AvatarIKGoal (UnityEngine):
// nothing is animated; the state played, the parameters and the IK goals are kept to be read back.
// Each frame an enabled Animator with a controller calls OnAnimatorIK(0) on its object's scripts.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum AvatarIKGoal { LeftFoot = 0, RightFoot = 1, LeftHand = 2, RightHand = 3 }
    public class RuntimeAnimatorController : Object { }
    public class Avatar : Object { }

    public class Animator : Behaviour
    {
        [SerializeField] RuntimeAnimatorController m_Controller;
        [SerializeField] Avatar m_Avatar;
        [System.NonSerialized] readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public RuntimeAnimatorController runtimeAnimatorController { get => m_Controller; set => m_Controller = value; }
        public Avatar avatar { get => m_Avatar; set => m_Avatar = value; }
        /// <summary>Host-facing: the name of the state last asked for with Play ("" before any).</summary>
        public string PlayedState { get; private set; } = "";
        public void Play(string stateName) => PlayedState = stateName ?? "";
        T Get<T>(string key) => values.TryGetValue(key, out var v) ? (T)v : default;
        public void SetBool(string name, bool value) => values[name] = value;
        public bool GetBool(string name) => Get<bool>(name);
        public void SetFloat(string name, float value) => values[name] = value;
        public float GetFloat(string name) => Get<float>(name);
        public void SetIKPosition(AvatarIKGoal goal, Vector3 v) => values["ikp" + goal] = v;
        public Vector3 GetIKPosition(AvatarIKGoal goal) => Get<Vector3>("ikp" + goal);
        public void SetIKRotation(AvatarIKGoal goal, Quaternion q) => values["ikr" + goal] = q;
        public Quaternion GetIKRotation(AvatarIKGoal goal) => values.TryGetValue("ikr" + goal, out var v) ? (Quaternion)v : Quaternion.identity;
        public void SetIKPositionWeight(AvatarIKGoal goal, float w) => values["ikpw" + goal] = Mathf.Clamp01(w);
        public float GetIKPositionWeight(AvatarIKGoal goal) => Get<float>("ikpw" + goal);
        public void SetIKRotationWeight(AvatarIKGoal goal, float w) => values["ikrw" + goal] = Mathf.Clamp01(w);
        public float GetIKRotationWeight(AvatarIKGoal goal) => Get<float>("ikrw" + goal);
        public void SetLookAtPosition(Vector3 v) => values["look"] = v;
        public Vector3 GetLookAtPosition() => Get<Vector3>("look");
        public void SetLookAtWeight(float w) => values["lookw"] = Mathf.Clamp01(w);
        public float GetLookAtWeight() => Get<float>("lookw");

        protected internal override void EngineUpdate()
        {
            if (m_Controller == null || gameObject == null) return;
            foreach (var mb in gameObject.GetComponents<MonoBehaviour>())
                if (mb.isActiveAndEnabled) Loop.Send(mb, "OnAnimatorIK", 0);
        }
    }
}
