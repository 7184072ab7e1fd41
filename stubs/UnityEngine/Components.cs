// Stand-in for the Unity engine's built-in components (camera, light, audio, animator, particles,
// collider): each keeps what it was given, for the host to read. No rendering, sound or state machine.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Component
    {
        public int cullingMask = -1;

        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();
    }

    public class Light : Component
    {
        public float intensity = 1;
        public Color color = Color.white;
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public bool isPlaying;
        /// <summary>The clip this source played last.</summary>
        public AudioClip lastPlayed;

        public void PlayOneShot(AudioClip _clip) => lastPlayed = _clip;

        public void Play()
        {
            isPlaying = true;
            lastPlayed = clip;
        }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying;

        public void Play(bool _withChildren = true) => isPlaying = true;
    }

    public class BoxCollider : Component
    {
        public bool enabled = true;
    }

    public enum AvatarIKGoal { LeftHand, RightHand }

    public enum HumanBodyBones { RightShoulder }

    public struct AnimatorStateInfo
    {
        internal string _name;

        public bool IsName(string _stateName) => _name == _stateName;
    }

    /// <summary>Parameters are kept by hash; a layer's current state is the one the host played.</summary>
    public class Animator : Component
    {
        readonly Dictionary<int, float> _parameters = new Dictionary<int, float>();
        readonly Dictionary<int, string> _states = new Dictionary<int, string>();
        public readonly HashSet<int> triggers = new HashSet<int>();
        public readonly Dictionary<AvatarIKGoal, (Vector3 position, float weight)> ikGoals = new Dictionary<AvatarIKGoal, (Vector3, float)>();

        /// <summary>
        /// Uses string.GetHashCode, which .NET randomizes per process, so an id holds only within a
        /// run, unlike Unity, where a name always gives the same id.
        /// </summary>
        public static int StringToHash(string _name) => _name.GetHashCode();

        public float GetFloat(int _id) => _parameters.GetValueOrDefault(_id);
        public void SetFloat(int _id, float _value) => _parameters[_id] = _value;
        public void SetFloat(int _id, float _value, float _dampTime, float _deltaTime) =>
            SetFloat(_id, Mathf.Lerp(GetFloat(_id), _value, _deltaTime / _dampTime));
        public bool GetBool(int _id) => GetFloat(_id) != 0;
        public void SetBool(int _id, bool _value) => SetFloat(_id, _value ? 1 : 0);
        public void SetTrigger(int _id) => triggers.Add(_id);

        public void Play(string _stateName, int _layer) => _states[_layer] = _stateName;
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int _layer) => new AnimatorStateInfo { _name = _states.GetValueOrDefault(_layer) };

        /// <summary>The bone is the child transform named after it.</summary>
        public Transform GetBoneTransform(HumanBodyBones _bone) => transform.Find(_bone.ToString());

        public void SetIKPosition(AvatarIKGoal _goal, Vector3 _position) => ikGoals[_goal] = (_position, ikGoals.GetValueOrDefault(_goal).weight);
        public void SetIKPositionWeight(AvatarIKGoal _goal, float _weight) => ikGoals[_goal] = (ikGoals.GetValueOrDefault(_goal).position, _weight);
        /// <summary>
        /// These four IK rotation and look-at calls do nothing here, unlike Unity, which applies
        /// them in the IK pass; only IK positions and weights are kept.
        /// </summary>
        public void SetIKRotation(AvatarIKGoal _goal, Quaternion _rotation) { }
        public void SetIKRotationWeight(AvatarIKGoal _goal, float _weight) { }
        public void SetLookAtWeight(float _weight, float _bodyWeight, float _headWeight, float _eyesWeight, float _clampWeight) { }
        public void SetLookAtPosition(Vector3 _position) { }
    }
}
