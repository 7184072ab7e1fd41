/*
 * Drives the character's aiming pose through Animator IK. With a gun equipped, Update works out
 * the look and hand weights from aim and reload state. It moves a helper point toward the look
 * position and points the weapon holder and the right hand target's parent at it. OnAnimatorIK
 * then applies those weights and targets. With no gun, OnAnimatorIK is used only during the "Break
 * Neck" state. It places both hands on the enemy's takedown transforms and keeps
 * StateManager._takingDown in step with that state.
 */
using UnityEngine;

public class IkHandler : MonoBehaviour {
    Animator _anim;
    StateManager _states;
    public float _lookWeight = 1f;
    public float _bodyWeight = 0.8f;
    public float _headWeight = 1f;
    public float _clampWeight = 1f;
    /// <summary>
    /// Value that _lookWeight eases toward, either 1 or 0.
    /// </summary>
    float _targetWeight;
    public Transform _weaponHolder;
    public Transform _rightShoulder;

    public Transform _overrideLookTarget;
    public Transform _rightHandIkTarget;
    public float _rightHandIkWeight;
    public Transform _leftHandIkTarget;
    public float _leftHandIkWeight;

    /// <summary>
    /// Smoothed aim point; the weapon and the right hand follow this point instead of the raw look
    /// position.
    /// </summary>
    Transform _aimHelper;
    HandleAnimations _localAnimationsHandler;
    InputHandler _localInputHandler;
    void Start()
    {
        // Creates one empty GameObject per component to act as the helper point.
        _aimHelper = new GameObject().transform;
        _anim = GetComponent<Animator>();
        _states = GetComponent<StateManager>();
        _localAnimationsHandler = GetComponent<HandleAnimations>();
        _localInputHandler = GetComponent<InputHandler>();
    }

    void Update()
    {
        // While this returns early, the weights keep their last values and OnAnimatorIK goes on
        // using them.
        if (!_states._gunEquipped || _localAnimationsHandler._currentBaseState.IsName("Break Neck"))
            return;
        // The shoulder bone is fetched on the first run, and the holder starts following it on the
        // next frame.
        if (_rightShoulder == null)
            _rightShoulder = _anim.GetBoneTransform(HumanBodyBones.RightShoulder);
        else
            _weaponHolder.position = _rightShoulder.position;

        if (_states._aiming && !_states._reloading)
        {
            Vector3 _localDirection = _aimHelper.position - transform.position;
            float _localAngle = Vector3.Angle(transform.forward, _localDirection);
            // An angle under 90 degrees means the aim point is in front of the character; aiming
            // behind drops the weight to 0.
            if (_localAngle < 90)
            {
                _targetWeight = 1.0f;
            }
            else
            {
                _targetWeight = 0.0f;
            }
        }
        else{
            _targetWeight = 0.0f;
        }
        // At 0.02 s per frame, speed 5 covers 10% of the gap each frame and speed 30 covers 60%,
        // so weights fall quickly once aiming stops.
        float _localLerpSpeed = _states._aiming ? 5 : 30;
        _lookWeight = Mathf.Lerp(_lookWeight, _targetWeight, Time.deltaTime * _localLerpSpeed);
        _rightHandIkWeight = _lookWeight;

        if (!_states._reloading)
            _leftHandIkWeight = (_states._aiming ? 1.0f : 0.0f) - _anim.GetFloat(AnimatorHashes._leftHandIkWeightHandle);
        else
            _leftHandIkWeight = 0.0f;

        handleShoulderRotation();
    }

    void handleShoulderRotation()
    {
        // Moves 5 times the frame time toward the look position each frame, so the weapon trails
        // quick look changes.
        _aimHelper.position = Vector3.Lerp(_aimHelper.position, _states._lookPosition, Time.deltaTime * 5.0f);
        _weaponHolder.LookAt(_aimHelper.position);
        // Turns the target's parent so the right hand target swings with the aim.
        _rightHandIkTarget.parent.LookAt(_aimHelper.position);
    }

    void OnAnimatorIK()
    {
        // Without a gun, IK is only used to grab an enemy during a takedown.
        if (!_states._gunEquipped)
        {
            if (_localAnimationsHandler._currentBaseState.IsName("Break Neck"))
            {
                // Set here each IK pass; HandleAnimations.handleWeapons reads it to block combos.
                _states._takingDown = true;
                // Weights come from animator curves so the grip blends in and out with the
                // animation.
                float _localLeftValWeight = _anim.GetFloat(AnimatorHashes._leftHandIKWeight);
                float _localRightValWeight = _anim.GetFloat(AnimatorHashes._rightHandIKWeight);
                _anim.SetIKPositionWeight(AvatarIKGoal.LeftHand, _localLeftValWeight);
                // The input handler's enemy reference must be set whenever the "Break Neck" state
                // is playing.
                _anim.SetIKPosition(AvatarIKGoal.LeftHand, _localInputHandler._enemyReference._enemyTakeDownLeftHand.position);
                _anim.SetIKRotationWeight(AvatarIKGoal.LeftHand, _localLeftValWeight);
                _anim.SetIKRotation(AvatarIKGoal.LeftHand, _localInputHandler._enemyReference._enemyTakeDownLeftHand.rotation);
                _anim.SetIKPositionWeight(AvatarIKGoal.RightHand, _localRightValWeight);
                _anim.SetIKPosition(AvatarIKGoal.RightHand, _localInputHandler._enemyReference._enemyTakeDownRightHand.position);
                _anim.SetIKRotationWeight(AvatarIKGoal.RightHand, _localRightValWeight);
                _anim.SetIKRotation(AvatarIKGoal.RightHand, _localInputHandler._enemyReference._enemyTakeDownRightHand.rotation);
            }
            else
                _states._takingDown = false;
            return;
        }
        // The head and eye weights both use _headWeight.
        _anim.SetLookAtWeight(_lookWeight, _bodyWeight, _headWeight, _headWeight, _clampWeight);
        // An override target, when assigned, takes the place of the state's look position.
        _anim.SetLookAtPosition(_overrideLookTarget != null ? _overrideLookTarget.position : _states._lookPosition);

        // Each hand goes through IK only if its target is assigned.
        if (_leftHandIkTarget)
        {
            _anim.SetIKPositionWeight(AvatarIKGoal.LeftHand, _leftHandIkWeight);
            _anim.SetIKPosition(AvatarIKGoal.LeftHand, _leftHandIkTarget.position);
            _anim.SetIKRotationWeight(AvatarIKGoal.LeftHand, _leftHandIkWeight);
            _anim.SetIKRotation(AvatarIKGoal.LeftHand, _leftHandIkTarget.rotation);
        }

        if (_rightHandIkTarget)
        {
            _anim.SetIKPositionWeight(AvatarIKGoal.RightHand, _rightHandIkWeight);
            _anim.SetIKPosition(AvatarIKGoal.RightHand, _rightHandIkTarget.position);
            _anim.SetIKRotationWeight(AvatarIKGoal.RightHand, _rightHandIkWeight);
            _anim.SetIKRotation(AvatarIKGoal.RightHand, _rightHandIkTarget.rotation);
        }
    }
}
