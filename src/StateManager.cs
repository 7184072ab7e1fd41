/*
 * Holds the player's shared flags and input values on one instance that Awake publishes in
 * _instance for other scripts; Awake also caches the audio manager and animation handler on the
 * same object, so both must be added before it runs.
 */
using UnityEngine;

public class StateManager : MonoBehaviour
{
    public static StateManager _instance;

    public bool _crouching;
    public bool _walk;
    public bool _onGround = true;
    public bool _fighting;
    public bool _reloading;
    public bool _aiming;
    public bool _canRun;
    public bool _takingDown;
    public bool _fistEquipped;
    public bool _batEquipped;
    public bool _gunEquipped;
    public bool _shoot;
    public float _horizontal;
    public float _vertical;
    public Vector3 _lookPosition;
    public Vector3 _lookHitPosition;

    [HideInInspector]
    public CharacterAudioManager _audioManager;
    [HideInInspector]
    public HandleAnimations _handleAnim;

    void Awake()
    {
        _instance = this;
        _audioManager = GetComponent<CharacterAudioManager>();
        _handleAnim = GetComponent<HandleAnimations>();
    }
}
