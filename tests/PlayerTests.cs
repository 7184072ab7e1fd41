/*
 * Checks the player-side scripts in the gameplay scene. The tests set StateManager fields directly
 * and wait, then read the animator's parameters, triggers and IK goals. They also read the
 * shooting script, the IK handler and the character audio sources. Animator exposes what was set
 * through triggers and ikGoals, and AudioSource exposes what played through lastPlayed; the tests
 * read these and clear them.
 */
using UnityEngine;
using Xunit;

public class PlayerTests : Scene
{
    [Fact]
    public void LocomotionStrafesOrMovesFreelyAndMirrorsFightingReloadingAndAim()
    {
        StateManager _states = Playing();
        Animator _animator = Get<Animator>();
        // Before running is allowed, the inputs pass straight through: vertical -0.5 gives forward
        // -0.5 and horizontal 1 gives sideways 1.
        _states._horizontal = 1;
        _states._vertical = -0.5f;
        Do("wait 2");
        Assert.Equal(-0.5f, _animator.GetFloat(AnimatorHashes._forward), 3);
        Assert.Equal(1, _animator.GetFloat(AnimatorHashes._sideways), 3);

        // With running allowed, forward follows how much input there is, not its direction.
        // Horizontal 1 gives forward 1, halved to 0.5 when walking or aiming, and no input gives
        // 0.
        _states._canRun = true;
        foreach ((bool _walk, bool _aim, float _input, float _forward) in new[] { (true, false, 1f, 0.5f), (false, true, 1f, 0.5f), (false, false, 1f, 1f), (false, false, 0f, 0f) })
        {
            (_states._walk, _states._aiming, _states._horizontal, _states._vertical) = (_walk, _aim, _input, 0);
            Do("wait 2");
            Assert.Equal(_forward, _animator.GetFloat(AnimatorHashes._forward), 3);
            Assert.Equal(_aim, _animator.GetBool(AnimatorHashes._aim));
        }

        // State 2 on layer 3 with reloading set marks the player as fighting and reloading, and
        // holds forward at 0 even with input. Playing Idle on that layer clears fighting.
        _animator.Play("2", 3);
        _animator.SetBool(AnimatorHashes._reloading, true);
        _states._horizontal = 1;
        Do("wait 1");
        Assert.True(_states._fighting && _states._reloading);
        Assert.Equal(0, _animator.GetFloat(AnimatorHashes._forward), 3);
        _animator.Play("Idle", 3);
        Do("wait 0.02");
        Assert.False(_states._fighting);
    }

    [Fact]
    public void ShootingFiresPooledBulletsAtTheFireRateThenClicksEmptyAndReloads()
    {
        StateManager _states = Playing();
        HandleShooting _gun = Get<HandleShooting>();
        CharacterAudioManager _audio = Get<CharacterAudioManager>();
        (_gun._magzineSize, _gun._currentBullts) = (2, 2);
        (_states._gunEquipped, _states._lookHitPosition, _states._shoot) = (true, new Vector3(5, 1, 20), true);
        // The first shot comes within 0.02 s. A pooled Bullet clone is placed at the spawn point
        // facing the look hit position, with the shot sound, the muzzle particles and the pistol's
        // shoot trigger.
        Do("wait 0.02");
        GameObject _bullet = Find("Bullet(Clone)");
        Assert.True(_bullet.activeSelf);
        Assert.Equal(_gun._bulletSpawnPoint.position, _bullet.transform.position);
        Assert.Equal(0, Vector3.Angle(_bullet.transform.forward, _states._lookHitPosition - _bullet.transform.position), 2);
        Assert.Equal("Shot", _audio._shootingAudioSource.lastPlayed.name);
        Assert.True(_gun._muzzleParticle.isPlaying);
        Assert.Contains(AnimatorHashes._shoot, Find("Pistol").GetComponent<Animator>().triggers);
        Assert.Equal(1, _gun._currentBullts);
        // At 0.08 s no second shot has fired, and by 0.18 s it has, so the fire interval lies
        // between those times.
        Do("wait 0.06");
        Assert.Equal(1, _gun._currentBullts);
        Do("wait 0.1");
        Assert.Equal(0, _gun._currentBullts);

        // At 0.30 s the empty gun clicks with no reload trigger. By 0.42 s the reload sound and
        // trigger have fired and both bullets are back.
        Do("wait 0.12");
        Assert.Equal("Empty Gun", _audio._generalAudioSource.lastPlayed.name);
        Assert.DoesNotContain(AnimatorHashes._reload, Get<Animator>().triggers);
        Do("wait 0.12");
        Assert.Equal("Reload Gun", _audio._generalAudioSource.lastPlayed.name);
        Assert.Contains(AnimatorHashes._reload, Get<Animator>().triggers);
        Assert.Equal(2, _gun._currentBullts);
    }

