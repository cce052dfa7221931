// Stand-in for the engine's Animator, RuntimeAnimatorController, Avatar, AvatarIKGoal and
// AnimatorStateInfo (UnityEngine): no animation is played; the state last asked for, the
// parameters and the IK/look-at goals are kept so they can be read back. Each frame, an enabled
// Animator with a controller calls OnAnimatorIK(layerIndex 0) on its object's scripts, as the
// engine's IK pass does.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum AvatarIKGoal { LeftFoot = 0, RightFoot = 1, LeftHand = 2, RightHand = 3 }

    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips => new AnimationClip[0];
    }

    public class AnimationClip : Object
    {
        public float length { get; set; }
    }

    public class Avatar : Object
    {
        public bool isHuman { get; set; } = true;
        public bool isValid => true;
    }

    public struct AnimatorStateInfo
    {
        internal int nameHash;
        internal float time;
        public int shortNameHash => nameHash;
        public int fullPathHash => nameHash;
        public float normalizedTime => time;
        public float length => 1f;
        public bool IsName(string name) => Animator.StringToHash(name) == nameHash;
    }

    public class Animator : Behaviour
    {
        [SerializeField] RuntimeAnimatorController m_Controller;
        [SerializeField] Avatar m_Avatar;
        [SerializeField] bool m_ApplyRootMotion;
        [SerializeField] float m_Speed = 1f;

        [NonSerialized] readonly Dictionary<int, bool> bools = new Dictionary<int, bool>();
        [NonSerialized] readonly Dictionary<int, float> floats = new Dictionary<int, float>();
        [NonSerialized] readonly Dictionary<int, int> ints = new Dictionary<int, int>();
        [NonSerialized] readonly HashSet<int> triggers = new HashSet<int>();
        [NonSerialized] readonly Dictionary<AvatarIKGoal, Vector3> ikPos = new Dictionary<AvatarIKGoal, Vector3>();
        [NonSerialized] readonly Dictionary<AvatarIKGoal, Quaternion> ikRot = new Dictionary<AvatarIKGoal, Quaternion>();
        [NonSerialized] readonly Dictionary<AvatarIKGoal, float> ikPosW = new Dictionary<AvatarIKGoal, float>();
        [NonSerialized] readonly Dictionary<AvatarIKGoal, float> ikRotW = new Dictionary<AvatarIKGoal, float>();
        [NonSerialized] Vector3 lookAt;
        [NonSerialized] float lookAtWeight;
        [NonSerialized] string state = "";
        [NonSerialized] int stateHash;
        [NonSerialized] float stateTime;

        public RuntimeAnimatorController runtimeAnimatorController { get => m_Controller; set => m_Controller = value; }
        public Avatar avatar { get => m_Avatar; set => m_Avatar = value; }
        public bool applyRootMotion { get => m_ApplyRootMotion; set => m_ApplyRootMotion = value; }
        public float speed { get => m_Speed; set => m_Speed = value; }
        public bool isHuman => m_Avatar != null && m_Avatar.isHuman;
        public bool isInitialized => m_Controller != null;
        public bool hasBoundPlayables => m_Controller != null;
        public int layerCount => 1;

        /// <summary>Host-facing: the name of the state last asked for with Play ("" before any).</summary>
        public string PlayedState => state;

        public static int StringToHash(string name) => name == null ? 0 : unchecked((int)Fnv(name));

        static uint Fnv(string s)
        {
            uint h = 2166136261;
            foreach (char c in s) { h ^= c; h *= 16777619; }
            return h;
        }

        public void Play(string stateName) => Play(stateName, -1, float.NegativeInfinity);
        public void Play(string stateName, int layer) => Play(stateName, layer, float.NegativeInfinity);
        public void Play(string stateName, int layer, float normalizedTime)
        {
            state = stateName ?? "";
            stateHash = StringToHash(state);
            stateTime = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime;
        }
        public void Play(int stateNameHash) => Play(stateNameHash, -1, float.NegativeInfinity);
        public void Play(int stateNameHash, int layer, float normalizedTime = float.NegativeInfinity)
        {
            state = stateNameHash.ToString();
            stateHash = stateNameHash;
            stateTime = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime;
        }
        public void CrossFade(string stateName, float normalizedTransitionDuration) => Play(stateName);
        public void CrossFadeInFixedTime(string stateName, float fixedTransitionDuration) => Play(stateName);

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { nameHash = stateHash, time = stateTime };

        public void SetBool(string name, bool value) => bools[StringToHash(name)] = value;
        public void SetBool(int id, bool value) => bools[id] = value;
        public bool GetBool(string name) => GetBool(StringToHash(name));
        public bool GetBool(int id) => bools.TryGetValue(id, out var v) && v;

        public void SetFloat(string name, float value) => floats[StringToHash(name)] = value;
        public void SetFloat(int id, float value) => floats[id] = value;
        public void SetFloat(string name, float value, float dampTime, float deltaTime) => SetFloat(name, value);
        public void SetFloat(int id, float value, float dampTime, float deltaTime) => SetFloat(id, value);
        public float GetFloat(string name) => GetFloat(StringToHash(name));
        public float GetFloat(int id) => floats.TryGetValue(id, out var v) ? v : 0f;

        public void SetInteger(string name, int value) => ints[StringToHash(name)] = value;
        public void SetInteger(int id, int value) => ints[id] = value;
        public int GetInteger(string name) => GetInteger(StringToHash(name));
        public int GetInteger(int id) => ints.TryGetValue(id, out var v) ? v : 0;

        public void SetTrigger(string name) => triggers.Add(StringToHash(name));
        public void SetTrigger(int id) => triggers.Add(id);
        public void ResetTrigger(string name) => triggers.Remove(StringToHash(name));
        public void ResetTrigger(int id) => triggers.Remove(id);
        /// <summary>Host-facing: whether a trigger is set and not yet reset.</summary>
        public bool IsTriggerSet(string name) => triggers.Contains(StringToHash(name));

        public void SetIKPosition(AvatarIKGoal goal, Vector3 goalPosition) => ikPos[goal] = goalPosition;
        public Vector3 GetIKPosition(AvatarIKGoal goal) => ikPos.TryGetValue(goal, out var v) ? v : Vector3.zero;
        public void SetIKRotation(AvatarIKGoal goal, Quaternion goalRotation) => ikRot[goal] = goalRotation;
        public Quaternion GetIKRotation(AvatarIKGoal goal) => ikRot.TryGetValue(goal, out var v) ? v : Quaternion.identity;
        public void SetIKPositionWeight(AvatarIKGoal goal, float value) => ikPosW[goal] = Mathf.Clamp01(value);
        public float GetIKPositionWeight(AvatarIKGoal goal) => ikPosW.TryGetValue(goal, out var v) ? v : 0f;
        public void SetIKRotationWeight(AvatarIKGoal goal, float value) => ikRotW[goal] = Mathf.Clamp01(value);
        public float GetIKRotationWeight(AvatarIKGoal goal) => ikRotW.TryGetValue(goal, out var v) ? v : 0f;

        public void SetLookAtPosition(Vector3 lookAtPosition) => lookAt = lookAtPosition;
        public void SetLookAtWeight(float weight) => lookAtWeight = Mathf.Clamp01(weight);
        public void SetLookAtWeight(float weight, float bodyWeight) => SetLookAtWeight(weight);
        public void SetLookAtWeight(float weight, float bodyWeight, float headWeight) => SetLookAtWeight(weight);
        public void SetLookAtWeight(float weight, float bodyWeight, float headWeight, float eyesWeight) => SetLookAtWeight(weight);
        public void SetLookAtWeight(float weight, float bodyWeight, float headWeight, float eyesWeight, float clampWeight) => SetLookAtWeight(weight);
        /// <summary>Host-facing: the look-at position and weight last set.</summary>
        public Vector3 GetLookAtPosition() => lookAt;
        public float GetLookAtWeight() => lookAtWeight;

        public Transform GetBoneTransform(HumanBodyBones humanBoneId) => null;

        public void Rebind() { }
        public void Update(float deltaTime) { stateTime += deltaTime * m_Speed; }

        protected internal override void EngineUpdate()
        {
            stateTime += Time.deltaTime * m_Speed;
            if (m_Controller == null || gameObject == null) return;
            // The IK pass: every script on this object gets OnAnimatorIK(layerIndex).
            foreach (var mb in gameObject.GetComponents<MonoBehaviour>())
            {
                if (!mb.isActiveAndEnabled) continue;
                Loop.Send(mb, "OnAnimatorIK", 0);
            }
        }
    }

    public enum HumanBodyBones
    {
        Hips = 0, LeftUpperLeg, RightUpperLeg, LeftLowerLeg, RightLowerLeg, LeftFoot, RightFoot, Spine, Chest, Neck, Head,
        LeftShoulder, RightShoulder, LeftUpperArm, RightUpperArm, LeftLowerArm, RightLowerArm, LeftHand, RightHand,
        LeftToes, RightToes, LeftEye, RightEye, Jaw, UpperChest = 54, LastBone = 55
    }
}
