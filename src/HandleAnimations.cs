/*
 * Keeps the Animator and the StateManager in step each frame. It reads the reload bool and the
 * current layer 0 and layer 3 states from the animator, and writes crouch, aim and movement
 * parameters from the state flags. Other scripts reach it through the static _instance to start
 * reloads and melee combos. IkHandler reads the stored base layer state.
 */
using UnityEngine;

public class HandleAnimations : MonoBehaviour
{
    Animator _anim;
    StateManager _states;
    Vector3 _lookDirection;
    [HideInInspector]
    public AnimatorStateInfo _currentBaseState;
    InputHandler _localInputHandle;
    public static HandleAnimations _instance;
    void Start()
    {
        setClassInstance();
        _states = GetComponent<StateManager>();
        setupAnimator();
    }

    void Update()
    {
        _currentBaseState = _anim.GetCurrentAnimatorStateInfo(0);
        AnimatorStateInfo _aimAnimCurrentState = _anim.GetCurrentAnimatorStateInfo(3);
        // The character counts as fighting while layer 3 is in any state named "1", "2" or "3".
        if (_aimAnimCurrentState.IsName("1") || _aimAnimCurrentState.IsName("2") || _aimAnimCurrentState.IsName("3"))
            _states._fighting = true;
        else
            _states._fighting = false;
        handleCrouching();
        // The reloading flag is read from the animator, so the animator decides when a reload
        // ends.
        _states._reloading = _anim.GetBool(AnimatorHashes._reloading);
        _anim.SetBool(AnimatorHashes._aim, _states._aiming);
        if (!_states._canRun)
        {
            // With a 0.1 damp time the parameters ease toward the input instead of jumping.
            _anim.SetFloat(AnimatorHashes._forward, _states._vertical, 0.1f, Time.deltaTime);
            _anim.SetFloat(AnimatorHashes._sideways, _states._horizontal, 0.1f, Time.deltaTime);
        }
        else
        {
            // While fighting in run mode the method returns early, so the forward value stays
            // where it was.
            if (_states._fighting)
                return;
            float m = Mathf.Abs(_states._horizontal) + Mathf.Abs(_states._vertical);
            // Any input snaps to a fixed speed. For example h 0.3 and v 0.6 give 0.9, which
            // becomes 1 when running or 0.5 when walking or aiming; no input stays 0.
            m = m > 0 ? (_states._walk || _states._aiming ? 0.5f : 1) : m;
            _anim.SetFloat(AnimatorHashes._forward, m, 0.1f, Time.deltaTime);
        }
    }

    void setupAnimator()
    {
        _anim = GetComponent<Animator>();
    }

    public void startReload()
    {
        // Stops a reload from being triggered again while one is already playing.
        if (!_states._reloading)
        {
            _anim.SetTrigger(AnimatorHashes._reload);
            _states._audioManager.playEffect(CharacterAudioManager.Effects.ReloadGun);
        }
    }

    public void handleWeapons()
    {
        // No combo while crouching or taking down an enemy; if both weapons are flagged, the bat
        // wins.
        if (_states._crouching || _states._takingDown)
            return;
        if (_states._batEquipped)
        {
            _anim.SetTrigger(AnimatorHashes._batCombo);
        }
        else if (_states._fistEquipped)
        {
            _anim.SetTrigger(AnimatorHashes._punchCombo);
        }
    }

    public void handleCrouching()
    {
        // Writes the animator bool only when it differs from the state flag.
        if (_states._crouching && !_anim.GetBool(AnimatorHashes._crouching))
            _anim.SetBool(AnimatorHashes._crouching, _states._crouching);
        else if (!_states._crouching && _anim.GetBool(AnimatorHashes._crouching))
            _anim.SetBool(AnimatorHashes._crouching, _states._crouching);
        
    }
    void setClassInstance()
    {
        _instance = this;
    }
}