    [Fact]
    public void AimingTurnsTheIkTowardAPointInFrontAndATakeDownHoldsTheEnemy()
    {
        StateManager _states = Playing();
        IkHandler _ik = Get<IkHandler>();
        Animator _animator = Get<Animator>();
        Transform _player = Find("Player").transform;
        (_states._gunEquipped, _states._aiming) = (true, true);
        // A point ten units ahead keeps the look target in front of the player.
        _states._lookPosition = _player.position + _player.forward * 10;
        // With this handle at 0.25 the left hand weight settles at 0.75, while the right hand
        // weight equals the look weight.
        _animator.SetFloat(AnimatorHashes._leftHandIkWeightHandle, 0.25f);
        Do("wait 2");
        Assert.Equal(1, _ik._lookWeight, 3);
        Assert.Equal(_ik._lookWeight, _ik._rightHandIkWeight);
        Assert.Equal(0.75f, _ik._leftHandIkWeight, 3);
        // The weapon holder sits at the right shoulder and points at the look position. Both hand
        // targets and weights are passed to the animator as IK goals.
        Assert.Equal(Find("RightShoulder").transform.position, _ik._weaponHolder.position);
        Assert.Equal(0, Vector3.Angle(_ik._weaponHolder.forward, _states._lookPosition - _ik._weaponHolder.position), 1);
        Assert.Equal((_ik._rightHandIkTarget.position, _ik._rightHandIkWeight), _animator.ikGoals[AvatarIKGoal.RightHand]);
        Assert.Equal((_ik._leftHandIkTarget.position, _ik._leftHandIkWeight), _animator.ikGoals[AvatarIKGoal.LeftHand]);

        // A target behind the player drives the look weight to 0 within three seconds.
        _states._lookPosition = _player.position - _player.forward * 10;
        Do("wait 3");
        Assert.Equal(0, _ik._lookWeight, 3);

        // With the gun put away, the Break Neck state sets the take-down flag. The hands then
        // follow the take-down hand transforms, with weights read from the animator floats.
        _states._gunEquipped = false;
        _animator.Play("Break Neck", 0);
        _animator.SetFloat(AnimatorHashes._leftHandIKWeight, 0.5f);
        _animator.SetFloat(AnimatorHashes._rightHandIKWeight, 1);
        Do("wait 0.02");
        Assert.True(_states._takingDown);
        Assert.Equal((Find("Take Down Left Hand").transform.position, 0.5f), _animator.ikGoals[AvatarIKGoal.LeftHand]);
        Assert.Equal((Find("Take Down Right Hand").transform.position, 1f), _animator.ikGoals[AvatarIKGoal.RightHand]);
        _animator.Play("Idle", 0);
        Do("wait 0.02");
        Assert.False(_states._takingDown);
    }

    [Fact]
    public void CharacterAudioPlaysShotsEffectsPunchesHitsAndCyclingFootsteps()
    {
        StateManager _states = Playing();
        CharacterAudioManager _audio = Get<CharacterAudioManager>();
        _audio.playGunSound();
        Assert.Equal("Shot", _audio._shootingAudioSource.lastPlayed.name);
        _audio.playEffect(CharacterAudioManager.Effects.Aim);
        Assert.Equal("Aim", _audio._generalAudioSource.lastPlayed.name);
        // Index 0 plays nothing and index 1 plays the punch clip.
        _audio.PlaySound(0);
        Assert.Null(_audio._animatorAudioSource.lastPlayed);
        _audio.PlaySound(1);
        Assert.Equal("Punch", _audio._animatorAudioSource.lastPlayed.name);
        _audio.NeckBreak();
        Assert.Equal("Neck Break", _audio._generalAudioSource.lastPlayed.name);
        _audio.playHitClips();
        Assert.StartsWith("Hit ", _audio._generalAudioSource.lastPlayed.name);

        // Counts footStepsSoundManager calls until a clip plays, capped at 100, and checks which
        // clip it was.
        int Steps(string _clip)
        {
            AudioSource _footSteps = _audio._footStepsAudioSource;
            _footSteps.lastPlayed = null;
            int _calls = 0;
            for (; _footSteps.lastPlayed == null && _calls < 100; _calls++)
                _audio.footStepsSoundManager();
            Assert.Equal(_clip, _footSteps.lastPlayed?.name);
            return _calls;
        }
        // Running plays a step every 30 or 31 calls, walking every 40 or 41 and crouching every 50
        // or 51. The clips cycle Step 1, 2, 3 and back to 1.
        Assert.InRange(Steps("Step 1"), 30, 31);
        _states._walk = true;
        Assert.InRange(Steps("Step 2"), 40, 41);
        _states._crouching = true;
        Assert.InRange(Steps("Step 3"), 50, 51);
        Assert.InRange(Steps("Step 1"), 50, 51);
        // Off the ground, no step plays within 100 calls.
        _states._onGround = false;
        Steps(null);
    }

    [Fact]
    public void RotationHelperTurnsAboutLocalXAtTenDegreesASecondPerMultiplier()
    {
        Host.Load(0);
        // The menu scene only hosts this new object. After a 90 degree yaw its forward points
        // along world x.
        GameObject _spinner = new GameObject("Spinner");
        _spinner.transform.rotation = Quaternion.Euler(0, 90, 0);
        // A multiplier of 3 turns it 30 degrees in one second about its local x, tipping forward
        // downward. Forward becomes (cos 30, -sin 30, 0), about (0.866, -0.5, 0).
        _spinner.AddComponent<RotationHelper>().multiplier = 3;
        Do("wait 1");
        Assert.Equal(0.866f, _spinner.transform.forward.x, 3);
        Assert.Equal(-0.5f, _spinner.transform.forward.y, 3);
    }
}
