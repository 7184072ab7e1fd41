/*
 * Plays the character's sounds, with each kind sent to its own AudioSource so that gunfire,
 * footsteps, animation sounds and general effects do not cut each other off. Gun effects index
 * into _audioShots by Effects value. Footsteps are timed by a counter that footStepsSoundManager
 * advances on each call. The threshold the counter must reach depends on the crouch, walk and
 * ground flags read from the StateManager found in Start.
 */
using UnityEngine;

public class CharacterAudioManager : MonoBehaviour {
    [SerializeField]
    AudioClip[] _audioShots;

    /// <summary>
    /// Each value's integer is used as an index into _audioShots, so that array must be ordered
    /// Empty_Gun, ReloadGun, Aim, Shoot.
    /// </summary>
    public enum Effects
    {
        Empty_Gun,
        ReloadGun,
        Aim,
        Shoot
    }
    /// <summary>
    /// Player Footsteps
    /// </summary>
    [SerializeField]
    AudioClip[] _playerFootStepClips;
    [SerializeField]
    AudioClip[] _hitClips;
    [SerializeField]
    float _crochingSoundThreshold;
    [SerializeField]
    float _walkingSoundThreshold;
    [SerializeField]
    float _runningThreshold;
    [SerializeField]
    AudioClip _punchSound;
    [SerializeField]
    AudioClip _neckBreakAudioClip;

    public AudioSource _generalAudioSource;
    public AudioSource _shootingAudioSource;
    public AudioSource _footStepsAudioSource;
    public AudioSource _animatorAudioSource;
    [HideInInspector]
    public bool _aimingAudioPlayed = false;
    /// <summary>
    /// Assigned in Start, so it stays null until Start has run on at least one instance.
    /// </summary>
    public static AudioSource _playAnimatorAudioSourceInstance;

    StateManager _localStates;
    /// <summary>
    /// Rises by 0.01 on every footStepsSoundManager call and resets to zero when a step plays, so a
    /// threshold of 0.3 plays a step about every 30 calls.
    /// </summary>
    float _localLengthCount;
    int _localFootStepIndex;
    void Start()
    {
        _playAnimatorAudioSourceInstance = _animatorAudioSource;
        _localStates = GetComponent<StateManager>();
    }

    public void playGunSound()
    {
        _shootingAudioSource.PlayOneShot(_audioShots[(int)Effects.Shoot]);
    }

    public void playEffect(Effects _effect)
    {
        _generalAudioSource.PlayOneShot(_audioShots[(int)_effect]);
    }

    /// <summary>
    /// Only a positive value plays the punch clip; zero or a negative value does nothing.
    /// </summary>
    public void PlaySound(int _val)
    {
        if (_val > 0)
        {
            _animatorAudioSource.PlayOneShot(_punchSound);
        }
    }

    public void footStepsSoundManager()
    {
        // The counter keeps rising while the character is in the air, so the first step after
        // landing can play at once.
        _localLengthCount += 0.01f;
        if (_localStates._onGround)
        {
            if (_localStates._crouching)
                playFootStepSound(_crochingSoundThreshold);
            else if (_localStates._walk)
                playFootStepSound(_walkingSoundThreshold);
            else
                playFootStepSound(_runningThreshold);
        }
    }

    void playFootStepSound(float _soundThreshold)
    {
        if (_localLengthCount >= _soundThreshold)
        {
            _footStepsAudioSource.PlayOneShot(_playerFootStepClips[_localFootStepIndex]);
            // Cycles through the clips in order, for example with 4 clips the index goes 0, 1, 2,
            // 3, 0.
            _localFootStepIndex = (_localFootStepIndex + 1 >= _playerFootStepClips.Length) ? 0 : _localFootStepIndex + 1;
            _localLengthCount = 0.0f;
        }
    }

    public void NeckBreak()
    {
        _generalAudioSource.PlayOneShot(_neckBreakAudioClip);
    }

    public void playHitClips()
    {
        // With int arguments Random.Range leaves out the upper bound, so the index always falls
        // inside the array.
        _generalAudioSource.PlayOneShot(_hitClips[Random.Range(0, _hitClips.Length)]);
    }
}
