/*
 * Fires the equipped gun from FixedUpdate while the shoot flag is held, with one action each time
 * a _fireRate cooldown runs out. That action fires a pooled bullet toward the look hit point,
 * clicks an empty gun, or starts a reload. An empty magazine takes two cooldowns to reload: the
 * first plays the empty sound and the next starts the reload. The weapon animator's shoot bool is
 * true for one step after each shot.
 */
using UnityEngine;

public class HandleShooting : MonoBehaviour {
    public int _currentBullts = 30;
    public int _magzineSize = 30;
    [SerializeField]
    Animator _pistolAnimator;
    [SerializeField]
    bool _autoShoot;
    public Animator _weaponAnimator;
    public float _fireRate;
    public Transform _bulletSpawnPoint;
    public ParticleSystem _muzzleParticle;
    public GameObject _casingPrefab;
    bool _shoot;
    bool _dontShoot;
    bool _emptyGun;
    float _timer;
    StateManager _states;
    Pool _bulletsPool;
    void Start()
    {
        _states = GetComponent<StateManager>();
        // Start replaces the inspector value with a full magazine.
        _currentBullts = _magzineSize;
        // The pool is found by its Pools enum index.
        _bulletsPool = PoolInstanceManager._poolReferences[(int)PoolInstanceManager.Pools.BulletsPool];
    }

    bool _shot;
    void FixedUpdate()
    {
        if (!_states._gunEquipped)
            return;
        _shoot = _states._shoot;
        if (_shoot)
        {
            // A timer at or below zero means the gun is ready to act.
            if (_timer <= 0.0f)
            {
                _weaponAnimator.SetBool(AnimatorHashes._shoot, false);
                if (_currentBullts > 0)
                {
                    _emptyGun = false;
                    _states._audioManager.playGunSound();
                    _muzzleParticle.Play(true);
                    _pistolAnimator.SetTrigger(AnimatorHashes._shoot);
                    shoot();
                    _shot = true;
                    _currentBullts--;
                }
                else if (_emptyGun)
                {
                    // The magazine refills as soon as the reload is triggered, not when its
                    // animation ends.
                    _states._handleAnim.startReload();
                    _currentBullts = _magzineSize;
                }
                else {
                    _states._audioManager.playEffect(CharacterAudioManager.Effects.Empty_Gun);
                    _emptyGun = true;
                }
                // In FixedUpdate Time.deltaTime is the fixed step. With _fireRate 0.05 and a 0.02
                // step the timer goes 0.03, 0.01, -0.01, so the gun acts every fourth step.
                _timer = _fireRate;
            }
            else {
                // Sets the shoot bool to true on the first cooldown step after a shot, then false
                // on the steps after that.
                if (_shot)
                {
                    _weaponAnimator.SetBool(AnimatorHashes._shoot, true);
                    _shot = false;
                }
                else
                    _weaponAnimator.SetBool(AnimatorHashes._shoot, false);
                _timer -= Time.deltaTime;
            }
        }
        else
        {
            // Releasing the trigger sets the timer below zero, so the next press acts at once.
            _timer = -1;
            _weaponAnimator.SetBool(AnimatorHashes._shoot, false);
        }
    }

    void shoot()
    {
        // The bullet travels from the spawn point toward the point the StateManager reports as hit
        // by the look ray.
        _bulletsPool.firePoolObject(_bulletSpawnPoint.position, _states._lookHitPosition);
    }
}
